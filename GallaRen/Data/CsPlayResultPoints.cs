/*
 * Play result made of a single score, kept in slot PointIndex of the base class's indexed values.
 * Comparison, text output and statistic value all go through the base helpers with that same slot.
 */
using System;

namespace GallaRen.Data
{
    /// <summary>
    /// Spielresultat, das nur aus einem Punktestand besteht.
    /// </summary>
    [Serializable]
    public class CsPlayResultPoints
        : CsPlayDataBase
    {
        public const Int32 PointIndex = 0;

        public CsPlayResultPoints(String userId)
            : base(userId)
        {
        }

        public CsPlayResultPoints()
            : base()
        {
        }

        /// <summary>
        /// Der Punktestand.
        /// </summary>
        public Int32 Points
        {
            // The slot value is unboxed to Int32, so the slot must hold a boxed Int32.
            get { return (Int32)this[PointIndex]; }
        }

        public override Int32 CompareTo(object compareObject)
        {
            return CompareTo((CsPlayDataBase)compareObject, PointIndex);
        }
        
        public override String ToString()
        {
            return ToString(PointIndex);
        }

        public override CsPlayDataBase GetResultObject()
        {
            // Returns an empty instance, which the collection's averaging methods use as an
            // accumulator.
            return new CsPlayResultPoints();
        }

        public override int GetStatisticValue()
        {
            return (Int32)GetStatisticValue(PointIndex);
        }
    }
}
