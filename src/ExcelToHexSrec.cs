/*
 * Moves configuration values between a personality file, read and written as Intel HEX or
 * S-records through HexSrecHelper, and the main page view model. Reading loads a map from cell
 * address to text, copies it onto an in-memory EPPlus worksheet and maps option cells to values
 * keyed by LabelName. It then decides from the inclination format and order cells whether Model
 * Filters are on and, if so, restores each filter selection by matching stored coefficients or by
 * registering a new auto filter. Writing runs the other way, turning summary rows and the current
 * filter selections into cell text; both paths dereference vm, so it must be set first, and they
 * share the hex and decimal converters that keep the two encodings symmetric.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using OfficeOpenXml;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models;
using Newtonsoft.Json;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    public class ExcelToHexSrec
    {
        #region PrivateProperties
        private readonly log4net.ILog log;
        /// <summary>
        /// Field rather than local: every read writes into and returns this same dictionary, so
        /// labels set by an earlier read on this instance survive a later read whose file lacks
        /// their cells, and the caller's returned reference sees later changes.
        /// </summary>
        Dictionary<string, string> valuePairs = new Dictionary<string, string>();
        #endregion
        public ExcelToHexSrec()
        {
            log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);//For Logging
        }

        #region PublicProperties
        /// <summary>
        /// Must be set by the caller before either public method; nearly every step reads cell
        /// addresses, option lists or filter selections from it and writes restored selections back
        /// into it.
        /// </summary>
        public MainPageViewModel vm { get; set; }
        #endregion

        #region PublicMethods
        /// <summary>
        /// Reads a personality file (with an empty path, the default one) and returns, for every
        /// option of the configuration, its LabelName and the value its control is built with.
        /// The cells also go on a worksheet, from which the Model Filters selections are restored.
        /// </summary>
        /// <param name="path">Intel HEX or S-record file</param>
        /// <returns>Values by LabelName</returns>
        public Dictionary<string, string> GetValuesFromHexSrecFile(string path)
        {
            // Keys are cell addresses such as "G25", the form the worksheet indexer and the filter
            // cell maps use; values are the stored text, e.g. "0x1A" for a combo box.
            Dictionary<string, string> cells = HexSrecHelper.ReadCells(string.IsNullOrEmpty(path) ? Constants.DefaultHexFilePath : path);
            // The package is never saved; the worksheet only gives the filter readers
            // address-based access, including the column and row stepping they do for
            // coefficients, and is released when the using block ends.
            using (ExcelPackage package = new ExcelPackage())
            {
                ExcelWorksheet eWorkSheet = package.Workbook.Worksheets.Add("Personality");
                foreach (var cell in cells)
                {
                    eWorkSheet.Cells[cell.Key].Value = cell.Value;
                }

                // Options from every menu item are scanned; one whose CellName is absent from the
                // file leaves its LabelName entry untouched.
                foreach (SelectedOptions option in vm.ItemsList.MenuItems.SelectMany(i => i.SelectedOptions))
                {
                    string value;
                    if (cells.TryGetValue(option.CellName, out value))
                    {
                        // Combo boxes and sliders are stored as hex; the broadcast rate cell holds
                        // the slider's value.
                        bool isNumber = option.ControlName == ControlConstants.ComboBox || option.ControlName == ControlConstants.Slider;
                        // Example: a slider cell "0x1A" goes through Convert.ToUInt32 with base
                        // 16, which accepts the 0x prefix, and is stored as "26"; other controls
                        // keep the raw text. A cell that is not hex throws here, and the exception
                        // leaves the method.
                        valuePairs[option.LabelName] = isNumber ? ConvertHexToInt(value) : value;
                    }
                }

                // Order matters: CheckForFiltersCompatibility sets vm.EnableFilters, which
                // GetBesselFiltersFromExcel reads to decide whether to restore filter selections
                // at all.
                CheckForFiltersCompatibility(eWorkSheet);
                GetBesselFiltersFromExcel(eWorkSheet);
            }
            return valuePairs;
        }

        /// <summary>
        /// Writes each summary row at the cell of its option, and the Model Filters cells, into a
        /// personality file: S-records when isSrec, else Intel HEX. A download writes the same
        /// file as a save.
        /// </summary>
        /// <returns>true when the file was written</returns>
        public bool CreateHexSrecFile(bool isSrec, string path, ObservableCollection<DataList> list, List<MenuItems> menuItems, bool isDownload)
        {
            try
            {
                // Later writes to the same address overwrite earlier ones, so AddModelFilterCells,
                // run after the rows, wins over any row mapped to a filter cell.
                Dictionary<string, string> cells = new Dictionary<string, string>();
                foreach (DataList row in list)
                {
                    string cellName = GetCellInfo(row.SectionName, menuItems);
                    if (string.IsNullOrEmpty(cellName))
                    {
                        // A row whose SectionName matches no option's LabelName, or whose option
                        // has no cell, is not written.
                        continue;
                    }
                    // Cannot fail here: GetCellInfo just found an option with this LabelName, and
                    // both take the first match in the same order.
                    SelectedOptions option = menuItems.SelectMany(i => i.SelectedOptions).First(o => o.LabelName == row.SectionName);
                    // The summary refresh keeps only the display text of the Sensor Fusion Model row.
                    string value = row.Data ?? row.DisplayValue;
                    // ComboBox is tested before the broadcast-rate label, and the label before
                    // Slider, so a control that fits several branches takes the first; any other
                    // control keeps its text as it is.
                    if (option.ControlName == ControlConstants.ComboBox)
                    {
                        // The Model Filters tab stores the item's description, not its SubOption. Text
                        // that is neither, such as a "not applicable" message, is no value.
                        string subOption = vm.GetValue(value, option.SelectedSubOptions).SubOption ?? option.SelectedSubOptions.FirstOrDefault(o => o.SubOption == value)?.SubOption;
                        if (subOption == null)
                        {
                            continue;
                        }
                        // The SubOption is decimal text: "26" becomes "0x1A". Text that is not an
                        // Int32 throws, and the catch below turns it into a false result.
                        value = ConvertIntToHex(subOption);
                    }
                    else if (option.LabelName == Constants.CanBroadcastRate)
                    {
                        // The row holds milliseconds, ten times the slider's value.
                        value = ConvertIntToHex((Convert.ToInt32(value) / 10).ToString());
                    }
                    else if (option.ControlName == ControlConstants.Slider)
                    {
                        // The round trip through decimal normalises the text: "0x01a" becomes
                        // "26", then "0x1A". A value above 0x7FFFFFFF parses as UInt32 but
                        // overflows Int32 in ConvertIntToHex, so the write ends with false.
                        value = ConvertIntToHex(ConvertHexToInt(value));
                    }
                    // Broadcast example: a row of "250" ms gives 25 and "0x19"; "255" gives the
                    // same, since integer division truncates.
                    cells[cellName] = value;
                }

                // Run after the rows so the filter cells and G25 reflect the Model Filters state
                // rather than summary text.
                AddModelFilterCells(cells);
                HexSrecHelper.WriteCells(path, cells, isSrec);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, from parsing, a missing cell key or the write itself, is logged at
                // Info level and reported to the caller only as false.
                log.Info(ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// The Model Filters cells, in the form that CheckForFiltersCompatibility and the three
        /// filter readers parse. With filters off, only the marker that reads as off is written.
        /// </summary>
        private void AddModelFilterCells(Dictionary<string, string> cells)
        {
            ModelFilter modelFilter = vm.ItemsList.Modelfilter;
            if (!vm.EnableFilters)
            {
                // This exact pair is the off marker that CheckForFiltersCompatibility turns back
                // into EnableFilters = false; no coefficient cells are written in this branch.
                cells[CellOf(modelFilter.InclinationFilters, "formatCell")] = "0xFF";
                cells[CellOf(modelFilter.InclinationFilters, "order")] = "0xFFFFFFFF";
            }
            else
            {
                BesselFilterModel filters = vm.BesselFilterInst;
                // Inclination has only an output filter, under the "outputFilterCell" and "order"
                // keys, matching what GetInclinationFilterFromExcel reads.
                cells[CellOf(modelFilter.InclinationFilters, "formatCell")] = FormatToHex(filters.SelInclinationFormat);
                AddFilterCells(cells, modelFilter.InclinationFilters, "outputFilterCell", "order", filters.SelIncOutputFilter);
                AddBroadcastCells(cells, modelFilter.GyroFilters, filters.SelGyroFormat, filters.SelGyroInputFilter, filters.SelGyroOutputFilter);
                AddBroadcastCells(cells, modelFilter.AccelFilters, filters.SelAccelFormat, filters.SelAccelInputFilter, filters.SelAccelOutputFilter);
                cells[modelFilter.FusionFilter.WeightCellName] = filters.SelKalmanWeightText;
                cells[modelFilter.FusionFilter.WindowSizeCellName] = filters.SelWindowSizeText;
            }

            // Without a Sensor Fusion Model row (the summary drops it while filters are on) the
            // Model Filters choice is kept.
            if (!cells.ContainsKey("G25") && vm.SelSensorFusionlist?.Id != null)
            {
                // The Id is decimal text, e.g. "3" becomes "0x3"; GetBesselFiltersFromExcel turns
                // it back with ConvertHexToInt and looks the Id up in SensorFusionList.
                cells["G25"] = ConvertIntToHex(vm.SelSensorFusionlist.Id);
            }
        }

        /// <summary>
        /// Writes a gyro or accelerometer section: the Off flag, the format, then the input and
        /// output filters. Filter cells are written even when the format is Off, so both filter
        /// selections must be non-null.
        /// </summary>
        private void AddBroadcastCells(Dictionary<string, string> cells, Classes.Filter section, TARSDataItem format, TARSDataItem inputFilter, TARSDataItem outputFilter)
        {
            // The readers convert this cell to decimal and compare it with "0", so "0x0" reads
            // back as off and the format cell is then ignored.
            cells[CellOf(section, "OffCell")] = format == null || format.Id == Constants.Filter_Off_Key ? "0x0" : "0x1";
            cells[CellOf(section, "formatCell")] = FormatToHex(format);
            AddFilterCells(cells, section, "inputFilterCoefCell", "inputFilterOrderCell", inputFilter);
            AddFilterCells(cells, section, "outputFilterCoefCell", "outputFilterOrderCell", outputFilter);
        }

        /// <summary>
        /// An Off format is written as 0: the Off cell, or for inclination the broadcast checkbox,
        /// tells that it is off.
        /// </summary>
        private string FormatToHex(TARSDataItem format)
        {
            // Example: an Id of "2" is written as "0x2".
            return format == null || format.Id == Constants.Filter_Off_Key ? "0x0" : ConvertIntToHex(format.Id);
        }

        /// <summary>
        /// The order of the stored filter, its six input coefficients across the coefficient
        /// cell's row and its five output ones across the next row.
        /// </summary>
        private void AddFilterCells(Dictionary<string, string> cells, Classes.Filter section, string coefCellKey, string orderCellKey, TARSDataItem selected)
        {
            // A null selection throws on selected.Text, which ends the write with false. The order
            // goes in as hex, e.g. 4 as "0x4".
            FilterSummaryModel filter = vm.helper.GetFilterDetails(selected.Text);
            cells[CellOf(section, orderCellKey)] = ConvertIntToHex(filter.Order.ToString());

            string coefCell = CellOf(section, coefCellKey);
            // The address must be one letter and a row number: "B30" gives column 'B' and row 30,
            // so inputs fill B30 to G30 and outputs B31 to F31, by adding to the column's
            // character code. GetFilterNameBasedOnCoef and CreateAutoFilter read back this same
            // layout.
            char firstcol = coefCell[0];
            int row = Convert.ToInt16(coefCell.Substring(1));
            double[] inputs = { filter.Ik0, filter.Ik1, filter.Ik2, filter.Ik3, filter.Ik4, filter.Ik5 };
            double[] outputs = { filter.Ok1, filter.Ok2, filter.Ok3, filter.Ok4, filter.Ok5 };
            for (int i = 0; i < inputs.Length; i++)
            {
                // "R" keeps enough digits for the double to round-trip, and the invariant culture
                // fixes "." as the decimal separator, so the reader's matcher can find the same
                // stored filter.
                cells[$"{(char)(firstcol + i)}{row}"] = inputs[i].ToString("R", CultureInfo.InvariantCulture);
            }
            for (int i = 0; i < outputs.Length; i++)
            {
                cells[$"{(char)(firstcol + i)}{row + 1}"] = outputs[i].ToString("R", CultureInfo.InvariantCulture);
            }
        }

        private static string CellOf(Classes.Filter section, string key)
        {
            // Throws InvalidOperationException when the section has no such key; inside
            // CreateHexSrecFile that becomes a false result.
            return section.Cells.First(i => i.Key == key).Value;
        }

        /// <summary>
        /// Get cell name for a label
        /// </summary>
        /// <param name="cellId">Cell ID</param>
        /// <returns>Cell Info</returns>
        private string GetCellInfo(string cellId, List<MenuItems> dynamicOptions)
        {
            // Flattens the options of all menu items and keeps those whose LabelName equals
            // cellId; the first wins on duplicates, and no match gives "".
            var optionList = dynamicOptions.SelectMany(menuItem => menuItem.SelectedOptions, (menuItem, selectedOption) => new { menuItem, selectedOption }).Where(c => c.selectedOption.LabelName == cellId).Select(c => c.selectedOption);

            if (optionList == null) return "";

            var option = optionList.FirstOrDefault();
            if (option == null) return "";

            return option.CellName.ToString();
        }
        /// <summary>
        /// Convert decimal number to hexadecimal
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>Hexadecimal</returns>
        private string ConvertIntToHex(string value)
        {
            // Formats as "0x" plus uppercase hex with no padding: "26" gives "0x1A", "-1" gives
            // "0xFFFFFFFF". Non-numeric text throws FormatException.
            return string.Format("0x{0:X}", System.Convert.ToInt32(value));
        }

        /// <summary>
        /// Convert hexadecimal number to decimal
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>Decimal</returns>
        public string ConvertHexToInt(string value)
        {
            // The base-16 parse accepts an optional 0x prefix and returns decimal text: "0x1A"
            // gives "26", "0xFFFFFFFF" gives "4294967295". Empty or non-hex text throws.
            return (Convert.ToUInt32(value, 16).ToString());
        }

        public int ConvertHexToInteger(string value)
        {
            // Parsed as a 16-bit value: "0x4" gives 4, "0xFFFF" gives -1, and anything wider than
            // four hex digits throws OverflowException; null text gives 0. Used for filter orders,
            // whose readers are skipped when the 0xFF and 0xFFFFFFFF off pair has turned filters
            // off.
            return(Convert.ToInt16(value, 16));
        }

        private void KillExcelProcess()
        {
            // Kill off any currently running Excel processes
            Process[] proc = Process.GetProcessesByName("Excel");
            if (proc != null && proc.Count() > 0)
            {
                foreach (Process process in proc)
                {
                    process.Kill();// Kills all excels
                    process.Close();
                }
            }
        }

        /// <summary>
        /// Runs after CheckForFiltersCompatibility. With filters on, it loads the stored filters,
        /// resolves the inclination, gyro and accelerometer selections, then calls
        /// MakeFilterSelected and copies the fusion weight and window size. The Sensor Fusion Model
        /// cell is read whatever the filter state.
        /// </summary>
        private void GetBesselFiltersFromExcel(ExcelWorksheet eWorkSheet)
        {

            if (vm.EnableFilters)
            {
                vm.GetFiltersFromRawFile();
                GetInclinationFilterFromExcel(eWorkSheet);
                GetGyroFilterFromExcel(eWorkSheet);
                GetAccelFilterFromExcel(eWorkSheet);

                vm.MakeFilterSelected();
                if (vm.ItemsList != null && vm.ItemsList.Modelfilter != null &&
                    vm.ItemsList.Modelfilter.FusionFilter != null)
                {
                    // Parsing then printing normalises the text, e.g. "0.50" becomes "0.5"; an
                    // empty cell throws on ToString of a null value.
                    var _weight = Convert.ToDouble((eWorkSheet.Cells[vm.ItemsList.Modelfilter.FusionFilter.WeightCellName].Value).ToString());
                    vm.BesselFilterInst.SelKalmanWeightText = _weight.ToString();

                    var _windowsize = Convert.ToDouble((eWorkSheet.Cells[vm.ItemsList.Modelfilter.FusionFilter.WindowSizeCellName].Value).ToString());
                    vm.BesselFilterInst.SelWindowSizeText = _windowsize.ToString();
                }
            }

            // G25 holds the fusion model Id in hex, written by AddModelFilterCells or by a summary
            // row.
            var fusion = eWorkSheet.Cells["G25"].Value?.ToString();
            if (!string.IsNullOrEmpty(fusion)) 
            {
                string sensorFusionVal = ConvertHexToInt(fusion);

                if(vm.SensorFusionList!=null){
                    // Converted to decimal to compare with Id: "0x3" matches Id "3". No match sets
                    // the selection to null.
                    vm.SelSensorFusionlist = vm.SensorFusionList.FirstOrDefault(i => i.Id == sensorFusionVal);
                }
            }

        }

        /// <summary>
        /// Sets vm.EnableFilters from the inclination cells. If the format address is not
        /// configured, EnableFilters keeps its current value; an empty format or order cell throws
        /// out of GetValuesFromHexSrecFile.
        /// </summary>
        private void CheckForFiltersCompatibility(ExcelWorksheet eWorkSheet)
        {
            string format = vm.ItemsList.Modelfilter.InclinationFilters.Cells.FirstOrDefault(i => i.Key == "formatCell").Value;
            string order = vm.ItemsList.Modelfilter.InclinationFilters.Cells.FirstOrDefault(i => i.Key == "order").Value;

            if (!string.IsNullOrEmpty(format))
            {
                var excelFormat = (eWorkSheet.Cells[format].Value).ToString();
                var excelOrder = (eWorkSheet.Cells[order].Value).ToString();

                // Text is compared exactly as AddModelFilterCells writes it: "--" in the format
                // cell, or 0xFF with an order of 0xFFFFFFFF, means off, and any other content
                // means on.
                if (excelFormat == "--" || (excelFormat == "0xFF" && excelOrder == "0xFFFFFFFF"))
                    vm.EnableFilters = false;
                else
                    vm.EnableFilters = true;
            }

        }


        private void GetInclinationFilterFromExcel(ExcelWorksheet eWorkSheet)
        {
            if (vm.ItemsList != null && vm.ItemsList.Modelfilter != null && vm.ItemsList.Modelfilter.InclinationFilters != null)
            {
                string format = vm.ItemsList.Modelfilter.InclinationFilters.Cells.FirstOrDefault(i => i.Key == "formatCell").Value;

                // The format cell goes from hex to decimal, e.g. "0x2" to "2", and is looked up by
                // Id; no match leaves the selection null.
                var formatint = ConvertHexToInt((eWorkSheet.Cells[format].Value).ToString());

                vm.BesselFilterInst.SelInclinationFormat = vm.BesselFilterInst.InclinationFormatList.FirstOrDefault(i => i.Id == formatint);
                var filter = GetFilterName(eWorkSheet, vm.ItemsList.Modelfilter.InclinationFilters, "outputFilterCell", "order");

                // No stored filter has these coefficients and order, so one is created from the
                // cells and the filter lists are refreshed before the lookup below.
                if (string.IsNullOrEmpty(filter))
                {
                    filter = CreateAutoFilter(eWorkSheet, vm.ItemsList.Modelfilter.InclinationFilters, "outputFilterCell", "order");
                    vm.GetFilters();
                    vm.GetFiltersFromRawFile();
                }
                vm.BesselFilterInst.SelIncOutputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Text == filter);

            }
        }



        /// <summary>
        /// An Off cell of zero selects the Off format and disables the output filter control;
        /// otherwise the format cell's Id is used. Input and output filters are then resolved
        /// separately, each creating an auto filter when no stored one matches, even when the
        /// section is off.
        /// </summary>
        private void GetGyroFilterFromExcel(ExcelWorksheet eWorkSheet)
        {
            if (vm.ItemsList != null && vm.ItemsList.Modelfilter != null && vm.ItemsList.Modelfilter.GyroFilters != null)
            {
                string gyroOffCell = vm.ItemsList.Modelfilter.GyroFilters.Cells.FirstOrDefault(i => i.Key == "OffCell").Value;
                string gyroOff = ConvertHexToInt((eWorkSheet.Cells[gyroOffCell].Value).ToString());
                string gyroFormatCell = vm.ItemsList.Modelfilter.GyroFilters.Cells.FirstOrDefault(i => i.Key == "formatCell").Value;
                var formatint = ConvertHexToInt((eWorkSheet.Cells[gyroFormatCell].Value).ToString());

                // "0" is ConvertHexToInt's output, so "0x0", "0" and "00" all count as off.
                if (gyroOff == "0")
                {
                    vm.BesselFilterInst.SelGyroFormat = vm.BesselFilterInst.GyroFormatList.FirstOrDefault(i => i.Id == Constants.Filter_Off_Key);
                    vm.BesselFilterInst.IsSelGyroOutputFilterEnabled = false;
                }
                else
                {
                    vm.BesselFilterInst.SelGyroFormat = vm.BesselFilterInst.GyroFormatList.FirstOrDefault(i => i.Id == formatint);
                    vm.BesselFilterInst.IsSelGyroOutputFilterEnabled = true;
                }

                string filterNameInput = GetFilterName(eWorkSheet, vm.ItemsList.Modelfilter.GyroFilters, "inputFilterCoefCell", "inputFilterOrderCell");

                if (string.IsNullOrEmpty(filterNameInput))
                {
                    filterNameInput = CreateAutoFilter(eWorkSheet, vm.ItemsList.Modelfilter.GyroFilters, "inputFilterCoefCell", "inputFilterOrderCell");
                    vm.GetFilters();
                    vm.GetFiltersFromRawFile();
                }
                vm.BesselFilterInst.SelGyroInputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Text == filterNameInput);


                string filterNameOutput = GetFilterName(eWorkSheet, vm.ItemsList.Modelfilter.GyroFilters, "outputFilterCoefCell", "outputFilterOrderCell");

                if (string.IsNullOrEmpty(filterNameOutput))
                {
                    filterNameOutput = CreateAutoFilter(eWorkSheet, vm.ItemsList.Modelfilter.GyroFilters, "outputFilterCoefCell", "outputFilterOrderCell");
                    vm.GetFilters();
                    vm.GetFiltersFromRawFile();
                }
                vm.BesselFilterInst.SelGyroOutputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Text == filterNameOutput);

            }
        }

        /// <summary>
        /// Same steps as the gyro reader, applied to the AccelFilters cells and the accelerometer
        /// selections.
        /// </summary>
        private void GetAccelFilterFromExcel(ExcelWorksheet eWorkSheet)
        {
            if (vm.ItemsList != null && vm.ItemsList.Modelfilter != null && vm.ItemsList.Modelfilter.AccelFilters != null)
            {
                string accelOffCell = vm.ItemsList.Modelfilter.AccelFilters.Cells.FirstOrDefault(i => i.Key == "OffCell").Value;
                string accelOff = ConvertHexToInt((eWorkSheet.Cells[accelOffCell].Value).ToString());

                string accelFormatCell = vm.ItemsList.Modelfilter.AccelFilters.Cells.FirstOrDefault(i => i.Key == "formatCell").Value;
                var formatint = ConvertHexToInt((eWorkSheet.Cells[accelFormatCell].Value).ToString());

                if (accelOff == "0")
                {
                    vm.BesselFilterInst.SelAccelFormat = vm.BesselFilterInst.AccelFormatList.FirstOrDefault(i => i.Id == Constants.Filter_Off_Key);
                    vm.BesselFilterInst.IsSelAccelOutputFilterEnabled = false;
                }
                else
                {
                    vm.BesselFilterInst.SelAccelFormat = vm.BesselFilterInst.AccelFormatList.FirstOrDefault(i => i.Id == formatint);
                    vm.BesselFilterInst.IsSelAccelOutputFilterEnabled = true;
                }

                string filterInput = GetFilterName(eWorkSheet, vm.ItemsList.Modelfilter.AccelFilters, "inputFilterCoefCell", "inputFilterOrderCell");

                if (string.IsNullOrEmpty(filterInput))
                {
                    filterInput = CreateAutoFilter(eWorkSheet, vm.ItemsList.Modelfilter.AccelFilters, "inputFilterCoefCell", "inputFilterOrderCell");
                    vm.GetFilters();
                    vm.GetFiltersFromRawFile();
                }
                vm.BesselFilterInst.SelAccelInputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Text == filterInput);


                string outputfilter = GetFilterName(eWorkSheet, vm.ItemsList.Modelfilter.AccelFilters, "outputFilterCoefCell", "outputFilterOrderCell");

                if (string.IsNullOrEmpty(outputfilter))
                {
                    outputfilter = CreateAutoFilter(eWorkSheet, vm.ItemsList.Modelfilter.AccelFilters, "outputFilterCoefCell", "outputFilterOrderCell");
                     vm.GetFilters();
                    vm.GetFiltersFromRawFile();
                }
                vm.BesselFilterInst.SelAccelOutputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Text == outputfilter);
            }
        }

        /// <summary>
        /// Returns "" when either cell address is missing from the section's map or when no stored
        /// filter matches; callers treat "" as the cue to create an auto filter.
        /// </summary>
        private string GetFilterName(ExcelWorksheet eWorkSheet, Classes.Filter filterConfig, string filterCellName, string orderCellName)
        {
            string filterName = string.Empty;
            var coefCellName = filterConfig.Cells.FirstOrDefault(i => i.Key == filterCellName).Value;
            var orderCellKey = filterConfig?.Cells?.FirstOrDefault(i => i.Key == orderCellName).Value;

            if (!string.IsNullOrEmpty(coefCellName) && !string.IsNullOrEmpty(orderCellKey))
            {
                filterName = GetFilterNameBasedOnCoef(eWorkSheet, coefCellName, orderCellKey);
            }

            return filterName;
        }

        /// <summary>
        /// Reads six input coefficients along the coefficient cell's row, five output ones along
        /// the next row from the same first column, and the order in hex. Stored filters are tried
        /// with standard ones first, then those with no Type, then the rest, since
        /// OrderByDescending puts true before false. The first filter whose order and all eleven
        /// coefficients match wins.
        /// </summary>
        private string GetFilterNameBasedOnCoef(ExcelWorksheet eWorkSheet, string coefCell, string orderCell)
        {
            var filterName = string.Empty;
            char firstcol = coefCell[0];
            int row = Convert.ToInt16(coefCell.Substring(1, coefCell.Length - 1));
            int order = ConvertHexToInteger((eWorkSheet.Cells[orderCell].Value).ToString());

            var ikValues = new List<double>();
            for (int i = 0; i < 6; i++)
            {
                 ikValues.Add( Convert.ToDouble((eWorkSheet.Cells[$"{firstcol.ToString()}{row}"].Value).ToString()));
                firstcol++;
            }

            firstcol = coefCell[0];
            row++;

            var okValues = new List<double>();
            for (int i = 0; i < 5; i++)
            {
                okValues.Add(Convert.ToDouble((eWorkSheet.Cells[$"{firstcol.ToString()}{row}"].Value).ToString()));
                firstcol++;
            }

            // With no stored list the name stays "", and the caller creates an auto filter.
            if (vm.FilterSummaryRaw?.Filters != null)
            {
                foreach (var item in vm.FilterSummaryRaw?.Filters?.OrderByDescending(i=> i.Type == Constants.StandardFilter).ThenByDescending(i=>i.Type==null))
                {
                    int coefMatch = 0;
                    int ocoefmatch = 0;
                    for (int i = 0; i < ikValues.Count; i++)
                    {
                        // A coefficient matches when equal after rounding to 10 decimals, or
                        // exactly equal: 0.123456789012 and 0.1234567890119 both round to
                        // 0.123456789 and match. Ivals needs at least six entries and OVals at
                        // least five.
                        if(Math.Round(item.Coefficients.Ivals[i],10) == Math.Round(ikValues[i],10) || item.Coefficients.Ivals[i] == ikValues[i])
                        coefMatch++;
                    }

                    for (int i = 0; i < okValues.Count; i++)
                    {
                        if (Math.Round(item.Coefficients.OVals[i], 10) == Math.Round(okValues[i], 10) || item.Coefficients.OVals[i] == okValues[i])
                            ocoefmatch++;
                    }

                    if (coefMatch == ikValues.Count && ocoefmatch == okValues.Count && item.Order == order)
                    {
                        filterName = item.Name;
                        break;
                    }
                }
            }

            return filterName;

        }

        /// <summary>
        /// Starts at one more than the number of auto-type filters and steps up until
        /// "&lt;Auto_Filter_Name&gt;-n" is unused: with auto filters named -1 and -3 the count
        /// gives 3, which is taken, so 4 is returned. Any exception, such as a null
        /// FilterSummaryRaw reaching the loop, returns 0.
        /// </summary>
        private int GenerateNextAutoFilterNo()
        {
            try
            {
                var existingCount = 0;
                if (vm.FilterSummaryRaw != null && vm.FilterSummaryRaw.Filters != null)
                {
                    existingCount = vm.FilterSummaryRaw.Filters.Count(i => i.Type == Constants.AutoFilter_Type);
                }

                existingCount = existingCount + 1;

                while (vm.FilterSummaryRaw.Filters.FirstOrDefault(i => i.Name == (Constants.Auto_Filter_Name+"-"+ existingCount)) != null)
                {
                    existingCount = existingCount + 1;
                }

                return existingCount;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds a filter from the cells the matcher could not resolve, in the same layout, with a
        /// new GUID and the next free auto number, and registers it through vm.helper.AddFilter;
        /// callers then refresh the view model's filter lists so the returned name can be selected.
        /// </summary>
        private string CreateAutoFilter(ExcelWorksheet eWorkSheet, Classes.Filter filterConfig, string coeffCellKeyName, string orderKeyName)
        {

            var coefCell = filterConfig.Cells?.FirstOrDefault(i => i.Key == coeffCellKeyName).Value;
            var orderCell = filterConfig?.Cells?.FirstOrDefault(i => i.Key == orderKeyName).Value;
            // The order below comes from ConvertHexToInteger, so an empty order cell gives the
            // null text that yields an order of 0.
            int autoNo = GenerateNextAutoFilterNo();
            var autoFilter = new FilterSummaryModel()
            {
                Name = Constants.Auto_Filter_Name +"-"+ autoNo,
                Id = Guid.NewGuid().ToString(),
                Description = Messages.Auto_Filter_Desc,
                Order = ConvertHexToInteger((eWorkSheet.Cells[orderCell].Value)?.ToString()),
                Type = Constants.AutoFilter_Type,
                CreatedDate = DateTime.Now
            };

            // Ik0 to Ik5 are the six cells starting at the coefficient address and moving right by
            // character code.
            char firstcol = coefCell[0];
            int row = Convert.ToInt16(coefCell.Substring(1, coefCell.Length - 1));

            autoFilter.Ik0 = Convert.ToDouble((eWorkSheet.Cells[$"{firstcol.ToString()}{row}"].Value).ToString());
            autoFilter.Ik1 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 1)).ToString()}{row}"].Value).ToString());
            autoFilter.Ik2 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 2)).ToString()}{row}"].Value).ToString());
            autoFilter.Ik3 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 3)).ToString()}{row}"].Value).ToString());
            autoFilter.Ik4 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 4)).ToString()}{row}"].Value).ToString());
            autoFilter.Ik5 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 5)).ToString()}{row}"].Value).ToString());

            firstcol = coefCell[0];
            // Output coefficients sit one row lower, starting again at the first column.
            row = row + 1;
            autoFilter.Ok1 = Convert.ToDouble((eWorkSheet.Cells[$"{firstcol.ToString()}{row}"].Value).ToString());
            autoFilter.Ok2 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 1)).ToString()}{row}"].Value).ToString());
            autoFilter.Ok3 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 2)).ToString()}{row}"].Value).ToString());
            autoFilter.Ok4 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 3)).ToString()}{row}"].Value).ToString());
            autoFilter.Ok5 = Convert.ToDouble((eWorkSheet.Cells[$"{((char)(firstcol + 4)).ToString()}{row}"].Value).ToString());

            // The returned name is what callers look up in vm.FilterNames after refreshing.
            vm.helper.AddFilter(autoFilter);
            return autoFilter.Name;
        }



        #endregion
    }
}
