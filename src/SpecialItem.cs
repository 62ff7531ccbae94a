/*
 * Defines an Item whose ItemType is SpecialItem. Each constructor runs the matching Item
 * constructor, which sets ItemType to Item, and then overwrites it. The defaults for Qty, Notes
 * and Unit are therefore those of Item.
 */
using System;

namespace CyteNix
{
    public class SpecialItem : Item
    {
        #region ctor
        public SpecialItem()
        {
            m_ItemType = NodeType.SpecialItem;
        }

        public SpecialItem(String Desc)
            : base(Desc)
        {
            this.m_ItemType = NodeType.SpecialItem;
        }
        public SpecialItem(String Descr, String Notes)
            : base(Descr, Notes)
        {
            this.m_ItemType = NodeType.SpecialItem;
        }
        public SpecialItem(String Descr, short Qty, String Unit)
            : base(Descr, Qty, Unit)
        {
            m_ItemType = NodeType.SpecialItem;
        }
        public SpecialItem(int ItemId, String Descr, String Notes)
            : base(ItemId, Descr, Notes)
        {
            this.m_ItemType = NodeType.SpecialItem;
        }

        public SpecialItem(int ItemId, String Descr, String Notes, short Qty, String Unit)
            : base(ItemId, Descr, Notes, Qty, Unit)
        {
            this.m_ItemType = NodeType.SpecialItem;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Another name for ItemId; reading or writing either uses the same field.
        /// </summary>
        public int SpecialItemId
        {
            get { return m_ItemId; }
            set { m_ItemId = value; }
        }
        #endregion
    }
}
