/*
 * Round-trips setting cells through HexSrecHelper in both Intel HEX and S-record form. It checks
 * that damaged, foreign and truncated files raise InvalidDataException, and it checks a shipped
 * personality file against the shipped configuration. Each file test writes to a fresh temporary
 * path and deletes it in a finally block, so a failed assertion leaves no file behind. The last
 * test borrows LoadShippedConfig and NamedCells from ShippedConfigurationTests, so it expects the
 * same cell layout that class enumerates: six coefficients on one row and five on the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers;
using Xunit;

namespace TARSConfig.Tests
{
    public class PersonalityFileTests
    {
        private static string TempFile()
        {
            // The GUID in "N" form is 32 hex digits without hyphens, so each call gives a distinct
            // name and theory cases never share a file.
            return Path.Combine(Path.GetTempPath(), "tars-" + Guid.NewGuid().ToString("N") + ".brf");
        }

        /// <summary>
        /// Runs once with Intel HEX (false) and once with S-records (true); the same flag goes to
        /// WriteCells and picks the last-line check.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WrittenCellsReadBack(bool isSrec)
        {
            // Past 64 KiB: Intel HEX needs an extended linear address record, S-records S2/S8.
            var cells = new Dictionary<string, string>
            {
                ["G9"] = "Personality é",
                ["G10"] = "0,90,-90",
                ["C32"] = "0.0193053187",
                ["H40"] = new string('x', 70000),
                ["G25"] = "0x1",
            };
            string path = TempFile();
            try
            {
                HexSrecHelper.WriteCells(path, cells, isSrec);
                string[] lines = File.ReadAllLines(path);
                // An Intel HEX file must end with the fixed end-of-file record, so the whole last
                // line is compared. An S-record end line carries an address and checksum after its
                // type, so only its first two characters are checked.
                Assert.Equal(isSrec ? "S8" : ":00000001FF", isSrec ? lines.Last().Substring(0, 2) : lines.Last());
                // Dictionary equality compares keys and values regardless of order, so the
                // accented text, the signed list and the long value must all come back unchanged.
                Assert.Equal(cells, HexSrecHelper.ReadCells(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DamagedFileIsRefused(bool isSrec)
        {
            string path = TempFile();
            try
            {
                HexSrecHelper.WriteCells(path, new Dictionary<string, string> { ["G5"] = "0x80" }, isSrec);
                string[] lines = File.ReadAllLines(path);
                // The Intel HEX output is tampered at its first line and the S-record output at
                // its second, which is the first data record in each.
                int data = isSrec ? 1 : 0;
                // One data digit changed: the checksum no longer fits.
                char[] record = lines[data].ToCharArray();
                // The toggle turns a '0' into '1' and any other character into '0', so the digit
                // always changes. Index 12 lies past the nine characters of an Intel HEX record's
                // colon, count, address and type.
                record[12] = record[12] == '0' ? '1' : '0';
                lines[data] = new string(record);
                File.WriteAllLines(path, lines);
                Assert.Throws<InvalidDataException>(() => HexSrecHelper.ReadCells(path));

                // Neither format, and a file cut before its end record.
                File.WriteAllText(path, "G5=0x80\n");
                Assert.Throws<InvalidDataException>(() => HexSrecHelper.ReadCells(path));
                HexSrecHelper.WriteCells(path, new Dictionary<string, string> { ["G5"] = "0x80" }, isSrec);
                // Cuts the file to its first line (Intel HEX) or its first two (S-records), which
                // removes the end record checked in WrittenCellsReadBack.
                File.WriteAllLines(path, File.ReadAllLines(path).Take(isSrec ? 2 : 1));
                Assert.Throws<InvalidDataException>(() => HexSrecHelper.ReadCells(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DefaultPersonalityHoldsEveryConfiguredCell()
        {
            DynamicOptions config = ShippedConfigurationTests.LoadShippedConfig();
            // The path is relative to the current directory, like the one in LoadShippedConfig.
            Dictionary<string, string> cells = HexSrecHelper.ReadCells(Path.Combine("Assets", "Files", "32332721.hex"));

            // Every cell from NamedCells must be present in the file, including all eleven
            // coefficient cells of each filter.
            Assert.All(ShippedConfigurationTests.NamedCells(config), cell => Assert.True(cells.ContainsKey(cell), cell + " is missing"));

            // Combo boxes and sliders are read back as hex; list rows hold one value per column.
            foreach (SelectedOptions option in config.MenuItems.SelectMany(m => m.SelectedOptions))
            {
                string value = cells[option.CellName];
                if (option.ControlName == ControlConstants.ComboBox)
                {
                    // Convert.ToUInt32 with base 16 accepts a 0x prefix, so a cell such as "0x1"
                    // becomes 1 and then "1", which must equal one sub-option's SubOption.
                    Assert.Contains(option.SelectedSubOptions, s => s.SubOption == Convert.ToUInt32(value, 16).ToString());
                }
                else if (option.ControlName == ControlConstants.Slider)
                {
                    // The result is discarded; the call fails the test only by throwing when the
                    // slider cell is not hex text that fits in 32 bits.
                    Convert.ToUInt32(value, 16);
                }
                else if (option.ControlName == ControlConstants.ListView)
                {
                    // A list value such as "0,90,-90" splits into three parts and so needs three
                    // sub-options.
                    Assert.Equal(option.SelectedSubOptions.Count, value.Split(',').Length);
                }
            }

            // Each model filter matches a standard filter, so the start creates no automatic one.
            ModelFilter model = config.Modelfilter;
            // Each tuple names a filter section, the key of its coefficient cell and the key of
            // its order cell. The inclination section uses outputFilterCell and order; the others
            // use an input pair and an output pair.
            var filters = new[]
            {
                (model.InclinationFilters, "outputFilterCell", "order"),
                (model.GyroFilters, "inputFilterCoefCell", "inputFilterOrderCell"),
                (model.GyroFilters, "outputFilterCoefCell", "outputFilterOrderCell"),
                (model.AccelFilters, "inputFilterCoefCell", "inputFilterOrderCell"),
                (model.AccelFilters, "outputFilterCoefCell", "outputFilterOrderCell"),
            };
            foreach (var (section, coefKey, orderKey) in filters)
            {
                string coefCell = section.Cells.Single(c => c.Key == coefKey).Value;
                int row = int.Parse(coefCell.Substring(1));
                // The column letter is shifted by i: for a coefficient cell "C32", inputs are read
                // from C32 through H32 and outputs from C33 through G33.
                double[] inputs = Enumerable.Range(0, 6).Select(i => double.Parse(cells[(char)(coefCell[0] + i) + row.ToString()], CultureInfo.InvariantCulture)).ToArray();
                double[] outputs = Enumerable.Range(0, 5).Select(i => double.Parse(cells[(char)(coefCell[0] + i) + (row + 1).ToString()], CultureInfo.InvariantCulture)).ToArray();
                // The order cell holds hex text and is parsed like the combo box values.
                int order = Convert.ToInt16(cells[section.Cells.Single(c => c.Key == orderKey).Value], 16);
                // Both sides are rounded to ten decimal places so values stored as text match the
                // configuration's doubles. A single standard filter must match the order, the
                // inputs and the outputs at once.
                Assert.Contains(model.StandardFilter, f => f.Order == order
                    && f.Coefficients.Ivals.Select(v => Math.Round(v, 10)).SequenceEqual(inputs.Select(v => Math.Round(v, 10)))
                    && f.Coefficients.OVals.Select(v => Math.Round(v, 10)).SequenceEqual(outputs.Select(v => Math.Round(v, 10))));
            }
        }
    }
}
