using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using InTheHand.Data.Adoce;


namespace CyteNix
{
	/// <summary>
	/// Allows the user to select special items that the product sale includes.
	/// </summary>
	public class frmSelectSpecialItems : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvSpecialItems;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button bnOK;
		private System.Windows.Forms.Label label1;
		private AdoceConnection dbcValreFen;
		private AdoceDataAdapter daSpecialItem;
		private System.Data.DataSet dsSpecialItem1;
		private string strSpecialItemSelect;
		private AdoceDataAdapter daSelectedSpecialItems;
		private System.Data.DataSet dsSelectedSpecialItems1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private string strSelectedSpecialItemsSelect;


		/// <summary>
		/// Default constructor for Select Special Items screen
		/// Font is set here.
		/// </summary>
		public frmSelectSpecialItems()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// This runs after InitializeComponent so it sets the list font that the designer code
			// leaves unset.
			this.lvSpecialItems.Font = new Font ("Arial", 10, FontStyle.Bold);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing ); 
		}

		/// <summary>
		/// The designer generated method defines and places all the controls for this screen
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSelectSpecialItems));
			this.label1 = new System.Windows.Forms.Label();
			this.lvSpecialItems = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.bnOK = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();

			label1.Font = new System.Drawing.Font("Tahoma", 9F, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
			label1.ForeColor = System.Drawing.Color.DarkGreen;
			label1.Location = new System.Drawing.Point(8, 8);
			label1.Text = "Special Items:";

			lvSpecialItems.CheckBoxes = true;
			lvSpecialItems.Columns.Add(this.columnHeader1);
			lvSpecialItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			lvSpecialItems.Location = new System.Drawing.Point(8, 32);
			lvSpecialItems.Size = new System.Drawing.Size(216, 184);
			lvSpecialItems.View = System.Windows.Forms.View.Details;

			columnHeader1.Text = "Special Item";
			columnHeader1.Width = 180;

			bnOK.Font = new System.Drawing.Font("Tahoma", 9F, FontStyle.Bold);
			bnOK.Location = new System.Drawing.Point(24, 224);
			bnOK.Size = new System.Drawing.Size(184, 32);
			bnOK.Text = "Save My Selections";
			bnOK.Click += new System.EventHandler(this.bnOK_Click);
			
			imageList1.Images.Add((System.Drawing.Image) (resources.GetObject("resource")));
			imageList1.Images.Add((System.Drawing.Image) (resources.GetObject("resource1")));
			imageList1.Images.Add((System.Drawing.Image) (resources.GetObject("resource2")));
			imageList1.Images.Add((System.Drawing.Image) (resources.GetObject("resource3")));
			imageList1.ImageSize = new System.Drawing.Size(32, 16);
			toolBar1.Buttons.Add(this.toolBarButton1);
			toolBar1.Buttons.Add(this.toolBarButton2);
			toolBar1.Buttons.Add(this.toolBarButton3);
			toolBar1.Buttons.Add(this.toolBarButton4);
			toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			toolBar1.ImageList = this.imageList1;
			toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			toolBarButton1.ImageIndex = 0;
			toolBarButton2.ImageIndex = 1;
			toolBarButton3.ImageIndex = 2;
			toolBarButton4.ImageIndex = 3;
			this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.bnOK);
			this.Controls.Add(this.lvSpecialItems);
			this.Controls.Add(this.label1);
			this.Controls.Add(toolBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Text = "1Trip! Select Special Items";
			this.Load += new System.EventHandler(this.frmSelectSpecialItems_Load);

		}

        /// <summary>
        /// Tries to connect from the local open connection in frmMainPPC.
        /// load values as we come up. Calls method to load list of special items
        /// on main panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void frmSelectSpecialItems_Load(object sender, System.EventArgs e)
		{
			try
			{
                //We need to set our Connection to the one object in memory instead
                //of making new separate calls to the database all the time.
                dbcValreFen = frmMainPPC.Connection;
				// The connection must be assigned before loading, because the adapters use
				// dbcValreFen.
				DoLvSpecialItemsLoad();
			}
			catch(AdoceException err)
			{
				MessageBox.Show(err.Message, "Select Special Items - Database Connection attempt failed!");
			}
		}

        /// <summary>
        /// Uses a dataadapter and dataset to use SQL select command to get special items from database
        /// through the dataTable and insert into our lvSpecialItems on main panel.
        /// Needs dbcValreFen to be set at this point.
        /// </summary>
		private void DoLvSpecialItemsLoad()
		{
			//use a dataset to get the special item information
			try
			{
				this.strSpecialItemSelect = "SELECT Descr, Notes, SpecialItemId FROM SpecialItem";
				daSpecialItem = new AdoceDataAdapter("SpecialItem", this.dbcValreFen);
				daSpecialItem.SelectCommand.CommandText = this.strSpecialItemSelect;
				dsSpecialItem1 = new System.Data.DataSet("SpecialItem");
				daSpecialItem.Fill(dsSpecialItem1, "SpecialItem");

				// Clearing first keeps a repeated load from duplicating items.
				lvSpecialItems.Items.Clear();
				//add the special items to list view
				foreach(DataRow drSpecialItem in dsSpecialItem1.Tables["SpecialItem"].Rows)
				{
					SpecialItem si = new SpecialItem();
					// SpecialItemId must hold a non-null int. Anything else throws
					// InvalidCastException, which the AdoceException handlers do not catch.
					si.SpecialItemId = (int) drSpecialItem["SpecialItemId"];
					// A DBNull Descr or Notes becomes an empty string here.
					si.Descr = drSpecialItem["Descr"].ToString();
					si.Notes = drSpecialItem["Notes"].ToString();
					LvSpecialItem lvSi = new LvSpecialItem(si);
					lvSpecialItems.Items.Add(lvSi);
				}
			}
			catch(AdoceException err)
			{
				string strErr = "Message: " + err.Message + 
					"\nOther: " + err.ToString() + "\n";
				MessageBox.Show(strErr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// When OK is clicked, saves these entries, and returns to caller.
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">ignored</param>
		private void bnOK_Click(object sender, System.EventArgs e)
		{
			if (this.SaveSelections())
				this.DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Loops through the special items in lvSpecialitems to find which checkboxes are checked, and
		/// adding the ones that are to SelectedSpecialItems in the database.
		/// </summary>
		private bool SaveSelections()
		{
			// Save to SelectedSpecialItems
			try
			{
				this.strSelectedSpecialItemsSelect = "SELECT * FROM SelectedSpecialItems";
				daSelectedSpecialItems = new AdoceDataAdapter("SelectedSpecialItems", this.dbcValreFen);
				daSelectedSpecialItems.SelectCommand.CommandText = this.strSelectedSpecialItemsSelect;
				dsSelectedSpecialItems1 = new System.Data.DataSet("SelectedSpecialItems");
				daSelectedSpecialItems.Fill(dsSelectedSpecialItems1, "SelectedSpecialItems");

				System.Data.DataTable dt = dsSelectedSpecialItems1.Tables["SelectedSpecialItems"];
				// Every stored selection is marked for deletion first, so after Update the table
				// holds only what is ticked now, and an empty selection clears it.
				foreach (DataRow selSi in dt.Rows)
				{
					selSi.Delete();
				}
				// Loop through the items, and add the ones that are checked
				// to the SelectedSpecialItems collection.
				int id=1;
				for (int i = 0, len = lvSpecialItems.Items.Count; i < len; i++)
				{
					if (lvSpecialItems.Items[i].Checked)
					{
						// The cast holds because DoLvSpecialItemsLoad adds only LvSpecialItem
						// objects to this list.
						LvSpecialItem lvSi = (LvSpecialItem) this.lvSpecialItems.Items[i];
						DataRow detailRow = dt.NewRow();
						if(detailRow != null)
						{
							detailRow["Id"] = id++;
							detailRow["SpecialItemId"] = lvSi.SpecialItem.SpecialItemId;
							dt.Rows.Add(detailRow);
						}
					}
				}
				// One Update sends the deletions and the new rows together. On an error callers close
				// without setting OK.
				daSelectedSpecialItems.Update(dsSelectedSpecialItems1, "SelectedSpecialItems");
				return true;
			}
			catch(AdoceException err)
			{
				string strErr = "Message: " + err.Message + 
					"\nOther: " + err.ToString() + "\n";
				MessageBox.Show(strErr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
		/// <summary>
		/// Event Handler to handle the ToolBar control
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">provides the button which was clicked</param>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by image index, so reordering imageList1 or the button
			// indexes changes which button saves. Index 1 saves and confirms, like bnOK.
			if (e.Button.ImageIndex == 1)
			{
				if (this.SaveSelections())
					this.DialogResult = DialogResult.OK;
				Close();
			}
			else if (e.Button.ImageIndex == 3)
			{
				// Index 3 closes without saving and leaves DialogResult unset.
				Close();
			}
		}

	}
}
