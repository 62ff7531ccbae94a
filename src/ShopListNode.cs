/*
 * Represents a shopping-list tree node with the same shape as the inventory node: Store and
 * Location containers over Item, RecipeItem and SpecialItem leaves with a quantity, unit and Buy
 * flag. Here a leaf counts 1 when Buy is false and 0 when it is true. UpdateText rederives that
 * count from Buy before climbing Parent links, where each container re-sums its direct children.
 * Every change to Buy goes through ToggleBuy or the setter, both ending in UpdateText(true), so
 * container totals stay in step with the leaf changed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyteNix
{
#region class ShopListNode
public class ShopListNode : HtNode
{
    protected NodeType         m_Type;
    protected long             m_Id;
    protected int              m_Seq;
    protected string           m_Descr;
    protected string           m_Notes;
    protected int              m_Qty;
    protected string           m_Unit;
    protected bool             m_Buy;
    /// <summary>
    /// On a leaf, 1 while Buy is false and 0 while it is true; on a container, the sum over its
    /// direct children. A new node starts at 0 with Buy false, so it is not counted until
    /// UpdateText first runs on it.
    /// </summary>
    protected int              m_BuyCheckedCnt;

    /// <summary>
    /// Set to 0 by both constructors and otherwise read and written only through InventoryId.
    /// </summary>
    protected long             m_InventoryId;

    #region Constructors
    /// <summary>
    /// Leaves Type at 0, which matches no NodeType member, so ToString, Descr and UpdateText add no
    /// suffix and SetupFont changes nothing.
    /// </summary>
    public ShopListNode()
    {

    }

    public ShopListNode(NodeType Type, long Id, int Seq, string Descr, string Notes, int Qty, string Unit)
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
    /// Qty stays 0 and Unit null, so a leaf made here shows 'Name  (0 )' once its text is rebuilt.
    /// </summary>
    public ShopListNode(NodeType Type, long Id, int Seq, string Descr)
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
    /// Unlike Text, Store and Location labels both use a single space here, and leaf labels end in
    /// ' )'. 'Eggs' with Qty 12 and Unit 'pcs' gives 'Eggs  (12 pcs )'.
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
            str += " (" + m_BuyCheckedCnt.ToString() + " items to buy)";
        }
        else if (m_Type == NodeType.Item || m_Type == NodeType.RecipeItem || m_Type == NodeType.SpecialItem)
        {
            str += "  (" + m_Qty.ToString() + " " + m_Unit + " )";
        }

        return str;
    }

    /// <summary>
    /// Toggles Buy through ToggleBuy, so the count, text, icon and ancestor totals follow at once.
    /// </summary>
    public override void Enter()
    {
        switch (Type)
        {
            case NodeType.Item:
            case NodeType.RecipeItem:
            case NodeType.SpecialItem:
                ToggleBuy();
                break;
        }
    }

    public override void Click(Point pt)
    {
        switch (Type)
        {
        case NodeType.Store:
        case NodeType.Location:
            if(m_BmpRect.Contains(pt.X, pt.Y))
                m_Expanded = !m_Expanded;
            break;

        case NodeType.Item:
        case NodeType.RecipeItem:
        case NodeType.SpecialItem:
            // As in Enter, the count, text and totals follow at once.
            if(m_BmpRect.Contains(pt.X, pt.Y))
                ToggleBuy();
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
    /// Rebuilds Text from the stored count and quantity without re-summing or rederiving them.
    /// 'Bakery' as a Store with count 4 reads 'Bakery (4 items to buy)'.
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
    /// Containers re-sum their direct children. Leaves first rederive their count from Buy, so
    /// the count always follows Buy. For example, a location with three items, one of them with
    /// Buy true, shows "(2 items to buy)". Children and parent must be ShopListNode, or the casts
    /// throw.
    /// </summary>
    public override void UpdateText(bool bUpdateParent)
    {
        // Containers only read the children's stored counts and do not call UpdateText on them, so
        // a leaf must have been refreshed itself before it is counted as 1.
        if (m_Type == NodeType.Store)
        {
            // tally our items.
            m_BuyCheckedCnt = 0;
            foreach (ShopListNode node in Nodes)
            {
                m_BuyCheckedCnt += node.m_BuyCheckedCnt;
            }
            Text = m_Descr + " (" + m_BuyCheckedCnt.ToString() + " items to buy)";
        }
        else if (m_Type == NodeType.Location)
        {
            // tally our items.
            m_BuyCheckedCnt = 0;
            foreach (ShopListNode node in Nodes)
            {
                m_BuyCheckedCnt += node.m_BuyCheckedCnt;
            }
            Text = m_Descr + "  (" + m_BuyCheckedCnt.ToString() + " items to buy)";

        }
        else if (m_Type == NodeType.Item || m_Type == NodeType.RecipeItem || m_Type == NodeType.SpecialItem)
        {
            if (Buy == true)
                m_BuyCheckedCnt = 0;
            else
                m_BuyCheckedCnt = 1;

            if (Nodes.Count > 0)
                Text = m_Descr + " * (" + m_Qty.ToString() + " " + m_Unit + ")";
            else
                Text = m_Descr + "  (" + m_Qty.ToString() + " " + m_Unit + ")";

            #region set images
            // The icon follows Buy directly, not the count: Buy true picks the buy index for the
            // leaf's type.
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

        if (bUpdateParent && Parent != null)
        {
            ((ShopListNode)Parent).UpdateText(true);
        }
    }

    /// <summary>
    /// Same choices as the inventory node: bold for containers and recipes, regular for leaves, and
    /// a new Font on each call.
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
        m_Buy = !m_Buy;
        // The mapping is the reverse of the inventory node's: checking Buy removes the leaf from
        // its containers' totals.
        if (m_Buy)
            m_BuyCheckedCnt = 0;
        else
            m_BuyCheckedCnt = 1;


        UpdateText(true);
    }

    /// <summary>
    /// Assigning any value, even the current one, rederives the count and refreshes every
    /// ancestor's total.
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
                m_BuyCheckedCnt = 0;
            else
                m_BuyCheckedCnt = 1;

            UpdateText(true);
        }
    }
    #endregion
}
#endregion class ShopListNode
}
