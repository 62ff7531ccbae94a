/*
 * Drives the inventory and shopping trees with simulated keys, taps and paint calls, then checks
 * selection, expansion, the Buy flag and the "items to buy" totals written into parent node text.
 * Each test builds a fresh tree through NewInventoryTree or NewShoppingTree, and the shopping tree
 * first inserts three BuyItem rows so the form has data to load. Press records the Descr of the
 * selection after every key, so a whole navigation sequence is checked as one string. The last
 * test posts a key to a modal form and reads the result in a later callback before closing it.
 */
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace CyteNix.Tests
{
    /// <summary>
    /// The trees of the inventory and shopping lists, built by the forms' own LoadTv and DoLoadTv.
    /// </summary>
    [TestFixture]
    public class TreeTests : JobTest
    {
        private HdsNodeWnd NewInventoryTree()
        {
            return TestHelper.Tree(ShowNewInventoryList(), "tvInventoryList");
        }

        private HdsNodeWnd NewShoppingTree()
        {
            // The rows are inserted before the form is created and shown, because the assertions
            // below expect a Supermarket with Dairy items and a second store node.
            TestHelper.Execute("INSERT INTO BuyItem VALUES (1, 1, 30, 2, 'L'), (2, 3, 30, 1, 'pack'), (3, 6, 30, 1, 'tube')");
            frmShoppingList frm = new frmShoppingList();
            frm.bIsResume = false;
            frm.Show();
            HdsNodeWnd wnd = TestHelper.Tree(frm, "tvShoppingList");
            // Paints the tree once before any test uses it, the same step the inventory test takes
            // before reading a node's TextRect.
            TestHelper.Paint(wnd);
            return wnd;
        }

        /// <summary>
        /// Sends each key in turn and appends the selected node's Descr plus a semicolon, so Down,
        /// Down from the root yields "Fridge;Pantry;". Every selection is cast to InvListNode, so
        /// this suits only the inventory tree.
        /// </summary>
        private static string Press(HdsNodeWnd wnd, params Keys[] keys)
        {
            string path = "";
            foreach (Keys key in keys)
            {
                TestHelper.Key(wnd, key);
                path += ((InvListNode)wnd.SelectedNode).Descr + ";";
            }
            return path;
        }

        [Test]
        public void ArrowKeysMoveTheSelectionWrappingAtTheEnds()
        {
            HdsNodeWnd wnd = NewInventoryTree();
            // The inventory tree starts with its root selected.
            Assert.AreEqual("My Home", ((InvListNode)wnd.SelectedNode).Descr);
            // Down enters an expanded node and passes a collapsed one; Right expands into the first
            // child; Left goes to the parent, then collapses it.
            Assert.AreEqual("Fridge;Pantry;Rice;Pantry;Pantry;",
                Press(wnd, Keys.Down, Keys.Down, Keys.Right, Keys.Left, Keys.Left));
            // The second Left keeps Pantry selected but leaves it collapsed.
            Assert.IsFalse(wnd.SelectedNode.Expanded);
            // Up from the first node wraps to the last visible one, and Down from it back to the top.
            Assert.AreEqual("Fridge;My Home;Freezer;My Home;",
                Press(wnd, Keys.Up, Keys.Up, Keys.Up, Keys.Down));
        }

        [Test]
        public void ReturnAndATapOnTheIconToggleBuyWithTheInventoryTotals()
        {
            HdsNodeWnd wnd = NewInventoryTree();
            InvListNode home = (InvListNode)wnd.Nodes[0];
            InvListNode fridge = (InvListNode)home.Nodes[0];
            // Down reaches Fridge and Right expands it, selecting its first child, which the test
            // names milk.
            Press(wnd, Keys.Down, Keys.Right);
            InvListNode milk = (InvListNode)wnd.SelectedNode;
            InvListNode eggs = (InvListNode)fridge.Nodes[1];

            TestHelper.Key(wnd, Keys.Return);
            Assert.IsTrue(milk.Buy);
            TestHelper.Tap(wnd, eggs);
            Assert.AreSame(eggs, wnd.SelectedNode);
            Assert.IsTrue(eggs.Buy);
            // Fridge's text has two spaces before the count and My Home's one; both toggled
            // children are counted and the total rolls up to the root.
            Assert.AreEqual("Fridge  (2 items to buy)", fridge.Text);
            Assert.AreEqual("My Home (2 items to buy)", home.Text);

            TestHelper.Tap(wnd, milk);
            Assert.IsFalse(milk.Buy);
            Assert.AreEqual("My Home (1 items to buy)", home.Text);

            // A tap on the text selects without toggling.
            TestHelper.Paint(wnd);
            // Offsets of 4 and 2 put the point inside the text rectangle and away from the icon.
            TapAt(wnd, (int)milk.TextRect.X + 4, (int)milk.TextRect.Y + 2);
            Assert.AreSame(milk, wnd.SelectedNode);
            Assert.IsFalse(milk.Buy);
        }

        private static void TapAt(HdsNodeWnd wnd, int x, int y)
        {
            // Calls OnMouseDown directly with a single left-button press at the given client
            // coordinates.
            TestHelper.Call(wnd, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        [Test]
        public void ReturnInTheShoppingTreeCountsWhatIsLeftToBuy()
        {
            HdsNodeWnd wnd = NewShoppingTree();
            ShopListNode market = (ShopListNode)wnd.Nodes[0];
            ShopListNode dairy = (ShopListNode)market.Nodes[0];
            // Two items start out to buy, so marking Milk leaves one and marking the second Dairy
            // item leaves zero.
            Assert.AreEqual("Supermarket (2 items to buy)", market.Text);
            TestHelper.Key(wnd, Keys.Right);
            TestHelper.Key(wnd, Keys.Right);
            ShopListNode milk = (ShopListNode)wnd.SelectedNode;
            Assert.AreEqual("Milk", milk.Descr);

            TestHelper.Key(wnd, Keys.Return);
            Assert.IsTrue(milk.Buy);
            Assert.AreEqual("Dairy  (1 items to buy)", dairy.Text);
            Assert.AreEqual("Supermarket (1 items to buy)", market.Text);
            TestHelper.Tap(wnd, dairy.Nodes[1]);
            Assert.AreEqual("Supermarket (0 items to buy)", market.Text);
        }

        [Test]
        public void ATapOnAStoreIconExpandsIt()
        {
            HdsNodeWnd wnd = NewShoppingTree();
            ShopListNode pharmacy = (ShopListNode)wnd.Nodes[1];
            Assert.IsFalse(pharmacy.Expanded);
            // On a store node a tap expands instead of toggling Buy, and a second tap collapses it
            // again.
            TestHelper.Tap(wnd, pharmacy);
            Assert.IsTrue(pharmacy.Expanded);
            Assert.AreSame(pharmacy, wnd.SelectedNode);
            TestHelper.Tap(wnd, pharmacy);
            Assert.IsFalse(pharmacy.Expanded);
        }

        [Test]
        public void ATreeBelowTheFormsTopKeepsItsPartsAndBorderInside()
        {
            HdsNodeWnd wnd = NewShoppingTree();
            HdsTree tree = (HdsTree)wnd.Parent;
            // The node window sits one pixel in from the corner; the 12-pixel scrollbar ends one
            // pixel before the right edge and is two pixels shorter than the tree.
            Assert.AreEqual(new Point(1, 1), wnd.Location);
            Assert.AreEqual(new Rectangle(tree.Width - 13, 0, 12, tree.Height - 2), tree.m_ScrollBar.Bounds);
            Bitmap bmp = new Bitmap(tree.Width, tree.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // OnPaint draws into an offscreen bitmap so the border pixels can be read back.
                TestHelper.Call(tree, "OnPaint", new PaintEventArgs(g, tree.ClientRectangle));
            }
            // The bottom-left and top-right pixels must be blue, showing the border lies on the
            // tree's own edges.
            Assert.AreEqual(Color.Blue.ToArgb(), bmp.GetPixel(0, tree.Height - 1).ToArgb());
            Assert.AreEqual(Color.Blue.ToArgb(), bmp.GetPixel(tree.Width - 1, 0).ToArgb());
        }

        [Test]
        public void AKeySentToTheFocusedTreeOfAShownFormReachesIt()
        {
            frmInventoryList frm = new frmInventoryList();
            frm.bIsResume = false;
            string selected = null;
            // ShowDialog blocks until f.Close runs inside this callback, so selected is checked
            // only after the form is gone.
            TestHelper.OnDialog<frmInventoryList>(delegate(frmInventoryList f)
            {
                HdsNodeWnd wnd = TestHelper.Tree(f, "tvInventoryList");
                wnd.Focus();
                TestHelper.PostKey(wnd, Keys.Down);
                // The selection is read in a later callback so the posted key is handled first.
                TestHelper.Later(delegate
                {
                    selected = ((InvListNode)wnd.SelectedNode).Descr;
                    f.Close();
                });
            });
            frm.ShowDialog();
            Assert.AreEqual("Fridge", selected);
        }
    }
}
