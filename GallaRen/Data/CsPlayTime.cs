/*
 * Play data entry that adds the length of one session, stored as whole seconds.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace GallaRen.Data
{
    /// <summary>
    /// Diese Klasse ist der Container für Datenbankeinträge von Spielsitzungen
    /// </summary>
    [Serializable]
    public class CsPlayTime
        : CsPlayDataBase
    {
        public CsPlayTime(String userId)
            : base(userId)
        {
        }

        public CsPlayTime()
            : base()
        {

        }

        #region IClonable Members

        public override CsPlayDataBase Clone()
        {
            // MemberwiseClone copies fields one by one, so reference-type fields are shared with
            // the original.
            return (CsPlayDataBase)this.MemberwiseClone();
        }
        #endregion

        /// <summary>
        /// Dauer des Spieles
        /// </summary>
        [XmlIgnore]
        public TimeSpan Duration
        {
            // Builds the span from whole seconds: 90 stored seconds read back as 00:01:30.
            get { return new TimeSpan(0, 0, 0, internalDuration); }
            // The cast truncates fractions: 90.7 seconds are stored as 90.
            set { internalDuration = (Int32)value.TotalSeconds; }
        }

        private Int32 internalDuration;
        /// <summary>
        /// Seconds counterpart of Duration; because Duration carries XmlIgnore, this property is
        /// what XML serialization writes and reads.
        /// </summary>
        public Int32 InternalDuration
        {
            get { return internalDuration; }
            set { internalDuration = value; }
        }
    }
}
