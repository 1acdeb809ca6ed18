/*
 * Exercises the filter library through IFilterHelper from FilterConcrete, each test in a fresh
 * temporary folder. The constructor points Constants.AppProgramDataFolder at that folder before
 * any helper is made, and Dispose deletes it. Each Start builds a new helper, so a later Start
 * acts as a restart that must read its state from the file. One test adds, finds, overwrites by id
 * and deletes a custom filter; the other stores the shipped standard filters twice and checks the
 * JSON shape of the file.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models;
using Xunit;

namespace TARSConfig.Tests
{
    /// <summary>
    /// The filter library as MainPageViewModel reaches it, kept in a folder of its own per test.
    /// </summary>
    public class FilterLibraryTests : IDisposable
    {
        /// <summary>
        /// Ends in a separator so paths can be built by plain concatenation, as the file check at
        /// the end does.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tars-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public FilterLibraryTests()
        {
            Directory.CreateDirectory(folder);
            // Static value the helpers are expected to use; it is set before any helper is made.
            Constants.AppProgramDataFolder = folder;
        }

        public void Dispose()
        {
            // The recursive delete also removes the library file the helpers wrote.
            Directory.Delete(folder, true);
        }

        private static IFilterHelper Start()
        {
            return new FilterConcrete().GetFilterHelper();
        }

        /// <summary>
        /// Six input coefficients Ik0–Ik5 and five output ones Ok1–Ok5; only Ik0 varies, to test
        /// rounding and overwrite.
        /// </summary>
        private static FilterSummaryModel Summary(string id, string name, int order, double first)
        {
            return new FilterSummaryModel
            {
                Id = id, Name = name, Description = "custom", Order = order,
                Ik0 = first, Ik1 = 0.2, Ik2 = 0.3, Ik3 = 0.4, Ik4 = 0.5, Ik5 = 0.6,
                Ok1 = -0.1, Ok2 = -0.2, Ok3 = -0.3, Ok4 = -0.4, Ok5 = -0.5
            };
        }

        [Fact]
        public void CustomFilterIsAddedFoundOverwrittenByIdAndDeleted()
        {
            IFilterHelper helper = Start();
            Assert.Empty(helper.GetRawFilters().Filters);

            Assert.True(helper.AddFilter(Summary("a1", "Low Pass", 2, 0.123456789012345)));
            Assert.True(helper.CheckFilterExists("Low Pass"));
            Filter stored = helper.GetRawFilters().Filters.Single();
            // 0.123456789012345 rounded to 10 decimals is 0.1234567890, read back as 0.123456789.
            Assert.Equal(new[] { 0.123456789, 0.2, 0.3, 0.4, 0.5, 0.6 }, stored.Coefficients.Ivals);
            Assert.Equal(new[] { -0.1, -0.2, -0.3, -0.4, -0.5 }, stored.Coefficients.OVals);
            // The library stamps a creation time on each stored filter.
            Assert.NotEqual(default(DateTime), stored.CreatedDate);

            // After a restart, read back from the file.
            FilterSummaryModel found = Start().GetFilterDetails("Low Pass");
            Assert.Equal(new[] { 0.123456789, 0.2, 0.3, 0.4, 0.5, 0.6 }, new[] { found.Ik0, found.Ik1, found.Ik2, found.Ik3, found.Ik4, found.Ik5 });
            Assert.Equal(new[] { -0.1, -0.2, -0.3, -0.4, -0.5 }, new[] { found.Ok1, found.Ok2, found.Ok3, found.Ok4, found.Ok5 });
            Assert.Equal(2, found.Order);

            // Saving an edited filter under its id renames it in place.
            IFilterHelper second = Start();
            // Id "A1" differs from "a1" only in case yet replaces the stored filter, so the old
            // name is gone and 0.9 reads back.
            Assert.True(second.AddFilter(Summary("A1", "Smoother", 3, 0.9)));
            Assert.False(second.CheckFilterExists("Low Pass"));
            Assert.Null(second.GetFilterDetails("Low Pass"));
            Assert.Equal(0.9, Start().GetAllFilters().Single().Ik0);

            // Deletion goes by name, not by id.
            second.DeleteFilter("Smoother");
            Assert.Empty(Start().GetAllFilters());
        }

        [Fact]
        public void StandardFiltersAreStoredOnceOverTwoStarts()
        {
            var standard = ShippedConfigurationTests.LoadShippedConfig().Modelfilter.StandardFilter;
            Assert.True(Start().CreateStandardFilter(standard));
            IFilterHelper restarted = Start();
            // A second store into the same file must still succeed without adding copies.
            Assert.True(restarted.CreateStandardFilter(ShippedConfigurationTests.LoadShippedConfig().Modelfilter.StandardFilter));

            // Same ids in the same order, so nothing was duplicated.
            Assert.Equal(standard.Select(s => s.Id), restarted.GetAllFilters().Select(f => f.Id));
            Assert.All(restarted.GetAllFilters(), f => Assert.Equal(Constants.StandardFilter, f.Type));

            // The file is a FilterModel: {"Filters":[...]} with the JSON names of Models.Filter.
            var file = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(File.ReadAllText(folder + Directory.GetFiles(folder).Select(Path.GetFileName).Single()));
            // The top level holds only Filters, and each entry has exactly these camel-case names
            // in this order.
            Assert.Equal(new[] { "Filters" }, file.Properties().Select(p => p.Name));
            var first = (Newtonsoft.Json.Linq.JObject)file["Filters"][0];
            Assert.Equal(new[] { "name", "id", "description", "order", "coefficients", "type", "createdDate" }, first.Properties().Select(p => p.Name));
            Assert.Equal(standard[0].Coefficients.Ivals, first["coefficients"]["iVals"].ToObject<double[]>());
        }
    }
}
