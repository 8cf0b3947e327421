/*
 * Builds and caches the Würfelmix level table and describes one level. GetAllLevel fills the
 * collection once with 96 entries, from few dice in few colours without rules up to six colours,
 * 30 dice and six rules. Each entry carries colours, dice, a rule count and a range of rule
 * numbers, besides the description, default flag and two thresholds handed to FmLevelParameter.
 * ToString turns these values into a text label.
 */
using LorroMex.Helper;

namespace LorroMex.Game
{
    public class LevelParameter : FmLevelParameter
    {
        private static FmLevelParameterCollection collection = null;
        /// <summary>
        /// Lazy cache: the first call builds the table and later calls return that same collection,
        /// so a change through the public setters on an entry is seen by every later caller.
        /// </summary>
        public static FmLevelParameterCollection GetAllLevel()
        {
            if (collection != null)
                return collection;
            collection = new FmLevelParameterCollection();
            // The arguments after the default flag follow constructor order: successes before
            // moving up, failures before moving down, colours, dice, rules, and lowest and highest
            // rule number. The first ten entries use no rules (0, 0, 0) and raise colours from 1
            // to 5 and dice from 3 to 10.
            collection.Add(new LevelParameter("", false, 1, 1, 1, 3, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 1, 4, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 1, 5, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 2, 5, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 1, 1, 3, 5, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 4, 6, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 5, 7, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 5, 8, 0, 0, 0));
            collection.Add(new LevelParameter("", false, 2, 1, 5, 9, 0, 0, 0));
            // Last rule-free entry, which needs 4 successes before moving up, the most so far.
            collection.Add(new LevelParameter("", false, 4, 1, 5, 10, 0, 0, 0));
            // The only entry passed true as default level. It is the eleventh added and the first
            // with a rule: one colour, 5 dice, one rule with rule numbers 1 to 2. It alone asks
            // for 4 failures before moving down; every other entry uses 1 to 3.
            collection.Add(new LevelParameter("", true, 2, 4, 1, 5, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 2, 1, 2, 5, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 2, 1, 2, 6, 1, 3, 3));
            collection.Add(new LevelParameter("", false, 2, 1, 3, 7, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 8, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 9, 1, 2, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 10, 1, 2, 2));
            // The rule number range narrows to 1 to 1 here and widens to 1 to 3 from the 13-dice
            // entry on.
            collection.Add(new LevelParameter("", false, 4, 1, 4, 11, 1, 1, 1));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 12, 1, 1, 1));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 13, 1, 1, 3));
            collection.Add(new LevelParameter("", false, 4, 1, 4, 14, 1, 1, 3));
            // Start of the two-rule entries, all with 5 or 6 colours; dice drop back to 8 before
            // rising again.
            collection.Add(new LevelParameter("", false, 3, 1, 5, 8, 2, 1, 2));
            collection.Add(new LevelParameter("", false, 3, 1, 5, 9, 2, 1, 2));
            collection.Add(new LevelParameter("", false, 3, 1, 5, 10, 2, 1, 2));
            collection.Add(new LevelParameter("", false, 4, 1, 5, 11, 2, 1, 3));
            collection.Add(new LevelParameter("", false, 4, 1, 5, 12, 2, 4, 4));
            collection.Add(new LevelParameter("", false, 5, 1, 5, 13, 2, 5, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 5, 14, 2, 4, 5));
            // Six colours from here to the end of the table; the dice count restarts at 7 and
            // climbs to 16, with rule numbers 1 to 5.
            collection.Add(new LevelParameter("", false, 1, 1, 6, 7, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 1, 1, 6, 8, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 1, 1, 6, 9, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 3, 1, 6, 10, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 11, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 12, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 13, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 14, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 15, 2, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 16, 2, 1, 5));
            // Three rules: the first three entries keep 7 dice and differ only in rule range (1 to
            // 2, 4 to 4, 5 to 5), before the dice count rises to 15.
            collection.Add(new LevelParameter("", false, 2, 1, 6, 7, 3, 1, 2));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 7, 3, 4, 4));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 7, 3, 5, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 7, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 8, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 4, 1, 6, 9, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 10, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 11, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 12, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 13, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 14, 3, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 15, 3, 1, 5));
            // Four rules, starting at 10 dice and reaching 18.
            collection.Add(new LevelParameter("", false, 2, 1, 6, 10, 4, 4, 4));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 10, 4, 5, 5));
            collection.Add(new LevelParameter("", false, 2, 1, 6, 11, 4, 1, 2));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 12, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 13, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 14, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 15, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 16, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 17, 4, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 1, 6, 18, 4, 1, 5));
            // Five rules, with failures before moving down raised to 2; dice run from 8 to 22.
            collection.Add(new LevelParameter("", false, 2, 2, 6, 8, 5, 4, 4));
            collection.Add(new LevelParameter("", false, 2, 2, 6, 9, 5, 5, 5));
            collection.Add(new LevelParameter("", false, 2, 2, 6, 10, 5, 1, 2));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 11, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 12, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 13, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 14, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 15, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 16, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 17, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 18, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 19, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 20, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 21, 5, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 22, 5, 1, 5));
            // Six rules: the first entry asks for 3 failures and the next ones for 2, while the
            // final five use 6 successes and 3 failures with 26 to 30 dice.
            collection.Add(new LevelParameter("", false, 5, 3, 6, 10, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 11, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 12, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 13, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 14, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 15, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 16, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 17, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 18, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 19, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 20, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 21, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 22, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 23, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 24, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 5, 2, 6, 25, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 26, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 27, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 28, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 29, 6, 1, 5));
            collection.Add(new LevelParameter("", false, 6, 3, 6, 30, 6, 1, 5));
            
            return collection;
        }

		/// <summary>
		/// Passes description, default flag and both thresholds to FmLevelParameter and keeps the
		/// five game values here.
		/// </summary>
		public LevelParameter(string levelDescription, bool defaultLevel, int anzahlErfolgeBevorAufstieg, int anzahlMisserfolgeBevorAbstieg,
			int numColors, int numWuerfel, int numRules, int minRuleNum, int maxRuleNum)
            : base(levelDescription, defaultLevel, anzahlErfolgeBevorAufstieg, anzahlMisserfolgeBevorAbstieg)
        {
            this.numColors = numColors;
            this.numWuerfel = numWuerfel;
            this.numRules = numRules;
            this.minRuleNum = minRuleNum;
            this.maxRuleNum = maxRuleNum;
        }

        private int numColors;
		public int NumColors { get { return numColors; } set { numColors = value; } }
        private int numWuerfel;
        public int NumWuerfel { get { return numWuerfel; } set { numWuerfel = value; } }
        private int numRules;
        public int NumRules { get { return numRules; } set { numRules = value; } }
        private int maxRuleNum;
        public int MaxRuleNum { get { return maxRuleNum; } set { maxRuleNum = value; } }
        private int minRuleNum;
        public int MinRuleNum { get { return minRuleNum; } set { minRuleNum = value; } }
        
        /// <summary>
        /// Builds the label from the base Level and the values here. With Level 10, the default
        /// entry gives "11. 05 Würfel; 1 Regel; 1 Farbe". A rule-free entry with Level 0 and 3 dice
        /// gives "01. 03 Würfel; 1 Farbe".
        /// </summary>
        public override string ToString()
        {
            // Shows Level plus 1; both numbers are padded to two digits, so 5 dice appear as 05.
            string str = string.Format("{0}. {1} Würfel", (Level + 1).ToString("00"), numWuerfel.ToString("00"));
            // Zero rules add nothing, so rule-free levels show no rule part; the colour checks
            // below work the same way.
            if (numRules == 1)
            {
                str += string.Format("; 1 Regel");
            }
            if (numRules > 1)
            {
                str += string.Format("; {0} Regeln", numRules);
            }
            if (numColors == 1)
            {
                str += string.Format("; 1 Farbe");
            }
            if (numColors > 1)
            {
                str += string.Format("; {0} Farben", numColors);
            }
			// Every table entry passes an empty description, so this suffix is skipped for all of
			// them.
			if (LevelDescription.Length > 0)
			{
				str += ", " + LevelDescription;
			}
            return str;
        }
    }
}
