// Helpers for the tests: a fresh device folder with the database made from the shipped schema and
// example data, reach into the forms' own members, and a timer that answers the dialogs and
// message boxes that a job opens, so that no test waits on one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using NUnit.Framework;

namespace CyteNix.Tests
{
    public static class TestHelper
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.Instance | BindingFlags.Static;
        private const string Database = "Data Source=Program Files/1TripPPC/1Trip.cdb";

        /// <summary>
        /// Captions of the message boxes answered, and type names of unexpected dialogs closed.
        /// </summary>
        public static List<string> Shown = new List<string>();
        /// <summary>
        /// What the next message boxes answer.
        /// </summary>
        public static DialogResult MessageAnswer = DialogResult.OK;
        private static Dictionary<Type, Action<Form>> s_Dialogs = new Dictionary<Type, Action<Form>>();
        private static List<Form> s_Handled = new List<Form>();
        private static Timer s_Timer;

        public static string RepoDir
        {
            get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestHelper).Assembly.Location), "..")); }
        }

        /// <summary>
        /// Makes a new folder standing for the handheld's root, with the database file made from
        /// the schema and the example data when withDatabase, and makes it the current folder.
        /// </summary>
        public static void NewDevice(bool withDatabase)
        {
            string dir = Path.Combine(Path.GetTempPath(), "cytenix-" + Guid.NewGuid().ToString("N"));
            string dbDir = Path.Combine(Path.Combine(dir, "Program Files"), "1TripPPC");
            Directory.CreateDirectory(dbDir);
            Environment.CurrentDirectory = dir;
            if (!withDatabase)
                return;
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(dbDir, "1Trip.cdb")))
            {
                conn.Open();
                foreach (string file in new string[] { "src/schema.sql", "stubs/example-data.sql" })
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(Path.Combine(RepoDir, file));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Rows of a query over the database file, read on a connection of the test's own.
        /// </summary>
        public static List<string> Query(string sql)
        {
            List<string> rows = new List<string>();
            using (SqliteConnection conn = new SqliteConnection(Database))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            rows.Add(string.Join("|", Array.ConvertAll(values, v => v.ToString())));
                        }
                    }
                }
            }
            return rows;
        }

        public static void Execute(string sql)
        {
            using (SqliteConnection conn = new SqliteConnection(Database))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static T Get<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, Members).GetValue(obj);
        }

        public static object Call(object obj, string name, params object[] args)
        {
            try
            {
                return obj.GetType().GetMethod(name, Members).Invoke(obj, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Presses the form's toolbar button with that image index, as a tap on it does.
        /// </summary>
        public static void ClickToolBar(Form form, int imageIndex)
        {
            ToolBar toolBar = Get<ToolBar>(form, "toolBar1");
            foreach (ToolBarButton button in toolBar.Buttons)
            {
                if (button.ImageIndex == imageIndex)
                    Call(form, "toolBar1_ButtonClick", toolBar, new ToolBarButtonClickEventArgs(button));
            }
        }

        public static HdsNodeWnd Tree(Form form, string treeField)
        {
            return Get<HdsTree>(form, treeField).Tree;
        }

        /// <summary>
        /// The descriptions of the nodes and, in brackets, of their children, e.g. "Home[Fridge[Milk]]".
        /// </summary>
        public static string Dump(HtNodeCollection nodes)
        {
            List<string> parts = new List<string>();
            foreach (HtNode node in nodes)
            {
                string descr = (node is InvListNode) ? ((InvListNode)node).Descr : ((ShopListNode)node).Descr;
                parts.Add(node.Nodes.Count > 0 ? descr + "[" + Dump(node.Nodes) + "]" : descr);
            }
            return string.Join(",", parts.ToArray());
        }

        /// <summary>
        /// Paints the node window, which lays out every node's rects.
        /// </summary>
        public static void Paint(HdsNodeWnd wnd)
        {
            wnd.Refresh();
            Application.DoEvents();
        }

        public static void Tap(HdsNodeWnd wnd, HtNode node)
        {
            Paint(wnd);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)node.BmpRect.X + 2, (int)node.BmpRect.Y + 2, 0);
            Call(wnd, "OnMouseDown", e);
        }

        public static void Key(HdsNodeWnd wnd, Keys key)
        {
            Call(wnd, "OnKeyDown", new KeyEventArgs(key));
        }

        /// <summary>
        /// Puts a key into the message queue of the window, as the keyboard does.
        /// </summary>
        public static void PostKey(Control control, Keys key)
        {
            Assembly forms = typeof(Control).Assembly;
            Type msg = forms.GetType("System.Windows.Forms.Msg");
            MethodInfo post = forms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", Members, null,
                new Type[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x100), (IntPtr)(int)key, IntPtr.Zero });
        }

        /// <summary>
        /// Runs the action once from the message loop, a moment later.
        /// </summary>
        public static void Later(Action action)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }

        /// <summary>
        /// Starts answering: message boxes get MessageAnswer, and a dialog of a type given to
        /// OnDialog gets its action once; any other dialog is closed. Each dialog is taken once.
        /// </summary>
        public static void StartAnswering()
        {
            Shown.Clear();
            s_Dialogs.Clear();
            s_Handled.Clear();
            MessageAnswer = DialogResult.OK;
            if (s_Timer == null)
            {
                s_Timer = new Timer();
                s_Timer.Interval = 50;
                s_Timer.Tick += new EventHandler(Answer);
            }
            s_Timer.Start();
        }

        public static void OnDialog<T>(Action<T> action) where T : Form
        {
            s_Dialogs[typeof(T)] = delegate(Form form) { action((T)form); };
        }

        private static void Answer(object sender, EventArgs e)
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (!form.Visible || !form.Modal || s_Handled.Contains(form))
                    continue;
                s_Handled.Add(form);
                Action<Form> action;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Shown.Add(form.Text);
                    form.DialogResult = MessageAnswer;
                }
                else if (s_Dialogs.TryGetValue(form.GetType(), out action))
                {
                    s_Dialogs.Remove(form.GetType());
                    // Run from the message loop rather than from this tick, so that the dialogs
                    // that the action opens are answered too.
                    form.BeginInvoke(action, form);
                }
                else
                {
                    Shown.Add(form.GetType().Name);
                    form.Close();
                }
            }
        }

        /// <summary>
        /// The open form of that type that is shown, or null.
        /// </summary>
        public static T Shows<T>() where T : Form
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T && form.Visible)
                    return (T)form;
            }
            return null;
        }

        /// <summary>
        /// Opens the main menu, whose Load opens the database.
        /// </summary>
        public static frmMainPPC StartMain()
        {
            frmMainPPC main = new frmMainPPC();
            main.Show();
            return main;
        }
    }

    /// <summary>
    /// A job's test starts with the example data and the main menu open, every message box and
    /// dialog answered, and closes what it left open.
    /// </summary>
    public abstract class JobTest
    {
        protected frmMainPPC m_Main;

        [SetUp]
        public void SetUp()
        {
            TestHelper.StartAnswering();
            TestHelper.NewDevice(true);
            m_Main = TestHelper.StartMain();
        }

        [TearDown]
        public void TearDown()
        {
            TestHelper.MessageAnswer = DialogResult.No;
            foreach (Form form in new ArrayList(Application.OpenForms))
                form.Close();
        }

        /// <summary>
        /// Shows a new, unsaved inventory list, as frmInventoryInclude opens it, with its tree
        /// painted.
        /// </summary>
        protected frmInventoryList ShowNewInventoryList()
        {
            frmInventoryList frm = new frmInventoryList();
            frm.bIsResume = false;
            frm.bChangesSaved = false;
            frm.Show();
            TestHelper.Paint(TestHelper.Tree(frm, "tvInventoryList"));
            return frm;
        }
    }
}
