using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace CyteNix
{
	public class HdsButton : Control
	{
		private Bitmap bmp;
		
		public HdsButton(string strBmp)
	{
		Assembly assembly;
		System.IO.Stream stream;
		
		assembly = Assembly.GetExecutingAssembly();
		// strBmp is the embedded file name; "CyteNix." is prefixed to form the manifest
		// resource name.
		stream = assembly.GetManifestResourceStream("CyteNix."+strBmp);
	
		bmp = new Bitmap(stream);
	}
	
	protected override void OnPaint(PaintEventArgs pe)
	{
		pe.Graphics.DrawImage(bmp, 0, 0);
		
		base.OnPaint(pe);
	}
	
	}
}
