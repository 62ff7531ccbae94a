/*
 * Shows a small framed panel with two labels, a headline and a task line, whose values can be set
 * from any thread. The Text, Task and Status setters store into a shared parameter object under a
 * mutex and signal an auto-reset event. WaitEvent blocks until one of those signals arrives, and
 * UpdateText then copies the stored strings into the labels. Outside the constructor, the labels
 * are written only in UpdateText, so the setters themselves never change what is on screen.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Threading;

namespace CyteNix
{
	public class HdsProgress : Control
	{
		private Label lblSaveLoad;
		private Label lblTask;
		/// <summary>
		/// Guards every read and write of parms, which the property setters and UpdateText may
		/// reach from different threads.
		/// </summary>
		private Mutex parmsMutex;
		private AutoResetEvent parmsEvent;
		private ProgressParams parms;

		public HdsProgress() : base()
		{
			parms = new ProgressParams();
			
			// The mutex is created owned by the constructing thread and released two lines later,
			// so it starts out free. The event starts unsignaled, so WaitEvent blocks until the
			// first setter runs.
			parmsMutex = new Mutex(true);
			parmsEvent = new AutoResetEvent(false);
			parmsMutex.ReleaseMutex();

			//set colors and font
			Height = 96;
			Width = 192;
			
			lblSaveLoad = new Label();
			lblSaveLoad.Size = new Size(164, 20);
			lblSaveLoad.Location = new Point(8, 8);
			lblSaveLoad.Font = new Font("Arial",9,FontStyle.Italic | FontStyle.Bold);
			lblSaveLoad.ForeColor = Color.DarkGreen;
			lblSaveLoad.Text = "Loading...";
			
			lblTask = new Label();
			lblTask.Font = new Font("Arial",8.25f,FontStyle.Regular);
			lblTask.ForeColor = Color.DarkCyan;
			lblTask.Text = "reading Inventory List data";
			lblTask.Size = new Size(160, 20);
			lblTask.Location = new Point(16, 32);
			
			Controls.Add(lblSaveLoad);
			Controls.Add(lblTask);
		}
		
		/// <summary>
		/// An auto-reset event lets one wait through per Set. Several sets before a wait count as
		/// only one.
		/// </summary>
		public void WaitEvent()
		{
			parmsEvent.WaitOne();
		}
		
		public override string Text
		{
			get	{
				string ret;
				parmsMutex.WaitOne();
				ret = parms.strSaveLoad;
				parmsMutex.ReleaseMutex();
				return ret;
			}
			set {
				parmsMutex.WaitOne();
				parms.strSaveLoad = value;
				// The signal is raised while the lock is still held, so a waiter that wakes and
				// calls UpdateText can only read parms after the new value is fully stored.
				parmsEvent.Set();
				
				parmsMutex.ReleaseMutex();
			}
		}
		
		public string Task
		{
			get	{
				string ret;
				parmsMutex.WaitOne();
				ret = parms.strTask;
				parmsMutex.ReleaseMutex();
				return ret;
			}
			set {
				parmsMutex.WaitOne();
				parms.strTask = value;
				parmsEvent.Set();
				parmsMutex.ReleaseMutex();
			}
		}

		public ProgressStatus Status
		{
			get	{
				ProgressStatus  ret;
				parmsMutex.WaitOne();
				ret = parms.status;
				parmsMutex.ReleaseMutex();
				return ret;
			}
			set {
				parmsMutex.WaitOne();
				parms.status = value;
				parmsEvent.Set();
				parmsMutex.ReleaseMutex();
			}
		}
		
		// on main thread
		public void UpdateText()
		{
			// Both strings are copied under one lock, so the two labels never show values from
			// different updates. Status is stored but is not shown here.
			parmsMutex.WaitOne();
			lblSaveLoad.Text = parms.strSaveLoad;
			lblTask.Text = parms.strTask;
			parmsMutex.ReleaseMutex();
		}
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			Pen blue = new Pen(Color.Blue);
			// The second, inset rectangle makes a 2-pixel frame. The -1 and -3 keep each outline
			// inside the control, because DrawRectangle covers the pixel at x+width.
			pe.Graphics.DrawRectangle(blue, 0, 0, this.Width-1, this.Height-1);
			pe.Graphics.DrawRectangle(blue, 1, 1, this.Width-3, this.Height-3);
			blue.Dispose();
			
		}
	}
}
