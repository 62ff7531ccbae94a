namespace CyteNix
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Form that rebuilds the ShoppingList table from ShopList rows joined to their store, location
    /// and item tables. It shows the result as a store, location and item tree, and writes the
    /// edited tree back.
    /// </summary>
    public class frmShoppingList : Form
    {
        private Label label1;
        private HdsTree tvShoppingList;
        /// <summary>
        /// When true, Load skips the rebuild and shows the rows already in ShoppingList.
        /// </summary>
        public bool bIsResume = false;
        private HdsProgress hProgress;
        private InTheHand.Data.Adoce.AdoceConnection dbcValreFen;
        private InTheHand.Data.Adoce.AdoceDataAdapter daShoppingList;
        private DataSet dsShoppingList1;
        private string strShoppingListSelect;
        private InTheHand.Data.Adoce.AdoceDataAdapter daStore;
        private DataSet dsStore1;
        private InTheHand.Data.Adoce.AdoceDataAdapter daStoreLoc;
        private DataSet dsStoreLoc1;
        private InTheHand.Data.Adoce.AdoceDataAdapter daItem;
        private DataSet dsItem1;
        private InTheHand.Data.Adoce.AdoceDataAdapter daSpecialItem;
        private DataSet dsSpecialItem1;
        private InTheHand.Data.Adoce.AdoceDataAdapter daRecipeItem;
        private DataSet dsRecipeItem1;
        /// <summary>
        /// Source of ShopId values for the rows added during one rebuild. The first id is 1. The
        /// numbers run on across all five add steps, so 3 stores and 4 locations take ids 1 to 3
        /// and 4 to 7.
        /// </summary>
        private int nNextId = 0;
        private MainMenu mainMenu1;
        private ImageList imageList1;
        private ToolBar toolBar1;
        private ToolBarButton toolBarButton1;
        private ToolBarButton toolBarButton2;
        private ToolBarButton toolBarButton3;
        private ToolBarButton toolBarButton4;

        public frmShoppingList()
        {
            this.InitializeComponent();

            // The tree is created after InitializeComponent, so base.ClientSize already gives the
            // form size. The tree starts at (1,20), below the title, and is 2 narrower and 22
            // shorter than the form above the toolbar.
            this.tvShoppingList = new HdsTree
            {
                // Modify Border of Tree
                Border = 0,
                // Modify coloring of Tree
                BackColor = Color.LightGoldenrodYellow,			// what Tree is drawn on
                ForeColor = Color.Black,
                Location = new Point(1, 20),
                Size = new Size(base.ClientSize.Width - 2, base.ClientSize.Height - this.toolBar1.Height - 22)
            };
            this.tvShoppingList.Setup();
            base.Controls.Add(this.tvShoppingList);

            this.hProgress = new HdsProgress
            {
                Location = new Point(20, 32)
            };
            base.Controls.Add(this.hProgress);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four toolbar buttons use images 0 to 3 of imageList1. toolBar1_ButtonClick depends
        /// on those indexes.
        /// </summary>
        private void InitializeComponent()
        {

            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmShoppingList));
            this.label1 = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline);
            this.label1.ForeColor = System.Drawing.Color.DarkGreen;
            this.label1.Size = new System.Drawing.Size(240, 20);
            this.label1.Text = "Shopping List";
            // 
            // imageList1
            // 
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageList1.ImageSize = new System.Drawing.Size(32, 16);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.Add(this.toolBarButton1);
            this.toolBar1.Buttons.Add(this.toolBarButton2);
            this.toolBar1.Buttons.Add(this.toolBarButton3);
            this.toolBar1.Buttons.Add(this.toolBarButton4);
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 0;
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.ImageIndex = 1;
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.ImageIndex = 2;
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.ImageIndex = 3;
            // 
            // frmShoppingList
            // 
            this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Text = "1Trip!";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmShoppingList_Closing);
            this.Load += new System.EventHandler(this.frmShoppingList_Load);

        }

        private void frmShoppingList_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.dbcValreFen = frmMainPPC.Connection;
                this.strShoppingListSelect = "SELECT StoreSeq, StoreLocSeq, ItemSeq,\tRecType, Id, Descr, Notes, Qty, Unit, Buy, ShopId FROM ShoppingList";
                this.daShoppingList = new InTheHand.Data.Adoce.AdoceDataAdapter(this.strShoppingListSelect, this.dbcValreFen);
                this.dsShoppingList1 = new DataSet("ShoppingList");
                if (!this.bIsResume)
                {
                    this.hProgress.Text = "Initializing";
                    // The progress box is added after the tree, so it has to be brought to the
                    // front to show over it.
                    this.hProgress.BringToFront();
                    this.hProgress.Show();
                    this.hProgress.Refresh();
                    // flag ends the wait loop. flag2 records that the worker reported Error.
                    bool flag = false;
                    bool flag2 = false;
                    // The work runs on a separate thread while this loop polls the progress status
                    // after each WaitEvent. The loop ends only on Finished or Error, so
                    // DoShoppingListCreate has to finish by setting one of those two.
                    new System.Threading.Thread(new System.Threading.ThreadStart(this.DoShoppingListCreate)).Start();
                    while (!flag)
                    {
                        this.hProgress.WaitEvent();
                        ProgressStatus status = this.hProgress.Status;
                        this.hProgress.UpdateText();
                        this.hProgress.Refresh();
                        if (status == ProgressStatus.Finished)
                        {
                            flag = true;
                        }
                        else if (status == ProgressStatus.Error)
                        {
                            flag2 = true;
                            flag = true;
                        }
                    }
                    this.hProgress.Hide();
                    if (flag2)
                    {
                        MessageBox.Show("There was an error loading the data.",
                            "Data Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        base.Close();
                        return;
                    }
                }
                // Runs for both a resumed list and a freshly built one.
                this.DoLoadTv();
                // An empty tree means nothing is marked to buy, so the form closes instead of
                // showing an empty list.
                if (this.tvShoppingList.m_NodeWnd.Nodes.Count > 0)
                {
                    ShopListNode nd = (ShopListNode)this.tvShoppingList.m_NodeWnd.Nodes[0];
                    nd.Expanded = true;
                    this.tvShoppingList.m_NodeWnd.SetSelected(nd);
                }
                else
                {
                    string sMsg = "There were no items in your 'buy list'.\nDid you forget to take inventory?";
                    MessageBox.Show(sMsg, "No Items To Buy");
                    base.Close();
                    return;
                }
                this.tvShoppingList.m_NodeWnd.Focus();
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                // Only database exceptions are caught here. Anything else passes through Load.
                MessageBox.Show(exception.Message, "Select Special Items - Database Connection attempt failed!");
            }
        }

        /// <summary>
        /// Runs on the worker thread. It clears the table first, then adds rows in a fixed order:
        /// stores, locations, items, special items, recipe items. That order sets the ShopId
        /// numbering. It stops at the first failing step and sets Error. Rows committed by earlier
        /// steps stay in the table.
        /// </summary>
        private void DoShoppingListCreate()
        {
            this.hProgress.Status = ProgressStatus.Working;
            this.hProgress.Text = "Loading Shopping List";
            this.hProgress.Task = "clearing old Shopping list...";
            if (this.ClearTable("ShoppingList"))
            {
                this.hProgress.Task = "adding Stores ...";
                if (!this.DoAddStores())
                {
                    this.hProgress.Status = ProgressStatus.Error;
                }
                else
                {
                    this.hProgress.Task = "adding Store Locations ...";
                    if (!this.DoAddStoreLocations())
                    {
                        this.hProgress.Status = ProgressStatus.Error;
                    }
                    else
                    {
                        this.hProgress.Task = "adding Items ...";
                        if (!this.DoAddItems())
                        {
                            this.hProgress.Status = ProgressStatus.Error;
                        }
                        else
                        {
                            this.hProgress.Task = "adding Special Items ...";
                            if (!this.DoAddSpecialItems())
                            {
                                this.hProgress.Status = ProgressStatus.Error;
                            }
                            else
                            {
                                this.hProgress.Task = "adding Recipe Items ...";
                                if (!this.DoAddRecipeItems())
                                {
                                    this.hProgress.Status = ProgressStatus.Error;
                                }
                                else
                                {
                                    this.hProgress.Status = ProgressStatus.Finished;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                this.hProgress.Status = ProgressStatus.Error;
            }
        }
        /// <summary>
        /// Rebuilds the tree from the ShoppingList table. It depends on the ORDER BY putting each
        /// store row before its locations and each location row before its items. For example, the
        /// rows (2,0,0,10), (2,3,0,20), (2,3,1,30) and (2,3,1,38) give store 2, then location 3,
        /// then item 1 and then the special item with the same ItemSeq. RecType is the last key, so
        /// the lower code wins when the sequences tie.
        /// </summary>
        private void DoLoadTv()
        {
            this.tvShoppingList.BeginUpdate();
            try
            {
                InTheHand.Data.Adoce.AdoceCommand dbCommand = this.dbcValreFen.CreateCommand();
                string sCmdText = "";
                // The column order differs from strShoppingListSelect. That is harmless because
                // every row is read by column name.
                sCmdText = "SELECT StoreSeq, StoreLocSeq, RecType, ItemSeq, Id, Descr, Notes, Qty, Unit, Buy, ShopId FROM ShoppingList ";
                sCmdText += " ORDER BY StoreSeq, StoreLocSeq, ItemSeq, RecType;";
                dbCommand.CommandText = sCmdText;
                // From here on, daShoppingList uses this ordered query. The later Fill in
                // DoSaveShoppingList uses it too.
                this.daShoppingList.SelectCommand = dbCommand;
                // A local DataSet, so dsShoppingList1 is not touched by the load.
                DataSet dsShoppingList = new DataSet("ShoppingList");
                dsShoppingList.Clear();
                this.daShoppingList.Fill(dsShoppingList, "ShoppingList");
                DataTable dtShoppingList = dsShoppingList.Tables["ShoppingList"];
                this.tvShoppingList.Clear();

                ShopListNode resultNode = null;
                ShopListNode storeNode = null;
                ShopListNode siLocNode = null;
                ShopListNode itemNode = null;
                ShopListNode notNode = null;
                foreach (DataRow row2 in dtShoppingList.Rows)
                {
                    // RecType 10 is a store, 20 a location, 30 a regular item, 35 a recipe item
                    // and 38 a special item. Rows with any other code are skipped. storeNode and
                    // siLocNode hold the most recent store and location, so a 20 row must come
                    // after a 10 row, and an item row after a 20 row.
                    if ((short)row2["RecType"] == 10)
                    {
                        storeNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.Black,
                            ImageIndex = 0,
                            ExpandedImageIndex = 1,
                            Type = NodeType.Store,
                            Descr = row2["Descr"].ToString(),
                            Id = (int)row2["Id"],
                            Seq = (Int16)row2["StoreSeq"],
                        };
                        this.tvShoppingList.AddNode(storeNode);
                    }
                    else if ((short)row2["RecType"] == 20)
                    {
                        siLocNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkGreen,
                            ImageIndex = 2,
                            ExpandedImageIndex = 3,
                            Type = NodeType.Location,
                            Descr = row2["Descr"].ToString(),
                            Id = (int)row2["Id"],
                            Seq = (Int16)row2["StoreLocSeq"],
                        };
                        storeNode.AddNode(siLocNode);
                    }
                    else if ((short)row2["RecType"] == 30)
                    {
                        itemNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkBlue,
                            ImageIndex = 4,//items icon
                            ExpandedImageIndex = 4,
                            Type = NodeType.Item,
                            Descr = row2["Descr"].ToString(),
                            Id = (int)row2["Id"],
                            Seq = (Int16)row2["ItemSeq"],
                            Notes = row2["Notes"].ToString(),
                            Qty = (Int16)row2["Qty"],
                            Unit = row2["Unit"].ToString()
                        };
                        // Any nonzero Buy value counts as true. A null Buy, Qty or Id makes these
                        // casts throw, so item rows need all three.
                        if ((Int16)row2["Buy"] != (Int16)0)
                        {
                            itemNode.Buy = true;
                        }
                        else
                        {
                            itemNode.Buy = false;
                        }
                        siLocNode.AddNode(itemNode);
                        // A null Notes column becomes an empty string through ToString, so no note
                        // node is added for it.
                        if (itemNode.Notes.Length > 0)
                        {
                            notNode = new ShopListNode
                            {
                                NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic),
                                ForeColor = Color.DarkRed,
                                ImageIndex = 10,
                                ExpandedImageIndex = 10,
                                Type = NodeType.Notes,
                                Descr = row2["Notes"].ToString(),
                                Id = (int)row2["Id"],
                                Seq = (Int16)row2["ItemSeq"],
                            };
                            itemNode.AddNode(notNode);
                        }
                    }
                    else if ((short)row2["RecType"] == 35)
                    {
                        itemNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkMagenta,
                            ImageIndex = 6,
                            ExpandedImageIndex = 6,
                            Type = NodeType.RecipeItem,
                            Descr = row2["Descr"].ToString(),
                            Id = (int)row2["Id"],
                            Seq = (Int16)row2["ItemSeq"],
                            Notes = row2["Notes"].ToString(),
                            Qty = (Int16)row2["Qty"],
                            Unit = row2["Unit"].ToString()
                        };
                        if ((Int16)row2["Buy"] != (Int16)0)
                        {
                            itemNode.Buy = true;
                        }
                        else
                        {
                            itemNode.Buy = false;
                        }
                        siLocNode.AddNode(itemNode);
                        if (itemNode.Notes.Length > 0)
                        {
                            notNode = new ShopListNode
                            {
                                NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic),
                                ForeColor = Color.DarkRed,
                                ImageIndex = 10,
                                ExpandedImageIndex = 10,
                                Type = NodeType.Notes,
                                Descr = row2["Notes"].ToString(),
                                Id = (int)row2["Id"],
                                Seq = (Int16)row2["ItemSeq"],
                            };
                            itemNode.AddNode(notNode);
                        }
                    }
                    else if ((short)row2["RecType"] == 38)
                    {
                        itemNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkCyan,
                            ImageIndex = 8,
                            ExpandedImageIndex = 8,
                            Type = NodeType.SpecialItem,
                            Descr = row2["Descr"].ToString(),
                            Id = (int)row2["Id"],
                            Seq = (Int16)row2["ItemSeq"],
                            Notes = row2["Notes"].ToString(),
                            Qty = (Int16)row2["Qty"],
                            Unit = row2["Unit"].ToString()
                        };
                        if ((Int16)row2["Buy"] != (Int16)0)
                        {
                            itemNode.Buy = true;
                        }
                        else
                        {
                            itemNode.Buy = false;
                        }
                        siLocNode.AddNode(itemNode);
                        if (itemNode.Notes.Length > 0)
                        {
                            notNode = new ShopListNode
                            {
                                NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic),
                                ForeColor = Color.DarkRed,
                                ImageIndex = 10,
                                ExpandedImageIndex = 10,
                                Type = NodeType.Notes,
                                Descr = row2["Notes"].ToString(),
                                Id = (int)row2["Id"],
                                Seq = (Int16)row2["ItemSeq"],
                            };
                            itemNode.AddNode(notNode);
                        }
                    }
                }
                // Drops locations that got no items. The loop runs backwards so a removal doesn't
                // shift nodes it has not visited yet.
                HdsTree tv = this.tvShoppingList;
                foreach (ShopListNode stTmp in tv.Nodes)
                {
                    for (int n = stTmp.Nodes.Count - 1; n > -1; n--)
                    {
                        ShopListNode sLocTmp = (ShopListNode)stTmp.Nodes[n];
                        if (sLocTmp.Nodes.Count < 1)
                        {
                            stTmp.Nodes.Remove(sLocTmp);
                        }
                    }
                }
                // Go through store section and remove any that have no children.
                for (int n = tv.Nodes.Count - 1; n > -1; n--)
                {
                    ShopListNode stTmp = (ShopListNode)tv.Nodes[n];
                    if (stTmp.Nodes.Count < 1)
                    {
                        tv.Nodes.Remove(stTmp);
                    }
                }
                // Tell all the nodes to [re]create their display text.
                // Stores section.
                foreach (ShopListNode stTmp in tv.Nodes)
                {
                    foreach (ShopListNode siLocTmp in stTmp.Nodes)
                    {
                        foreach (ShopListNode itTmp in siLocTmp.Nodes)
                        {
                            itTmp.UpdateText(false);
                        }
                        // Store loc section.
                        siLocTmp.UpdateText(false);
                    }
                    // Stores Section.
                    stTmp.UpdateText(false);
                }
                this.tvShoppingList.EndUpdate();
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                string sMessage = "Message: " + exception.Message + "\nDetails: " + exception.ToString() + "\n";
                MessageBox.Show(sMessage, "Error");
            }
        }
        /// <summary>
        /// Runs on the worker thread started by DoSaves. It deletes every ShoppingList row and
        /// writes the tree back in tree order, one row each for a store, a location and an item.
        /// The Fill after the delete only supplies the table schema, so every row is an insert on
        /// Update.
        /// </summary>
        public void DoSaveShoppingList()
        {
            try
            {
                this.hProgress.Text = "Saving Shopping List";
                this.hProgress.Task = "saving Shopping list ...";
                //delete all shopping list records
                this.ClearTable("ShoppingList");
                this.dsShoppingList1.Clear();
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dataTable = this.dsShoppingList1.Tables["ShoppingList"];
                HdsTree tv = this.tvShoppingList;
                DataRow row;
                foreach (ShopListNode stTmp in tv.Nodes)
                {
                    row = dataTable.NewRow();
                    if (row != null)
                    {
                        // StoreLocSeq and ItemSeq are written as 0 on store rows, and ItemSeq as 0
                        // on location rows. With the ORDER BY in DoLoadTv, this keeps a store
                        // ahead of its locations and a location ahead of its items on the next
                        // load.
                        row["StoreSeq"] = stTmp.Seq;
                        row["StoreLocSeq"] = 0;
                        row["ItemSeq"] = 0;
                        row["RecType"] = stTmp.Type;
                        row["Descr"] = stTmp.Descr;
                        row["Notes"] = stTmp.Notes;
                        row["Id"] = stTmp.Id;
                        dataTable.Rows.Add(row);
                    }
                    foreach (ShopListNode siLocTmp in stTmp.Nodes)
                    {
                        row = dataTable.NewRow();
                        if (row != null)
                        {
                            row["StoreSeq"] = stTmp.Seq;
                            row["StoreLocSeq"] = siLocTmp.Seq;
                            row["ItemSeq"] = 0;
                            row["RecType"] = siLocTmp.Type;
                            row["Descr"] = siLocTmp.Descr;
                            row["Notes"] = siLocTmp.Notes;
                            row["Id"] = siLocTmp.Id;
                            dataTable.Rows.Add(row);
                        }
                        // Note nodes under an item are not saved as rows. The item's own Notes
                        // value is saved, and DoLoadTv rebuilds the note node from it.
                        foreach (ShopListNode itTmp in siLocTmp.Nodes)
                        {
                            row = dataTable.NewRow();
                            if (row != null)
                            {
                                row["StoreSeq"] = stTmp.Seq;
                                row["StoreLocSeq"] = siLocTmp.Seq;
                                row["ItemSeq"] = itTmp.Seq;
                                row["RecType"] = itTmp.Type;
                                row["Id"] = itTmp.Id;
                                row["Descr"] = itTmp.Descr;
                                row["Notes"] = itTmp.Notes;
                                row["Qty"] = itTmp.Qty;
                                row["Unit"] = itTmp.Unit;
                                row["Buy"] = itTmp.Buy;
                                dataTable.Rows.Add(row);
                            }
                        }
                    }
                }
                this.daShoppingList.Update(this.dsShoppingList1, "ShoppingList");
                // Setting Finished or Error here is what ends the polling loop in DoSaves.
                this.hProgress.Status = ProgressStatus.Finished;
                this.hProgress.Task = "finished";
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Error");
                this.hProgress.Status = ProgressStatus.Error;
            }
        }
        private bool DoAddStores()
        {
            bool result = false;
            try
            {
                //get a list of stores which have items marked for shopping
                string sHold;
                // The inner join keeps only ShopList store rows whose Id matches a Store row.
                // Unmatched rows drop out of the new list.
                sHold = "SELECT ShopList.StoreSeq, ShopList.StoreLocSeq, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, Store.StoreName, Store.Notes FROM  (ShopList INNER JOIN  Store ON ShopList.Id = Store.StoreId) WHERE  (ShopList.RecType = " + 10.ToString() + ") ";
                this.daStore = new InTheHand.Data.Adoce.AdoceDataAdapter(sHold, this.dbcValreFen);
                this.dsStore1 = new DataSet("Store");
                this.daStore.Fill(this.dsStore1, "Store");
                DataTable dt1 = this.dsStore1.Tables["Store"];
                // The first Fill after ClearTable gives an empty table that carries the
                // ShoppingList schema. Each later step fills the same DataSet again. Rows from an
                // earlier step were already accepted by that step's Update, so only this step's
                // new rows are inserted.
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dsl1 = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drsl;
                foreach (DataRow dr1 in dt1.Rows)
                {
                    drsl = dsl1.NewRow();
                    if (drsl != null)
                    {
                        // ShopId is taken from the form counter. The source rows carry no ShopId.
                        drsl["ShopId"] = this.GetNextShoppingListId();
                        drsl["StoreSeq"] = dr1["StoreSeq"];
                        drsl["StoreLocSeq"] = dr1["StoreLocSeq"];
                        drsl["RecType"] = dr1["RecType"];
                        drsl["ItemSeq"] = dr1["ItemSeq"];
                        drsl["Id"] = dr1["Id"];
                        drsl["Descr"] = dr1["StoreName"];
                        drsl["Notes"] = dr1["Notes"];
                        dsl1.Rows.Add(drsl);
                    }
                }
                this.daShoppingList.Update(dsl1);
                result = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Database Error");
                result = false;
            }
            return result;
        }
        private bool DoAddStoreLocations()
        {
            bool result = false;
            try
            {
                string sHold;
                sHold = "SELECT ShopList.StoreSeq, ShopList.StoreLocSeq, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, StoreLocation.Descr, StoreLocation.Notes FROM (ShopList INNER JOIN StoreLocation ON ShopList.Id = StoreLocation.StoreLocId) WHERE (ShopList.RecType = " + 20.ToString() + ") ";
                this.daStoreLoc = new InTheHand.Data.Adoce.AdoceDataAdapter(sHold, this.dbcValreFen);
                this.dsStoreLoc1 = new DataSet("StoreLoc");
                this.daStoreLoc.Fill(this.dsStoreLoc1, "StoreLoc");
                DataTable dt1 = this.dsStoreLoc1.Tables["StoreLoc"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dsl1 = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drsl;
                foreach (DataRow dr1 in dt1.Rows)
                {
                    drsl = dsl1.NewRow();
                    if (drsl != null)
                    {
                        drsl["ShopId"] = this.GetNextShoppingListId();
                        drsl["StoreSeq"] = dr1["StoreSeq"];
                        drsl["StoreLocSeq"] = dr1["StoreLocSeq"];
                        drsl["RecType"] = dr1["RecType"];
                        drsl["ItemSeq"] = dr1["ItemSeq"];
                        drsl["Id"] = dr1["Id"];
                        drsl["Descr"] = dr1["Descr"];
                        drsl["Notes"] = dr1["Notes"];
                        dsl1.Rows.Add(drsl);
                    }
                }
                this.daShoppingList.Update(dsl1);
                result = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Database Error");
                result = false;
            }
            return result;
        }
        private bool DoAddItems()
        {
            bool result = false;
            try
            {
                string sHold;
                // Both joins are inner, so an item appears only if it has a BuyItem row and an
                // Item row. Qty and Unit come from BuyItem, not from Item.
                sHold = "SELECT ShopList.StoreSeq, ShopList.StoreLocSeq, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, Item.Descr, Item.Notes, BuyItem.ItemId, BuyItem.Qty, BuyItem.Unit FROM ((ShopList INNER JOIN BuyItem ON ShopList.Id = BuyItem.ItemId) INNER JOIN Item ON BuyItem.ItemId = Item.ItemId) WHERE (ShopList.RecType = " + 30.ToString() + ")";
                this.daItem = new InTheHand.Data.Adoce.AdoceDataAdapter(sHold, this.dbcValreFen);
                this.dsItem1 = new DataSet("Items");
                this.daItem.Fill(this.dsItem1, "Items");
                DataTable dt1 = this.dsItem1.Tables["Items"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dsl1 = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drsl;
                foreach (DataRow dr1 in dt1.Rows)
                {
                    drsl = dsl1.NewRow();
                    if (drsl != null)
                    {
                        drsl["ShopId"] = this.GetNextShoppingListId();
                        drsl["StoreSeq"] = dr1["StoreSeq"];
                        drsl["StoreLocSeq"] = dr1["StoreLocSeq"];
                        drsl["ItemSeq"] = dr1["ItemSeq"];
                        // These bracketed names must match the column names the provider returns
                        // for this join. They are not the plain names used in the store and
                        // location steps.
                        drsl["RecType"] = dr1["[ShopList].[RecType]"];
                        drsl["Id"] = dr1["Id"];
                        drsl["Descr"] = dr1["Descr"];
                        drsl["Notes"] = dr1["Notes"];
                        drsl["Qty"] = dr1["[BuyItem].[Qty]"];
                        drsl["Unit"] = dr1["[BuyItem].[Unit]"];
                        // Every row added by a rebuild starts with Buy 0, so DoLoadTv shows the
                        // item with Buy false.
                        drsl["Buy"] = (Int16)0;
                        dsl1.Rows.Add(drsl);
                    }
                }
                this.daShoppingList.Update(dsl1);
                result = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Database error");
                result = false;
            }
            return result;
        }
        private bool DoAddSpecialItems()
        {
            bool result = false;
            try
            {
                string sHold;
                // Special items match BuyItem.ItemId against SpecialItemId, the same BuyItem link
                // the regular items use.
                sHold = "SELECT ShopList.Id, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, ShopList.StoreLocSeq, ShopList.StoreSeq, BuyItem.Qty, BuyItem.Unit, SpecialItem.Descr, SpecialItem.Notes FROM ((ShopList INNER JOIN BuyItem ON ShopList.Id = BuyItem.ItemId) INNER JOIN SpecialItem ON BuyItem.ItemId = SpecialItem.SpecialItemId) WHERE (ShopList.RecType = " + 38.ToString() + ")";
                this.daSpecialItem = new InTheHand.Data.Adoce.AdoceDataAdapter(sHold, this.dbcValreFen);
                this.dsSpecialItem1 = new DataSet("SpecialItems");
                this.daSpecialItem.Fill(this.dsSpecialItem1, "SpecialItems");
                DataTable dt1 = this.dsSpecialItem1.Tables["SpecialItems"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dsl1 = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drsl;
                foreach (DataRow dr1 in dt1.Rows)
                {
                    drsl = dsl1.NewRow();
                    if (drsl != null)
                    {
                        drsl["ShopId"] = this.GetNextShoppingListId();
                        drsl["StoreSeq"] = dr1["StoreSeq"];
                        drsl["StoreLocSeq"] = dr1["StoreLocSeq"];
                        drsl["RecType"] = dr1["[ShopList].[RecType]"];
                        drsl["ItemSeq"] = dr1["ItemSeq"];
                        drsl["Id"] = dr1["Id"];
                        drsl["Descr"] = dr1["Descr"];
                        drsl["Notes"] = dr1["Notes"];
                        drsl["Qty"] = dr1["[BuyItem].[Qty]"];
                        drsl["Unit"] = dr1["[BuyItem].[Unit]"];
                        drsl["Buy"] = (Int16)0;
                        dsl1.Rows.Add(drsl);
                    }
                }
                this.daShoppingList.Update(dsl1);
                result = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Database error");
                result = false;
            }
            return result;
        }
        private bool DoAddRecipeItems()
        {
            bool result = false;
            try
            {
                string sHold;
                // Recipe items match BuyItem.ItemId against RecipeItemId.
                sHold = "SELECT ShopList.Id, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, ShopList.StoreLocSeq, ShopList.StoreSeq, BuyItem.Qty, BuyItem.Unit, RecipeItem.Descr, RecipeItem.Notes FROM ((ShopList INNER JOIN BuyItem ON ShopList.Id = BuyItem.ItemId) INNER JOIN RecipeItem ON BuyItem.ItemId = RecipeItem.RecipeItemId) WHERE (ShopList.RecType = " + 35.ToString() + ")";
                this.daRecipeItem = new InTheHand.Data.Adoce.AdoceDataAdapter(sHold, this.dbcValreFen);
                this.dsRecipeItem1 = new DataSet("RecipeItems");
                this.daRecipeItem.Fill(this.dsRecipeItem1, "RecipeItems");
                DataTable dt1 = this.dsRecipeItem1.Tables["RecipeItems"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dsl1 = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drsl;
                foreach (DataRow dr1 in dt1.Rows)
                {
                    drsl = dsl1.NewRow();
                    if (drsl != null)
                    {
                        drsl["ShopId"] = this.GetNextShoppingListId();
                        drsl["StoreSeq"] = dr1["StoreSeq"];
                        drsl["StoreLocSeq"] = dr1["StoreLocSeq"];
                        drsl["RecType"] = dr1["[ShopList].[RecType]"];
                        drsl["ItemSeq"] = dr1["ItemSeq"];
                        drsl["Id"] = dr1["Id"];
                        drsl["Descr"] = dr1["Descr"];
                        drsl["Notes"] = dr1["Notes"];
                        drsl["Qty"] = dr1["[BuyItem].[Qty]"];
                        drsl["Unit"] = dr1["[BuyItem].[Unit]"];
                        drsl["Buy"] = (Int16)0;
                        dsl1.Rows.Add(drsl);
                    }
                }
                this.daShoppingList.Update(dsl1);
                result = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Database error");
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Ids come from this counter, not from the database. They are unique only because
        /// ClearTable empties the table before the first step.
        /// </summary>
        private int GetNextShoppingListId()
        {
            this.nNextId++;
            return this.nNextId;
        }
        /// <summary>
        /// Deletes every row of the named table. It reports failure as false after showing the
        /// message. Callers pass only the constant "ShoppingList".
        /// </summary>
        private bool ClearTable(string sTableName)
        {
            bool bResult = false;
            string sCommand = "DELETE from " + sTableName;
            try
            {
                InTheHand.Data.Adoce.AdoceCommand cmd = new InTheHand.Data.Adoce.AdoceCommand(sCommand, this.dbcValreFen);
                cmd.ExecuteNonQuery();
                bResult = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                string sMessage = "Message: " + exception.Message + "\nOther: " + exception.ToString() + "\n";
                MessageBox.Show(sMessage, "Error");
                bResult = false;
            }
            return bResult;
        }

        private void frmShoppingList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }


        /// <summary>
        /// Buttons are told apart by their image index. 1 saves and closes, 3 closes without
        /// saving, and 0 and 2 do nothing here.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button.ImageIndex == 1)
            {
                this.DoSaves();
                base.Close();
            }
            else if (e.Button.ImageIndex == 3)
            {
                base.Close();
            }
        }
        /// <summary>
        /// Same polling pattern as Load. The UI thread waits on the progress box until the save
        /// thread reports Finished or Error.
        /// </summary>
        private void DoSaves()
        {
            this.hProgress.Text = "Initializing";
            this.hProgress.BringToFront();
            this.hProgress.Show();
            this.hProgress.Refresh();
            bool bDone = false;
            bool error = false;
            // Status still holds Finished from the load; Working here makes the wait last until the
            // save thread reports Finished or Error.
            this.hProgress.Status = ProgressStatus.Working;
            new System.Threading.Thread(new System.Threading.ThreadStart(this.DoSaveShoppingList)).Start();
            while (!bDone)
            {
                this.hProgress.WaitEvent();
                ProgressStatus status = this.hProgress.Status;
                this.hProgress.UpdateText();
                this.hProgress.Refresh();
                if (status == ProgressStatus.Finished)
                {
                    bDone = true;
                }
                else if (status == ProgressStatus.Error)
                {
                    error = true;
                    bDone = true;
                }
            }
            this.hProgress.Hide();
            if (error)
            {
                MessageBox.Show("There was an error saving the data.", "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }
    }
}
