/*
 * Converts a Filter's format entries into TARSDataItem objects for binding, copying each entry's
 * key, value and tooltip into Id, Text and ToolTip.
 */
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using System.Collections.Generic;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement
{
    public class BesselFilterHelper : IBesselFilterHelper
    {
        /// <summary>
        /// Get formats list based on selected filter
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<TARSDataItem> GetFormatsForFilter(Filter filter)
        {
            // A null filter yields an empty list rather than null, so callers can bind the result
            // directly.
            List<TARSDataItem> lstFormats = new List<TARSDataItem>();
            if (filter != null)
            {
                foreach (KeyVal formatItem in filter.FormatList)
                {
                    lstFormats.Add(new TARSDataItem { Id = formatItem.Key, Text = formatItem.Value, ToolTip = formatItem.ToolTip });
                }
            }

            return lstFormats;
        }
    }
}
