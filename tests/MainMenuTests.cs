/*
 * Starts the main form over a fresh device database, or over none. The tests check that other
 * forms can use the connection it opens, that toolbar OK closes both the form and the connection,
 * and that a missing database ends with a single Error message.
 */
using System.Windows.Forms;
using InTheHand.Data.Adoce;
using NUnit.Framework;

namespace CyteNix.Tests
{
    [TestFixture]
    public class MainMenuTests
    {
        [SetUp]
        public void SetUp()
        {
            TestHelper.StartAnswering();
        }

        [Test]
        public void StartOpensTheDatabaseForTheOtherForms()
        {
            TestHelper.NewDevice(true);
            frmMainPPC main = TestHelper.StartMain();
            try
            {
                frmSelectRecipes frm = new frmSelectRecipes();
                frm.Show();
                ListView lv = TestHelper.Get<ListView>(frm, "lvRecipes");
                Assert.AreEqual(new string[] { "Pancakes", "Spaghetti bolognese" },
                    new string[] { lv.Items[0].Text, lv.Items[1].Text });
                frm.Close();
                CollectionAssert.IsEmpty(TestHelper.Shown);
            }
            finally
            {
                main.Close();
            }
        }

        [Test]
        public void ToolBarOkClosesTheMainMenuAndTheDatabase()
        {
            TestHelper.NewDevice(true);
            frmMainPPC main = TestHelper.StartMain();
            // Toolbar image index 0 is a spacer and must leave the menu open; index 1 closes it.
            TestHelper.ClickToolBar(main, 0);
            Assert.IsTrue(main.Visible, "the spacer does nothing");
            TestHelper.ClickToolBar(main, 1);
            Assert.IsFalse(main.Visible);
            // Once the menu is closed, the shared connection must reject a command with
            // AdoceException.
            Assert.Throws<AdoceException>(delegate { new AdoceCommand("DELETE FROM BuyItem", frmMainPPC.Connection).ExecuteNonQuery(); });
        }

        [Test]
        public void StartWithoutTheDatabaseShowsTheMessageAndEndsCleanly()
        {
            TestHelper.NewDevice(false);
            // Application.Run returns only when its form closes, so the menu must end on its own
            // after showing the message.
            Application.Run(new frmMainPPC());
            CollectionAssert.AreEqual(new string[] { "Error" }, TestHelper.Shown);
        }
    }
}
