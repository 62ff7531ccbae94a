/*
 * Shows the start menu and owns the one database connection that the other forms share. On load it
 * builds the connection to the .cdb file and opens it. If opening throws, it shows the error and
 * closes the form, which ends Application.Run and so the app. The connection sits in a static
 * field and is read through Connection, and it is closed when this form closes. New lists open
 * modeless; resumed lists open modal.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;  //for DataSet
using InTheHand.Data.Adoce;

namespace CyteNix
{
    public class frmMainPPC : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bnInventory;
        private System.Windows.Forms.Button bnShopping;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button bnResumeInventory;
        private System.Windows.Forms.Button bnResumeShopping;
        /// <summary>
        /// Static so every form reaches the same connection through Connection; it stays null until
        /// the Load handler has run DoDbcSetup.
        /// </summary>
        private static AdoceConnection m_dbcValreFen;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton tbBnOK;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.Windows.Forms.ToolBarButton tbBnCancel;
        private System.Windows.Forms.Label label2;

        public frmMainPPC()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMainPPC));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label1 = new System.Windows.Forms.Label();
            this.bnInventory = new System.Windows.Forms.Button();
            this.bnShopping = new System.Windows.Forms.Button();
            this.bnResumeInventory = new System.Windows.Forms.Button();
            this.bnResumeShopping = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tbBnOK = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.tbBnCancel = new System.Windows.Forms.ToolBarButton();
            this.label2 = new System.Windows.Forms.Label();

            // label1
            this.label1.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline);
            this.label1.ForeColor = System.Drawing.Color.DarkGreen;
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Size = new System.Drawing.Size(240, 32);
            this.label1.Text = "Main Menu";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            
            // bnInventory
            this.bnInventory.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.bnInventory.Location = new System.Drawing.Point(16, 48);
            this.bnInventory.Size = new System.Drawing.Size(208, 32);
            this.bnInventory.Text = "New Inventory List";
            this.bnInventory.Click += new System.EventHandler(this.bnInventory_Click);
            
            // bnShopping
            this.bnShopping.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.bnShopping.Location = new System.Drawing.Point(16, 144);
            this.bnShopping.Size = new System.Drawing.Size(208, 32);
            this.bnShopping.Text = "New Shopping List";
            this.bnShopping.Click += new System.EventHandler(this.bnShopping_Click);
            
            // bnResumeInventory
            this.bnResumeInventory.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.bnResumeInventory.Location = new System.Drawing.Point(16, 88);
            this.bnResumeInventory.Size = new System.Drawing.Size(208, 32);
            this.bnResumeInventory.Text = "Resume Inventory";
            this.bnResumeInventory.Click += new System.EventHandler(this.bnResumeInventory_Click);
            
            // bnResumeShopping
            this.bnResumeShopping.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.bnResumeShopping.Location = new System.Drawing.Point(16, 184);
            this.bnResumeShopping.Size = new System.Drawing.Size(208, 32);
            this.bnResumeShopping.Text = "Resume Shopping";
            this.bnResumeShopping.Click += new System.EventHandler(this.bnResumeShopping_Click);
            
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

            // label2
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.label2.Location = new System.Drawing.Point(8, 240);
            this.label2.Text = "Version 1.07";

            // frmMainPPC
            this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bnResumeShopping); 
            this.Controls.Add(this.bnResumeInventory);
            this.Controls.Add(this.bnShopping);
            this.Controls.Add(this.bnInventory);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Text = "1Trip!";
            this.Closing +=new System.ComponentModel.CancelEventHandler(this.frmMainPPC_Closing);
            this.Load += new System.EventHandler(this.frmMainPPC_Load);
        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Run returns when this form closes, so the app lives only as long as the main menu.
            Application.Run(new frmMainPPC());
        }

        private void frmMainPPC_Load(object sender, System.EventArgs e)
        {
            // Set in the catch so that the form closes only after the user has dismissed the error
            // box.
            bool bClose = false;
            try
            {
                //Setup the database
                if (DoDbcSetup())
                {   
                    //Open the connection
                    m_dbcValreFen.Open();
                }
            }
            catch (Exception ex)
            {
                string msg = "I could not open the database file: \n'Program Files\\1TripPPC\\1Trip.cdb'.\n\nDid you forget to download it?\n\n" + ex.ToString();
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                bClose = true;
            }
            
            if (bClose)
            {   //close everything down
                this.Close();
            }
        }
        
        private void bnInventory_Click(object sender, System.EventArgs e)
        {
            frmInventoryInclude frm = new frmInventoryInclude();
            frm.Show();
        }

        private void bnShopping_Click(object sender, System.EventArgs e)
        {
            frmShoppingList frm = new frmShoppingList();
            // The same form class serves new and resumed lists and only this flag differs; unlike
            // the resume path, the form is shown modeless here.
            frm.bIsResume = false;
            frm.Show();
        }

        /// <summary>
        /// Builds the shared connection and points it at the database file without opening it; the
        /// Load handler opens it afterwards. The connection string is just the file path, \Program
        /// Files\1TripPPC\1Trip.cdb. It returns false after showing any AdoceException.
        /// </summary>
        private bool DoDbcSetup()
        {
            try
            {
                m_dbcValreFen = new AdoceConnection();

                string strConn = "";
                string strDbName = "\\1Trip.cdb";
                string strDbDir = "\\Program Files\\1TripPPC";
                strConn = strDbDir + strDbName;

                m_dbcValreFen.ConnectionString = strConn;
                return true;
            }
            catch (AdoceException e)
            {
                string msg = "Message: I could not find the database file 1Trip.cdb. Did you forget to download it?\n" + e.Message + "\nOther: " + e.ToString();
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        private void bnResumeShopping_Click(object sender, System.EventArgs e)
        {
            frmShoppingList frm = new frmShoppingList();
            frm.bIsResume = true;
            // Modal, so the menu waits until the resumed list is closed.
            frm.ShowDialog();
        }

        private void bnResumeInventory_Click(object sender, System.EventArgs e)
        {
            frmInventoryList frm = new frmInventoryList();
            frm.bIsResume = true;
            frm.ShowDialog();
        }

        /// <summary>
        /// Indices 0 and 2 fall through and do nothing, so reordering the images in
        /// InitializeComponent changes which buttons close the menu.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            //image index must match the images and buttons created above
            if (e.Button.ImageIndex == 1 || e.Button.ImageIndex == 3)
            {   //button ok or cancel
                this.Close();
            }
        }

        private void frmMainPPC_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The null check covers a close before DoDbcSetup has built the connection; once it is
            // closed here, no other form can use it.
            if (m_dbcValreFen != null)
                m_dbcValreFen.Close();
        }

        /// <summary>
        /// Read-only access for the other forms, such as frmSelectRecipes on load; it returns null
        /// before this form's Load handler has run.
        /// </summary>
        public static AdoceConnection Connection
        {
            get { return m_dbcValreFen; }
        }
    }
}
