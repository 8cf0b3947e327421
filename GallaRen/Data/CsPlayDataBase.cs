using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace GallaRen.Data
{
    /// <summary>
    /// Basisklasse eines gespeicherten Spielergebnisses: Datum, Anwender, Level, Erfolg,
    /// Variation, Bemerkung und beliebig viele Zahlenwerte (Index siehe CsResultDescription).
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CsPlayResultPoints)), XmlInclude(typeof(CsPlayTime))]
    public class CsPlayDataBase
        : IComparable
    {
        /// <summary>
        /// XmlSerializer and GetResultObject both use this parameterless constructor, so Date
        /// starts at the current time and Values starts empty.
        /// </summary>
        public CsPlayDataBase()
        {
            Date = DateTime.Now;
            Values = new List<float>();
        }

        public CsPlayDataBase(String userId)
            : this()
        {
            UserID = userId;
        }

        public DateTime Date { get; set; }
        public String UserID { get; set; }
        public float FloatLevel { get; set; }
        public Boolean Successful { get; set; }
        public Int32 Variation { get; set; }
        public String Remarks { get; set; }
        /// <summary>
        /// Die Zahlenwerte; nicht gesetzte Indizes gelten als 0.
        /// </summary>
        public List<float> Values { get; set; }

        /// <summary>
        /// Gerundetes FloatLevel (so wie FmGameLevel.GetLevelParameter(float) rundet).
        /// </summary>
        public Int32 Level
        {
            // Math.Round uses banker's rounding here: 2.5 gives 2 and 3.5 gives 4.
            get { return (Int32)Math.Round(FloatLevel, 0); }
        }

        // nur für Auswertungen
        [XmlIgnore]
        public Int32 Counter { get; set; }
        [XmlIgnore]
        public EFmResultCollectMode Mode { get; set; }

        public float this[Int32 index]
        {
            // Reading past the end returns 0 without growing the list.
            get { return index < Values.Count ? Values[index] : 0; }
            set
            {
                // Writing past the end pads with zeros: setting index 3 on an empty list gives [0,
                // 0, 0, value].
                while (Values.Count <= index)
                    Values.Add(0);
                Values[index] = value;
            }
        }

        public virtual CsPlayDataBase Clone()
        {
            CsPlayDataBase copy = (CsPlayDataBase)this.MemberwiseClone();
            // Values is copied so that aggregating into the clone leaves the original unchanged;
            // the other members are shared.
            copy.Values = new List<float>(Values);
            return copy;
        }

        /// <summary>
        /// Leeres Objekt desselben Typs, z.B. zum Aufsummieren.
        /// </summary>
        public virtual CsPlayDataBase GetResultObject()
        {
            // Each derived type needs a public parameterless constructor.
            return (CsPlayDataBase)Activator.CreateInstance(GetType());
        }

        public virtual Int32 CompareTo(object compareObject)
        {
            // Orders by FloatLevel only; an argument that is not a CsPlayDataBase throws
            // InvalidCastException.
            return FloatLevel.CompareTo(((CsPlayDataBase)compareObject).FloatLevel);
        }

        public Int32 CompareTo(CsPlayDataBase compareObject, Int32 index)
        {
            return this[index].CompareTo(compareObject[index]);
        }

        public String ToString(Int32 index)
        {
            return this[index].ToString("0.##");
        }

        public virtual Int32 GetStatisticValue()
        {
            return Level;
        }

        public float GetStatisticValue(Int32 index)
        {
            return this[index];
        }

        #region Filter
        /// <summary>
        /// null = alle Anwender
        /// </summary>
        public Boolean CheckUser(String userId)
        {
            return userId == null || userId == UserID;
        }

        /// <summary>
        /// -1 = alle Variationen
        /// </summary>
        public Boolean CheckVariation(Int32 variationId)
        {
            return variationId < 0 || variationId == Variation;
        }

        public Boolean CheckSuccess(Boolean onlySuccess)
        {
            return !onlySuccess || Successful;
        }

        public Boolean Check(Int32 variationId, String userId, Boolean onlySuccess, Int32 level, DateTime from)
        {
            return Check(variationId, userId, onlySuccess, level, from, CsStatConst.UntilEver);
        }

        /// <summary>
        /// level -1 = alle Level; from und until schließen das Datum ein.
        /// </summary>
        public Boolean Check(Int32 variationId, String userId, Boolean onlySuccess, Int32 level, DateTime from, DateTime until)
        {
            // level is compared with the rounded Level, not with FloatLevel.
            return CheckVariation(variationId) && CheckUser(userId) && CheckSuccess(onlySuccess)
                && (level == -1 || level == Level) && Date >= from && Date <= until;
        }
        #endregion

        #region Aggregation
        public void Add(CsPlayDataBase data)
        {
            FloatLevel += data.FloatLevel;
            // Iterates over data's count, so the indexer grows this list to fit; Add over n
            // results followed by Div(n) gives the average.
            for (Int32 i = 0; i < data.Values.Count; i++)
                this[i] += data[i];
        }

        public void Div(Int32 count)
        {
            // A count of 0 leaves the sums unchanged instead of producing Infinity or NaN.
            if (count == 0)
                return;
            FloatLevel /= count;
            for (Int32 i = 0; i < Values.Count; i++)
                Values[i] /= count;
        }

        public void CombineForAggregation(CsPlayDataBase data, List<CsResultDescription> valueDescription)
        {
            // A plain sum; FinishAggregation then divides.
            Add(data);
        }

        public void FinishAggregation(Int32 count, List<CsResultDescription> valueDescription)
        {
            Div(count);
        }

        /// <summary>
        /// Schlüssel, nach dem Ergebnisse zusammengefasst werden; aufsteigend in der Zeit
        /// (Hours: Stunde des Tages, DayOfWeek: Montag = 0).
        /// </summary>
        public Int32 GetDateKey(EFmResultCollectMode mode)
        {
            switch (mode)
            {
                case EFmResultCollectMode.Weeks:
                    // Steps back to Monday: Sunday (0) goes back (0+6)%7 = 6 days, Wednesday (3)
                    // goes back 2 days.
                    DateTime monday = Date.Date.AddDays(-(((Int32)Date.DayOfWeek + 6) % 7));
                    // The key is a yyyymmdd number, so it sorts in time order.
                    return monday.Year * 10000 + monday.Month * 100 + monday.Day;
                case EFmResultCollectMode.Months:
                    // The key is a yyyymm number.
                    return Date.Year * 100 + Date.Month;
                case EFmResultCollectMode.Hours:
                    return Date.Hour;
                case EFmResultCollectMode.DayOfWeek:
                    // Shifts Sunday = 0 to Monday = 0 through Sunday = 6.
                    return ((Int32)Date.DayOfWeek + 6) % 7;
                default:
                    return Date.Year * 10000 + Date.Month * 100 + Date.Day;
            }
        }
        #endregion
    }
}
