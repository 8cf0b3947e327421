/*
 * One day's training summary: the day, a count AnzahlTagesprogramme and the total Trainingsdauer,
 * written to XML under short element names.
 */
using System;
using System.Xml.Serialization;

namespace GallaRen.Data
{
    [Serializable]
	public class CsTagesAuswertungsEntry
    {
        private DateTime date;
        /// <summary>
        /// Renaming these element names stops existing XML from being read back into these
        /// properties.
        /// </summary>
        [XmlElement("acreate")]
        public DateTime Date
        {
            get { return date; }
            // The setter drops the time of day, so the constructor and deserialization both store
            // midnight.
            set { date = value.Date; }
        }

        private Int32 anzahlTagesprogramme;
        [XmlElement("anz")]
        public Int32 AnzahlTagesprogramme
        {
            get { return anzahlTagesprogramme; }
            set { anzahlTagesprogramme = value; }
        }

        private TimeSpan trainingsdauer = TimeSpan.Zero;
        [XmlElement("dauer")]
        public TimeSpan Trainingsdauer
        {
            get { return trainingsdauer; }
            set { trainingsdauer = value; }
        }

        public CsTagesAuswertungsEntry()
        {
        }

        public CsTagesAuswertungsEntry(DateTime EntryDate)
        {
            this.Date = EntryDate;
        }

        public override string ToString()
        {
            // The date goes through ToShortDateString, so its format follows the current culture.
            return String.Format("{0} Tagesprogramme: {1}  Trainingsdauer: {2}", date.ToShortDateString(),
                anzahlTagesprogramme.ToString(), trainingsdauer.ToString());
        }
    }
}
