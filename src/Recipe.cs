/*
 * Holds a recipe's id, description and notes; ToString returns the description, which is the text
 * a list view row built from it shows.
 */
using System;

namespace CyteNix
{
    public class Recipe
    {
        protected int           m_RecipeId;
        protected String        m_Descr;
        protected String        m_Notes;

        #region ctor
        /// <summary>
        /// Leaves the id at 0 and both strings null, so ToString returns null.
        /// </summary>
        public Recipe()
        {
        }
        public Recipe(int RecipeId, String Descr, String Notes)
        {
            m_RecipeId = RecipeId;
            m_Descr = Descr;
            m_Notes = Notes;
        }

        /// <summary>
        /// For a recipe with no id yet; RecipeId is 0 until assigned.
        /// </summary>
        public Recipe(String Descr, String Notes)
        {
            m_RecipeId = 0;
            m_Descr = Descr;
            m_Notes = Notes;
        }
        #endregion

        #region Overrides
        public override String ToString() 
        {
            return m_Descr;
        }
        #endregion

        #region Properties
        public int RecipeId
        {
            get { return m_RecipeId; }
            set { m_RecipeId = value; }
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
        #endregion
    }
}
