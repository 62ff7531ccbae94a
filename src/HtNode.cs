/*
 * Holds one node of the tree: its children, its parent link, its display settings, and the
 * rectangles computed on its last Draw. The node window uses Rect for mouse hit-testing and
 * scrolling, so those rectangles are only as current as the last paint. The node window calls
 * UpdateText before each draw, Click on a mouse hit and Enter on Return. Here those three methods
 * are empty virtual methods that subclasses can fill.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyteNix
{
	public class HtNode
	{
		// Attributes
		protected HtNode m_Parent;
		protected HtNodeCollection m_Nodes;
		protected Font m_Font;
		protected Color m_ForeColor;
		protected Color m_BackColor;
		protected string m_Text;
		protected int m_Height;
		protected Rectangle m_Rect;
		protected Rectangle m_BmpRect;
		protected Rectangle m_TextRect;
		protected int m_ImageIndex;
		protected int m_ExpandedImageIndex;
		protected bool m_Expanded;
		
		public HtNode()
		{
			m_Nodes = new HtNodeCollection();
		}
	
		public void AddNode(HtNode node)
		{
			// Setting Parent first matters because the window's keyboard navigation and RemoveNode
			// walk upward through Parent. A node that is not a root but has a null Parent is
			// looked up among the roots instead.
			node.Parent = this;
			Nodes.Add(node);
		}
		
		public virtual void Enter(){}
		public virtual void Click(Point pt){}
		public virtual void UpdateText(bool bUpdateParent){}
		
		/// <summary>
		/// Lays out the node's one line at the top of rect, the icon at the left and the text beside
		/// it, and draws it unless bCalcOnly. Returns the line's height.
		/// </summary>
		public int Draw(PaintEventArgs pe, RectangleF rect, bool bSelected, ImageList il, bool bCalcOnly)
		{
			Graphics g = pe.Graphics;
			Size bmpSize = il.ImageSize;
			// NodeFont must be set before the first Draw: the constructor leaves it null, and both
			// the measuring and the height use it.
			SizeF textSize = g.MeasureString(m_Text, m_Font);
			
			// The line is as tall as the larger of the icon and the font. For example, 12-pixel
			// icons with a 14-pixel font give 14, and the icon is placed 1 pixel down so it sits
			// centred.
			m_Height = System.Math.Max(bmpSize.Height, m_Font.Height);
			m_Rect = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, m_Height);
			m_BmpRect = new Rectangle(m_Rect.X, m_Rect.Y + (m_Height - bmpSize.Height)/2, bmpSize.Width, bmpSize.Height);
			// The text starts 2 pixels right of the icon. The +1 makes up for truncating the
			// measured float width.
			m_TextRect = new Rectangle(m_BmpRect.Right + 2, m_Rect.Y, (int)textSize.Width + 1, m_Height);
			
			if(!bCalcOnly)
			{
				Color textColor = m_ForeColor;
				if(bSelected)
				{
					// When selected, only the text area is highlighted, not the whole row.
					SolidBrush back = new SolidBrush(SystemColors.Highlight);
					g.FillRectangle(back, m_TextRect);
					back.Dispose();
					textColor = SystemColors.HighlightText;
				}
				// The expanded state chooses which image index is used, and that index must exist
				// in il.
				g.DrawImage(il.Images[m_Expanded ? m_ExpandedImageIndex : m_ImageIndex], m_BmpRect.X, m_BmpRect.Y);
				SolidBrush fore = new SolidBrush(textColor);
				// The text is centred vertically in the line, the same way the icon is.
				g.DrawString(m_Text, m_Font, fore, m_TextRect.X, m_TextRect.Y + (m_Height - textSize.Height)/2);
				fore.Dispose();
			}
			return m_Height;
		}
		
		// Properties
		public HtNode Parent { get{ return m_Parent; } set{ m_Parent = value; } }
		public Font NodeFont { get{ return m_Font; } set{ m_Font = value; } }
		public string Text { get{ return m_Text; } set{ m_Text = value; } }
		public Color ForeColor { get{ return m_ForeColor; } set{ m_ForeColor = value; } }
		public Color BackColor { get{ return m_BackColor; } set{ m_BackColor = value; } }
		/// <summary>
		/// Rect stays empty until the node's first Draw, so hit tests and scrolling before a paint
		/// find nothing.
		/// </summary>
		public Rectangle Rect { get { return m_Rect; } }
		public int Width{ get { return m_Rect.Width; } }
		public RectangleF TextRect { get{ return m_TextRect; } }
		public RectangleF BmpRect { get{ return m_BmpRect;} }
		public int Height{ get { return m_Height; } }
		public HtNodeCollection Nodes { get{ return m_Nodes; } }
		public bool Expanded { get { return m_Expanded; } set { m_Expanded = value; } }
		public int ImageIndex { get{ return m_ImageIndex; } set{ m_ImageIndex = value; } }
		public int ExpandedImageIndex { get{ return m_ExpandedImageIndex; } set{ m_ExpandedImageIndex = value; } }
				
	}
}
