/*
 * Declares a single method that maps a given Filter to a list of TARSDataItem entries.
 */
using System.Collections.Generic;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces
{
    public interface IBesselFilterHelper
    {
        List<TARSDataItem> GetFormatsForFilter(Filter filter);
    }
}
