/*
 * Prepares a new inventory list. Load takes the shared connection from frmMainPPC and empties
 * SelectedRecipes through ClearTable. The two buttons open the recipe and special item pickers as
 * modal dialogs. The toolbar's OK then opens frmInventoryList modally, passing the checkbox's
 * value and flags that mark a new, unsaved list, and closes this form once that list has been
 * closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using InTheHand.Data.Adoce;

namespace CyteNix
{
	/// <summary>
	/// The step before a new inventory list: chooses whether plain items are included and opens the
	/// recipe and special item pickers. OK opens frmInventoryList as a new, unsaved list.
	/// </summary>
	public class frmInventoryInclude : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkIncludeItems;
		private System.Windows.Forms.Button bnRecipes;
		private System.Windows.Forms.Button bnSpecialItems;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton tbBnOK;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton tbBnCancel;
		/// <summary>
		/// The shared connection, copied from frmMainPPC in Load and null until then, so ClearTable
		/// can only work once Load has run.
		/// </summary>
		private AdoceConnection dbcValreFen;

		public frmInventoryInclude()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmInventoryInclude));
			this.label1 = new System.Windows.Forms.Label();
			this.chkIncludeItems = new System.Windows.Forms.CheckBox();
			this.bnRecipes = new System.Windows.Forms.Button();
			this.bnSpecialItems = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbBnOK = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tbBnCancel = new System.Windows.Forms.ToolBarButton();

			// label1
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline);
			this.label1.ForeColor = System.Drawing.Color.DarkGreen;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(224, 20);
			this.label1.Text = "New Inventory List";

			// chkIncludeItems
			this.chkIncludeItems.Checked = true;
			this.chkIncludeItems.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.chkIncludeItems.Location = new System.Drawing.Point(16, 40);
			this.chkIncludeItems.Size = new System.Drawing.Size(208, 24);
			this.chkIncludeItems.Text = "Include Items";

			// bnRecipes
			this.bnRecipes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.bnRecipes.Location = new System.Drawing.Point(16, 80);
			this.bnRecipes.Size = new System.Drawing.Size(208, 32);
			this.bnRecipes.Text = "Select Recipes";
			this.bnRecipes.Click += new System.EventHandler(this.bnRecipes_Click);

			// bnSpecialItems
			this.bnSpecialItems.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.bnSpecialItems.Location = new System.Drawing.Point(16, 120);
			this.bnSpecialItems.Size = new System.Drawing.Size(208, 32);
			this.bnSpecialItems.Text = "Select Special Items";
			this.bnSpecialItems.Click += new System.EventHandler(this.bnSpecialItems_Click);

			// imageList1
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			this.imageList1.ImageSize = new System.Drawing.Size(32, 16);

			// toolBar1
			this.toolBar1.Buttons.Add(this.toolBarButton1);
			this.toolBar1.Buttons.Add(this.tbBnOK);
			this.toolBar1.Buttons.Add(this.toolBarButton2);
			this.toolBar1.Buttons.Add(this.tbBnCancel);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			this.toolBarButton1.ImageIndex = 0;
			this.tbBnOK.ImageIndex = 1;
			this.toolBarButton2.ImageIndex = 2;
			this.tbBnCancel.ImageIndex = 3;

			// frmInventoryInclude
			this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.bnSpecialItems);
			this.Controls.Add(this.bnRecipes);
			this.Controls.Add(this.chkIncludeItems);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.toolBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Text = "1Trip! New Inventory";
			this.Load += new System.EventHandler(this.frmInventoryInclude_Load);
		}
		#endregion

		/// <summary>
		/// frmSelectRecipes appends to SelectedRecipes, so a new inventory starts with it emptied.
		/// </summary>
		private void frmInventoryInclude_Load(object sender, System.EventArgs e)
		{
			dbcValreFen = frmMainPPC.Connection;
			ClearTable("SelectedRecipes");
		}

		private void bnRecipes_Click(object sender, System.EventArgs e)
		{
			frmSelectRecipes frm = new frmSelectRecipes();
			frm.ShowDialog();
		}

		private void bnSpecialItems_Click(object sender, System.EventArgs e)
		{
			frmSelectSpecialItems frm = new frmSelectSpecialItems();
			frm.ShowDialog();
		}

		/// <summary>
		/// Index 1 opens the new inventory list and closes this form once it returns; index 3
		/// closes this form.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			//image index must match the images and buttons created above
			if (e.Button.ImageIndex == 1)
			{   //button ok
				frmInventoryList frmInventoryList2 = new frmInventoryList();
				frmInventoryList2.bIsResume = false;
				// The box starts checked in InitializeComponent, so items are included unless the
				// user clears it.
				frmInventoryList2.bIncludeItems = chkIncludeItems.Checked;
				frmInventoryList2.bChangesSaved = false;
				frmInventoryList2.ShowDialog();
				this.Close();
			}
			else if (e.Button.ImageIndex == 3)
			{   //button cancel
				this.Close();
			}
		}

		private bool ClearTable(string sTableName)
		{
			bool bSuccess = false;
			// With no WHERE clause every row of the table is removed, and a table that is already
			// empty gives no error.
			string sc = "DELETE from " + sTableName;
			try
			{
				AdoceCommand cmd = new AdoceCommand(sc,dbcValreFen);
				cmd.ExecuteNonQuery();
				bSuccess = true;
			}
			catch(AdoceException err)
			{
				// Only AdoceException is caught. The user sees the error, and the method returns
				// false instead of throwing; any other exception passes up to the caller.
				string strMessage = "Message: "+err.Message+"\nOther: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
			}
			return bSuccess;
		}
	}
}
