/*
 * Models one node of an inventory tree: Store and Location nodes are containers, while Item,
 * RecipeItem and SpecialItem nodes are leaves with a quantity, a unit and a Buy flag, and a plain
 * Item data class sits alongside. Buy can be flipped through Enter, a click on the node's bitmap,
 * ToggleBuy or the Buy setter. Each of these sets the leaf's count to 1 when checked and 0 when
 * not. Then UpdateText(true) rewrites the leaf's Text and icon and climbs Parent links, and each
 * container re-sums its direct children's counts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyteNix
{
#region class InvListNode
public class InvListNode : HtNode
{
    /// <summary>
    /// Chooses the text format, icon, font and click behaviour for this node.
    /// </summary>
    protected NodeType         m_Type;
    protected long             m_Id;
    protected int              m_Seq;
    protected string           m_Descr;
    protected string           m_Notes;
    protected int              m_Qty;
    protected string           m_Unit;
    protected bool             m_Buy;
    /// <summary>
    /// On a leaf, 1 when Buy is true and 0 otherwise. On a Store or Location, the sum of the direct
    /// children's counts from the last UpdateText, read straight from those children's fields.
    /// </summary>
    protected int              m_BuyCheckedCnt;

    /// <summary>
    /// Starts at 0 in both constructors and changes only through InventoryId; nothing in this class
    /// reads it.
    /// </summary>
    protected long             m_InventoryId;

    #region Constructors
    /// <summary>
    /// Leaves Type at 0, which matches no NodeType member, and the strings null, so ToString
    /// returns null until Descr is set.
    /// </summary>
    public InvListNode()
    {

    }

    /// <summary>
    /// Sets Text to the bare description; the count or quantity suffix appears only once Descr is
    /// set again or UpdateText runs.
    /// </summary>
    public InvListNode(NodeType Type, long Id, int Seq, string Descr, string Notes, int Qty, string Unit)
    {
        m_Type        = Type;
        m_Id          = Id;
        m_Seq         = Seq;
        m_Descr       = Descr;
        m_Notes       = Notes;
        m_Qty         = Qty;
        m_Unit        = Unit;
        m_Buy         = false;
        m_BuyCheckedCnt = 0;
        Text          = m_Descr;

        m_InventoryId = 0;
    }

    /// <summary>
    /// Qty stays 0 and Unit null, so a leaf 'Salt' made here later reads 'Salt  (0 )'.
    /// </summary>
    public InvListNode(NodeType Type, long Id, int Seq, string Descr)
    {
        m_Type      = Type;
        m_Id        = Id;
        m_Seq       = Seq;
        m_Descr     = Descr;
        m_Notes     = "";
        m_Buy       = false;
        m_BuyCheckedCnt = 0;
        Text        = m_Descr;

        m_InventoryId = 0;
    }


    #endregion

    #region Overrides
    /// <summary>
    /// Mirrors the Text format, except that leaves never get the '*' and end in ' )'. A leaf 'Milk'
    /// with Qty 2 and Unit 'L' gives 'Milk  (2 L )'. Stores take one space before the count,
    /// Locations two, and other types return the bare description.
    /// </summary>
    public override String ToString() 
    {
        String str = m_Descr;

        if (m_Type == NodeType.Store)
        {
            str += " (" + m_BuyCheckedCnt.ToString() + " items to buy)";
        }
        else if (m_Type == NodeType.Location)
        {
            str += "  (" + m_BuyCheckedCnt.ToString() + " items to buy)";
        }
        else if (m_Type == NodeType.Item || m_Type == NodeType.RecipeItem || m_Type == NodeType.SpecialItem)
        {
            str += "  (" + m_Qty.ToString() + " " + m_Unit + " )";
        }

        return str;
    }

    /// <summary>
    /// Only leaf types react: Buy flips, and the leaf's text, icon and every ancestor's total are
    /// refreshed; other types ignore the call.
    /// </summary>
    public override void Enter()
    {
        switch (Type)
        {
            case NodeType.Item:
            case NodeType.RecipeItem:
            case NodeType.SpecialItem:
                ToggleBuy();
                UpdateText(true);
                break;
        }
    }

    /// <summary>
    /// Acts only when pt falls inside m_BmpRect. A container then flips m_Expanded; a leaf flips
    /// Buy and refreshes the totals above it.
    /// </summary>
    public override void Click(Point pt)
    {
        switch (Type)
        {
        case NodeType.Store:
        case NodeType.Location:
            if (m_BmpRect.Contains(pt.X, pt.Y))
                m_Expanded = !m_Expanded;
            break;

        case NodeType.Item:
        case NodeType.RecipeItem:
        case NodeType.SpecialItem:
            if (m_BmpRect.Contains(pt.X, pt.Y))
            {
                ToggleBuy();
                UpdateText(true);
            }
            break;
        }
    }

    #endregion

    #region Properties
    /// <summary>
    /// Setting Type does not refresh Text, icon or font.
    /// </summary>
    public NodeType Type
    {
        get { return m_Type; }
        set { m_Type = value; }
    }

    public Int64 Id
    {
        get { return m_Id; }
        set { m_Id = value; }
    }

    public Int64 InventoryId
    {
        get { return m_InventoryId; }
        set { m_InventoryId = value; }
    }

    /// <summary>
    /// Rebuilds Text from the new description and the stored count or quantity, without re-summing
    /// children or changing the icon. A leaf with children gets '*', so 'Flour' with Qty 1, Unit
    /// 'kg' and one child reads 'Flour * (1 kg)'. Recipe nodes keep their old Text.
    /// </summary>
    public String Descr
    {
        get { return m_Descr; }
        set
        {
            m_Descr = value;
            if (m_Type == NodeType.Store)
            {
                Text = m_Descr + " (" + m_BuyCheckedCnt.ToString() + " items to buy)";
            }
            else if (m_Type == NodeType.Location)
            {
                Text = m_Descr + "  (" + m_BuyCheckedCnt.ToString() + " items to buy)";

            }
            else if (m_Type == NodeType.Item || m_Type == NodeType.RecipeItem || m_Type == NodeType.SpecialItem)
            {
                if (Nodes.Count > 0)
                    Text = m_Descr + " * (" + m_Qty.ToString() + " " + m_Unit + ")";
                else
                    Text = m_Descr + "  (" + m_Qty.ToString() + " " + m_Unit + ")";
            }
            else if (m_Type == NodeType.Notes)
            {
                Text = m_Descr;
            }
        }
    }

    public String Notes
    {
        get { return m_Notes; }
        set { m_Notes = value; }
    }

    public int Seq
    {
        get { return m_Seq; }
        set { m_Seq = value; }
    }

    public int Qty
    {
        get { return m_Qty; }
        set { m_Qty = value; }
    }

    public String Unit
    {
        get { return m_Unit; }
        set { m_Unit = value; }
    }

    #endregion

    #region OwnFunctions
    /// <summary>
    /// Containers reset their count and add each direct child's stored count, so a Location whose
    /// children hold 1, 0 and 1 shows '(2 items to buy)'; the children are not refreshed first.
    /// Leaves keep the count set by ToggleBuy or Buy and pick their text and icon from Buy. With
    /// bUpdateParent true, the same call runs on each ancestor up to the root.
    /// </summary>
    public override void UpdateText(bool bUpdateParent)
    {
        if (m_Type == NodeType.Store)
        {
            // tally our items.
            m_BuyCheckedCnt = 0;
            // Each child is cast to InvListNode, so a child of another type throws
            // InvalidCastException.
            foreach (InvListNode node in Nodes)
            {
                m_BuyCheckedCnt += node.m_BuyCheckedCnt;
            }
            Text = m_Descr + " (" + m_BuyCheckedCnt.ToString() + " items to buy)";
        }
        else if (m_Type == NodeType.Location)
        {
            // tally our items.
            m_BuyCheckedCnt = 0;
            foreach (InvListNode node in Nodes)
            {
                m_BuyCheckedCnt += node.m_BuyCheckedCnt;
            }
            Text = m_Descr + "  (" + m_BuyCheckedCnt.ToString() + " items to buy)";

        }
        else if (m_Type == NodeType.Item || m_Type == NodeType.RecipeItem || m_Type == NodeType.SpecialItem)
        {
            if (Nodes.Count > 0)
                Text = m_Descr + " * (" + m_Qty.ToString() + " " + m_Unit + ")";
            else
                Text = m_Descr + "  (" + m_Qty.ToString() + " " + m_Unit + ")";

            #region set images
            if (m_Type == NodeType.Item)
            {
                if (Buy)
                {
                    ExpandedImageIndex = (int)InventoryImages.tvi_item_buy;
                    ImageIndex         = (int)InventoryImages.tvi_item_buy;
                }
                else
                {
                    ExpandedImageIndex = (int)InventoryImages.tvi_item_nobuy;
                    ImageIndex         = (int)InventoryImages.tvi_item_nobuy;
                }
            }
            else if (m_Type == NodeType.RecipeItem)
            {
                if (Buy)
                {
                    ExpandedImageIndex = (int)InventoryImages.tvi_recipeitem_buy;
                    ImageIndex         = (int)InventoryImages.tvi_recipeitem_buy;
                }
                else
                {
                    ExpandedImageIndex = (int)InventoryImages.tvi_recipeitem_nobuy;
                    ImageIndex         = (int)InventoryImages.tvi_recipeitem_nobuy;
                }
            }
            else if (m_Type == NodeType.SpecialItem)
            {
                if (Buy)
                {
                    ExpandedImageIndex = (int)InventoryImages.tvi_specialitem_buy;
                    ImageIndex         = (int)InventoryImages.tvi_specialitem_buy;
                }
                else
                {
                    ExpandedImageIndex = (int)InventoryImages.tvi_specialitem_nobuy;
                    ImageIndex         = (int)InventoryImages.tvi_specialitem_nobuy;
                }
            }
            else if (m_Type == NodeType.Notes)
            {
                ExpandedImageIndex = (int)InventoryImages.tvi_notes;
                ImageIndex         = (int)InventoryImages.tvi_notes;
            }
            #endregion

        }

        // Throws InvalidCastException if the parent is not an InvListNode; the climb stops at a
        // node with no Parent.
        if (bUpdateParent && Parent != null)
        {
            ((InvListNode)Parent).UpdateText(true);
        }
    }

    /// <summary>
    /// Creates a new Font on each call: bold for Store, Location and Recipe, regular for leaves.
    /// Notes nodes keep their font and colour.
    /// </summary>
    public void SetupFont()
    {
        if (m_Type == NodeType.Location)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Bold);
            ForeColor = Color.DarkGreen;
        }
        else if (m_Type == NodeType.Recipe)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Bold);
            ForeColor = Color.DarkKhaki;
        }
        else if (m_Type == NodeType.Item)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Regular);
            ForeColor = Color.DarkBlue;
        }
        else if (m_Type == NodeType.RecipeItem)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Regular);
            ForeColor = Color.DarkMagenta;
        }
        else if (m_Type == NodeType.SpecialItem)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Regular);
            ForeColor = Color.DarkRed;
        }
        else if (m_Type == NodeType.Store)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Bold);
            ForeColor = Color.Black;
        }
    }

    // Toggle the Buy status for this item
    public void ToggleBuy()
    {
        // The count follows the new flag before UpdateText sums it into the ancestors.
        m_Buy = !m_Buy;
        if (m_Buy)
            m_BuyCheckedCnt = 1;
        else
            m_BuyCheckedCnt = 0;

        UpdateText(true);
    }

    /// <summary>
    /// The setter runs even when the value is unchanged, still rederiving the count and refreshing
    /// every ancestor.
    /// </summary>
    public bool Buy
    {
        get
        {
            return m_Buy;
        }
        set
        {
            m_Buy = value;
            if (m_Buy)
                m_BuyCheckedCnt = 1;
            else
                m_BuyCheckedCnt = 0;

            UpdateText(true);
        }
    }
    #endregion
}
#endregion class InvListNode

#region class Item
/// <summary>
/// Plain data for an item. ItemType has no public setter and is set to Item here; subclasses such
/// as SpecialItem overwrite it in their constructors.
/// </summary>
public class Item
{
    protected int           m_ItemId;
    protected NodeType      m_ItemType;
    protected String        m_Descr;
    protected String        m_Notes;
    protected short         m_Qty;
    protected String        m_Unit;

    public Item()
    {
        m_ItemId    = 0;
        m_ItemType  = NodeType.Item;
        m_Descr     = "";
        m_Notes     = "";
        m_Qty       = 0;
        m_Unit      = "";
    }

    /// <summary>
    /// Qty defaults to 1 and ItemId to 0, while Notes and Unit stay null; the other short
    /// constructors likewise leave null whichever of Notes and Unit they are not given.
    /// </summary>
    public Item(String Desc)
    {
        m_ItemId    = 0;
        m_ItemType  = NodeType.Item;
        m_Descr     = Desc;
        m_Qty       = 1;
    }

    public Item(String Descr, String Notes)
    {
        m_ItemId    = 0;
        m_ItemType  = NodeType.Item;
        m_Descr     = Descr;
        m_Notes     = Notes;
        m_Qty       = 1;
    }

    public Item(String Descr, short Qty, String Unit)
    {
        m_ItemId        = 0;
        m_ItemType      = NodeType.Item;
        m_Descr         = Descr;
        m_Qty           = Qty;
        m_Unit          = Unit;
    }

    public Item(int ItemId, String Descr, String Notes)
    {
        m_ItemId    = ItemId;
        m_ItemType  = NodeType.Item;
        m_Descr     = Descr;
        m_Notes     = Notes;
        m_Qty       = 1;
    }

    public Item(int ItemId, String Descr, String Notes, short Qty, String Unit)
    {
        m_ItemId    = ItemId;
        m_ItemType  = NodeType.Item;
        m_Descr     = Descr;
        m_Notes     = Notes;
        m_Qty       = Qty;
        m_Unit      = Unit;
    }

    public override String ToString() 
    {
        return m_Descr;
    }

    public String Descr
    {
        get { return m_Descr; }
        set { m_Descr = value; }
    }

    public String Notes
    {
        get { return m_Notes; }
        set { m_Notes = value; }
    }
    public short Qty
    {
        get { return m_Qty; }
        set { m_Qty = value; }
    }
    public String Unit
    {
        get { return m_Unit; }
        set { m_Unit = value; }
    }
    public int ItemId
    {
        get { return m_ItemId; }
        set { m_ItemId = value; }
    }
    public NodeType ItemType
    {
        get { return m_ItemType; }
    }
}
#endregion class Item


}
