/*
 * Builds a shopping list tree of stores, their locations, and the items to buy at each location,
 * and writes it back to the ShoppingList table. Unless bIsResume is set, Load empties ShoppingList
 * and starts a worker thread that refills it in five steps: stores, locations, items, special
 * items and recipe items. Each step joins ShopList with one source table. While the worker runs,
 * the UI thread loops on the progress control's Status until the worker reports Finished or Error.
 * DoLoadTv then reads the table ordered by its sequence columns, builds the tree, drops empty
 * branches and refreshes the node text. The save button runs DoSaveShoppingList on a second
 * worker, which deletes every row and inserts one row per tree node, and then closes the form.
 */
namespace CyteNix
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Holds the tree, the progress control and one adapter and dataset per source table. The
    /// connection, daShoppingList and dsShoppingList1 are set in Load, and every later add, load
    /// and save step uses them, so none of those steps can run before Load.
    /// </summary>
    public class frmShoppingList : Form
    {
        private Label label1;
        private HdsTree tvShoppingList;
        /// <summary>
        /// When true, Load skips the rebuild and shows ShoppingList exactly as it was last saved.
        /// It must be set before the form loads, because Load reads it only once.
        /// </summary>
        public bool bIsResume = false;
        private HdsProgress hProgress;
        /// <summary>
        /// Taken from frmMainPPC.Connection in Load. This form creates commands and adapters on it
        /// but never opens or closes it.
        /// </summary>
        private InTheHand.Data.Adoce.AdoceConnection dbcValreFen;
        /// <summary>
        /// Starts with strShoppingListSelect. DoLoadTv later replaces its SelectCommand with the
        /// ordered query, and the refill in DoSaveShoppingList then uses that ordered query.
        /// </summary>
        private InTheHand.Data.Adoce.AdoceDataAdapter daShoppingList;
        /// <summary>
        /// Shared target for all five add steps and for the save. Each add step refills it and
        /// appends rows; the save clears it, refills it and appends one row per tree node.
        /// </summary>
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
        /// Last ShopId handed out. It starts at 0 and is never reset, so numbering runs on across
        /// all five add steps. For example, 3 stores and 4 locations get ids 1–3 and then 4–7.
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

            // Shown only while a worker thread runs. Load and DoSaves set its text and hide it
            // again when the worker ends.
            this.hProgress = new HdsProgress
            {
                Location = new Point(20, 32)
            };
            // Added after the tree, so it sits below the tree in z-order; Load and DoSaves call
            // BringToFront before showing it.
            base.Controls.Add(this.hProgress);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four toolbar buttons differ only by ImageIndex 0–3, and toolBar1_ButtonClick tells
        /// them apart by that index, so reordering the images changes which button saves or closes.
        /// The 240×294 client size set here is the size the constructor uses to fit the tree.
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

        /// <summary>
        /// Runs on the UI thread. It takes the shared connection, prepares daShoppingList,
        /// optionally rebuilds the table, and then fills the tree. A failed rebuild or an empty
        /// tree closes the form before the user can act on it.
        /// </summary>
        private void frmShoppingList_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.dbcValreFen = frmMainPPC.Connection;
                this.strShoppingListSelect = "SELECT StoreSeq, StoreLocSeq, ItemSeq,\tRecType, Id, Descr, Notes, Qty, Unit, Buy, ShopId FROM ShoppingList";
                // Created before the worker starts because every add step and the later save fill
                // and update through this adapter.
                this.daShoppingList = new InTheHand.Data.Adoce.AdoceDataAdapter(this.strShoppingListSelect, this.dbcValreFen);
                this.dsShoppingList1 = new DataSet("ShoppingList");
                // On resume, whatever rows ShoppingList already holds are displayed as they are.
                // Otherwise the table is rebuilt from ShopList before anything is shown.
                if (!this.bIsResume)
                {
                    this.hProgress.Text = "Initializing";
                    this.hProgress.BringToFront();
                    this.hProgress.Show();
                    this.hProgress.Refresh();
                    bool bDone = false;
                    bool bErr = false;
                    // DoShoppingListCreate reports back only through hProgress.Status and Task.
                    // Load waits here instead of returning, so the tree is built only after the
                    // table is complete.
                    new System.Threading.Thread(new System.Threading.ThreadStart(this.DoShoppingListCreate)).Start();
                    while (!bDone)
                    {
                        // Each pass blocks in WaitEvent and then takes one snapshot of Status,
                        // used both for the text refresh and for the exit test. Any status other
                        // than Finished or Error keeps the UI thread in this loop, repainting only
                        // the progress control.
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
                            bErr = true;
                            bDone = true;
                        }
                    }
                    this.hProgress.Hide();
                    // The failing step has already shown its own database message. This one closes
                    // the form, and the return keeps DoLoadTv from running on a closing form.
                    if (bErr)
                    {
                        MessageBox.Show("There was an error loading the data.",
                            "Data Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        base.Close();
                        return;
                    }
                }
                // Also runs on resume, when it reads whatever the table held from the last save.
                this.DoLoadTv();
                // DoLoadTv removes locations without items and then stores without locations, so
                // zero top-level nodes means no item rows were left to show.
                if (this.tvShoppingList.m_NodeWnd.Nodes.Count > 0)
                {
                    // Expands and selects the first store so the list opens on its contents.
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
                MessageBox.Show(exception.Message, "Select Special Items - Database Connection attempt failed!");
            }
        }

        /// <summary>
        /// Body of the worker thread. Each step runs only if the one before it succeeded, and the
        /// first failure sets Error and skips the rest; Finished is set only after all five steps
        /// succeed. Insertion order does not decide the tree layout, because DoLoadTv sorts by the
        /// sequence columns. Each add step shows its own message box on a database error.
        /// </summary>
        private void DoShoppingListCreate()
        {
            this.hProgress.Status = ProgressStatus.Working;
            this.hProgress.Text = "Loading Shopping List";
            this.hProgress.Task = "clearing old Shopping list...";
            // The add steps only append rows, so the table is emptied first; without this, rows
            // from an earlier build would stay and be listed twice.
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
        /// Builds the tree in a single pass that relies on row order. Locations attach to the most
        /// recent store node and items to the most recent location node. ORDER BY StoreSeq,
        /// StoreLocSeq, ItemSeq, RecType puts a store row ahead of its locations only if its
        /// StoreLocSeq is lower than theirs, which holds for the 0 that DoSaveShoppingList writes.
        /// </summary>
        private void DoLoadTv()
        {
            // Paired with the EndUpdate at the end of the try, so the tree repaints once after all
            // nodes are added.
            this.tvShoppingList.BeginUpdate();
            try
            {
                InTheHand.Data.Adoce.AdoceCommand dbCommand = this.dbcValreFen.CreateCommand();
                string sCmdText = "";
                sCmdText = "SELECT StoreSeq, StoreLocSeq, RecType, ItemSeq, Id, Descr, Notes, Qty, Unit, Buy, ShopId FROM ShoppingList ";
                sCmdText += " ORDER BY StoreSeq, StoreLocSeq, ItemSeq, RecType;";
                dbCommand.CommandText = sCmdText;
                // This also replaces the adapter's select for later fills, including the refill in
                // DoSaveShoppingList.
                this.daShoppingList.SelectCommand = dbCommand;
                // A new local dataset keeps these rows apart from dsShoppingList1, which the add
                // and save steps fill.
                DataSet dsShoppingList = new DataSet("ShoppingList");
                dsShoppingList.Clear();
                this.daShoppingList.Fill(dsShoppingList, "ShoppingList");
                DataTable dtShoppingList = dsShoppingList.Tables["ShoppingList"];
                this.tvShoppingList.Clear();

                ShopListNode storeNode = null;
                ShopListNode siLocNode = null;
                ShopListNode itemNode = null;
                ShopListNode notesNode = null;
                // RecType, the Seq columns, Qty and Buy are unboxed as Int16 and Id as int, so
                // each column must hold exactly that type or the cast throws. A row whose RecType
                // matches none of the five branches is skipped.
                foreach (DataRow row in dtShoppingList.Rows)
                {
                    if ((short)row["RecType"] == (int)NodeType.Store)
                    {
                        storeNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.Black,
                            ImageIndex = (int)InventoryImages.tvi_home_collapsed,
                            ExpandedImageIndex = (int)InventoryImages.tvi_home_expanded,
                            Type = NodeType.Store,
                            Descr = row["Descr"].ToString(),
                            Id = (int)row["Id"],
                            Seq = (Int16)row["StoreSeq"],
                        };
                        this.tvShoppingList.AddNode(storeNode);
                    }
                    else if ((short)row["RecType"] == (int)NodeType.Location)
                    {
                        siLocNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkGreen,
                            ImageIndex = (int)InventoryImages.tvi_loc_collapsed,
                            ExpandedImageIndex = (int)InventoryImages.tvi_loc_expanded,
                            Type = NodeType.Location,
                            Descr = row["Descr"].ToString(),
                            Id = (int)row["Id"],
                            Seq = (Int16)row["StoreLocSeq"],
                        };
                        // Attaches to the most recent store row, so a location row that sorts
                        // ahead of every store row finds storeNode null.
                        storeNode.AddNode(siLocNode);
                    }
                    else if ((short)row["RecType"] == (int)NodeType.Item)
                    {
                        itemNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkBlue,
                            ImageIndex = (int)InventoryImages.tvi_item_nobuy,//items icon
                            ExpandedImageIndex = (int)InventoryImages.tvi_item_nobuy,
                            Type = NodeType.Item,
                            Descr = row["Descr"].ToString(),
                            Id = (int)row["Id"],
                            Seq = (Int16)row["ItemSeq"],
                            Notes = row["Notes"].ToString(),
                            Qty = (Int16)row["Qty"],
                            Unit = row["Unit"].ToString()
                        };
                        // Buy is stored as Int16, and any nonzero value counts as bought.
                        if ((Int16)row["Buy"] != 0)
                        {
                            itemNode.Buy = true;
                        }
                        else
                        {
                            itemNode.Buy = false;
                        }
                        // Attaches to the most recent location row; an item that sorts ahead of
                        // every location row finds siLocNode null.
                        siLocNode.AddNode(itemNode);
                        // Notes are shown as a child node of their item, with the note text as the
                        // node's text. The save never writes these child nodes; they are rebuilt
                        // from the item's Notes on every load.
                        if (itemNode.Notes.Length > 0)
                        {
                            notesNode = new ShopListNode
                            {
                                NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic),
                                ForeColor = Color.DarkRed,
                                ImageIndex = (int)InventoryImages.tvi_notes,
                                ExpandedImageIndex = (int)InventoryImages.tvi_notes,
                                Type = NodeType.Notes,
                                Descr = row["Notes"].ToString(),
                                Id = (int)row["Id"],
                                Seq = (Int16)row["ItemSeq"],
                            };
                            itemNode.AddNode(notesNode);
                        }
                    }
                    else if ((short)row["RecType"] == (int)NodeType.RecipeItem)
                    {
                        // Built the same way as a plain item, with its own color and icon so
                        // recipe items stand out in the list.
                        itemNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkMagenta,
                            ImageIndex = (int)InventoryImages.tvi_recipeitem_nobuy,
                            ExpandedImageIndex = (int)InventoryImages.tvi_recipeitem_nobuy,
                            Type = NodeType.RecipeItem,
                            Descr = row["Descr"].ToString(),
                            Id = (int)row["Id"],
                            Seq = (Int16)row["ItemSeq"],
                            Notes = row["Notes"].ToString(),
                            Qty = (Int16)row["Qty"],
                            Unit = row["Unit"].ToString()
                        };
                        if ((Int16)row["Buy"] != 0)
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
                            notesNode = new ShopListNode
                            {
                                NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic),
                                ForeColor = Color.DarkRed,
                                ImageIndex = (int)InventoryImages.tvi_notes,
                                ExpandedImageIndex = (int)InventoryImages.tvi_notes,
                                Type = NodeType.Notes,
                                Descr = row["Notes"].ToString(),
                                Id = (int)row["Id"],
                                Seq = (Int16)row["ItemSeq"],
                            };
                            itemNode.AddNode(notesNode);
                        }
                    }
                    else if ((short)row["RecType"] == (int)NodeType.SpecialItem)
                    {
                        // Built the same way as a plain item, with its own color and icon so
                        // special items stand out in the list.
                        itemNode = new ShopListNode
                        {
                            NodeFont = new Font("Arial", 8.25F, FontStyle.Bold),
                            ForeColor = Color.DarkCyan,
                            ImageIndex = (int)InventoryImages.tvi_specialitem_nobuy,
                            ExpandedImageIndex = (int)InventoryImages.tvi_specialitem_nobuy,
                            Type = NodeType.SpecialItem,
                            Descr = row["Descr"].ToString(),
                            Id = (int)row["Id"],
                            Seq = (Int16)row["ItemSeq"],
                            Notes = row["Notes"].ToString(),
                            Qty = (Int16)row["Qty"],
                            Unit = row["Unit"].ToString()
                        };
                        if ((Int16)row["Buy"] != 0)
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
                            notesNode = new ShopListNode
                            {
                                NodeFont = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic),
                                ForeColor = Color.DarkRed,
                                ImageIndex = (int)InventoryImages.tvi_notes,
                                ExpandedImageIndex = (int)InventoryImages.tvi_notes,
                                Type = NodeType.Notes,
                                Descr = row["Notes"].ToString(),
                                Id = (int)row["Id"],
                                Seq = (Int16)row["ItemSeq"],
                            };
                            itemNode.AddNode(notesNode);
                        }
                    }
                }
                // Removes locations that have no items. Walking the index backward keeps the
                // unvisited lower indexes valid after each Remove: with locations 0, 1 and 2 where
                // 1 is empty, n runs 2, 1, 0, and removing 1 shifts only index 2, which was
                // already visited.
                foreach (ShopListNode stTmp in this.tvShoppingList.Nodes)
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
                for (int n = this.tvShoppingList.Nodes.Count - 1; n > -1; n--)
                {
                    // Runs after the location pruning, so a store whose only locations were empty
                    // is now childless and is removed as well.
                    ShopListNode stTmp = (ShopListNode)this.tvShoppingList.Nodes[n];
                    if (stTmp.Nodes.Count < 1)
                    {
                        this.tvShoppingList.Nodes.Remove(stTmp);
                    }
                }
                // Tell all the nodes to [re]create their display text.
                // Stores section.
                foreach (ShopListNode stTmp in this.tvShoppingList.Nodes)
                {
                    // Text is refreshed bottom-up: each location's items first, then the location,
                    // then its store. Notes nodes are not refreshed here.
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
                // Shows both the short message and the full exception text.
                string sMessage = "Message: " + exception.Message + "\nDetails: " + exception.ToString() + "\n";
                MessageBox.Show(sMessage, "Error");
            }
        }
        /// <summary>
        /// Public, but in this file it runs only on the worker thread that DoSaves starts, and it
        /// reports through hProgress. It deletes every ShoppingList row and then inserts one row
        /// per store, location and item node in tree order, so the table mirrors the tree. For
        /// example, store Seq 2, location Seq 5 and item Seq 7 give rows (2,0,0), (2,5,0) and
        /// (2,5,7) for StoreSeq, StoreLocSeq and ItemSeq, which DoLoadTv's ORDER BY returns in that
        /// same order.
        /// </summary>
        public void DoSaveShoppingList()
        {
            try
            {
                this.hProgress.Text = "Saving Shopping List";
                this.hProgress.Task = "saving Shopping list ...";
                //delete all shopping list records
                this.ClearTable("ShoppingList");
                // The table was just emptied, so this fill through the ordered select brings back
                // no rows; it only gives the dataset the ShoppingList schema that NewRow needs.
                this.dsShoppingList1.Clear();
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dataTable = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow row;
                foreach (ShopListNode stTmp in this.tvShoppingList.Nodes)
                {
                    row = dataTable.NewRow();
                    if (row != null)
                    {
                        row["StoreSeq"] = stTmp.Seq;
                        // Zero location and item sequences sort a store row ahead of all its
                        // locations, and zero item sequence does the same for a location row.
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
                        // Only three levels are walked, so Notes child nodes produce no rows of
                        // their own.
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
                // A single Update writes every row added above.
                this.daShoppingList.Update(this.dsShoppingList1, "ShoppingList");
                // Finished or, from the catch, Error is the status that ends the wait loop in
                // DoSaves.
                this.hProgress.Status = ProgressStatus.Finished;
                this.hProgress.Task = "finished";
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Error");
                this.hProgress.Status = ProgressStatus.Error;
            }
        }
        /// <summary>
        /// Copies each ShopList row of the store type into ShoppingList, taking the store's name
        /// and notes from Store. The inner join drops any ShopList row whose Id has no matching
        /// StoreId. Returns false after showing a message on a database error.
        /// </summary>
        private bool DoAddStores()
        {
            bool result = false;
            try
            {
                //get a list of stores which have items marked for shopping
                string sql;
                sql = "SELECT ShopList.StoreSeq, ShopList.StoreLocSeq, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, Store.StoreName, Store.Notes FROM  (ShopList INNER JOIN  Store ON ShopList.Id = Store.StoreId) WHERE  (ShopList.RecType = " + (int)NodeType.Store + ") ";
                this.daStore = new InTheHand.Data.Adoce.AdoceDataAdapter(sql, this.dbcValreFen);
                this.dsStore1 = new DataSet("Store");
                // The source rows are read in full before any target row is written.
                this.daStore.Fill(this.dsStore1, "Store");
                DataTable dtSource = this.dsStore1.Tables["Store"];
                // The shared target is refilled before appending, so the ShoppingList schema is in
                // place even on the first step.
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dtTarget = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drNew;
                foreach (DataRow drSource in dtSource.Rows)
                {
                    drNew = dtTarget.NewRow();
                    if (drNew != null)
                    {
                        // Each new row gets the next number from the counter shared by all five
                        // steps.
                        drNew["ShopId"] = this.GetNextShoppingListId();
                        drNew["StoreSeq"] = drSource["StoreSeq"];
                        drNew["StoreLocSeq"] = drSource["StoreLocSeq"];
                        drNew["RecType"] = drSource["RecType"];
                        drNew["ItemSeq"] = drSource["ItemSeq"];
                        drNew["Id"] = drSource["Id"];
                        drNew["Descr"] = drSource["StoreName"];
                        drNew["Notes"] = drSource["Notes"];
                        dtTarget.Rows.Add(drNew);
                    }
                }
                // Writes the rows added in this loop to the database before the next step starts.
                this.daShoppingList.Update(dtTarget);
                result = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Database Error");
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Works the same way as DoAddStores, for location rows, taking Descr and Notes from
        /// StoreLocation. A location with no matching StoreLocId is dropped by the join.
        /// </summary>
        private bool DoAddStoreLocations()
        {
            bool result = false;
            try
            {
                string sql;
                sql = "SELECT ShopList.StoreSeq, ShopList.StoreLocSeq, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, StoreLocation.Descr, StoreLocation.Notes FROM (ShopList INNER JOIN StoreLocation ON ShopList.Id = StoreLocation.StoreLocId) WHERE (ShopList.RecType = " + (int)NodeType.Location + ") ";
                this.daStoreLoc = new InTheHand.Data.Adoce.AdoceDataAdapter(sql, this.dbcValreFen);
                this.dsStoreLoc1 = new DataSet("StoreLoc");
                this.daStoreLoc.Fill(this.dsStoreLoc1, "StoreLoc");
                DataTable dtSource = this.dsStoreLoc1.Tables["StoreLoc"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dtTarget = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drNew;
                foreach (DataRow drSource in dtSource.Rows)
                {
                    drNew = dtTarget.NewRow();
                    if (drNew != null)
                    {
                        drNew["ShopId"] = this.GetNextShoppingListId();
                        drNew["StoreSeq"] = drSource["StoreSeq"];
                        drNew["StoreLocSeq"] = drSource["StoreLocSeq"];
                        drNew["RecType"] = drSource["RecType"];
                        drNew["ItemSeq"] = drSource["ItemSeq"];
                        drNew["Id"] = drSource["Id"];
                        drNew["Descr"] = drSource["Descr"];
                        drNew["Notes"] = drSource["Notes"];
                        dtTarget.Rows.Add(drNew);
                    }
                }
                this.daShoppingList.Update(dtTarget);
                result = true;
            }
            catch (InTheHand.Data.Adoce.AdoceException exception)
            {
                MessageBox.Show(exception.Message, "Database Error");
                result = false;
            }
            return result;
        }
        /// <summary>
        /// An item needs both a BuyItem row, for Qty and Unit, and an Item row, for Descr and
        /// Notes; if either is missing the join drops it. Every copied row starts with Buy set to
        /// 0.
        /// </summary>
        private bool DoAddItems()
        {
            bool result = false;
            try
            {
                string sql;
                sql = "SELECT ShopList.StoreSeq, ShopList.StoreLocSeq, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, Item.Descr, Item.Notes, BuyItem.ItemId, BuyItem.Qty, BuyItem.Unit FROM ((ShopList INNER JOIN BuyItem ON ShopList.Id = BuyItem.ItemId) INNER JOIN Item ON BuyItem.ItemId = Item.ItemId) WHERE (ShopList.RecType = " + (int)NodeType.Item + ")";
                this.daItem = new InTheHand.Data.Adoce.AdoceDataAdapter(sql, this.dbcValreFen);
                this.dsItem1 = new DataSet("Items");
                this.daItem.Fill(this.dsItem1, "Items");
                DataTable dtSource = this.dsItem1.Tables["Items"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dtTarget = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drNew;
                foreach (DataRow drSource in dtSource.Rows)
                {
                    drNew = dtTarget.NewRow();
                    if (drNew != null)
                    {
                        drNew["ShopId"] = this.GetNextShoppingListId();
                        drNew["StoreSeq"] = drSource["StoreSeq"];
                        drNew["StoreLocSeq"] = drSource["StoreLocSeq"];
                        drNew["ItemSeq"] = drSource["ItemSeq"];
                        // RecType, Qty and Unit are read under bracketed table-qualified names,
                        // while the other columns use bare names. These keys must match the column
                        // names the join actually returns.
                        drNew["RecType"] = drSource["[ShopList].[RecType]"];
                        drNew["Id"] = drSource["Id"];
                        drNew["Descr"] = drSource["Descr"];
                        drNew["Notes"] = drSource["Notes"];
                        drNew["Qty"] = drSource["[BuyItem].[Qty]"];
                        drNew["Unit"] = drSource["[BuyItem].[Unit]"];
                        // Boxed as Int16 to match the Int16 cast DoLoadTv applies to Buy.
                        drNew["Buy"] = (Int16)0;
                        dtTarget.Rows.Add(drNew);
                    }
                }
                this.daShoppingList.Update(dtTarget);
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
        /// Works the same way as DoAddItems, except the text comes from SpecialItem, matched by
        /// SpecialItemId through BuyItem.
        /// </summary>
        private bool DoAddSpecialItems()
        {
            bool result = false;
            try
            {
                string sql;
                sql = "SELECT ShopList.Id, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, ShopList.StoreLocSeq, ShopList.StoreSeq, BuyItem.Qty, BuyItem.Unit, SpecialItem.Descr, SpecialItem.Notes FROM ((ShopList INNER JOIN BuyItem ON ShopList.Id = BuyItem.ItemId) INNER JOIN SpecialItem ON BuyItem.ItemId = SpecialItem.SpecialItemId) WHERE (ShopList.RecType = " + (int)NodeType.SpecialItem + ")";
                this.daSpecialItem = new InTheHand.Data.Adoce.AdoceDataAdapter(sql, this.dbcValreFen);
                this.dsSpecialItem1 = new DataSet("SpecialItems");
                this.daSpecialItem.Fill(this.dsSpecialItem1, "SpecialItems");
                DataTable dtSource = this.dsSpecialItem1.Tables["SpecialItems"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dtTarget = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drNew;
                foreach (DataRow drSource in dtSource.Rows)
                {
                    drNew = dtTarget.NewRow();
                    if (drNew != null)
                    {
                        drNew["ShopId"] = this.GetNextShoppingListId();
                        drNew["StoreSeq"] = drSource["StoreSeq"];
                        drNew["StoreLocSeq"] = drSource["StoreLocSeq"];
                        drNew["RecType"] = drSource["[ShopList].[RecType]"];
                        drNew["ItemSeq"] = drSource["ItemSeq"];
                        drNew["Id"] = drSource["Id"];
                        drNew["Descr"] = drSource["Descr"];
                        drNew["Notes"] = drSource["Notes"];
                        drNew["Qty"] = drSource["[BuyItem].[Qty]"];
                        drNew["Unit"] = drSource["[BuyItem].[Unit]"];
                        drNew["Buy"] = (Int16)0;
                        dtTarget.Rows.Add(drNew);
                    }
                }
                this.daShoppingList.Update(dtTarget);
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
        /// Works the same way as DoAddItems, except the text comes from RecipeItem, matched by
        /// RecipeItemId through BuyItem.
        /// </summary>
        private bool DoAddRecipeItems()
        {
            bool result = false;
            try
            {
                string sql;
                sql = "SELECT ShopList.Id, ShopList.ItemSeq, ShopList.RecType, ShopList.Id, ShopList.StoreLocSeq, ShopList.StoreSeq, BuyItem.Qty, BuyItem.Unit, RecipeItem.Descr, RecipeItem.Notes FROM ((ShopList INNER JOIN BuyItem ON ShopList.Id = BuyItem.ItemId) INNER JOIN RecipeItem ON BuyItem.ItemId = RecipeItem.RecipeItemId) WHERE (ShopList.RecType = " + (int)NodeType.RecipeItem + ")";
                this.daRecipeItem = new InTheHand.Data.Adoce.AdoceDataAdapter(sql, this.dbcValreFen);
                this.dsRecipeItem1 = new DataSet("RecipeItems");
                this.daRecipeItem.Fill(this.dsRecipeItem1, "RecipeItems");
                DataTable dtSource = this.dsRecipeItem1.Tables["RecipeItems"];
                this.daShoppingList.Fill(this.dsShoppingList1, "ShoppingList");
                DataTable dtTarget = this.dsShoppingList1.Tables["ShoppingList"];
                DataRow drNew;
                foreach (DataRow drSource in dtSource.Rows)
                {
                    drNew = dtTarget.NewRow();
                    if (drNew != null)
                    {
                        drNew["ShopId"] = this.GetNextShoppingListId();
                        drNew["StoreSeq"] = drSource["StoreSeq"];
                        drNew["StoreLocSeq"] = drSource["StoreLocSeq"];
                        drNew["RecType"] = drSource["[ShopList].[RecType]"];
                        drNew["ItemSeq"] = drSource["ItemSeq"];
                        drNew["Id"] = drSource["Id"];
                        drNew["Descr"] = drSource["Descr"];
                        drNew["Notes"] = drSource["Notes"];
                        drNew["Qty"] = drSource["[BuyItem].[Qty]"];
                        drNew["Unit"] = drSource["[BuyItem].[Unit]"];
                        drNew["Buy"] = (Int16)0;
                        dtTarget.Rows.Add(drNew);
                    }
                }
                this.daShoppingList.Update(dtTarget);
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
        /// Increments before returning, so the first id is 1. It is called only from the add steps,
        /// which all run on the one worker thread.
        /// </summary>
        private int GetNextShoppingListId()
        {
            this.nNextId++;
            return this.nNextId;
        }
        /// <summary>
        /// Deletes every row of the named table in one command. The name is joined into the SQL
        /// text, and the only value passed here is the constant "ShoppingList". Returns false after
        /// showing the error.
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
        /// ImageIndex 1 saves and then closes, 3 closes without saving, and 0 and 2 do nothing
        /// here.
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
        /// Uses the same wait pattern as Load, but for DoSaveShoppingList: the UI thread blocks in
        /// the loop until the worker reports Finished or Error.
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
            // Shows the message and closes here; after DoSaves returns, the toolbar handler calls
            // Close as well.
            if (error)
            {
                MessageBox.Show("There was an error saving the data.", "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }
    }
}
