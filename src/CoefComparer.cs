using System.Collections.Generic;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    /// <summary>
    /// Values within 0.01 count as equal, bounds included: 2.004 matches 2.0, but 2.02 does not.
    /// NaN matches nothing, not even itself.
    /// </summary>
    public class CoefComparer : IEqualityComparer<double>
    {
        /// <summary>
        /// Rounding off the value and comparing.
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns>true or false</returns>
        public bool Equals(double x, double y)
        {
            //Looking for differences in rounding.
            if ((x == y) || ((y + 0.01 >= x) && (y - 0.01 <= x)))
                return true;
            return false;
        }
        /// <summary>
        /// Gethashcode method.
        /// </summary>
        /// <param name="obj">obj</param>
        /// <returns>int value</returns>
        public int GetHashCode(double obj)
        {
            // Every value gets one shared hash, so hashed lookups leave matching to Equals.
            return 42;
        }
    }
}
