/*
 * Checks that the shipped filter.json holds the structure the application reads at start: two
 * menus, the Product menu's model combo box with a broadcast checkbox two visible rows above it,
 * the control types of named settings, the filter cell keys, and standard filters with six input
 * and five output coefficients. LoadShippedConfig deserializes the file with Json.NET. NamedCells
 * expands the configuration into every cell name it occupies, and PersonalityFileTests reuses
 * both.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using Xunit;

namespace TARSConfig.Tests
{
    public class ShippedConfigurationTests
    {
        /// <summary>
        /// Reads from a path relative to the current directory, so the tests must run where
        /// Assets/Files can be found; a missing file throws and fails the calling test.
        /// </summary>
        internal static DynamicOptions LoadShippedConfig()
        {
            // As MainPageViewModel.LoadDynamicDataFromConfig reads it at start.
            return JsonConvert.DeserializeObject<DynamicOptions>(File.ReadAllText(Path.Combine("Assets", "Files", "filter.json")));
        }

        /// <summary>
        /// Every cell that the configuration names, with the rows that the coefficient cells span.
        /// </summary>
        internal static IEnumerable<string> NamedCells(DynamicOptions config)
        {
            // Nothing runs until the result is enumerated. Names come out in order with duplicates
            // kept, which lets the distinct count in the test find overlaps.
            foreach (SelectedOptions option in config.MenuItems.SelectMany(m => m.SelectedOptions))
            {
                yield return option.CellName;
            }
            ModelFilter model = config.Modelfilter;
            foreach (KeyVal cell in new[] { model.InclinationFilters, model.GyroFilters, model.AccelFilters }.SelectMany(f => f.Cells))
            {
                // Keys containing "coef" in any case, plus the inclination key outputFilterCell,
                // name the first cell of a coefficient block; any other key names a single cell.
                if (!cell.Key.ToLower().Contains("coef") && cell.Key != "outputFilterCell")
                {
                    yield return cell.Value;
                    continue;
                }
                // Only the first character is the column; the rest must parse as the row, or
                // int.Parse throws.
                int row = int.Parse(cell.Value.Substring(1));
                for (int i = 0; i < 6; i++)
                {
                    // For "C32" this yields C32, D32, E32, F32, G32 and H32 for the six input
                    // coefficients, then C33 through G33 below for the five output ones.
                    yield return (char)(cell.Value[0] + i) + row.ToString();
                }
                for (int i = 0; i < 5; i++)
                {
                    yield return (char)(cell.Value[0] + i) + (row + 1).ToString();
                }
            }
            // The fusion filter's weight and window size cells close the list.
            yield return model.FusionFilter.WeightCellName;
            yield return model.FusionFilter.WindowSizeCellName;
        }

        [Fact]
        public void ShippedConfigurationHoldsWhatTheStartReadsFromIt()
        {
            DynamicOptions config = LoadShippedConfig();

            // Tab index 1 is the Main tab and 2 Model Filters: two menus, the second "Product".
            Assert.Equal(2, config.MenuItems.Count);
            MenuItems product = config.MenuItems[1];
            Assert.Equal("Product", product.Name);
            List<SelectedOptions> visible = product.SelectedOptions.Where(o => o.Visible).ToList();
            // Single throws if no visible option, or more than one, carries the ModelNo label.
            SelectedOptions fusion = visible.Single(o => o.LabelName == Constants.ModelNo);
            Assert.Equal(ControlConstants.ComboBox, fusion.ControlName);
            Assert.Equal("G25", fusion.CellName);
            Assert.Equal(2, fusion.SelectedSubOptions.Count);
            // The broadcast checkbox handler finds the model two visible rows below it.
            Assert.Equal(Constants.BroadcastInclination, visible[visible.IndexOf(fusion) - 2].LabelName);
            Assert.Equal(ControlConstants.Checkbox, visible[visible.IndexOf(fusion) - 2].ControlName);

            // ToDictionary throws on a repeated LabelName, so labels must be unique across both
            // menus.
            Dictionary<string, SelectedOptions> options = config.MenuItems.SelectMany(m => m.SelectedOptions).ToDictionary(o => o.LabelName);
            Assert.Equal(ControlConstants.Slider, options[Constants.PreferredAddress].ControlName);
            Assert.Equal(ControlConstants.Slider, options[Constants.CanBroadcastRate].ControlName);
            Assert.Equal(ControlConstants.TextBox, options[Constants.HoneywellListing].ControlName);
            Assert.Equal(ControlConstants.TextBox, options[Constants.UserListing].ControlName);
            // Sequence equality checks order as well: Roll, then Pitch, then Yaw.
            Assert.Equal(new[] { Constants.Roll, Constants.Pitch, Constants.Yaw }, options[Constants.Orientation].SelectedSubOptions.Select(s => s.SubOptionDescription));
            Assert.All(options[Constants.Orientation].SelectedSubOptions.SelectMany(s => s.SelectedSubSubOptions), a => Assert.NotNull(a.SubOptionName));
            foreach (string axes in new[] { Constants.GyroscopeOrientation, Constants.AccelerometerOrientation })
            {
                Assert.Equal(ControlConstants.ListView, options[axes].ControlName);
                Assert.Equal(new[] { "X", "Y", "Z" }, options[axes].SelectedSubOptions.Select(s => s.SubOptionDescription));
                // Each axis row must offer exactly the values "1" and then "-1".
                Assert.All(options[axes].SelectedSubOptions, s => Assert.Equal(new[] { "1", "-1" }, s.SelectedSubSubOptions.Select(v => v.SubOptionValue)));
            }
            Assert.All(options.Values, o => Assert.False(string.IsNullOrEmpty(o.CellName)));

            ModelFilter model = config.Modelfilter;
            // Both key lists are sorted before comparing, so only the set of keys matters, not
            // their order in the JSON.
            Assert.Equal(new[] { "formatCell", "order", "outputFilterCell" }.OrderBy(k => k), model.InclinationFilters.Cells.Select(c => c.Key).OrderBy(k => k));
            Assert.Contains(model.InclinationFilters.FormatList, f => f.Key == "0");
            Assert.Contains(model.InclinationFilters.FormatList, f => f.Key == Constants.Filter_Off_Key);
            foreach (Filter section in new[] { model.GyroFilters, model.AccelFilters })
            {
                // Gyro and accelerometer sections must hold exactly these six keys.
                Assert.Equal(new[] { "OffCell", "formatCell", "inputFilterCoefCell", "inputFilterOrderCell", "outputFilterCoefCell", "outputFilterOrderCell" }.OrderBy(k => k),
                    section.Cells.Select(c => c.Key).OrderBy(k => k));
                Assert.Contains(section.FormatList, f => f.Key == Constants.Filter_Off_Key);
            }
            Assert.NotEmpty(model.FusionFilter.KalmanWeight);
            Assert.NotEmpty(model.FusionFilter.KalmanWindowsize);

            // No two settings share a cell, and no filter cell lands on a setting.
            List<string> cells = NamedCells(config).ToList();
            // NamedCells keeps duplicates, so any cell named twice makes the total exceed the
            // distinct count.
            Assert.Equal(cells.Count, cells.Distinct().Count());

            // The Off broadcasts fall back to the standard filter with id "3".
            Assert.Contains(model.StandardFilter, f => f.Id == "3");
            Assert.All(model.StandardFilter, f =>
            {
                // Six input and five output values match the two rows that NamedCells expands for
                // each coefficient cell.
                Assert.Equal(6, f.Coefficients.Ivals.Count);
                Assert.Equal(5, f.Coefficients.OVals.Count);
            });
        }
    }
}
