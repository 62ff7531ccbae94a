/*
 * Wraps a Recipe in a list view row whose text is the recipe's description, taken once at
 * construction; setting Recipe later does not change the row text.
 */
using System.Windows.Forms;

namespace CyteNix
{
    public class LvRecipe : ListViewItem
    {
        private Recipe m_Recipe;

	    #region ctor
	    public LvRecipe() : base()
        {
        }
	    public LvRecipe(Recipe recipe) : base(recipe.ToString())
	    {
            m_Recipe = recipe; 
        }
	    #endregion
	
	    #region properties
	    public Recipe Recipe
	    {
		    get{return m_Recipe;}
		    set{m_Recipe = value;}
	    }	
	    #endregion
    }
}
