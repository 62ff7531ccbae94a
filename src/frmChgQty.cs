/*
 * Shows a modal editor for one quantity and unit. The Change Qty button and the toolbar's OK
 * button both end the dialog with DialogResult.OK, and the toolbar's cancel button closes it
 * without that result. Toolbar buttons are told apart only by image index, so indexes 0 and 2 do
 * nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyteNix
{
	/// <summary>
	/// Dialog that changes the quantity and unit of one inventory item. The caller sets Value,
	/// lblDescr and txUnit before ShowDialog and reads Value and txUnit back after DialogResult.OK.
	/// </summary>
	public class frmChgQty : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label lblDescr;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudQty;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.TextBox txUnit;
		private System.Windows.Forms.Button bnOK;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton tbBnOK;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton tbBnCancel;

		public frmChgQty()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmChgQty));
			this.label1 = new System.Windows.Forms.Label();
			this.lblDescr = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.nudQty = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.txUnit = new System.Windows.Forms.TextBox();
			this.bnOK = new System.Windows.Forms.Button();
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
			this.label1.Text = "Change Quantity";

			// lblDescr
			this.lblDescr.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblDescr.ForeColor = System.Drawing.Color.DarkBlue;
			this.lblDescr.Location = new System.Drawing.Point(8, 40);
			this.lblDescr.Size = new System.Drawing.Size(224, 20);

			// label2
			this.label2.Location = new System.Drawing.Point(8, 76);
			this.label2.Size = new System.Drawing.Size(64, 20);
			this.label2.Text = "Quantity:";

			// nudQty
			this.nudQty.Location = new System.Drawing.Point(80, 72);
			this.nudQty.Maximum = new decimal(9999);
			this.nudQty.Size = new System.Drawing.Size(80, 22);

			// label3
			this.label3.Location = new System.Drawing.Point(8, 108);
			this.label3.Size = new System.Drawing.Size(64, 20);
			this.label3.Text = "Unit:";

			// txUnit
			this.txUnit.Location = new System.Drawing.Point(80, 104);
			this.txUnit.Size = new System.Drawing.Size(80, 22);

			// bnOK
			this.bnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.bnOK.Location = new System.Drawing.Point(24, 224);
			this.bnOK.Size = new System.Drawing.Size(184, 32);
			this.bnOK.Text = "Change Qty";
			this.bnOK.Click += new System.EventHandler(this.bnOK_Click);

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

			// frmChgQty
			this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.bnOK);
			this.Controls.Add(this.txUnit);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.nudQty);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblDescr);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.toolBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Text = "1Trip! Change Qty";
		}
		#endregion

		public int Value
		{
			// The cast drops any fraction toward zero, so callers always get a whole number.
			get { return (int)nudQty.Value; }
			// NumericUpDown throws ArgumentOutOfRangeException outside its range, which here is
			// the default minimum 0 up to 9999, so setting -1 or 10000 fails.
			set { nudQty.Value = value; }
		}

		private void bnOK_Click(object sender, System.EventArgs e)
		{
			// DialogResult is set before Close so that ShowDialog returns OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Index 1 returns OK like bnOK; index 3 closes without it.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			//image index must match the images and buttons created above
			if (e.Button.ImageIndex == 1)
			{   //button ok
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else if (e.Button.ImageIndex == 3)
			{   //button cancel
				// Closing a modal form without setting a result makes ShowDialog return Cancel.
				this.Close();
			}
		}
	}
}
