using System;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers
{
    public static class CommonHelper
    {
        /// <summary>
        /// Rounds a filter coefficient to the 10 decimal places at which filters are matched.
        /// </summary>
        public static double GetRoundedNumber(double value)
        {
            return Math.Round(value, 10);
        }
    }
}
