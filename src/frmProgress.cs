using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms; //needed to inherit the form class

namespace CyteNix
{
	/// <summary>
	/// Progress dialog with no logic of its own; the labels are public so callers can set the
	/// action and task text directly.
	/// </summary>
	public class frmProgress : System.Windows.Forms.Form
	{
        public System.Windows.Forms.Label lblSaveLoad;
        public System.Windows.Forms.Label lblTask;

		public frmProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
            this.lblSaveLoad = new System.Windows.Forms.Label();
            this.lblTask = new System.Windows.Forms.Label();

            // lblSaveLoad
            this.lblSaveLoad.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.lblSaveLoad.ForeColor = System.Drawing.Color.DarkGreen;
			this.lblSaveLoad.Location = new System.Drawing.Point(8, 8);
			this.lblSaveLoad.Text = "Saving...";

            // lblTask
            this.lblTask.Location = new System.Drawing.Point(16, 32);
			this.lblTask.Size = new System.Drawing.Size(160, 20);
			this.lblTask.Text = "Inventory list";

			// frmProgress
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.ClientSize = new System.Drawing.Size(186, 71);
            this.Controls.Add(this.lblTask);
            this.Controls.Add(this.lblSaveLoad);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "info goes here";
		}
		#endregion
	}
}
