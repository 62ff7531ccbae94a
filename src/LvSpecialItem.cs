/*
 * Wraps a SpecialItem in a list view row whose text is the item's description, taken at
 * construction; replacing SpecialItem later leaves the text unchanged. Passing null to the second
 * constructor throws NullReferenceException.
 */
using System.Windows.Forms;

namespace CyteNix
{
    public class LvSpecialItem : ListViewItem
    {
        private SpecialItem m_SpecialItem;

	    #region ctor
	    public LvSpecialItem() : base()
        {
        }
	    public LvSpecialItem(SpecialItem item) : base(item.ToString())
	    {
            m_SpecialItem = item; 
        }
	    #endregion
	
	    #region properties
	    public SpecialItem SpecialItem
	    {
		    get{return m_SpecialItem;}
		    set{m_SpecialItem = value;}
	    }	
	    #endregion
    }
}
