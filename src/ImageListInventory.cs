/*
 * Builds the shared image list from eleven embedded bitmaps. Their order fixes indexes 0 to 10,
 * and nodes' ImageIndex and ExpandedImageIndex are these indexes.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CyteNix
{
	public class ImageListInventory
	{
		// Part of treeview **************
		public  ImageList il;

		public ImageListInventory()
		{
			Assembly assembly;
			System.IO.Stream stream;
			
			il = new ImageList();
			// Every image is scaled to 12 by 12 pixels. HtNode.Draw also uses this size to lay out
			// the icon and to set the line's height.
			il.ImageSize = new Size(12,12);
			assembly = Assembly.GetExecutingAssembly();
			// Resource names are the namespace followed by the file name.
			// GetManifestResourceStream returns null for a missing resource, and creating the
			// Bitmap from that stream then fails.
			stream = assembly.GetManifestResourceStream("CyteNix.tvi_home_collapsed.bmp");
		
			// Home and location icons come in pairs, collapsed first, so home is 0 and 1 and
			// location is 2 and 3.
			il.Images.Add(new Bitmap(stream));
			
			stream = assembly.GetManifestResourceStream("CyteNix.tvi_home_expanded.bmp");
		
			il.Images.Add(new Bitmap(stream));

			stream = assembly.GetManifestResourceStream("CyteNix.tvi_loc_collapsed.bmp");
		
			il.Images.Add(new Bitmap(stream));

			stream = assembly.GetManifestResourceStream("CyteNix.tvi_loc_expanded.bmp");
		
			il.Images.Add(new Bitmap(stream));

			
			stream = assembly.GetManifestResourceStream("CyteNix.tvi_item_nobuy.bmp");
		
			// Item, recipe-item and special-item icons come as no-buy then buy pairs, at 4 and 5,
			// 6 and 7, and 8 and 9.
			il.Images.Add(new Bitmap(stream));

			
			stream = assembly.GetManifestResourceStream("CyteNix.tvi_item_buy.bmp");
		
			il.Images.Add(new Bitmap(stream));

			stream = assembly.GetManifestResourceStream("CyteNix.tvi_recipeitem_nobuy.bmp");
		
			il.Images.Add(new Bitmap(stream));

			stream = assembly.GetManifestResourceStream("CyteNix.tvi_recipeitem_buy.bmp");
		
			il.Images.Add(new Bitmap(stream));

			
			stream = assembly.GetManifestResourceStream("CyteNix.tvi_specialitem_nobuy.bmp");
		
			il.Images.Add(new Bitmap(stream));

			stream = assembly.GetManifestResourceStream("CyteNix.tvi_specialitem_buy.bmp");
		
			il.Images.Add(new Bitmap(stream));

			stream = assembly.GetManifestResourceStream("CyteNix.tvi_notes.bmp");
		
			// Notes is the last image, at index 10.
			il.Images.Add(new Bitmap(stream));
		}
	}
}
