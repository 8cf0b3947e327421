using System.Collections.Generic;

namespace LorroMex.Helper
{
    /** ************************************************************************
     * @brief       Class to encapsulate level settings
     * 
     **************************************************************************/
    public class FmLevelParameterCollection
    {
        private List<FmLevelParameter> levelCollection = new List<FmLevelParameter>();

        /// <summary>
        /// Assigning a new list replaces the whole collection without renumbering Level or setting
        /// AllLevel on its entries.
        /// </summary>
        public List<FmLevelParameter> LevelCollection { get { return levelCollection; } set { levelCollection = value; } }

        /// <summary>
        /// Always follows the current list's count, so it needs a non-null list.
        /// </summary>
        public int NumLevel { get { return levelCollection.Count; } }

        public void Add(FmLevelParameter param)
        {
            // Level is the zero-based position at insertion: the first entry gets 0 and the third
            // gets 2. It must be read before the list grows.
            param.Level = LevelCollection.Count;
            // Gives each entry a back reference to the collection that numbered it.
            param.AllLevel = this;
            LevelCollection.Add(param);
        }

        public void Clear()
        {
            // The null-conditional call allows Clear when the list was already set to null.
            levelCollection?.Clear();
            // After Clear the collection holds an empty list, so Add and NumLevel work on it.
            levelCollection = new List<FmLevelParameter>();
        }
    }
}
