using System.Collections.Generic;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces
{
    /// <summary>
    /// Filters are looked up, checked and deleted by name, so a name identifies a filter.
    /// UpdateFilter takes no arguments, so it works on state the implementation already holds.
    /// GetAllFilters and GetFilterDetails return summaries, while GetRawFilters returns a single
    /// FilterModel.
    /// </summary>
    public interface IFilterHelper
    {
        /// <summary>
        /// Get all filters
        /// </summary>
        /// <returns></returns>
        List<FilterSummaryModel> GetAllFilters();

        /// <summary>
        /// Get specific filter details
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        FilterSummaryModel GetFilterDetails(string name);

        /// <summary>
        /// Get raw filter details
        /// </summary>
        /// <returns></returns>
        FilterModel GetRawFilters();

        /// <summary>
        /// Add new filter
        /// </summary>
        /// <param name="summary"></param>
        /// <returns></returns>
        bool AddFilter(FilterSummaryModel summary);

        /// <summary>
        /// check if filter exists
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool CheckFilterExists(string name);

        /// <summary>
        /// update filter
        /// </summary>
        void UpdateFilter();

        /// <summary>
        /// Delete filter
        /// </summary>
        /// <param name="name"></param>
        void DeleteFilter(string name);

        /// <summary>
        /// Create standard filters
        /// </summary>
        /// <param name="standFilter"></param>
        /// <returns></returns>
        bool CreateStandardFilter(List<StandardFilter> standFilter);

    }
}
