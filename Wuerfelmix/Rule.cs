using System.IO;
using System.Drawing;
using GallaRen.Caching;

namespace LorroMex.Game
{
    /// <summary>
    /// Eine Regel besteht aus einer Farbe und einer Regel, die für diese Farbe gelten soll
    /// Siehe <see cref="RuleNum"/> um zu sehen, welche Regeln es gibt.
    /// </summary>
    public class Rule
    {
        /// <summary>
        /// Indexed by RuleNum, so the order must match the rule numbers 0 to 5. Entries 4 and 5
        /// have no {0}, so ToString leaves out the colour name for them.
        /// </summary>
        static string[] ruleDescriptions = { "Die Augen der {0} Würfel zählen einfach."
                                             , "Die {0} Würfel werden ignoriert."
                                             , "Die Augen der {0} Würfel zählen doppelt."
                                             , "Die Augen der {0} Würfel zählen dreifach."
                                             , "Jeder Würfel dieser Farbe zählt 1 Punkt (unabhängig von den Augen)."
                                             ,  "Jeder Würfel dieser Farbe zählt 2 Punkte (unabhängig von den Augen)."
                                             };

        /// <summary>
        /// Must equal the number of entries in ruleDescriptions.
        /// </summary>
        public const int NumDifferentRules = 6; // aktuell 6 verschiedene Regeln
        private Bitmap image;
        private int color;
        private int ruleNum;
        private bool show;

        public Bitmap Image
        {
            get { return image; }
            set { image = value; }
        }

        public int Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Regelnummer, ist auch die Nummer im Dateinamen für diese Regel, somit kann der Dateiname mit <see cref="FileName"/> generiert werden
        /// 0: "Die Augen der {0} Würfel zählen einfach." ("Multiply by 1" im Original)
        /// 1: "Die {0} Würfel werden ignoriert."          "Multiply by 0"
        /// 2: "Die Augen der {0} Würfel zählen doppelt."  "Multiply by 2"
        /// 3: "Die Augen der {0} Würfel zählen dreifach." "Multiply by 3"
        /// 4: "Jeder Würfel dieser Farbe zählt 1 Punkt (unabhängig von den Augen)."
        /// 5: "Jeder Würfel dieser Farbe zählt 2 Punkte (unabhängig von den Augen)."
        /// </summary>
        public int RuleNum
        {
            get { return ruleNum; }
            set { ruleNum = value; }
        }

        public bool Show
        {
            get { return show; }
            set { show = value; }
        }

        /// <summary>
        /// One cache is shared by all Rule instances, so DisposeCachedImages affects the images of
        /// every rule at once.
        /// </summary>
        private static FmBitmapCache bitmapCache=new FmBitmapCache();

        /// <summary>
        /// Dateiname des Bildes für diese Regel wird aus Farbe (<see cref="Wuerfel.ColorNames"/>) und der Nummer der Regel erzeugt
        /// </summary>
        public string FileName
        {
            // Color must be a valid index into Wuerfel.ColorNames. Colour index 2 with rule 3
            // gives ColorNames[2] followed by "3.png".
            get { return string.Format("{0}{1}.png", Wuerfel.ColorNames[Color],RuleNum); }
        }

        public Rule(string imageDirectory, int color, int ruleNum)
        {
            this.color = color;
            this.ruleNum = ruleNum;
            // FileName reads Color and RuleNum, so both fields must be set before this line.
            string fileName = Path.Combine(imageDirectory,FileName);
            // The image is loaded only here. Setting Color or RuleNum later does not reload it.
            image=bitmapCache.GetCachedBitmap(fileName);
        }

        internal static void DisposeCachedImages()
        {
            bitmapCache.Dispose();
        }

        public override string ToString()
        {
            // A ruleNum outside 0 to 5 throws IndexOutOfRangeException here.
            return string.Format(ruleDescriptions[ruleNum], Wuerfel.ColornameDescriptionsPlural[Color]);
        }

        /// <summary>
        /// Rechnet für einen angegebenen Würfel aus, welchen Wert das nach Auswertung mit der Regel entspricht
        /// Beispiel: Ist der Würfel angegeben mit weißer Würfel, Wert 4 und die RuleNum entspricht "Die Augen der weißen Würfel zählen dreifach", dann wäre
        /// das Ergebnis 12
        /// <seealso cref="GetWuerfelPointsFromRule"/>
        /// </summary>
        /// <param name="wuerfel"></param>
        /// <returns>Wert nach Auswertung</returns>
        public int GetWuerfelValueFromRule(Wuerfel wuerfel)
        {
            // Dice of any other colour contribute nothing under this rule.
            if(wuerfel.Color!=this.Color)
                return 0;

            switch (RuleNum)
            {
                case 1 : return 0;
                case 0: return wuerfel.Value;
                case 2 : return wuerfel.Value * 2;
                case 3 : return wuerfel.Value * 3;
                case 4 : return 1;
                case 5 : return 2;
                // An unknown rule number counts the plain face value, like rule 0.
                default : return wuerfel.Value;
            }
        }

        /// <summary>
        /// Rechnet für einen angegebenen Würfel aus, welche Punktzahl dieser zählt
        /// Beispiel: Rot, 4 Augen, Regel "Die Augen der roten Würfel zählen dreifach": 51 Punkte, denn 4*3 = 12, 12*3 = 36 und die Regel bringt 15 Punkte dazu
        /// </summary>
        public int GetWuerfelPointsFromRule(Wuerfel wuerfel)
        {
            if (wuerfel.Color != this.Color)
                return 0;

            // A doubled 5 gives 10 * 3 = 30, plus the bonus of 10, so 40. An ignored die gives 0 *
            // 3 + 2 = 2.
            int points = GetWuerfelValueFromRule(wuerfel) * 3; // Wert nach Regel zählt dreifach
            switch (RuleNum)
            {
                case 1: points += 2; break; // Ignore rules
                // No bonus for plain counting, so a 4 gives 12. Unknown rule numbers also get no
                // bonus.
                case 0: ; break;
                case 2: points += 10; break;
                case 3: points += 15; break;
                case 4: points += 7; break; // Simple rules
                case 5: points += 8; break;
            }
            return points;
        }
    }
}
