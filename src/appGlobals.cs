/*
 * Declares the node kinds used by every tree node class, and the image indexes those classes
 * assign to ImageIndex and ExpandedImageIndex.
 */
using System.Windows.Forms;

namespace CyteNix
{
    #region Enums
    public enum NodeType
    {
        Store       = 10,
        Location    = 20,
        Recipe      = 25,
        Item        = 30,
        RecipeItem  = 35,
        SpecialItem = 38,
        Notes       = 50
    }

    /// <summary>
    /// Has no access modifier, so it is internal; the node classes cast its members to int for
    /// their icon indexes.
    /// </summary>
    enum InventoryImages
    {
        tvi_home_collapsed   = 0,
        tvi_home_expanded    = 1,
        tvi_loc_collapsed    = 2,
        tvi_loc_expanded     = 3,
        tvi_item_nobuy       = 4,
        tvi_item_buy         = 5,
        tvi_recipeitem_nobuy = 6,
        tvi_recipeitem_buy   = 7,
        tvi_specialitem_nobuy = 8,
        tvi_specialitem_buy = 9,
        tvi_notes            = 10,
    }
    #endregion

}
