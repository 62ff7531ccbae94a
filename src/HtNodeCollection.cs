using System;
using System.Collections;

namespace CyteNix
{
	/// <summary>
	/// Wraps an ArrayList as a list of nodes; every member passes straight through to it.
	/// Duplicates are allowed and order is insertion order. IndexOf returns -1 for a missing node,
	/// and Remove takes out the first match and ignores a missing one.
	/// </summary>
	public class HtNodeCollection
	{
		private ArrayList list;

		public HtNodeCollection()
		{
    			list = new ArrayList();
		}

  		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		public int Count
		{
			get{ return list.Count; }
		}

  		public HtNode this[int index]
  		{
			// The cast means only HtNode instances can be read back; an index outside 0..Count-1
			// throws.
			get{ return (HtNode)list[index]; }
			set{ list[index] = value; }
  		}

  		public int Add(HtNode node)
		{
			return list.Add(node);
		}

		public int IndexOf(HtNode node)
		{
			return list.IndexOf(node);
		}

		public void Insert(int index, HtNode node)
		{
			list.Insert(index, node);
		}

		public void Remove(HtNode node)
		{
			list.Remove(node);
		}
		
		public void Clear()
		{
			list.Clear();
		}

		public bool Contains(HtNode node)
		{
			return list.Contains(node);
		}
	}
}
