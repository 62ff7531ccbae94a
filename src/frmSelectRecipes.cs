/*
 * Lets the user tick recipes and copies the items of each ticked recipe into the SelectedRecipes
 * table. On load it borrows the connection opened by frmMainPPC, reads every Recipe row and adds
 * one LvRecipe per row to the check-box list. Saving reads the whole SelectedRecipes table,
 * appends one row per RecipeItem of each checked recipe with rising Ids, and writes the additions
 * back through the adapter. The OK button and the toolbar OK button both go through the same save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data; //DataSet is in System.Data namespace
using InTheHand.Data.Adoce;

namespace CyteNix
{
	/// <summary>
	/// Lists recipes with checkboxes. Saving appends the checked recipes' items to SelectedRecipes
	/// and, when that succeeds, returns DialogResult.OK.
	/// </summary>
	public class frmSelectRecipes : System.Windows.Forms.Form
	{
        private System.Windows.Forms.ListView lvRecipes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button bnOK;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Not owned here: it comes from frmMainPPC.Connection, and this form never opens or closes
        /// it.
        /// </summary>
        private AdoceConnection dbcValreFen;
        private AdoceDataAdapter daRecipe;
        private DataSet dsRecipe1;
        private string strRecipeSelect;
        private AdoceDataAdapter daRecipeItem;
        private DataSet dsRecipeItem1;
        private AdoceDataAdapter daSelectedRecipes;
        private DataSet dsSelectedRecipes1;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.Windows.Forms.ToolBarButton toolBarButton3;
        private System.Windows.Forms.ToolBarButton toolBarButton4;
        private string strSelectedRecipesSelect;

		public frmSelectRecipes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Set after InitializeComponent so it replaces the designer's font for the list.
            lvRecipes.Font = new System.Drawing.Font("Arial", 10f, FontStyle.Bold);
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSelectRecipes));
            this.label1 = new System.Windows.Forms.Label();
            this.lvRecipes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.bnOK = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();

            // label1
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline);
            this.label1.ForeColor = System.Drawing.Color.DarkGreen;
			this.label1.Location = new System.Drawing.Point(8, 0);
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.Text = "Recipes:";

            // lvRecipes
            this.lvRecipes.CheckBoxes = true;
            this.lvRecipes.Columns.Add(this.columnHeader1);
            this.lvRecipes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvRecipes.Location = new System.Drawing.Point(8, 24);
			this.lvRecipes.Size = new System.Drawing.Size(216, 192);
            this.lvRecipes.View = System.Windows.Forms.View.Details;

            // columnHeader1
            this.columnHeader1.Text = "Recipes";
            this.columnHeader1.Width = 180;

            // bnOK
            this.bnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.bnOK.Location = new System.Drawing.Point(24, 224);
			this.bnOK.Size = new System.Drawing.Size(184, 32);
            this.bnOK.Text = "Save My Selections";
			this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
            
            // imageList1
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageList1.ImageSize = new System.Drawing.Size(32, 16);
            
            // toolBar1
            this.toolBar1.Buttons.Add(this.toolBarButton1);
            this.toolBar1.Buttons.Add(this.toolBarButton2);
            this.toolBar1.Buttons.Add(this.toolBarButton3);
            this.toolBar1.Buttons.Add(this.toolBarButton4);
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            this.toolBarButton1.ImageIndex = 0;
            this.toolBarButton2.ImageIndex = 1;
            this.toolBarButton3.ImageIndex = 2;
            this.toolBarButton4.ImageIndex = 3;

			// frmSelectRecipes
            this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.bnOK);
            this.Controls.Add(this.lvRecipes);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
			this.Text = "1Trip! Select Recipes";
			this.Load += new System.EventHandler(this.frmSelectRecipes_Load);
		}
		#endregion

        private void frmSelectRecipes_Load(object sender, System.EventArgs e)
        {
            try
            {
                // This must run after frmMainPPC's Load handler has opened the connection; before
                // that the property returns null.
                dbcValreFen = frmMainPPC.Connection;

                DoLvRecipesLoad();
            }
            catch (AdoceException Ex)
            {
                MessageBox.Show(Ex.Message, "Select Recipes - Database Connection attempt failed!");
            }
        }

        /// <summary>
        /// Rebuilds the list from the Recipe table, turning each row into a Recipe wrapped in an
        /// LvRecipe. An AdoceException is shown here rather than passed up to the Load handler.
        /// </summary>
        private void DoLvRecipesLoad()
        {
            try
            {
                strRecipeSelect = "SELECT Descr, Notes, RecipeId" +
                                  " FROM Recipe";
                daRecipe = new AdoceDataAdapter("Recipe", dbcValreFen);
                daRecipe.SelectCommand.CommandText = strRecipeSelect;
                dsRecipe1 = new DataSet("Recipe");
                daRecipe.Fill(dsRecipe1, "Recipe");
                // Cleared before refilling so that a second load would not list every recipe
                // twice.
                this.lvRecipes.Items.Clear();

                int nRows = dsRecipe1.Tables["Recipe"].Rows.Count;
                for (int nRow = 0; nRow < nRows; nRow++)
                {
                    DataRow recipeRow = dsRecipe1.Tables["Recipe"].Rows[nRow];
                    Recipe pRecipe = new Recipe();
                    // The cast needs RecipeId to be a non-null integer; a null Descr or Notes
                    // becomes an empty string through DBNull.ToString.
                    pRecipe.RecipeId = (int)recipeRow["RecipeId"];
                    pRecipe.Descr = recipeRow["Descr"].ToString();
                    pRecipe.Notes = recipeRow["Notes"].ToString();

                    LvRecipe lvRecipe = new LvRecipe(pRecipe);
                    this.lvRecipes.Items.Add(lvRecipe);
                }
            }
            catch (AdoceException e)
            {
                string msg = "Message: " + e.Message + "\nOther: " + e.ToString() + "\n";
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Without a successful save, DialogResult is not set to OK, so a modal caller does not see
        /// OK.
        /// </summary>
        private void bnOK_Click(object sender, System.EventArgs e)
        {
            //we need this for frmShoppingList. Its does a "if (frm2.ShowDialog()== DialogResult.OK)"
            if (SaveSelections())
                this.DialogResult = DialogResult.OK;

            this.Close();   //when "bnOK" form not using this.ShowDialog(), still closes OK.
        }

        /// <summary>
        /// Returns true once Update has run. On an AdoceException it shows the message and returns
        /// false, and if the exception came before Update, nothing is written.
        /// </summary>
        private bool SaveSelections()
        {
            DataTable dt;
            try
            {
                //load the selected recipes
                strSelectedRecipesSelect = "SELECT * FROM SelectedRecipes";
                // The whole table is loaded so that the highest saved Id can be found and Update
                // has a table to add rows to.
                daSelectedRecipes = new AdoceDataAdapter("SelectedRecipes", dbcValreFen);
                daSelectedRecipes.SelectCommand.CommandText = strSelectedRecipesSelect;
                dsSelectedRecipes1 = new DataSet("SelectedRecipes");
                daSelectedRecipes.Fill(dsSelectedRecipes1, "SelectedRecipes");
                dt = dsSelectedRecipes1.Tables["SelectedRecipes"];

                // One adapter and DataSet serve every checked recipe; only the command text
                // changes per recipe.
                daRecipeItem = new AdoceDataAdapter("RecipeItem", dbcValreFen);
                dsRecipeItem1 = new DataSet("RecipeItem");

                // Ids go on after the highest saved one and rise once per added row. For example,
                // two checked recipes with 3 and 2 items get Ids 1 to 5 in an empty table.
                int nRecItemId = 1;
                foreach (DataRow savedRow in dt.Rows)
                {
                    // Example: saved Ids 4 and 9 give a first new Id of 10.
                    nRecItemId = Math.Max(nRecItemId, (int)savedRow["Id"] + 1);
                }
                int nRecipes = lvRecipes.Items.Count;
                for (int nRecipe = 0; nRecipe < nRecipes; nRecipe++)
                {
                    // Unchecked recipes add nothing, and saved rows are never removed here, so
                    // saving the same ticks twice appends their items again.
                    if (lvRecipes.Items[nRecipe].Checked == true)
                    {   //restore the recipe items to the SelectedRecipes
                        LvRecipe selectedRecipe = (LvRecipe)lvRecipes.Items[nRecipe];
                        daRecipeItem.SelectCommand.CommandText = "SELECT RecipeItemId FROM RecipeItem" +
                                                                 " WHERE RecipeId = " + selectedRecipe.Recipe.RecipeId.ToString();
                        // Empties the DataSet so the table read below holds only this recipe's
                        // items, not those of the previous checked recipe.
                        dsRecipeItem1.Clear();
                        daRecipeItem.Fill(dsRecipeItem1, "RecipeItem");

                        DataTable recipeItemDataTable = dsRecipeItem1.Tables["RecipeItem"];
                        foreach (DataRow recipeItemRow in recipeItemDataTable.Rows)
                        {   //create a SelectedRecipes record
                            DataRow selectedRow = dt.NewRow();
                            if (selectedRow != null)
                            {
                                selectedRow["Id"] = nRecItemId++;
                                // The new row's RecipeId column receives the item's RecipeItemId
                                // value.
                                selectedRow["RecipeId"] = (int)recipeItemRow["RecipeItemId"];
                                dt.Rows.Add(selectedRow);
                            }
                        }
                    }
                }
                //Update the table
                daSelectedRecipes.Update(dsSelectedRecipes1, "SelectedRecipes");
                // With no recipe checked, nothing is added and the method still returns true.
                return true;
            }
            catch (AdoceException ex)
            {
                string msg = "Message: " + ex.Message + "\nOther: " + ex.ToString() + "\n";
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Index 1 saves and closes like bnOK. Index 3 closes without saving, so DialogResult is
        /// not OK. Indices 0 and 2 do nothing.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            //image index must match the images and buttons created above
            if (e.Button.ImageIndex == 1)
            {   //button ok
                //we need this for frmShoppingList. Its does a "if (frm2.ShowDialog()== DialogResult.OK)"
                if (SaveSelections())
                    DialogResult = DialogResult.OK;
                this.Close();   //when "bnOK" form not using this.ShowDialog(), still closes OK.
            }
            else if (e.Button.ImageIndex == 3)
            {   //button cancel
                this.Close();
            }
        }
    }
}
