using System;

namespace GallaRen.Data
{
    /// <summary>
    /// Beschreibt einen Zahlenwert der Spielergebnisse (Index im CsPlayDataBase).
    /// </summary>
    [Serializable]
    public class CsResultDescription
    {
        public String Name { get; set; }
        public Int32 Index { get; set; }
        /// <summary>
        /// Nachkommastellen bei der Ausgabe
        /// </summary>
        public Int32 NumDigits { get; set; }
    }
}
