/*
 * Represents a tree node for locations and their items with no buy tracking. A Location node
 * labels itself with its number of direct children, and every other type shows its bare
 * description. Text is refreshed only when Descr is set or UpdateText is called, so adding or
 * removing children leaves the count stale until one of those runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyteNix
{
#region class LocItemNode
public class LocItemNode : HtNode
{
    protected NodeType         m_Type;
    protected long             m_Id;
    protected int              m_Seq;
    protected string           m_Descr;
    protected string           m_Notes;

    #region Constructors
    public LocItemNode()
    {
    }

    /// <summary>
    /// Sets Text to the bare description, without the child count a Location shows later.
    /// </summary>
    public LocItemNode(NodeType Type, long Id, int Seq, string Descr, string Notes)
    {
        m_Type        = Type;
        m_Id          = Id;
        m_Seq         = Seq;
        m_Descr       = Descr;
        m_Notes       = Notes;
        Text          = m_Descr;
    }

    public LocItemNode(NodeType Type, long Id, int Seq, string Descr)
    {
        m_Type      = Type;
        m_Id        = Id;
        m_Seq       = Seq;
        m_Descr     = Descr;
        m_Notes     = "";
        Text        = m_Descr;

    }


    #endregion

    #region Overrides
    /// <summary>
    /// A Location 'Pantry' with three child nodes gives 'Pantry  (3)'.
    /// </summary>
    public override String ToString() 
    {
        String str = m_Descr;

        if (m_Type == NodeType.Location)
        {
            str += "  (" + Nodes.Count.ToString() + ")";
        }

        return str;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Setting Type does not refresh Text or font.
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

    public String Descr
    {
        get { return m_Descr; }
        set
        {
            m_Descr = value;
            String str = m_Descr;

            if (m_Type == NodeType.Location)
            {
                str += "  (" + Nodes.Count.ToString() + ")";
            }

            Text = str;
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

    #endregion

    #region OwnFunctions
    /// <summary>
    /// Recounts direct children for a Location only; bUpdateParent is not used, so ancestors are
    /// not refreshed.
    /// </summary>
    public override void UpdateText(bool bUpdateParent)
    {
        if (m_Type == NodeType.Location)
        {
            Text = m_Descr + "  (" + Nodes.Count.ToString() + ")";
        }
    }

    /// <summary>
    /// Same colours as the other node classes, but every listed type is bold here; Notes and
    /// unlisted types keep their font.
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
            NodeFont = new Font("Arial", 8.25f, FontStyle.Bold);
            ForeColor = Color.DarkBlue;
        }
        else if (m_Type == NodeType.RecipeItem)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Bold);
            ForeColor = Color.DarkMagenta;
        }
        else if (m_Type == NodeType.SpecialItem)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Bold);
            ForeColor = Color.DarkRed;
        }
        else if (m_Type == NodeType.Store)
        {
            NodeFont = new Font("Arial", 8.25f, FontStyle.Bold);
            ForeColor = Color.Black;
        }
    }
    #endregion
}
#endregion class LocItemNode
}
