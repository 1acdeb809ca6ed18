/*
 * Holds the filter library in memory and mirrors it to disk: the constructor loads the file or
 * starts an empty FilterModel, readers turn stored Filter objects into FilterSummaryModel rows,
 * and writers change the in-memory list and then call UpdateFilter, which rewrites the whole file.
 * Lookups, existence checks and deletes go by name, while AddFilter and CreateStandardFilter match
 * by id. GetRawFilters hands out the live model, so edits made through it reach disk only on the
 * next UpdateFilter call.
 */
using Newtonsoft.Json;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement
{
    /// <summary>
    /// Keeps the filter library as one JSON file in the FilterModel shape, in the program data
    /// folder. The library is read when the helper is made; every change is written back at once.
    /// </summary>
    public class FilterHelper : IFilterHelper
    {
        private readonly FilterModel library;

        public FilterHelper()
        {
            // A missing file, or a file holding only JSON null, leaves library null and falls
            // through to an empty model; malformed JSON makes the constructor throw.
            library = File.Exists(FilePath) ? JsonConvert.DeserializeObject<FilterModel>(File.ReadAllText(FilePath)) : null;
            if (library == null)
            {
                library = new FilterModel();
            }
            // A file may hold a model without a Filters list; this keeps every later Linq call off
            // a null list.
            if (library.Filters == null)
            {
                library.Filters = new List<Filter>();
            }
        }

        private static string FilePath
        {
            // Plain concatenation, so AppProgramDataFolder has to end with a path separator.
            get { return Constants.AppProgramDataFolder + "Filters.json"; }
        }

        public List<FilterSummaryModel> GetAllFilters()
        {
            return library.Filters.Select(ToSummary).ToList();
        }

        public FilterSummaryModel GetFilterDetails(string name)
        {
            // Names are compared exactly and case-sensitively; with duplicate names the first
            // stored filter wins.
            Filter filter = library.Filters.FirstOrDefault(i => i.Name == name);
            return filter == null ? null : ToSummary(filter);
        }

        public FilterModel GetRawFilters()
        {
            return library;
        }

        /// <summary>
        /// Stores the filter in place of the one with the same id, if any. A filter without a
        /// created date gets the current time.
        /// </summary>
        public bool AddFilter(FilterSummaryModel summary)
        {
            // A null summary, or a failure while writing the file, ends in false rather than an
            // exception.
            try
            {
                Filter filter = new Filter
                {
                    Id = summary.Id,
                    Name = summary.Name,
                    Description = summary.Description,
                    Order = summary.Order,
                    Type = summary.Type,
                    CreatedDate = summary.CreatedDate == default(DateTime) ? DateTime.Now : summary.CreatedDate,
                    Coefficients = new FilterCoefficient
                    {
                        Ivals = new List<double> { summary.Ik0, summary.Ik1, summary.Ik2, summary.Ik3, summary.Ik4, summary.Ik5 },
                        OVals = new List<double> { summary.Ok1, summary.Ok2, summary.Ok3, summary.Ok4, summary.Ok5 }
                    }
                };
                // Unlike the name lookups, ids match ignoring case, so "F1" replaces a stored
                // "f1"; two null ids also match.
                int index = library.Filters.FindIndex(i => string.Equals(i.Id, summary.Id, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    library.Filters[index] = filter;
                }
                else
                {
                    library.Filters.Add(filter);
                }
                // The list already holds the change here, so a failed write leaves memory ahead of
                // the file.
                UpdateFilter();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CheckFilterExists(string name)
        {
            return library.Filters.Any(i => i.Name == name);
        }

        public void UpdateFilter()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(library, Formatting.Indented));
        }

        public void DeleteFilter(string name)
        {
            // Removes every filter with that name and writes the file even when none matched.
            library.Filters.RemoveAll(i => i.Name == name);
            UpdateFilter();
        }

        /// <summary>
        /// Stores each standard filter of the configuration that the library does not hold yet
        /// (by id), typed as standard.
        /// </summary>
        public bool CreateStandardFilter(List<Classes.StandardFilter> standFilter)
        {
            // Materialized before adding, so two incoming filters sharing an id that is new to the
            // library are both added; ids here compare case-sensitively.
            List<Classes.StandardFilter> added = standFilter.Where(s => !library.Filters.Any(i => i.Id == s.Id)).ToList();
            foreach (Classes.StandardFilter filter in added)
            {
                // The caller's object itself is stored, so its Type changes too.
                filter.Type = Constants.StandardFilter;
                library.Filters.Add(filter);
            }
            // Every start runs this: the file is written only when a filter was added.
            if (added.Count > 0)
            {
                UpdateFilter();
            }
            return true;
        }

        private static FilterSummaryModel ToSummary(Filter filter)
        {
            // Needs at least six Ivals and five OVals: fewer throws, extra values are dropped.
            return new FilterSummaryModel
            {
                Id = filter.Id,
                Name = filter.Name,
                Description = filter.Description,
                Order = filter.Order,
                Type = filter.Type,
                CreatedDate = filter.CreatedDate,
                Ik0 = filter.Coefficients.Ivals[0],
                Ik1 = filter.Coefficients.Ivals[1],
                Ik2 = filter.Coefficients.Ivals[2],
                Ik3 = filter.Coefficients.Ivals[3],
                Ik4 = filter.Coefficients.Ivals[4],
                Ik5 = filter.Coefficients.Ivals[5],
                Ok1 = filter.Coefficients.OVals[0],
                Ok2 = filter.Coefficients.OVals[1],
                Ok3 = filter.Coefficients.OVals[2],
                Ok4 = filter.Coefficients.OVals[3],
                Ok5 = filter.Coefficients.OVals[4]
            };
        }
    }
}
