/*
 * Builds a shopping list from BuyItem rows through the main menu. The tests check the store tree,
 * the rows that OK saves to ShoppingList, and the tree that Resume Shopping rebuilds from them. A
 * list with nothing to buy must not open at all.
 */
using System;
using System.Windows.Forms;
using NUnit.Framework;

namespace CyteNix.Tests
{
    /// <summary>
    /// New Shopping List, checking off, saving and Resume Shopping.
    /// </summary>
    [TestFixture]
    public class ShoppingTests : JobTest
    {
        /// <summary>
        /// Opens New Shopping List from the main menu, with milk, a recipe item and a special item
        /// to buy; each quantity differs from the one in its own table.
        /// </summary>
        private frmShoppingList NewList()
        {
            // The expected 3 L, 1 kg and 2 bottles below can only come from these rows.
            TestHelper.Execute("INSERT INTO BuyItem VALUES (1, 1, 30, 3, 'L'), (2, 203, 35, 1, 'kg'), (3, 102, 38, 2, 'bottles')");
            TestHelper.Call(m_Main, "bnShopping_Click", null, EventArgs.Empty);
            return TestHelper.Shows<frmShoppingList>();
        }

        [Test]
        public void NewListShowsWhatToBuyUnderItsStores()
        {
            frmShoppingList frm = NewList();
            HdsNodeWnd wnd = TestHelper.Tree(frm, "tvShoppingList");
            Assert.AreEqual("Supermarket[Dairy[Milk],Pasta and rice[Spaghetti],Drinks[Champagne[for the party]]]",
                TestHelper.Dump(wnd.Nodes));
            HtNode market = wnd.Nodes[0];
            // There are three items to buy in all. An item with notes gets an asterisk, and an
            // item without notes gets two spaces before the quantity.
            Assert.AreEqual("Supermarket (3 items to buy);Milk  (3 L);Spaghetti  (1 kg);Champagne * (2 bottles)",
                market.Text + ";" + market.Nodes[0].Nodes[0].Text + ";" + market.Nodes[1].Nodes[0].Text + ";"
                + market.Nodes[2].Nodes[0].Text);
        }

        [Test]
        public void ACheckedOffItemIsSavedAndResumed()
        {
            frmShoppingList frm = NewList();
            // Slow inserts, so that a save still running when OK returns is seen.
            TestHelper.Execute("CREATE TRIGGER Slow AFTER INSERT ON ShoppingList BEGIN "
                + "SELECT sum(a.Id + b.Id + c.Id + d.Id) FROM ShopList a, ShopList b, ShopList c, ShopList d; END");
            HdsNodeWnd wnd = TestHelper.Tree(frm, "tvShoppingList");
            wnd.Nodes[0].Nodes[0].Expanded = true;
            TestHelper.Tap(wnd, wnd.Nodes[0].Nodes[0].Nodes[0]);
            // Toolbar image index 1 saves. The query right after it must already see all seven
            // rows, so the save has to finish before OK returns.
            TestHelper.ClickToolBar(frm, 1);
            Assert.IsFalse(frm.Visible);
            // Rows follow the tree: the store is RecType 10, the aisles are 20, and the items are
            // 30, 35 or 38. Only the tapped Milk has Buy 1.
            CollectionAssert.AreEqual(new string[] { "10|Supermarket|||", "20|Dairy|||", "30|Milk|3|L|1", "20|Pasta and rice|||",
                "35|Spaghetti|1|kg|0", "20|Drinks|||", "38|Champagne|2|bottles|0" },
                TestHelper.Query("SELECT RecType, Descr, Qty, Unit, Buy FROM ShoppingList ORDER BY ShopId"));

            string shown = null;
            TestHelper.OnDialog<frmShoppingList>(delegate(frmShoppingList f)
            {
                HtNode market = TestHelper.Tree(f, "tvShoppingList").Nodes[0];
                shown = market.Text + ";" + ((ShopListNode)market.Nodes[0].Nodes[0]).Buy;
                f.Close();
            });
            TestHelper.Call(m_Main, "bnResumeShopping_Click", null, EventArgs.Empty);
            // With Milk checked off, 2 of the 3 items are left to buy, and Milk's Buy flag comes
            // back as True.
            Assert.AreEqual("Supermarket (2 items to buy);True", shown);
        }

        [Test]
        public void NothingToBuyShowsTheMessageAndReturnsToTheMenu()
        {
            // No BuyItem rows are inserted here, so the list would be empty.
            TestHelper.Call(m_Main, "bnShopping_Click", null, EventArgs.Empty);
            CollectionAssert.AreEqual(new string[] { "No Items To Buy" }, TestHelper.Shown);
            Assert.IsNull(TestHelper.Shows<frmShoppingList>());
            Assert.IsTrue(m_Main.Visible);
        }
    }
}
