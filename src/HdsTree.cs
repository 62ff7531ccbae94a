/*
 * Builds a framed tree control from a node window and a 12-pixel vertical scroll bar placed to its
 * right. Setup must run after the control has its size, because both children are sized from Width
 * and Height. It must also run before AddNode, RemoveNode, Clear, Count and the update calls,
 * which all forward to the node window. The scroll bar is shared: the node window reads its Value
 * to offset drawing and sets its Maximum while painting. Moving the bar repaints the node window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyteNix
{
	public class HdsTree : Control
	{
		public HdsNodeWnd m_NodeWnd;
		public VScrollBar m_ScrollBar;
		private int m_nBorder;
		
		public HdsTree() : base()
		{
			m_nBorder = 2;
		}
		
		public void Setup()
		{
			// Create the panel
			m_NodeWnd = new HdsNodeWnd();
			m_NodeWnd.Location = new Point(1,1);
			// The node window leaves 12 pixels for the bar and 2 for the frame. With Width 200 and
			// Height 100 it is 186 by 98, and the bar starts at x 187.
			m_NodeWnd.Size = new Size(Width-12-2,Height-2);

			// Create the scroll bar
			m_ScrollBar = new VScrollBar();
			m_ScrollBar.Location = new Point(m_NodeWnd.Right, 0 );
			m_ScrollBar.Size = new Size(12, Height-2);
			m_ScrollBar.Minimum = 0;
			// This is only a starting value; the node window replaces Maximum with the total drawn
			// height on its first paint.
			m_ScrollBar.Maximum = 220;
			m_ScrollBar.LargeChange = Height/2;
			m_ScrollBar.SmallChange = 16;
			m_ScrollBar.BackColor = Color.LightGray;
			
			// Set up events
			m_NodeWnd.m_ScrollBar = m_ScrollBar;
			// The node window's click and key handlers are public methods wired up here; without
			// these two lines, clicks and arrow keys do nothing.
			m_NodeWnd.MouseDown += new MouseEventHandler(m_NodeWnd.On_MouseDown);
			m_NodeWnd.KeyDown += new KeyEventHandler(m_NodeWnd.On_KeyDown);
			
			// Add the panel and the scroll bar
			Controls.Add(m_NodeWnd);
			Controls.Add(m_ScrollBar);
			
			// Set up Value Changed events for the ScrollBar
			m_ScrollBar.ValueChanged += new EventHandler(m_ScrollBar_ValueChanged);

			// Paint
			Invalidate();
			m_NodeWnd.Focus();
		}
		
				
		protected override void OnPaint(PaintEventArgs pe)
		{
			Pen blue = new Pen(Color.Blue);
			pe.Graphics.DrawRectangle(blue, 0, 0, Width-1, Height-1);
			blue.Dispose();
		}

		public void AddNode(HtNode node)
		{
			m_NodeWnd.AddNode(node);
		}
		
		public void RemoveNode()
		{
			m_NodeWnd.RemoveNode();
		}
		
		public void BeginUpdate()
		{
			m_NodeWnd.BeginUpdate();
		}
		
		public void EndUpdate()
		{
			m_NodeWnd.EndUpdate();
		}
		
		public void Clear()
		{
			m_NodeWnd.Clear();
		}
		
		public int Count { get{ return m_NodeWnd.Count; } }
		
		private void m_ScrollBar_ValueChanged(object sender, EventArgs e)
		{
			m_NodeWnd.Invalidate();
			// Focus is handed back after the bar is used, so the arrow keys keep reaching the node
			// window's key handler.
			m_NodeWnd.Focus();
		}
		
		public HtNodeCollection Nodes { get{ return m_NodeWnd.Nodes; } }
		public int Border { get{ return m_nBorder; } set{ m_nBorder = value; } }
		public HdsNodeWnd Tree { get{ return m_NodeWnd; } }
			
	}
}
