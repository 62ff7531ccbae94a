/*
 * Builds a flat InventoryList table from the Inventory rows for locations, items, selected special
 * items and selected recipe items. It shows that table as a tree of store, location, item and
 * notes nodes, where items can be marked to buy and have their quantity changed. It then writes
 * the tree back to InventoryList and the marked items to BuyItem. On load, unless resuming,
 * DoInventoryListCreate runs on a worker thread while the UI thread polls hProgress, whose Status
 * is the only signal both sides share for progress, error or completion; LoadTv then reads the
 * table into the tree. Saving uses the same thread-and-poll pattern through DoSaves, first for the
 * inventory list and then for the buy list, and bChangesSaved tracks unsaved edits so that closing
 * the form can offer to save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using InTheHand.Data.Adoce;
using System.Threading;


namespace CyteNix
{
	/// <summary>
	/// Keeps the connection, adapters and datasets as fields so the methods run on worker threads
	/// and those run on the UI thread can share them.
	/// </summary>
	public class frmInventoryList : System.Windows.Forms.Form
	{
		
		private System.Windows.Forms.Button bnChangeQty;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem miLoadTv;
		private System.Windows.Forms.MenuItem miRemoveNode;
		private System.Windows.Forms.MenuItem miClear;
		private System.Windows.Forms.MenuItem miCount;
	
		/// <summary>
		/// When true, Load skips rebuilding InventoryList and shows the rows already stored there.
		/// </summary>
		public bool	bIsResume=false;
		/// <summary>
		/// Cleared by a quantity change or a Buy toggle on an item, set again only after both saves
		/// in DoSaves finish, and checked when the form closes.
		/// </summary>
		public bool bChangesSaved = true;
		/// <summary>
		/// When false, DoInventoryListCreate skips the Item rows, so the list holds only locations,
		/// special items and recipe items.
		/// </summary>
		public bool bIncludeItems = true;
		private ToolBar toolBar1;
		/// <summary>
		/// Shared with the worker threads, which set its Text, Task and Status while the UI thread
		/// waits on it and reads them.
		/// </summary>
		private HdsProgress	hProgress = null;

		//database globals
		private AdoceConnection dbcValreFen = null;
		/// <summary>
		/// Used by every step; LoadTv replaces its select command with an ordered query, and later
		/// fills on this adapter use that query.
		/// </summary>
		private AdoceDataAdapter daInventoryList = null;
		private DataSet dsInventoryList1 = null;
		private string strInventoryListSelect = null;
		/// <summary>
		/// Backing counter for GetNextInventoryListId; it is never reset, so ids keep rising across
		/// all four copy steps of one form instance.
		/// </summary>
		private int	nNextId = 0;						// Inventory List - nextId
			
		private AdoceDataAdapter daILInvHomeLoc = null;
		private DataSet dsILInvHomeLoc1 = null;

		private AdoceDataAdapter daILInvItem = null;
		private DataSet dsILInvItem1 = null;

		private AdoceDataAdapter daILInvSpecialItem = null;
		private DataSet dsILInvSpecialItem1 = null;

		private AdoceDataAdapter daILInvRecipeItem = null;
		private DataSet dsILInvRecipeItem1 = null;


		/// <summary>
		/// Created in code rather than by the designer; LoadTv fills it, and the save methods walk
		/// its store, location and item levels.
		/// </summary>
		private HdsTree tvInventoryList =null;
		private AdoceDataAdapter daBuy = null;
		private DataSet dsBuyItem1 = null;
		private string strBuyItemSelect = null;
		private ImageList imageList1;
		private ToolBarButton tbSpace1;
		private ToolBarButton tbBnOK;
		private ToolBarButton tbSpace2;
		private ToolBarButton tbBnCancel;
	

		public frmInventoryList()
		{
			//
			// Required designer variables.
			//
			InitializeComponent();

			tvInventoryList = new HdsTree();
			tvInventoryList.Border = 0;
			tvInventoryList.BackColor = Color.LightGoldenrodYellow;
			tvInventoryList.ForeColor = System.Drawing.Color.Black;
			tvInventoryList.Location = new System.Drawing.Point( 1,1 );
			// Must follow InitializeComponent, which positions bnChangeQty. With its Top at 232
			// the tree is 226 px high, and ClientSize.Width - 2 at x = 1 leaves a 1 px margin on each
			// side.
			tvInventoryList.Size = new System.Drawing.Size(base.ClientSize.Width - 2, bnChangeQty.Top - 6 );
			tvInventoryList.Setup();
			// Registered after Setup's handlers, so these see the Buy that the tree has toggled.
			tvInventoryList.m_NodeWnd.MouseDown += new MouseEventHandler(this.tvInventoryList_MouseDown);
			tvInventoryList.m_NodeWnd.KeyDown += new KeyEventHandler(this.tvInventoryList_KeyDown);
			this.Controls.Add( tvInventoryList ); 

			// Added after the tree, so Load and DoSaves call BringToFront to show it above the
			// tree.
			hProgress = new HdsProgress();
			hProgress.Location = new System.Drawing.Point(20,32);
			this.Controls.Add(hProgress);
		}

		#region WindowsFormdesigner
		/// <summary>
		/// Only forwards to the base form; the connection taken from frmMainPPC is not closed here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmInventoryList));
			this.bnChangeQty = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miLoadTv = new System.Windows.Forms.MenuItem();
			this.miRemoveNode = new System.Windows.Forms.MenuItem();
			this.miClear = new System.Windows.Forms.MenuItem();
			this.miCount = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbSpace1 = new System.Windows.Forms.ToolBarButton();
			this.tbBnOK = new System.Windows.Forms.ToolBarButton();
			this.tbSpace2 = new System.Windows.Forms.ToolBarButton();
			this.tbBnCancel = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList();
			// 
			// bnChangeQty
			// 
			this.bnChangeQty.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.bnChangeQty.Location = new System.Drawing.Point(8, 232);
			this.bnChangeQty.Size = new System.Drawing.Size(216, 32);
			this.bnChangeQty.Text = "Change Qty of Selected Item";
			this.bnChangeQty.Click += new System.EventHandler(this.bnChangeQty_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.miLoadTv);
			this.menuItem1.MenuItems.Add(this.miRemoveNode);
			this.menuItem1.MenuItems.Add(this.miClear);
			this.menuItem1.MenuItems.Add(this.miCount);
			this.menuItem1.Text = "Tree";
			// 
			// miLoadTv
			// 
			this.miLoadTv.Text = "Reload List";
			this.miLoadTv.Click += new System.EventHandler(this.miLoadTv_Click);
			// 
			// miRemoveNode
			// 
			this.miRemoveNode.Text = "Remove Selected";
			this.miRemoveNode.Click += new System.EventHandler(this.miRemoveNode_Click);
			// 
			// miClear
			// 
			this.miClear.Text = "Clear";
			this.miClear.Click += new System.EventHandler(this.miClear_Click);
			// 
			// miCount
			// 
			this.miCount.Text = "Node Count";
			this.miCount.Click += new System.EventHandler(this.miCount_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.Add(this.tbSpace1);
			this.toolBar1.Buttons.Add(this.tbBnOK);
			this.toolBar1.Buttons.Add(this.tbSpace2);
			this.toolBar1.Buttons.Add(this.tbBnCancel);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// tbSpace1
			// 
			this.tbSpace1.ImageIndex = 0;
			// 
			// tbBnOK
			// 
			this.tbBnOK.ImageIndex = 1;
			// 
			// tbSpace2
			// 
			this.tbSpace2.ImageIndex = 2;
			// 
			// tbBnCancel
			// 
			this.tbBnCancel.ImageIndex = 3;
			// 
			// imageList1
			// 
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			this.imageList1.ImageSize = new System.Drawing.Size(32, 16);
			// 
			// frmInventoryList
			// 
			this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.bnChangeQty);
			this.Controls.Add(this.toolBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "1Trip! Inventory List";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInventoryList_Closing);
			this.Load += new System.EventHandler(this.frmInventoryList_Load);

		}
		#endregion
		#region PageLoad
		/// <summary>
		/// Binds the main adapter to InventoryList on the shared connection and rebuilds the table
		/// on a worker thread unless resuming. It then loads the tree, expands the root and selects
		/// it. Only AdoceException is caught, and a rebuild error closes the form before any tree
		/// is loaded.
		/// </summary>
		private void frmInventoryList_Load(object sender, System.EventArgs e)
		{
			try
			{
				dbcValreFen = frmMainPPC.Connection; 

				// ** InventoryList
				this.strInventoryListSelect="SELECT HomeLocSeq, HomeItemSeq, RecType, Id, Descr, Notes, Qty, Unit, InventoryId, Buy FROM InventoryList";
				this.daInventoryList = new AdoceDataAdapter(strInventoryListSelect,dbcValreFen); 
				this.dsInventoryList1 = new DataSet("InventoryList");

				if(!bIsResume)
				{   // Loading
					hProgress.Text="Initializing";
					hProgress.BringToFront();
					hProgress.Show();
					hProgress.Refresh();
					bool bDone=false;
					bool bErr=false;
					// The worker sets hProgress from its own thread while this loop holds the UI
					// thread; each pass waits on hProgress, redraws it and reads the Status the
					// worker last set.
					Thread t =new Thread(new ThreadStart(this.DoInventoryListCreate));
					t.Start();
					while(!bDone)
					{
						hProgress.WaitEvent();
						ProgressStatus status = this.hProgress.Status;
						hProgress.UpdateText();
						hProgress.Refresh();

						// Working keeps the loop running, Finished ends it, and Error ends it with
						// bErr set.
						if(status == ProgressStatus.Finished)
                            bDone = true;
						else
						{
						 if(status == ProgressStatus.Error)
						 {
							bErr =true;
							bDone=true;
						 }	
						}
					}
					hProgress.Hide();
					if(bErr)
					{
						MessageBox.Show("There was an error loading the data.","Data Error",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
						// Closing runs frmInventoryList_Closing, which prompts only when
						// bChangesSaved has been cleared, and it is still true on a fresh load.
						this.Close();
						return;
					}
				} // bIsResume		

				// load tree
				LoadTv();
				// Guards against a LoadTv that threw before adding the store node; otherwise node
				// 0 is the store root.
				if( tvInventoryList.m_NodeWnd.Nodes.Count > 0  )
				{
					tvInventoryList.m_NodeWnd.Nodes[0].Expanded = true;
					// select first node
					tvInventoryList.m_NodeWnd.SetSelected( tvInventoryList.m_NodeWnd.Nodes[0] );
				}

				// set focus on the tree so we can highlight things
				tvInventoryList.m_NodeWnd.Focus(); 

			}
			catch(AdoceException err)
			{
                MessageBox.Show(err.Message,"Loading Inventory List - data error has occurred.");
			}
		}
        #endregion

		#region DataMethods 
		/// <summary>
		/// Runs on the worker thread started by Load. Each step sets Task and Working before it
		/// runs; the first failure sets Error and skips the remaining steps, and Finished is set
		/// only after every step has succeeded.
		/// </summary>
		public void DoInventoryListCreate(  )
		{
			// ***  loading, hProgress visible must be already set True here
			hProgress.Text = "Loading Inventory List";
			hProgress.Task = "clearing old Inventory list...";
			hProgress.Status = ProgressStatus.Working;
			if(!DoILClear())
			{
				hProgress.Status = ProgressStatus.Error;
				return;
			}
			hProgress.Task = "adding Inventory ...";
			hProgress.Status = ProgressStatus.Working;
			if(!DoILAddInventory())
			{
				hProgress.Status = ProgressStatus.Error;
				return;
			}
			if(bIncludeItems)
			{
				hProgress.Task = "adding Items ...";
				hProgress.Status = ProgressStatus.Working;
				if(!DoILAddItems())
				{
					hProgress.Status = ProgressStatus.Error;
					return;
				}
			}
			hProgress.Task = "adding Special Items ...";
			hProgress.Status = ProgressStatus.Working;
			if(!DoILAddSpecialItems())
			{
				hProgress.Status = ProgressStatus.Error;
				return;
			}
			hProgress.Task = "adding Recipe Items ...";
			hProgress.Status = ProgressStatus.Working;
			if(!DoILAddRecipes())
			{
				hProgress.Status = ProgressStatus.Error;
				return;
			}
			hProgress.Task="finished";
			hProgress.Status = ProgressStatus.Finished;
		}

		/// <summary>
		/// Empties InventoryList before the copy steps, so each rebuild starts with no rows and the
		/// new ids from the counter do not meet old ones.
		/// </summary>
		private bool DoILClear()
		{
			bool bSuccess = false;
			try
			{
				ClearTable("InventoryList");
				bSuccess = true;
			}
			catch(AdoceException err)
			{
                string strMessage = "Message: "+err.Message+"\nDetails: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
			}
			return bSuccess;
		}
		// add Location
		private bool DoILAddInventory()
		{
			// Copies each location's Inventory row into a new InventoryList row, taking its
			// description and notes from HomeLocation. Returns true only if the fill, the loop and
			// the update all complete without an AdoceException.
			bool bSuccess = false;
			string sql="";
			DataTable dtSource;
			DataTable dtTarget;
			try
			{
				sql = "";
				sql = "SELECT Inventory.HomeLocSeq, Inventory.RecType, Inventory.HomeItemSeq, Inventory.Id, HomeLocation.Descr, HomeLocation.Notes, Inventory.InventoryId, HomeLocation.HomeLocId " ;
				sql = sql + "FROM (Inventory INNER JOIN HomeLocation ON Inventory.Id = HomeLocation.HomeLocId) ";
				// RecType is compared with the enum's integer value, so only location rows pass
				// this filter.
				sql = sql + "WHERE (Inventory.RecType = " + (int)NodeType.Location + ")";

				this.daILInvHomeLoc = new AdoceDataAdapter(sql,dbcValreFen);
				this.dsILInvHomeLoc1 = new DataSet("InvHomeLoc");
				this.daILInvHomeLoc.Fill(dsILInvHomeLoc1,"InvHomeLoc");

				dtSource =dsILInvHomeLoc1.Tables["InvHomeLoc"];
				// Filling the target first gives dtTarget the InventoryList columns, and Update
				// then writes back the rows added in the loop.
				daInventoryList.Fill(dsInventoryList1,"InventoryList");
				dtTarget =dsInventoryList1.Tables["InventoryList"];

				foreach(DataRow drSource in dtSource.Rows)
				{
					DataRow drNew = dtTarget.NewRow();			
						
					if(drNew!=null)
					{
						// The source InventoryId is not copied. Each row takes the next value from
						// the shared counter, so for example three locations get 1, 2 and 3, and
						// the first item copied afterwards gets 4.
						drNew["InventoryId"] = GetNextInventoryListId();
						drNew["HomeLocSeq"] = drSource["HomeLocSeq"];
						drNew["RecType"] = drSource["RecType"];
						drNew["HomeItemSeq"] = drSource["HomeItemSeq"];
						drNew["Id"] = drSource["Id"];
						drNew["Descr"] = drSource["Descr"];
						drNew["Notes"] = drSource["Notes"];
						dtTarget.Rows.Add(drNew);

					}
				}
				daInventoryList.Update(dtTarget);
				bSuccess = true;

			}
			catch(AdoceException err)
			{
                string strMessage = "Message: "+err.Message+"\nDetails: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
			}
			return bSuccess;

		}
		// Item
		private bool DoILAddItems()
		{
			// Performs the same copy as for locations, using Item rows joined on ItemId, adding
			// Qty and Unit, and setting Buy to 0 so that no item starts out marked to buy.
			bool bSuccess = false;
			string sql="";
			DataTable dtSource;
			DataTable dtTarget;
			try
			{
				sql = "";
				sql = "SELECT Inventory.HomeLocSeq, Inventory.RecType, Inventory.HomeItemSeq, Inventory.Id, Item.Descr, Item.Notes, Item.Qty, Item.Unit, Inventory.InventoryId ";
				sql = sql  + "FROM (Inventory INNER JOIN Item ON Inventory.Id = Item.ItemId)" ;
				sql = sql + "WHERE (Inventory.RecType = " + (int)NodeType.Item + ")";

				this.daILInvItem = new AdoceDataAdapter(sql,dbcValreFen);
				this.dsILInvItem1 = new DataSet("InvItem");
				this.daILInvItem.Fill(dsILInvItem1,"InvItem");

				dtSource =dsILInvItem1.Tables["InvItem"];
				daInventoryList.Fill(dsInventoryList1,"InventoryList");
				dtTarget =dsInventoryList1.Tables["InventoryList"];

				foreach(DataRow drSource in dtSource.Rows)
				{
					DataRow drNew = dtTarget.NewRow();			
						
					if(drNew!=null)
					{
						drNew["InventoryId"] = GetNextInventoryListId();
						drNew["HomeLocSeq"] = drSource["HomeLocSeq"];
						drNew["RecType"] = drSource["RecType"];
						drNew["HomeItemSeq"] = drSource["HomeItemSeq"];
						drNew["Id"] = drSource["Id"];
						drNew["Descr"] = drSource["Descr"];
						drNew["Notes"] = drSource["Notes"];
						drNew["Qty"] = drSource["Qty"];
						drNew["Unit"] = drSource["Unit"];
						// Buy is stored as a short, and LoadTv reads it back with a short cast and
						// treats any nonzero value as marked.
						drNew["Buy"] = (short)0;

					

						dtTarget.Rows.Add(drNew);
					}
				}
				daInventoryList.Update(dtTarget);
				bSuccess = true;

			}
			catch(AdoceException err)
			{
                string strMessage = "Message: "+err.Message+"\nDetails: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
			}
			return bSuccess;
		}
		// Special Item
		private bool DoILAddSpecialItems()
		{
			// Copies a special item only when Inventory.Id matches a row in SelectedSpecialItems;
			// the second join supplies the descriptive fields from SpecialItem.
			bool bSuccess = false;
			string sql="";
			DataTable dtSource;
			DataTable dtTarget;
			try
			{
				sql = "";
				sql = "SELECT Inventory.HomeLocSeq, Inventory.RecType, Inventory.HomeItemSeq, Inventory.Id, SpecialItem.Descr, SpecialItem.Notes, SpecialItem.Qty, SpecialItem.Unit, Inventory.InventoryId ";
				sql = sql + "FROM ((Inventory INNER JOIN SelectedSpecialItems ON Inventory.Id = SelectedSpecialItems.SpecialItemId)  INNER JOIN SpecialItem ON SelectedSpecialItems.SpecialItemId = SpecialItem.SpecialItemId)";
				sql = sql + "WHERE (Inventory.RecType = " + (int)NodeType.SpecialItem + ")";

				this.daILInvSpecialItem = new AdoceDataAdapter(sql,dbcValreFen);
				this.dsILInvSpecialItem1 = new DataSet("InvSpecialItem");
				this.daILInvSpecialItem.Fill(dsILInvSpecialItem1,"InvSpecialItem");

				dtSource =dsILInvSpecialItem1.Tables["InvSpecialItem"];
				daInventoryList.Fill(dsInventoryList1,"InventoryList");
				dtTarget =dsInventoryList1.Tables["InventoryList"];

				foreach(DataRow drSource in dtSource.Rows)
				{
					DataRow drNew = dtTarget.NewRow();			
						
					if(drNew!=null)
					{
						drNew["InventoryId"] = GetNextInventoryListId();
						drNew["HomeLocSeq"] = drSource["HomeLocSeq"];
						drNew["RecType"] = drSource["RecType"];
						drNew["HomeItemSeq"] = drSource["HomeItemSeq"];
						drNew["Id"] = drSource["Id"];
						drNew["Descr"] = drSource["Descr"];
						drNew["Notes"] = drSource["Notes"];
						drNew["Qty"] = drSource["Qty"];
						drNew["Unit"] = drSource["Unit"];
						drNew["Buy"] = (short)0;

						dtTarget.Rows.Add(drNew);
					}
				}
				daInventoryList.Update(dtTarget);
				bSuccess = true;

			}
			catch(AdoceException err)
			{
                string strMessage = "Message: "+err.Message+"\nDetails: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
			}
			return bSuccess;
		}
		// Recipe
		private bool DoILAddRecipes()
		{
			// Recipe rows come from Inventory joined to SelectedRecipes on RecipeId, then to
			// RecipeItem where RecipeItemId equals that RecipeId; the copy loop is the same as in
			// the item steps.
			bool bSuccess = false;
			string sql="";
			DataTable dtSource;
			DataTable dtTarget;
			try
			{
				sql = "";
				sql = "SELECT Inventory.HomeLocSeq, Inventory.RecType, Inventory.HomeItemSeq, Inventory.Id, Inventory.InventoryId, RecipeItem.Descr, RecipeItem.Notes, RecipeItem.Qty, RecipeItem.Unit ";
				sql = sql + "FROM  " ;
				sql = sql + "((Inventory INNER JOIN  ";
				sql = sql + "SelectedRecipes ON Inventory.Id = SelectedRecipes.RecipeId) ";
				sql = sql + "INNER JOIN RecipeItem ON SelectedRecipes.RecipeId = RecipeItem.RecipeItemId)" ;
				sql = sql + "  WHERE " ;
				sql = sql + " (Inventory.RecType = " + (int)NodeType.RecipeItem + ")";
				
				this.daILInvRecipeItem = new AdoceDataAdapter(sql,dbcValreFen);
				this.dsILInvRecipeItem1 = new DataSet("InvRecipeItem");
				this.daILInvRecipeItem.Fill(dsILInvRecipeItem1,"InvRecipeItem");

				dtSource =dsILInvRecipeItem1.Tables["InvRecipeItem"];
				daInventoryList.Fill(dsInventoryList1,"InventoryList");
				dtTarget =dsInventoryList1.Tables["InventoryList"];

				foreach(DataRow drSource in dtSource.Rows)
				{
					DataRow drNew = dtTarget.NewRow();			
						
					if(drNew!=null)
					{
						drNew["InventoryId"] = GetNextInventoryListId();
						drNew["HomeLocSeq"] = drSource["HomeLocSeq"];
						drNew["RecType"] = drSource["RecType"];
						drNew["HomeItemSeq"] = drSource["HomeItemSeq"];
						drNew["Id"] = drSource["Id"];
						drNew["Descr"] = drSource["Descr"];
						drNew["Notes"] = drSource["Notes"];
						drNew["Qty"] = drSource["Qty"];
						drNew["Unit"] = drSource["Unit"];
						drNew["Buy"] = (short)0;
						dtTarget.Rows.Add(drNew);
					}
				}
				daInventoryList.Update(dtTarget);
				bSuccess = true;

			}
			catch(AdoceException err)
			{
                string strMessage = "Message: "+err.Message+"\nDetails: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
			}
			return bSuccess;
		}
		/// <summary>
		/// Deletes every row of the named table with one command built by concatenating the name
		/// into the SQL. The callers in this form pass only InventoryList and BuyItem. Errors are
		/// shown in a message box and returned as false.
		/// </summary>
		private bool ClearTable(string sTableName)
		{
		bool bSuccess = false;
            AdoceCommand cmd;
			string sc = "DELETE from " + sTableName;
			try
			{
                cmd = new AdoceCommand(sc,dbcValreFen);
                cmd.ExecuteNonQuery();
				bSuccess = true;
			}
			catch(AdoceException err)
			{
                string strMessage = "Message: "+err.Message+"\nOther: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
				bSuccess = false;
			}		
			return bSuccess;
		}
		/// <summary>
		/// After n calls since the form was created, it has returned 1 through n in order.
		/// </summary>
		private int GetNextInventoryListId()
		{
			//  id starts at 0 so incr 1 to get next
			nNextId++;
			return nNextId;
		}

		#endregion
		#region ToolbarMethods
		#region ChangeQty
		/// <summary>
		/// Opens the quantity dialog only for item, recipe item and special item nodes; a store,
		/// location or notes node, or no selection, leaves the tree unchanged. Only OK copies the
		/// new Qty and Unit into the node and marks the list as unsaved.
		/// </summary>
		private void bnChangeQty_Click(object sender, System.EventArgs e)
		{
			// get selected node
			InvListNode inode= (InvListNode)this.tvInventoryList.Tree.SelectedNode;
			if(inode == null)return;
			// valid types to change qty
			if (IsItem(inode))
			{
				frmChgQty frm = new frmChgQty();
				frm.Value = inode.Qty;
				frm.lblDescr.Text = inode.Descr;
				frm.txUnit.Text = inode.Unit;
				DialogResult dlgResult =frm.ShowDialog();
				if(dlgResult == DialogResult.OK)
				{
					bChangesSaved = false;
					inode.Qty=frm.Value;
					inode.Unit = frm.txUnit.Text;
					inode.Descr =inode.Descr;// force any change to Text
				}
			}
			// reset focus on treeview
			tvInventoryList.m_NodeWnd.Focus(); 
			
		}
		#endregion

		/// <summary>
		/// Reads InventoryList in HomeLocSeq, HomeItemSeq, RecType order and rebuilds the tree
		/// under a single "My Home" store node. A location row becomes a child of the store, and an
		/// item, recipe item or special item row becomes a child of the most recent location; an
		/// item with non-empty notes also gets one notes child. Rows with any other RecType are
		/// skipped.
		/// </summary>
		private void LoadTv()	
		{
			// Tree
			tvInventoryList.BeginUpdate();

			try
			{
				AdoceCommand cmd = dbcValreFen.CreateCommand();
				string selCmd = "";
				selCmd = "SELECT HomeLocSeq, RecType, HomeItemSeq, Id, Descr, Notes, Qty, Unit, Buy, InventoryId FROM InventoryList " ;
				selCmd = selCmd + " ORDER BY HomeLocSeq, HomeItemSeq, RecType;";
				cmd.CommandText = selCmd;
				// Replacing the adapter's select command means that later fills on
				// daInventoryList, such as the one in DoSaveInventoryList, run this ordered query.
				this.daInventoryList.SelectCommand = cmd;
				DataSet dsTree = new DataSet("InventoryList");
				dsTree.Clear();
				this.daInventoryList.Fill(dsTree,"InventoryList");
				DataTable dtInventoryList1  = dsTree.Tables["InventoryList"];


				// Clearing first means a reload from the menu replaces the tree instead of adding
				// a second store node.
				tvInventoryList.Clear();
				InvListNode store = new InvListNode(NodeType.Store, 0,0, "My Home");
				store.NodeFont = new Font("Arial", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
				store.ForeColor = System.Drawing.Color.Black;
				store.ImageIndex = (int)InventoryImages.tvi_home_collapsed;
				store.ExpandedImageIndex = (int)InventoryImages.tvi_home_expanded;
				this.tvInventoryList.AddNode(store);	

				InvListNode location=null;
				InvListNode item=null;
				InvListNode itemnotes=null;

				foreach (DataRow r in dtInventoryList1.Rows)
				{
					// RecType, HomeLocSeq, HomeItemSeq, Qty and Buy are unboxed as short and Id as
					// int, so the columns must hold exactly those types or the cast throws.
					if((short)r["RecType"] == (int)NodeType.Location )
					{
						location = new InvListNode(); 
						// font
						location.NodeFont = new Font("Arial", 8.25F, FontStyle.Bold );
						location.ForeColor = Color.DarkGreen;
						location.ImageIndex = (int)InventoryImages.tvi_loc_collapsed;
						location.ExpandedImageIndex = (int)InventoryImages.tvi_loc_expanded;
						location.Type = NodeType.Location;
						location.Descr = r["Descr"].ToString();
						location.Id = (int)r["Id"];
						location.Seq = (short)r["HomeLocSeq"];
						store.AddNode(location);

					}
					// items
					else if((short)r["RecType"] == (int)NodeType.Item )
					{
						item = new InvListNode(); 
						// font
						item.NodeFont = new Font("Arial", 8.25F, FontStyle.Bold );
						item.ForeColor = Color.DarkBlue;
						item.ImageIndex = (int)InventoryImages.tvi_item_nobuy;
						item.ExpandedImageIndex = (int)InventoryImages.tvi_item_nobuy;
						item.Type = NodeType.Item;
						item.Descr = r["Descr"].ToString();
						item.Id = (int)r["Id"];
						item.Seq = (short)r["HomeItemSeq"];
						item.Notes = r["Notes"].ToString();
						item.Qty = (short)r["Qty"];
						item.Unit = r["Unit"].ToString();
						if((short)r["Buy"] != 0)
							item.Buy =true;
						else
							item.Buy = false;
					
						// location is the last location row read, so each item goes under
						// whichever location came before it in the sort order.
						location.AddNode(item);
						// item notes

						if(item.Notes.Length > 0)
						{
							// The notes child reuses the item's Id and HomeItemSeq.
							// DoSaveInventoryList never writes notes nodes as rows, because the
							// notes already travel in the item's Notes column.
							itemnotes = new InvListNode(); 
							// font
							itemnotes.NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic );
							itemnotes.ForeColor = Color.DarkRed;
							itemnotes.ImageIndex = (int)InventoryImages.tvi_notes;
							itemnotes.ExpandedImageIndex = (int)InventoryImages.tvi_notes;
							itemnotes.Type = NodeType.Notes;
							itemnotes.Descr = r["Notes"].ToString();
							itemnotes.Id = (int)r["Id"];
							itemnotes.Seq = (short)r["HomeItemSeq"];
							item.AddNode(itemnotes);
						}
					}
						// RecipeItem
					else if((short)r["RecType"] == (int)NodeType.RecipeItem )
					{
						// item Nodes
						item = new InvListNode(); 
						// font
						item.NodeFont = new Font("Arial", 8.25F, FontStyle.Bold );
						item.ForeColor = Color.DarkMagenta;
						item.ImageIndex = (int)InventoryImages.tvi_recipeitem_nobuy;
						item.ExpandedImageIndex = (int)InventoryImages.tvi_recipeitem_nobuy;
						item.Type = NodeType.RecipeItem;
						item.Descr = r["Descr"].ToString();
						item.Id = (int)r["Id"];
						item.Seq = (short)r["HomeItemSeq"];
						item.Notes = r["Notes"].ToString();
						item.Qty = (short)r["Qty"];
						item.Unit = r["Unit"].ToString();
						if((short)r["Buy"] != 0)
							item.Buy =true;
						else
							item.Buy = false;
						
						location.AddNode(item);
						// item notes

						if(item.Notes.Length > 0)
						{
							itemnotes = new InvListNode(); 
							// font
							itemnotes.NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic );
							itemnotes.ForeColor = Color.DarkRed;
							itemnotes.ImageIndex = (int)InventoryImages.tvi_notes;
							itemnotes.ExpandedImageIndex = (int)InventoryImages.tvi_notes;
							itemnotes.Type = NodeType.Notes;
							itemnotes.Descr = r["Notes"].ToString();
							itemnotes.Id = (int)r["Id"];
							itemnotes.Seq = (short)r["HomeItemSeq"];
							item.AddNode(itemnotes);
						}
					}
						// specialitem
					else if((short)r["RecType"] == (int)NodeType.SpecialItem )
					{
						// item Nodes
						item = new InvListNode(); 
						// font
						item.NodeFont = new Font("Arial", 8.25F, FontStyle.Bold );
						item.ForeColor = Color.DarkCyan;
						item.ImageIndex = (int)InventoryImages.tvi_specialitem_nobuy;
						item.ExpandedImageIndex = (int)InventoryImages.tvi_specialitem_nobuy;
						item.Type = NodeType.SpecialItem;
						item.Descr = r["Descr"].ToString();
						item.Id = (int)r["Id"];
						item.Seq = (short)r["HomeItemSeq"];
						item.Notes = r["Notes"].ToString();
						item.Qty = (short)r["Qty"];
						item.Unit = r["Unit"].ToString();
						if((short)r["Buy"] != 0)
							item.Buy = true;
						else
							item.Buy = false;
						location.AddNode(item);
						// item notes

						if(item.Notes.Length > 0)
						{
							itemnotes = new InvListNode(); 
							// font
							itemnotes.NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic );
							itemnotes.ForeColor = Color.DarkRed;
							itemnotes.ImageIndex = (int)InventoryImages.tvi_notes;
							itemnotes.ExpandedImageIndex = (int)InventoryImages.tvi_notes;
							itemnotes.Type = NodeType.Notes;
							itemnotes.Descr = r["Notes"].ToString();
							itemnotes.Id = (int)r["Id"];
							itemnotes.Seq = (short)r["HomeItemSeq"];
							item.AddNode(itemnotes);
						}
					}
				}
				// do not allow empty sections:
				// 1. Locations  with no items/recipes/specialItems 

				foreach (InvListNode aStoreNode in tvInventoryList.Nodes)
				{
					// Walks backwards so that removing a location does not shift the index of one
					// not yet visited; for example, with locations 0 to 2 where 1 is empty,
					// removing 1 still leaves 0 to check.
					for (int i = aStoreNode.Nodes.Count - 1; i > -1; i--)
					{
						InvListNode aLocationNode = (InvListNode)aStoreNode.Nodes[i];
						if (aLocationNode.Nodes.Count < 1 )
						{
							aStoreNode.Nodes.Remove(aLocationNode);
						}
					}
				}
				// change text  to include number of items
				foreach (InvListNode aStoreNode in tvInventoryList.Nodes)
				{
					// Items are updated before their location, and locations before the store, so
					// each parent's text is rebuilt after its children's.
					foreach (InvListNode aLocNode in aStoreNode.Nodes)
					{
						foreach (InvListNode aItemNode in aLocNode.Nodes)
							aItemNode.UpdateText(false);
						aLocNode.UpdateText(false);
					}
					aStoreNode.UpdateText(false);
				}
				tvInventoryList.EndUpdate();
			}
			catch(AdoceException err)
			{
                string strMessage =  "Message: "+err.Message+"\nDetails: "+err.ToString()+"\n";
				MessageBox.Show(strMessage,"Error");
			}	
		}

		/// <summary>
		/// Runs on a worker thread from DoSaves. It empties InventoryList and writes one row per
		/// location and one per item node, in tree order, so the tree's edits replace the stored
		/// list. A location row gets HomeItemSeq 0 and no Qty, Unit or Buy, an item row takes its
		/// HomeLocSeq from its parent location, and notes nodes are not written.
		/// </summary>
		public void DoSaveInventoryList()
		{
			DataTable dtTarget;
			DataRow drNew;
			try
			{
				
				hProgress.Text="Saving Resume Data";
				hProgress.Task = "saving Inventory list...";
				hProgress.Status = ProgressStatus.Working;

				ClearTable("InventoryList");

				// The dataset may still hold rows from the copy steps, so clearing it and
				// refilling from the now-empty table leaves dtTarget with no rows, and Update
				// inserts only the rows built here.
				this.dsInventoryList1.Clear();
				this.daInventoryList.Fill(dsInventoryList1,"InventoryList");
				dtTarget =dsInventoryList1.Tables["InventoryList"];

				foreach(InvListNode aStoreNode in this.tvInventoryList.Nodes)
				{
					foreach (InvListNode aLocationNode in aStoreNode.Nodes)
					{
						drNew = dtTarget.NewRow();			
						
						if(drNew!=null)
						{
							drNew["HomeLocSeq"] = aLocationNode.Seq;
							drNew["RecType"] = aLocationNode.Type;
							drNew["HomeItemSeq"] = 0;
							drNew["Descr"] = aLocationNode.Descr;
							drNew["Notes"] = aLocationNode.Notes;
							drNew["Id"] = aLocationNode.Id;
							dtTarget.Rows.Add(drNew);
						}

						foreach (InvListNode aItemNode in aLocationNode.Nodes)
						{
							drNew = dtTarget.NewRow();			
						
							if(drNew!=null)
							{
								drNew["HomeLocSeq"] = aLocationNode.Seq;
								drNew["RecType"] = aItemNode.Type;
								drNew["HomeItemSeq"] = aItemNode.Seq;
								drNew["Id"] = aItemNode.Id;
								drNew["Descr"] = aItemNode.Descr;
								drNew["Notes"] = aItemNode.Notes;
								drNew["Qty"] = aItemNode.Qty;
								drNew["Unit"] = aItemNode.Unit;
								drNew["Buy"] = aItemNode.Buy;
								dtTarget.Rows.Add(drNew);
							}
						}
					}
				}
					daInventoryList.Update(this.dsInventoryList1,"InventoryList");
				hProgress.Task="finished";
				hProgress.Status = ProgressStatus.Finished;
			   }
				catch(AdoceException err)
			    {
					string sErr = "Message: "+err.Message+"\nErrorCode: "+err.ErrorCode+"\n";
					MessageBox.Show(sErr,"Error");
					// Error is one of only two statuses that end the polling loop in DoSaves, so
					// it must be set here for that loop to stop.
					hProgress.Status = ProgressStatus.Error;
			    }
		}
		/// <summary>
		/// Runs on the second worker thread. It empties BuyItem and adds a row for each item-level
		/// node whose Buy is true, numbering BuyId from 1 in tree order; for example, two marked
		/// items under the first location and one under the second get BuyId 1, 2 and 3.
		/// </summary>
		private void DoSaveBuyItems()
		{
            int	 iBuyCnt = 1;
			DataTable dtBuyItem1;
			DataRow drNew;
			try
			{
				
				hProgress.Task = "saving Buy Items list...";
				hProgress.Status = ProgressStatus.Working;
				ClearTable("BuyItem");
				this.strBuyItemSelect="SELECT BuyId, ItemId, RecType, Qty, Unit FROM BuyItem";
				this.daBuy = new AdoceDataAdapter(strBuyItemSelect,dbcValreFen); 
				this.dsBuyItem1 = new DataSet("BuyItem");
				dsBuyItem1.Clear();
				// Filling from the emptied table loads no rows but supplies the BuyItem schema
				// that NewRow needs.
				daBuy.Fill(dsBuyItem1,"BuyItem");
				dtBuyItem1 =dsBuyItem1.Tables["BuyItem"];
				//build buy list from tree
				//get each node with Buy == true and add to BuyItem
				foreach (InvListNode aStoreNode in tvInventoryList.Nodes)
				{
					foreach (InvListNode aLocationNode in aStoreNode.Nodes)
					{
						foreach (InvListNode aItemNode in aLocationNode.Nodes)
						{
							if(aItemNode.Buy)
							{
								drNew = dtBuyItem1.NewRow();			
						
								if(drNew!=null)
								{
									drNew["BuyId"] = iBuyCnt;
									drNew["ItemId"] = (int)aItemNode.Id;
									drNew["RecType"] = (short)aItemNode.Type;
									drNew["Qty"] = (short)aItemNode.Qty;
									drNew["Unit"] = aItemNode.Unit.ToString();
									iBuyCnt++;
									dtBuyItem1.Rows.Add(drNew);
								}
							}
						}
					}
				}
				daBuy.Update(dsBuyItem1,"BuyItem");
				hProgress.Task="finished";
				hProgress.Status = ProgressStatus.Finished;
			}
				catch(AdoceException err)
			{
					string sErr = "Message: "+err.Message+"\nErrorCode: "+err.ErrorCode+"\n";
					MessageBox.Show(sErr,"Error");
					hProgress.Status = ProgressStatus.Error;
			}
		}
		#endregion

        #region Misc
		/// <summary>
		/// Rebuilds the tree from the stored table, dropping unsaved quantity and Buy edits without
		/// changing bChangesSaved.
		/// </summary>
		private void miLoadTv_Click(object sender, System.EventArgs e)
		{
			LoadTv();
			tvInventoryList.m_NodeWnd.Focus(); 
		}

        private void miRemoveNode_Click(object sender, System.EventArgs e)
		{
			tvInventoryList.RemoveNode();
			tvInventoryList.m_NodeWnd.Focus(); 
		}

        private void miClear_Click(object sender, System.EventArgs e)
		{
			// Empties only the tree; the table is unchanged unless a later save writes the empty
			// tree back.
			tvInventoryList.Clear();
		}

        private void miCount_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("Node count: " + tvInventoryList.Count.ToString());
			tvInventoryList.m_NodeWnd.Focus(); 
		}
		#endregion

		#region Events
		/// <summary>
		/// A tap on an item's icon has toggled its Buy, which leaves the list unsaved.
		/// </summary>
		private void tvInventoryList_MouseDown(object sender, MouseEventArgs e)
		{
			InvListNode inode = (InvListNode)tvInventoryList.Tree.SelectedNode;
			if(IsItem(inode) && inode.BmpRect.Contains(e.X, e.Y))
				bChangesSaved = false;
		}

		/// <summary>
		/// Return on an item has toggled its Buy, which leaves the list unsaved.
		/// </summary>
		private void tvInventoryList_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return && IsItem((InvListNode)tvInventoryList.Tree.SelectedNode))
				bChangesSaved = false;
		}

		private bool IsItem(InvListNode inode)
		{
			// Store, location and notes nodes return false, as does null, so callers can pass
			// SelectedNode without checking it first.
			return inode != null && (inode.Type == NodeType.Item || inode.Type == NodeType.RecipeItem || inode.Type == NodeType.SpecialItem);
		}

		/// <summary>
		/// Runs on every close, including those from the toolbar and from the error paths in Load
		/// and DoSaves. Yes runs both saves before the form closes, and No closes without saving.
		/// </summary>
		private void frmInventoryList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//check for Buy changes
			if(!bChangesSaved)
			{
				DialogResult dialogResult = MessageBox.Show("Do you wish to save your 'Buy' selections?","Save Changes?",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question ,MessageBoxDefaultButton.Button1);
				if(dialogResult == DialogResult.Yes)
					DoSaves();
			}
		}

		/// <summary>
		/// Dispatches on each button's ImageIndex rather than its position; the spacer buttons,
		/// with indexes 0 and 2, match no case and do nothing.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{	// use Index:
				switch(e.Button.ImageIndex)
				{
						//OK
					case 1:
					{
						// DoSaves sets bChangesSaved when it succeeds, so the Close that follows
						// does not prompt again.
						DoSaves();
						this.Close();
						break;
					}
						//Cancel
					case 3:
					{
						this.Close();
						break;
					}
				}
		}
		/// <summary>
		/// Runs the two saves one after another on worker threads, polling hProgress as the load
		/// path does. Status is set to Working before each thread starts, so each wait lasts until
		/// that thread reports Finished or Error. The buy list is written only if the inventory list
		/// saved without error, and either error closes the form; a finished save marks the changes
		/// saved.
		/// </summary>
		private void DoSaves()
		{
			// Save the data
			hProgress.Text="Initializing";
			hProgress.BringToFront();
			hProgress.Show();
			hProgress.Refresh();
			bool bDone=false;
			bool bErr=false;
			hProgress.Status = ProgressStatus.Working;
			Thread t =new Thread(new ThreadStart(this.DoSaveInventoryList));
			t.Start();
			while(!bDone)
			{
				hProgress.WaitEvent();
				ProgressStatus status = this.hProgress.Status;
				hProgress.UpdateText();
				hProgress.Refresh();

				if(status == ProgressStatus.Finished)
                    bDone = true;
				else
				{
					if(status == ProgressStatus.Error)
					{
						bErr =true;
						bDone=true;
					}	
				}
			}
			if(bErr)
			{
				MessageBox.Show("There was an error saving the data.","Data Error",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				this.Close();
				return;
			}
			// ** save the buy items list
			bDone=false;
			bErr=false;
			hProgress.Status = ProgressStatus.Working;
			Thread u =new Thread(new ThreadStart(this.DoSaveBuyItems));
			u.Start();
			while(!bDone)
			{
				hProgress.WaitEvent();
				ProgressStatus status = this.hProgress.Status;
				hProgress.UpdateText();
				hProgress.Refresh();

				if(status == ProgressStatus.Finished)
                    bDone = true;
				else
				{
					if(status == ProgressStatus.Error)
					{
						bErr =true;
						bDone=true;
					}	
				}
			}
			// The progress control stays visible between the two saves and is hidden only after
			// the second one ends.
			hProgress.Hide();
			if(bErr)
			{
				MessageBox.Show("There was an error saving the data.","Data Error",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				this.Close();
				return;
			}
			bChangesSaved = true;
		}
		#endregion
	} // class
} // namespace
