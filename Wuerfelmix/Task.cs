/*
 * Generates one exercise. CreateTask first fills the caller's dice list, then fills the caller's
 * rule array with one rule per colour index, and only then sums points and the expected result
 * over every pair of die and rule. Rules are assigned only to colours present among the dice, so
 * CreateWuerfel must run before CreateRules. CreateTaskForHelp instead builds a fixed board with
 * two dice per colour and one rule per colour, whose rule number equals the colour.
 */
using System.Collections.Generic;
using LorroMex.Helper;

namespace LorroMex.Game
{
    public class Task
    {

        private int result;
        public int Result { get { return result; } set { result = value; } }

        private int points;
        public int Points { get { return points; } set { points = value; } }

        private List<Wuerfel> wuerfelliste;
        public List<Wuerfel> Wuerfelliste { get { return wuerfelliste; } set { wuerfelliste = value; } }

        private Rule[] rules;
        public Rule[] Rules { get { return rules; } set { rules = value; } }
		/// <summary>
		/// Counts only rules with a RuleNum above 0, so colours given rule 0 by CreateRules are not
		/// counted.
		/// </summary>
		public int NumRules { get { int n = 0; foreach (Rule r in Rules) if (r.RuleNum > 0) n++; return n; } }
		public int NumWuerfel { get { return wuerfelliste.Count; } }
		/// <summary>
		/// Rules and Wuerfelliste keep references to the caller's array and list, which are filled
		/// afterwards. Dice must be created before rules, because rules are drawn from the colours
		/// on the board.
		/// </summary>
		public void CreateTask(LevelParameter levelParam, Rule[] rules, int boardHeight,
			List<Wuerfel> wuerfelList, string imageDirectory, string ruleImageDirectory, bool useRules)
		{
			Rules = rules;
            Wuerfelliste = wuerfelList;
			CreateWuerfel(levelParam, boardHeight, wuerfelList, imageDirectory);
            CreateRules(levelParam, rules, ruleImageDirectory, wuerfelList, useRules);
            Points = GetPoints(rules, wuerfelList);
            Result = GetResult(rules, wuerfelList);
		}
		public int GetResult(Rule[] rules, List<Wuerfel> wuerfelList)
        {
			int summe = 0;

            foreach (Wuerfel w in wuerfelList)
            {
                // The sum runs over every die-rule pair; how a die of another colour contributes
                // depends on GetWuerfelValueFromRule.
                for (int i = 0; i < rules.Length; i++)
                {
                    summe += rules[i].GetWuerfelValueFromRule(w);
                }
            }
            return summe;
        }
        public int GetPoints(Rule[] rules, List<Wuerfel> wuerfelList)
        {
			int summe = 0;

            foreach (Wuerfel w in wuerfelList)
            {
                for (int i = 0; i < rules.Length; i++)
                {
                    summe += rules[i].GetWuerfelPointsFromRule(w);
                }
            }
            return summe;
        }
		private void CreateRules(LevelParameter levelParam, Rule[] rules, string ruleImageDirectory, List<Wuerfel> wuerfelliste, bool useRules)
        {
			// Used as a set of the colours present among the dice, each listed once however many
			// dice share it.
			Dictionary<int, int> colorsInGame = new Dictionary<int, int>();
			foreach (Wuerfel w in wuerfelliste)
			{
				colorsInGame[w.Color] = w.Color;
			}
			List<int> allGameColors = new List<int>();
			foreach (int c in colorsInGame.Keys)
			{
				allGameColors.Add(c);
			}
			
			Dictionary<int, int> colors = new Dictionary<int, int>();
			// Draws up to NumRules distinct colours without repeats; if fewer colours are present
			// than NumRules, the loop stops when none are left.
			for (int i = 0; i < levelParam.NumRules && allGameColors.Count > 0; i++)
			{
				
				int index = FmRandom.Next(0, allGameColors.Count);
				int col = allGameColors[index];
				allGameColors.RemoveAt(index);
				colors[col] = col;
			}

			int minRuleNum = levelParam.MinRuleNum;
            int maxRuleNum = levelParam.MaxRuleNum;
			// Without rules, every drawn colour gets rule number 0.
			if (!useRules)
			{
				minRuleNum = 0;
				maxRuleNum = 0;
			}

			for (int i = 0; i < rules.Length; i++)
            {
				int ruleNum = 0;
				// The array index is the colour. Colours that were not drawn get rule 0, and Show
				// records whether that colour is on the board at all.
				if (colors.ContainsKey(i))
					ruleNum = FmRandom.Next(minRuleNum, maxRuleNum + 1);
                rules[i] = new Rule(ruleImageDirectory, i, ruleNum);
                rules[i].Show = colorsInGame.ContainsKey(i);
            }
        }

        private void CreateWuerfel(LevelParameter levelParam, int boardHeight, List<Wuerfel> wuerfelList, string imageDirectory)
        {
			// The divisor grows from 3 for three dice by 8/54 per extra die. Example: 57 dice give
			// 11, so a board 660 high gets dice 60 pixels wide.
			float teiler = 3 + 8.0f / 54.0f * (levelParam.NumWuerfel - 3);
            int size = (int)(boardHeight / teiler);
            for (int i = 0; i < levelParam.NumWuerfel; i++)
            {
				// The first NumColors dice take colours 0, 1, 2 and so on in turn, so each colour
				// appears when there are at least NumColors dice; later dice get a colour from
				// FmRandom.Next.
				int color = i;
				if (i >= levelParam.NumColors)
					color = FmRandom.Next(0, levelParam.NumColors);
						

				int number = FmRandom.Next(1, 7);

                wuerfelList.Add(new Wuerfel(imageDirectory, color, number, size));
            }
        }

		public void CreateTaskForHelp(Rule[] rules, int boardHeight,
			List<Wuerfel> wuerfelList, string imageDirectory, string ruleImageDirectory)
		{
			LevelParameter levelParam = new LevelParameter("",true, 1, 1, 6, 6*2, 6, 0, 5);
			Rules = rules;
			Wuerfelliste = wuerfelList;
			// Two dice of each colour from 0 to 5, each with an edge length of a fifth of the
			// board height.
			for (int i = 0; i < 6; i++)
			{
				wuerfelList.Add(new Wuerfel(imageDirectory, i, FmRandom.Next(1, 7), boardHeight / 5));
				wuerfelList.Add(new Wuerfel(imageDirectory, i, FmRandom.Next(1, 7), boardHeight / 5));
			}
			for (int i = 0; i < 6; i++)
			{
				// Colour i gets rule number i, so each rule number from 0 to 5 appears exactly
				// once.
				rules[i] = new Rule(ruleImageDirectory, i, i);
				rules[i].Show = true;
			}
		}
    }
}
