/*
 * Drives the inventory forms from the main menu and checks both what the trees show and what
 * reaches the InventoryList, SelectedRecipes, SelectedSpecialItems and BuyItem tables. A dialog
 * that a click opens is handled by a delegate registered with TestHelper.OnDialog before that
 * click, and the delegate fills in the dialog and closes it. Message answers are preset through
 * TestHelper.MessageAnswer, and TestHelper.Shown is compared with the expected message texts.
 */
using System;
using System.Windows.Forms;
using NUnit.Framework;

namespace CyteNix.Tests
{
    /// <summary>
    /// New Inventory List with its pickers, Change Qty, saving and Resume Inventory.
    /// </summary>
    [TestFixture]
    public class InventoryTests : JobTest
    {
        /// <summary>
        /// Ticks every item whose text matches exactly; a name that matches nothing ticks nothing
        /// and raises no error, so a misspelt name only shows up as a later assertion failure.
        /// </summary>
        private static void Tick(ListView lv, string text)
        {
            foreach (ListViewItem item in lv.Items)
            {
                if (item.Text == text)
                    item.Checked = true;
            }
        }

        /// <summary>
        /// The RecType counts follow the tree. With home items there are 4 locations (20), 8 home
        /// items (30), 3 recipe items (35) and 1 special item (38). Without home items the tree
        /// keeps only Fridge and Pantry, yet the table still holds all 4 location rows and no home
        /// items.
        /// </summary>
        [TestCase(true, "My Home[Fridge[Milk,Eggs[free range],Butter,Minced beef,Champagne[for the party]],"
            + "Pantry[Rice,Coffee,Spaghetti,Tomato sauce[no added sugar]],Bathroom[Toothpaste,Soap],Freezer[Frozen peas]]",
            "20|4,30|8,35|3,38|1")]
        [TestCase(false, "My Home[Fridge[Minced beef,Champagne[for the party]],Pantry[Spaghetti,Tomato sauce[no added sugar]]]",
            "20|4,35|3,38|1")]
        public void NewInventoryListShowsTheChosenRecipesAndSpecialItems(bool bIncludeItems, string tree, string rows)
        {
            TestHelper.Execute("INSERT INTO SelectedRecipes VALUES (1, 201)");
            TestHelper.Call(m_Main, "bnInventory_Click", null, EventArgs.Empty);
            frmInventoryInclude include = TestHelper.Shows<frmInventoryInclude>();
            // The recipe picker is confirmed with bnOK, while the special-items picker below is
            // confirmed through toolbar image index 1, so both ways of saving are used.
            TestHelper.OnDialog<frmSelectRecipes>(delegate(frmSelectRecipes f)
            {
                Tick(TestHelper.Get<ListView>(f, "lvRecipes"), "Spaghetti bolognese");
                TestHelper.Get<Button>(f, "bnOK").PerformClick();
            });
            TestHelper.Get<Button>(include, "bnRecipes").PerformClick();
            TestHelper.OnDialog<frmSelectSpecialItems>(delegate(frmSelectSpecialItems f)
            {
                Tick(TestHelper.Get<ListView>(f, "lvSpecialItems"), "Champagne");
                TestHelper.ClickToolBar(f, 1);
            });
            TestHelper.Get<Button>(include, "bnSpecialItems").PerformClick();
            TestHelper.Get<CheckBox>(include, "chkIncludeItems").Checked = bIncludeItems;

            string shown = null;
            TestHelper.OnDialog<frmInventoryList>(delegate(frmInventoryList f)
            {
                shown = TestHelper.Dump(TestHelper.Tree(f, "tvInventoryList").Nodes);
                f.Close();
            });
            TestHelper.ClickToolBar(include, 1);

            Assert.AreEqual(tree, shown);
            Assert.IsFalse(include.Visible);
            Assert.AreEqual(rows, string.Join(",", TestHelper.Query(
                "SELECT RecType, count(*) FROM InventoryList GROUP BY RecType").ToArray()));
            // A new list is unsaved, so closing it asks.
            CollectionAssert.AreEqual(new string[] { "Save Changes?" }, TestHelper.Shown);
        }

        [Test]
        public void SelectRecipesAddsTheTickedRecipesItemsOnEverySave()
        {
            // The two separate dialogs save Pancakes with bnOK and then Spaghetti bolognese with
            // toolbar image index 1. The expected five rows, with Ids 1 to 5, show that the second
            // save appends to the first rather than replacing it.
            frmSelectRecipes frm = new frmSelectRecipes();
            frm.Show();
            Tick(TestHelper.Get<ListView>(frm, "lvRecipes"), "Pancakes");
            TestHelper.Get<Button>(frm, "bnOK").PerformClick();
            Assert.AreEqual(DialogResult.OK, frm.DialogResult);

            frm = new frmSelectRecipes();
            frm.Show();
            Tick(TestHelper.Get<ListView>(frm, "lvRecipes"), "Spaghetti bolognese");
            TestHelper.ClickToolBar(frm, 1);
            CollectionAssert.AreEqual(new string[] { "1|201", "2|202", "3|203", "4|204", "5|205" },
                TestHelper.Query("SELECT Id, RecipeId FROM SelectedRecipes ORDER BY rowid"));
        }

        [Test]
        public void SelectSpecialItemsKeepsExactlyWhatIsTicked()
        {
            // A row for item 101 exists beforehand, but 101 is not ticked. After bnOK only
            // Champagne's 102 remains, so unlike SelectedRecipes this table is rewritten to
            // exactly the ticked items.
            TestHelper.Execute("INSERT INTO SelectedSpecialItems VALUES (1, 101)");
            frmSelectSpecialItems frm = new frmSelectSpecialItems();
            frm.Show();
            Tick(TestHelper.Get<ListView>(frm, "lvSpecialItems"), "Champagne");
            TestHelper.Get<Button>(frm, "bnOK").PerformClick();
            CollectionAssert.AreEqual(new string[] { "1|102" }, TestHelper.Query("SELECT * FROM SelectedSpecialItems"));
        }

        /// <summary>
        /// imageIndex picks the frmChgQty toolbar button: 1 saves like Change Qty and 3 cancels.
        /// The handler is registered before bnChangeQty is clicked, so it runs on the dialog that
        /// the click opens.
        /// </summary>
        private static void ChangeQty(frmInventoryList frm, int qty, string unit, int imageIndex)
        {
            TestHelper.OnDialog<frmChgQty>(delegate(frmChgQty f)
            {
                f.Value = qty;
                f.txUnit.Text = unit;
                TestHelper.ClickToolBar(f, imageIndex);
            });
            TestHelper.Get<Button>(frm, "bnChangeQty").PerformClick();
        }

        [Test]
        public void ChangeQtySetsTheSelectedItemsQuantityAndUnit()
        {
            frmInventoryList frm = ShowNewInventoryList();
            HdsNodeWnd wnd = TestHelper.Tree(frm, "tvInventoryList");
            InvListNode fridge = (InvListNode)wnd.Nodes[0].Nodes[0];
            InvListNode eggs = (InvListNode)fridge.Nodes[1];
            wnd.SelectedNode = eggs;
            string descr = null;
            TestHelper.OnDialog<frmChgQty>(delegate(frmChgQty f)
            {
                descr = f.lblDescr.Text + " " + f.Value + " " + f.txUnit.Text;
                f.Value = 3;
                f.txUnit.Text = "kg";
                TestHelper.Get<Button>(f, "bnOK").PerformClick();
            });
            TestHelper.Get<Button>(frm, "bnChangeQty").PerformClick();
            // The dialog opens filled from the item, with its description, 12 and pcs.
            Assert.AreEqual("Eggs 12 pcs", descr);
            // The asterisk marks an item with notes, since Eggs has free range. Milk has no notes
            // and shows two spaces instead, as in the resume check below.
            Assert.AreEqual("Eggs * (3 kg)", eggs.Text);

            ChangeQty(frm, 5, "g", 3);
            Assert.AreEqual("Eggs * (3 kg)", eggs.Text, "Cancel leaves the item");

            // Only a location node is selected, so the button must open no dialog and show no
            // message.
            wnd.SelectedNode = fridge;
            TestHelper.Get<Button>(frm, "bnChangeQty").PerformClick();
            CollectionAssert.IsEmpty(TestHelper.Shown, "nothing opens for a location");
        }

        [Test]
        public void OkSavesTheListAndResumeShowsItAgain()
        {
            frmInventoryList frm = ShowNewInventoryList();
            HdsNodeWnd wnd = TestHelper.Tree(frm, "tvInventoryList");
            HtNode fridge = wnd.Nodes[0].Nodes[0];
            HtNode pantry = wnd.Nodes[0].Nodes[1];
            fridge.Expanded = true;
            // Tapping Milk marks it to buy. Return on Butter marks Butter, and ChangeQty then sets
            // it to 3 kg because Butter stays selected. Pantry's second item, Coffee, is marked
            // next.
            TestHelper.Tap(wnd, fridge.Nodes[0]);
            wnd.SelectedNode = fridge.Nodes[2];
            TestHelper.Key(wnd, Keys.Return);
            ChangeQty(frm, 3, "kg", 1);
            wnd.SelectedNode = pantry.Nodes[1];
            TestHelper.Key(wnd, Keys.Return);

            TestHelper.ClickToolBar(frm, 1);
            Assert.IsFalse(frm.Visible);
            CollectionAssert.IsEmpty(TestHelper.Shown, "a saved list does not ask again");
            // BuyItem gets one row per marked item, in tree order: Milk (id 1) with 2 L, Butter
            // (id 3) with the changed 3 kg, and Coffee (id 5) with 1 bag.
            CollectionAssert.AreEqual(new string[] { "1|1|30|2|L", "2|3|30|3|kg", "3|5|30|1|bag" },
                TestHelper.Query("SELECT * FROM BuyItem ORDER BY BuyId"));
            CollectionAssert.AreEqual(new string[] { "1|0|20|1|Fridge||||", "1|1|30|1|Milk||2|L|1", "1|2|30|2|Eggs|free range|12|pcs|0",
                "1|3|30|3|Butter||3|kg|1" },
                TestHelper.Query("SELECT HomeLocSeq, HomeItemSeq, RecType, Id, Descr, Notes, Qty, Unit, Buy FROM InventoryList "
                    + "ORDER BY InventoryId LIMIT 4"));

            string shown = null;
            TestHelper.OnDialog<frmInventoryList>(delegate(frmInventoryList f)
            {
                HtNode home = TestHelper.Tree(f, "tvInventoryList").Nodes[0];
                shown = home.Text + ";" + home.Nodes[0].Nodes[0].Text + ";" + home.Nodes[0].Nodes[2].Text + ";"
                    + ((InvListNode)home.Nodes[1].Nodes[1]).Buy;
                f.Close();
            });
            // Resume must rebuild the tree from the saved rows, showing 3 items to buy, Butter's
            // changed quantity and Coffee's Buy flag.
            TestHelper.Call(m_Main, "bnResumeInventory_Click", null, EventArgs.Empty);
            Assert.AreEqual("My Home (3 items to buy);Milk  (2 L);Butter  (3 kg);True", shown);
        }

        [Test]
        public void ClosingAfterAChangeAsksAndYesSaves()
        {
            TestHelper.Execute("INSERT INTO InventoryList (HomeLocSeq, HomeItemSeq, RecType, Id, Descr, Notes) VALUES (1, 0, 20, 1, 'Fridge', '');"
                + "INSERT INTO InventoryList (HomeLocSeq, HomeItemSeq, RecType, Id, Descr, Notes, Qty, Unit, Buy) VALUES (1, 1, 30, 1, 'Milk', '', 2, 'L', 0)");
            frmInventoryList frm = new frmInventoryList();
            frm.bIsResume = true;
            frm.Show();
            TestHelper.ClickToolBar(frm, 3);
            CollectionAssert.IsEmpty(TestHelper.Shown, "no change, no question");

            frm = new frmInventoryList();
            frm.bIsResume = true;
            frm.Show();
            HdsNodeWnd wnd = TestHelper.Tree(frm, "tvInventoryList");
            wnd.Nodes[0].Nodes[0].Expanded = true;
            // Tapping Milk is the change. With Yes preset, closing through toolbar image index 3
            // asks once and saves Milk as the only BuyItem row.
            TestHelper.Tap(wnd, wnd.Nodes[0].Nodes[0].Nodes[0]);
            TestHelper.MessageAnswer = DialogResult.Yes;
            TestHelper.ClickToolBar(frm, 3);
            CollectionAssert.AreEqual(new string[] { "Save Changes?" }, TestHelper.Shown);
            CollectionAssert.AreEqual(new string[] { "1|1|30|2|L" }, TestHelper.Query("SELECT * FROM BuyItem"));
        }

        private static void Menu(Form frm, string text)
        {
            // Only the first top-level menu is searched, and every item with the given text is
            // clicked.
            foreach (MenuItem item in frm.Menu.MenuItems[0].MenuItems)
            {
                if (item.Text == text)
                    item.PerformClick();
            }
        }

        [Test]
        public void MenuRemovesTheSelectedNodeClearsAndReloads()
        {
            frmInventoryList frm = ShowNewInventoryList();
            HdsNodeWnd wnd = TestHelper.Tree(frm, "tvInventoryList");
            HtNode home = wnd.Nodes[0];
            // Node 2 under My Home is Bathroom. After its removal the remaining locations close up
            // and the selection moves to My Home.
            wnd.SelectedNode = home.Nodes[2];
            Menu(frm, "Remove Selected");
            Assert.AreEqual("Fridge,Pantry,Freezer", string.Join(",", Array.ConvertAll(new HtNode[] { home.Nodes[0], home.Nodes[1], home.Nodes[2] },
                n => ((InvListNode)n).Descr)));
            Assert.AreSame(home, wnd.SelectedNode);

            Menu(frm, "Clear");
            Assert.AreEqual(0, wnd.Count);
            // Pressing Down on the emptied tree must not throw.
            TestHelper.Key(wnd, Keys.Down);

            Menu(frm, "Reload List");
            // Reload brings back all four locations, Bathroom included.
            Assert.AreEqual(4, wnd.Nodes[0].Nodes.Count);
        }
    }
}
