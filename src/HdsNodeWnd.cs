using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyteNix
{
	/// <summary>
	/// Draws the node tree offset by the external scroll bar and handles arrow, Return and tap
	/// navigation. m_ScrollBar must be assigned before the first paint, since OnPaint reads and
	/// writes it.
	/// </summary>
	public class HdsNodeWnd : Control
	{
		private HtNodeCollection m_Nodes;
		private int m_nIndent;
		private HtNode m_SelectedNode;
		private ImageListInventory ImgList;
		public VScrollBar m_ScrollBar;
		private bool m_bUpdate;
		
		public HdsNodeWnd() : base()
		{
			ImgList = new ImageListInventory();
			
			m_Nodes = new HtNodeCollection();
			m_SelectedNode = null;
			m_bUpdate = false;
			
			//set colors and font
			BackColor = Color.White;
			ForeColor = Color.Black;
			Font = new Font("Arial",8,FontStyle.Bold);
			m_nIndent = 5;
		}
		
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			
			//Iterate through all nodes, repainting
			RectangleF rect = new RectangleF( Left, Top, Width, Height);
			// Starting above Top by the scroll value scrolls the whole tree, so nodes above the
			// window get Y values below Top.
			rect.Y -= m_ScrollBar.Value;
			
			for(int i = 0; i < m_Nodes.Count; i++)
			{
				HtNode node = m_Nodes[i];
				rect.Y += DrawNodes( node, rect, pe, ImgList.il, false);
			}
			
			// rect.Y ends at Top plus the tree height minus the scroll value, so adding the value
			// back gives the full extent, e.g. Top 0, 300 px of nodes, value 40: rect.Y is 260 and
			// Maximum becomes 300.
			m_ScrollBar.Maximum = (int)rect.Y + m_ScrollBar.Value;
			
			base.OnPaint(pe);
		}
		
		/// <summary>
		/// Draws a node and, when expanded, its descendants, each level indented m_nIndent further.
		/// Returns the total height used, which the caller adds to Y to place the next sibling;
		/// bCalcOnly is passed to the node's Draw unchanged.
		/// </summary>
		public int DrawNodes(HtNode node, RectangleF rect, PaintEventArgs pe, ImageList il, bool bCalcOnly)
		{
			int nRetHeight;
			
			RectangleF drawRect = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
			
			// Update the Node's text
			node.UpdateText(false);
			
			// Now draw the item
			nRetHeight = node.Draw(pe, drawRect, (node==m_SelectedNode), il, bCalcOnly);
			
			// children
			if(node.Expanded == true)
			{
				// Modify the draw rect by the return height so that
				// it draws the children below the parent
				drawRect.Y += nRetHeight;
				
				// Indent the draw rect
				drawRect.X += m_nIndent;
				drawRect.Width -= m_nIndent;
				
				int n = 0;
				
				for(int i = 0; i < node.Nodes.Count; i++)
				{
					n = DrawNodes(node.Nodes[i], drawRect, pe, il, bCalcOnly);
					
					// Modify the drawRect according to the returned height
					// This will put all Nodes on their own line
					drawRect.Y += n;
					
					// Modify the return height according to the returned height
					nRetHeight += n;
				}
			}
			
			return nRetHeight;
		}
		
		/// <summary>
		/// Between BeginUpdate and EndUpdate, AddNode, RemoveNode and Clear skip repainting;
		/// EndUpdate repaints once.
		/// </summary>
		public void BeginUpdate()
		{
			m_bUpdate = true;
		}
		
		public void EndUpdate()
		{
			m_bUpdate = false;
			
			Invalidate();
		}
		
		/// <summary>
		/// Parent is cleared so navigation treats the node as top-level and searches m_Nodes for
		/// it.
		/// </summary>
		public void AddNode(HtNode node)
		{
			node.Parent = null;
			m_Nodes.Add(node);
			if( m_bUpdate == false)
				Invalidate();
		}
		
		/// <summary>
		/// Removes the selected node with its subtree and selects its parent, or nothing for a
		/// top-level node. Does nothing when no node is selected.
		/// </summary>
		public void RemoveNode()
		{
		    HtNode par = null;
		    if( m_SelectedNode != null)
		    {
		    	if( m_SelectedNode.Parent != null)
		    	{
		    		par = m_SelectedNode.Parent;
			    	par.Nodes.Remove(m_SelectedNode);
			    	m_SelectedNode = par;
		    	}
		    	else
		    	{
		    		m_Nodes.Remove(m_SelectedNode);
		    		m_SelectedNode = null;
		    	}
		    	
		    	if( m_bUpdate == false)
					Invalidate();
		    }
		}
		
		public int Count
		{
			get{
				return m_Nodes.Count;
			}
		}
		
		public void Clear()
		{
			m_Nodes.Clear();
			m_SelectedNode = null;
			if( m_bUpdate == false)
				Invalidate();
		}
		
		public void EnsureVisible(HtNode node)
		{
			Invalidate();
			
			Rectangle rect = new Rectangle(this.Left, this.Top, this.Width, this.Height);

			// The bottom 24 px count as hidden, so a node lying in that strip still scrolls.
			rect.Height -=24;
			if( rect.Contains(node.Rect))
				return;
				
			
			if( node.Rect.Top < Top )
			{
				m_ScrollBar.Value += node.Rect.Top;
				return;
			}
			
			if( node.Rect.Bottom > (Bottom-24) )
			{
				m_ScrollBar.Value += node.Rect.Top;
				return;
			}
		}
		
		/// <summary>
		/// The arrows and Return are dialog keys on the desktop; taking them as input keys lets them
		/// reach On_KeyDown instead of moving the focus or pressing a button.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Return:
					return true;
			}
			return base.IsInputKey(keyData);
		}
		
		// Event handlers
		public void On_KeyDown( Object sender, KeyEventArgs e)
		{
			// Keys act only while a node is selected. Left collapses an expanded node, otherwise
			// moves to the parent; Right expands and enters the first child; Up and Down follow
			// visible order; Return calls the node's Enter.
			if(m_SelectedNode != null)
			{
				if(e.KeyCode == Keys.Left )
				{
					if(!m_SelectedNode.Expanded)
					{
						if(m_SelectedNode.Parent != null)
						{
							m_SelectedNode = m_SelectedNode.Parent;
							EnsureVisible(m_SelectedNode);
							return;
						}
					}
					else
					{
						m_SelectedNode.Expanded = false;
						EnsureVisible(m_SelectedNode);
						return;
					}
				}

				if(e.KeyCode == Keys.Right)
				{
					if(!m_SelectedNode.Expanded)
					{
						// A collapsed node with children is expanded and its first child selected
						// in one keystroke.
						if(m_SelectedNode.Nodes.Count > 0)
						{
							m_SelectedNode.Expanded = true;
							m_SelectedNode = m_SelectedNode.Nodes[0];
							EnsureVisible(m_SelectedNode);
							return;
						}
					}
					else if(m_SelectedNode.Nodes.Count > 0)
					{
						m_SelectedNode = m_SelectedNode.Nodes[0];
						EnsureVisible(m_SelectedNode);
						return;
					}
				}

				if(e.KeyCode == Keys.Up )
				{
					if(!m_SelectedNode.Expanded)
					{
						m_SelectedNode = PriorVisibleNode(m_SelectedNode);
						EnsureVisible(m_SelectedNode);
						return;
					}
					else
					{
						m_SelectedNode = PriorVisibleNode(m_SelectedNode);
						EnsureVisible(m_SelectedNode);
						return;
					}
				}
				if(e.KeyCode == Keys.Down )
				{
					if(!m_SelectedNode.Expanded)
					{
						m_SelectedNode = NextVisibleNode(m_SelectedNode);
						EnsureVisible(m_SelectedNode);
						return;
					}
					else
					{
						// An expanded node without children falls through to its next sibling.
						if(m_SelectedNode.Nodes.Count > 0)
						{
							m_SelectedNode = m_SelectedNode.Nodes[0];
							EnsureVisible(m_SelectedNode);
							return;
						}
						m_SelectedNode = NextVisibleNode(m_SelectedNode);
						EnsureVisible(m_SelectedNode);
						return;
					}
				}
				if(e.KeyCode == Keys.Return )
				{
					m_SelectedNode.Enter();
					EnsureVisible(m_SelectedNode);
				}
			}
		}
		
		// Find the Next Visible Node after node in the tree
		private HtNode NextVisibleNode(HtNode node)
		{
			// Returns the next sibling, or climbs to the parent when this is the last child. The
			// last top-level node wraps to the first.
			HtNode par;
			
			// First we'll see if we're a root node
			par = node.Parent;
			if(par == null)
			{
				//Get the index of the node in the parent's group
				int n = m_Nodes.IndexOf(node);
				int cnode = m_Nodes.Count;
				if(n+1 < cnode)
				{
					return m_Nodes[n+1];
				}
				else
				{
					// Wraps from the last top-level node back to the first.
					return m_Nodes[0];
				}
			}
			
			//Get the index of the node in the parent's group
			int i = par.Nodes.IndexOf(node);
			int c = par.Nodes.Count;
			if(i+1 < c)
			{
				return par.Nodes[i+1];
			}
			
			// Last child: the parent's next sibling is what follows this whole subtree.
			return NextVisibleNode(par);
		}
		
		// Find the Prior Visible Node before node in the tree
		private HtNode PriorVisibleNode(HtNode node)
		{
			// The previous sibling's last visible descendant precedes this node; a first child is
			// preceded by its parent.
			HtNode par;
			
			// See if we have a parent
			par = node.Parent;
			if(par == null) // No parent, we're root node
			{
				int n = m_Nodes.IndexOf(node);
				
				int c = m_Nodes.Count;
				if(n-1 < 0)
				{
					// The first top-level node wraps to the last visible node of the tree. m_Nodes
					// is non-empty here because it holds node.
					return LastVisibleNode(m_Nodes[c-1]);
				}
				else
				{
					return LastVisibleNode(m_Nodes[n-1]);
				}
			}
			
			int i = par.Nodes.IndexOf(node);
			
			if(i-1 >= 0)
			{
				return LastVisibleNode(par.Nodes[i-1]);
			}
			
			return par;
		}
		
		//Returns the last expanded (visible) Node
		public HtNode LastVisibleNode(HtNode node)
		{
			// Descends only through expanded nodes; a collapsed node hides its children, so it is
			// itself the last visible one.
			if(node.Expanded == true)
			{
				if(node.Nodes.Count > 0)
				{
					return LastVisibleNode(node.Nodes[node.Nodes.Count-1]);
				}
			}
			return node;
		}	
		
		// Event Handler for mouse click
		public void On_MouseDown(Object sender, MouseEventArgs e)
		{
			// Get the point that was clicked
			Point pt = new Point(e.X, e.Y);
			// Selects the first node whose Rect contains the tap, in drawing order, and calls its
			// Click. Focus is taken even on a miss so arrow keys reach this window.
			HtNode node;
			
			// Iterate through the tree and see if we've hit a node
			for(int i = 0, len = m_Nodes.Count; i < len; i++)
			{
				node = m_Nodes[i];
				HtNode found = null;
				
				// If the point is in the node, call the node's Click method
				if(FindClickedNode(node, out found, pt) == true)
				{
					m_SelectedNode = found;
					m_SelectedNode.Click(pt);
					Invalidate();
					break;
				}
			}
			Focus();
		}
		
		// Method to find if the point is in a node.
		// Uses recursion to search through the tree
		private bool FindClickedNode(HtNode node, out HtNode foundNode, Point pt)
		{
			// A node's own Rect is tested first; children are searched only when it is expanded
			// and was not hit. foundNode is null whenever false is returned.
			bool bRet = false;
			foundNode = null;
			
			// See if the point is in the node
			if(PointInNode(node, pt) == true)
			{
				foundNode = node;
				bRet = true;
			}
			
			// Check the node's children and their children
			else if(node.Expanded == true)
			{
				int c = node.Nodes.Count;
				for(int i = 0; i < c; i++)
				{
					if(FindClickedNode(node.Nodes[i], out foundNode, pt) == true)
					{
						bRet = true;
						break;
					}
				}
			}
			return bRet;
		}
		
		// Method to test if a point is in a node's rect
		private bool PointInNode(HtNode node, Point pt)
		{
			return node.Rect.Contains(pt.X, pt.Y);
		}
		
		public void SetSelected(HtNode node)
		{
			m_SelectedNode = node;
		}
		
		public HtNode GetSelected()
		{
			return m_SelectedNode;
		}
		
		// properties
		public HtNodeCollection Nodes { get{ return m_Nodes; } }
		public int Indent { get{ return m_nIndent; } set{ m_nIndent = value; } }
		public HtNode SelectedNode { get{ return m_SelectedNode; } set{ m_SelectedNode = value; } }
	
	}
	
//class HdsNodeWnd	
}
