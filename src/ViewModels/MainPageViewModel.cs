/*
 * Backs the main configuration window with bindable lists, selections, visibility flags and
 * commands, and drives device reads and writes through an external bootloader. Configuration
 * options arrive as JSON in ItemsList through LoadDynamicDataFromConfig, and
 * InitializeBesselFiltersummary turns parts of it into format, weight and window-size lists.
 * User-chosen values collect in SelectedList through AddDatatoList and are checked by
 * validateUserListingandGetFullListing. ExcelToHexSrec then writes them either to a chosen file or
 * to a temporary hex file that SetupTars hands to the bootloader, which runs inside a hidden
 * cmd.exe. Custom filters are listed, edited, saved and deleted through the IFilterHelper the
 * constructor creates, and GetFilters reloads AllFiltersSummary and FilterNames after each change.
 */
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.FactoryImplement;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Interfaces;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.UserControls;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels
{
    /// <summary>
    /// The notifying setters raise PropertyChanged without comparing old and new values. Assigning
    /// the same value still notifies the view, and handlers that assign null or a fresh item before
    /// the real one produce two notifications.
    /// </summary>
    public class MainPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Option lists bound to drop-downs. SensorFusionList is filled by LoadSensorFusionData and
        /// OrderList by GetOrderDataList.
        /// </summary>
        private ObservableCollection<TARSDataItem> sensorFusionlist;
        private ObservableCollection<TARSDataItem> modelSTypeList;
        private ObservableCollection<TARSDataItem> modelGTypeList;
        private ObservableCollection<TARSDataItem> modelATypeList;
        private ObservableCollection<TARSDataItem> orderList;
        private ObservableCollection<TARSDataItem> cutOffFreqList;

        /// <summary>
        /// Starts as an empty item rather than null, unlike the other selections, so a binding that
        /// reads it before any choice sees an item with unset fields.
        /// </summary>
        private TARSDataItem selSensorFusionlist = new TARSDataItem();
        private TARSDataItem selModelSType;
        private TARSDataItem selModelGType;
        private TARSDataItem selModelAType;
        private TARSDataItem selOrderOutputFilter;
        private TARSDataItem selCutOffFreqOutputFilter;
        private TARSDataItem selOrderOutputFilter1;
        private TARSDataItem selCutOffFreqOutputFilter1;
        private TARSDataItem selOrderInputFilter;
        private TARSDataItem selCutOffFreqInputFilter;
        private TARSDataItem selOrderRotationFilter;
        private TARSDataItem selCutOffFreqRotationFilter;
        private TARSDataItem selOrderAngleFilter;
        private TARSDataItem selCutOffFreqAngleFilter;
        private TARSDataItem selOrderInputFilterA;
        private TARSDataItem selCutOffFreqInputFilterA;
        private TARSDataItem selOrderMotionfilter;
        private TARSDataItem selCutOffFreqMotionFilter;
        private TARSDataItem selOrderVelocityfilter;
        private TARSDataItem selCutOffFreqVelocityFilter;
        private string modelSOFNVals;
        private string modelSOFDVals;
        private string modelSOF1NVals;
        private string modelSOF1DVals;
        private Visibility filterListVisibility;
        private bool isOldFirmware;
        private FilterSummaryModel filterSummary;
        private BesselFilterModel besselFilterSummary;
        private ObservableCollection<TARSDataItem> filterNames;
        private TARSDataItem selFilterName;
        private Visibility filterNameVisibility;
        private Visibility showSensorFusionModelCtrl;
        private string errorMsgModelFilter = string.Empty;
        private TARSDataItem selOrder;
        private bool enableFilter = true;
        /// <summary>
        /// Button-state flags start true. AddNewFilter and BindSelectedFilter set them per filter,
        /// and CancelFilter only re-enables Add.
        /// </summary>
        private bool isSaveEnabled = true;
        private bool isCancelEnabled = true;
        private bool isDeleteEnabled = true;
        private bool isAddEnabled = true;
        private readonly ILog log;
        /// <summary>
        /// A public field rather than a property, so replacing it, as LoadDynamicDataFromConfig
        /// does, raises no change notification. It starts as an empty object, so ItemsList itself
        /// is not null before the first load.
        /// </summary>
        public DynamicOptions ItemsList = new DynamicOptions();
        private Visibility showOldFirmPersonalityMsg = Visibility.Collapsed;
        private ObservableCollection<DataList> selectedList;
        /// <summary>
        /// Label-to-value map from the last LoadDefaultHexFile call, read by GetDefaultValues; each
        /// load replaces it with whatever the converter returns.
        /// </summary>
        private Dictionary<string, string> valuePairs = new Dictionary<string, string>();
        private RelayCommand _mainPageCommand;
        private RelayCommand _aboutPageCommand;
        private RelayCommand _saveCommand;
        private RelayCommand _summaryPageCommand;
        /// <summary>
        /// Version lines parsed in the read path of SetupTars. Each read replaces it with a new
        /// collection, so the popup shows only the latest values.
        /// </summary>
        ObservableCollection<ReadInfoValues> versionValues = new ObservableCollection<ReadInfoValues>();
        private Visibility _tabControlisVisible;
        private Visibility _mainContentIsVisible;
        private Visibility _subgridIsVisible;
        private int _SelectedCANIndex;
        private string _SelectedCANExe;
        private Visibility _settingsGridIsVisible;
        private Visibility _mainGridIsVisible;
        private Visibility _listboxIsVisible;
        private Visibility _bottomPanelIsVisible;
        private RelayCommand _downloadToTarsCommand;
        private RelayCommand _helpCommand;
        private RelayCommand _cANSettingsCommand;
        /// <summary>
        /// Set by InitializeFiltersummary during construction. Every filter list, lookup, add,
        /// delete and standard-filter call in this class goes through it.
        /// </summary>
        public IFilterHelper helper;


        /// <summary>
        /// Win32 imports: FindWindow returns the handle of a top-level window matched by class name
        /// or title, or zero when none matches, and ShowWindow changes that window's show state.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        public ObservableCollection<TARSDataItem> SensorFusionList
        {
            get { 
                return sensorFusionlist;
            } 
            set { 
                sensorFusionlist = value;
                RaisePropertyChanged("SensorFusionList");
            }
        }

        public ObservableCollection<TARSDataItem> ModelSTypeList
        {
            get { 
                return modelSTypeList;
            } 
            set { 
                modelSTypeList = value;
                RaisePropertyChanged("ModelSTypeList");
            }
        }

        public ObservableCollection<TARSDataItem> ModelGTypeList
        {
            get { 
                return modelGTypeList;
            }

            set { 
                modelGTypeList = value;
                RaisePropertyChanged("ModelGTypeList");
            }
        }

        public ObservableCollection<TARSDataItem> ModelATypeList
        {
            get { 
                return modelATypeList;
            }

            set { 
                modelATypeList = value;
                RaisePropertyChanged("ModelATypeList");
            }
        }

        public ObservableCollection<TARSDataItem> OrderList
        {
            get { 
                return orderList;
            }

            set { 
                orderList = value;
                RaisePropertyChanged("OrderList");
            }
        }

        public ObservableCollection<TARSDataItem> CutOffFreqList
        {
            get { 
                return cutOffFreqList;
            }

            set { 
                cutOffFreqList = value;
                RaisePropertyChanged("CutOffFreqList");
            }
        }

        public TARSDataItem SelSensorFusionlist
        {
            get
            {
                return selSensorFusionlist;
            }

            set
            {
                selSensorFusionlist = value;
                RaisePropertyChanged("SelSensorFusionlist");
            }
        }

        public TARSDataItem SelModelSType
        {
            get
            {
                return selModelSType;
            }

            set
            {
                selModelSType = value;
                RaisePropertyChanged("SelModelSType");
            }
        }

        public TARSDataItem SelModelGType
        {
            get
            {
                return selModelGType;
            }

            set
            {
                selModelGType = value;
                RaisePropertyChanged("SelModelGType");
            }
        }

        public TARSDataItem SelModelAType
        {
            get
            {
                return selModelAType;
            }

            set
            {
                selModelAType = value;
                RaisePropertyChanged("SelModelAType");
            }
        }

        public TARSDataItem SelOrderOutputFilter
        {
            get
            {
                return selOrderOutputFilter;
            }

            set
            {
                selOrderOutputFilter = value;
                // Order 1 needs no cut-off because GetCoefficients matches first-order entries on
                // order alone, so the cut-off selection is cleared. The cut-off setter's
                // notification fires before this property's own.
                if (value != null && value.Id == "1")
                {
                    SelCutOffFreqOutputFilter = null;
                }
                RaisePropertyChanged("SelOrderOutputFilter");
            }
        }

        public TARSDataItem SelCutOffFreqOutputFilter
        {
            get
            {
                return selCutOffFreqOutputFilter;
            }

            set
            {
                selCutOffFreqOutputFilter = value;
                RaisePropertyChanged("SelCutOffFreqOutputFilter");
            }
        }

        public TARSDataItem SelOrderOutputFilter1
        {
            get
            {
                return selOrderOutputFilter1;
            }

            set
            {
                selOrderOutputFilter1 = value;
                // Same rule as SelOrderOutputFilter: choosing order 1 clears the paired cut-off
                // selection.
                if (value != null && value.Id == "1")
                {
                    SelCutOffFreqOutputFilter1 = null;
                }
                RaisePropertyChanged("SelOrderOutputFilter1");
            }
        }

        public TARSDataItem SelCutOffFreqOutputFilter1
        {
            get
            {
                return selCutOffFreqOutputFilter1;
            }

            set
            {
                selCutOffFreqOutputFilter1 = value;
                RaisePropertyChanged("SelCutOffFreqOutputFilter1");
            }
        }

        /// <summary>
        /// Unlike the two output-filter order setters, this and the other order setters below keep
        /// the paired cut-off selection when order 1 is chosen.
        /// </summary>
        public TARSDataItem SelOrderInputFilter
        {
            get
            {
                return selOrderInputFilter;
            }

            set
            {
                selOrderInputFilter = value;
                RaisePropertyChanged("SelOrderInputFilter");
            }
        }

        public TARSDataItem SelCutOffFreqInputFilter
        {
            get
            {
                return selCutOffFreqInputFilter;
            }
            set
            {
                selCutOffFreqInputFilter = value;
                RaisePropertyChanged("SelCutOffFreqInputFilter");
            }
        }

        public TARSDataItem SelOrderRotationFilter
        {
            get
            {
                return selOrderRotationFilter;
            }
            set
            {
                selOrderRotationFilter = value;
                RaisePropertyChanged("SelOrderRotationFilter");
            }
        }

        public TARSDataItem SelCutOffFreqRotationFilter
        {
            get
            {
                return selCutOffFreqRotationFilter;
            }
            set
            {
                selCutOffFreqRotationFilter = value;
                RaisePropertyChanged("SelCutOffFreqRotationFilter");
            }
        }


        public TARSDataItem SelOrderAngleFilter
        {
            get
            {
                return selOrderAngleFilter;
            }
            set
            {
                selOrderAngleFilter = value;
                RaisePropertyChanged("SelOrderAngleFilter");
            }
        }
        public TARSDataItem SelCutOffFreqAngleFilter
        {
            get
            {
                return selCutOffFreqAngleFilter;
            }
            set
            {
                selCutOffFreqAngleFilter = value;
                RaisePropertyChanged("SelCutOffFreqAngleFilter");
            }
        }
        public TARSDataItem SelOrderInputFilterA
        {
            get
            {
                return selOrderInputFilterA;
            }
            set
            {
                selOrderInputFilterA = value;
                RaisePropertyChanged("SelOrderInputFilterA");
            }
        }
        public TARSDataItem SelCutOffFreqInputFilterA
        {
            get
            {
                return selCutOffFreqInputFilterA;
            }
            set
            {
                selCutOffFreqInputFilterA = value;
                RaisePropertyChanged("SelCutOffFreqInputFilterA");
            }
        }
        public TARSDataItem SelOrderMotionFilter
        {
            get
            {
                return selOrderMotionfilter;
            }
            set
            {
                selOrderMotionfilter = value;
                RaisePropertyChanged("SelOrderMotionFilter");
            }
        }
        public TARSDataItem SelCutOffFreqMotionFilter
        {
            get
            {
                return selCutOffFreqMotionFilter;
            }
            set
            {
                selCutOffFreqMotionFilter = value;
                RaisePropertyChanged("SelCutOffFreqMotionFilter");
            }
        }
        public TARSDataItem SelOrderVelocityFilter
        {
            get
            {
                return selOrderVelocityfilter;
            }
            set
            {
                selOrderVelocityfilter = value;
                RaisePropertyChanged("SelOrderVelocityFilter");
            }
        }
        public TARSDataItem SelCutOffFreqVelocityFilter
        {
            get
            {
                return selCutOffFreqVelocityFilter;
            }
            set
            {
                selCutOffFreqVelocityFilter = value;
                RaisePropertyChanged("SelCutOffFreqVelocityFilter");
            }
        }

        public string ModelSOFNVals
        {
            get
            {
                return modelSOFNVals;
            }
            set
            {
                modelSOFNVals = value;
                RaisePropertyChanged("ModelSOFNVals");
            }
        }

        public string ModelSOFDVals
        {
            get
            {
                return modelSOFDVals;
            }
            set
            {
                modelSOFDVals = value;
                RaisePropertyChanged("ModelSOFDVals");
            }
        }

        public string ModelSOF1NVals
        {
            get
            {
                return modelSOF1NVals;
            }
            set
            {
                modelSOF1NVals = value;
                RaisePropertyChanged("ModelSOF1NVals");
            }
        }

        public string ModelSOF1DVals
        {
            get
            {
                return modelSOF1DVals;
            }
            set
            {
                modelSOF1DVals = value;
                RaisePropertyChanged("ModelSOF1DVals");
            }
        }

        public Visibility FilterListVisibility
        {
            get
            {
                return filterListVisibility;
            }
            set
            {
                filterListVisibility = value;
                this.RaisePropertyChanged("FilterListVisibility");
            }
        }

        public string ErrorMsgModelFilter
        {
            get
            {
                return errorMsgModelFilter;
            }
            set
            {
                errorMsgModelFilter = value;
                RaisePropertyChanged("ErrorMsgModelFilter");
            }
        }

        public bool EnableFilters
        {
            get { 
                return enableFilter;
            }
            set { 
                enableFilter = value;
                RaisePropertyChanged("EnableFilters");
            }
        }

        /// <summary>
        /// Auto-property without change notification. SetupTars sets it true before contacting the
        /// device, and this class never sets it back to false.
        /// </summary>
        public bool IsReadFromTARS { get; set; }

        /// <summary>
        /// The read path of SetupTars resets this to false before asking for version lines and sets
        /// it true when a parsed version compares below 2.1.0.
        /// </summary>
        public bool IsOldFirmware
        {
            get
            {
                return isOldFirmware;
            }

            set
            {
                isOldFirmware = value;
                RaisePropertyChanged("IsOldFirmware");
            }
        }

        public bool IsSaveEnabled
        {
            get { 
                return isSaveEnabled;
            }
            set
            {
                isSaveEnabled = value;
                RaisePropertyChanged("IsSaveEnabled");
            }
        }

        public bool IsCancelEnabled
        {
            get { 
                return isCancelEnabled;
            }

            set
            {
                isCancelEnabled = value;
                RaisePropertyChanged("IsCancelEnabled");
            }
        }
        public bool IsDeleteEnabled
        {
            get { 
                return isDeleteEnabled;
            }

            set
            {
                isDeleteEnabled = value;
                RaisePropertyChanged("IsDeleteEnabled");
            }
        }
        public bool IsAddEnabled
        {
            get { 
                return isAddEnabled;
            }

            set
            {
                isAddEnabled = value;
                RaisePropertyChanged("IsAddEnabled");
            }
        }

        public FilterSummaryModel FilterSummary
        {
            get  { 

                return filterSummary;
            }

            set
            {
                filterSummary = value;
                RaisePropertyChanged("FilterSummary");
            }
        }


        public BesselFilterModel BesselFilterInst
        {
            get  { 

                return besselFilterSummary;
            }

            set
            {
                besselFilterSummary = value;
                RaisePropertyChanged("BesselFilterInst");
            }
        }

        public ObservableCollection<TARSDataItem> FilterNames
        {
            get { 
                return filterNames;
            }
            set { 
                filterNames = value;
                RaisePropertyChanged("FilterNames");
            }
        }

        public TARSDataItem SelFilterName
        {
            get { 
                return selFilterName;
            }

            set { 
                selFilterName = value;
                RaisePropertyChanged("SelFilterName");
            }
        }

        public Visibility FilterNameVisibility
        {
            get
            {
                return filterNameVisibility;
            }
            set
            {
                filterNameVisibility = value;
                RaisePropertyChanged("FilterNameVisibility");
            }
        }
        public Visibility ShowSensorFusionModelCtrl
        {
            get  { 
                return showSensorFusionModelCtrl;
            }
            set { 
                showSensorFusionModelCtrl = value;
                RaisePropertyChanged("ShowSensorFusionModelCtrl");
            }
        }
        public Visibility ShowOldFirmPersonalityMsg
        {
            get
            {
                return showOldFirmPersonalityMsg;
            }

            set
            {
                showOldFirmPersonalityMsg = value;
                RaisePropertyChanged("ShowOldFirmPersonalityMsg");
            }
        }

        /// <summary>
        /// Snapshot of the stored filters taken by GetFilters. BindSelectedFilter and DeleteFilter
        /// look filters up here by name, so it has to be reloaded after any add, rename or delete,
        /// which SaveFilter and DeleteFilter do through GetFilters.
        /// </summary>
        public List<FilterSummaryModel> AllFiltersSummary { get; set; }
        /// <summary>
        /// Filled by GetFiltersFromRawFile from the helper; GetFilterNameBasedOnCoef reloads it
        /// before every comparison.
        /// </summary>
        public FilterModel FilterSummaryRaw { get; set; }

        public TARSDataItem SelOrder
        {
            get { 
                return selOrder;
            } 

            set { 
                selOrder = value;
                RaisePropertyChanged("SelOrder");
            } 
        }

        /// <summary>
        /// Hex text for the preferred address, checked in validateUserListingandGetFullListing. It
        /// must parse as hex and fall between 128 and 247: "80" is 128 and passes, "F8" is 248 and
        /// fails. A null value skips the check.
        /// </summary>
        public string PreferredAddTextVal { get; set; }

        /// <summary>
        /// Finds the raw filter whose order and eleven coefficients match the current
        /// FilterSummary. The six Ik values are compared position by position with Ivals and the
        /// five Ok values with OVals. Each pair counts as equal when it matches exactly or after
        /// rounding to ten decimals, and the first filter matching all eleven plus Order is
        /// returned. With no raw filters or no match, a new empty Filter comes back rather than
        /// null. Each raw filter needs at least six Ivals and five OVals, or the indexing throws.
        /// </summary>
        private Models.Filter GetFilterNameBasedOnCoef()
        {

            GetFiltersFromRawFile();
            Models.Filter filter = new Models.Filter();
            int filterOrderVal = this.FilterSummary.Order;

            List<double> filterCoefIvalList = new List<double>();
            filterCoefIvalList.AddRange(new double[] { FilterSummary.Ik0, FilterSummary.Ik1, FilterSummary.Ik2, FilterSummary.Ik3, FilterSummary.Ik4, FilterSummary.Ik5 });
            List<double> filterCoefOvalList = new List<double>();
            filterCoefOvalList.AddRange(new double[] { FilterSummary.Ok1, FilterSummary.Ok2, FilterSummary.Ok3, FilterSummary.Ok4, FilterSummary.Ok5 });


            if (this.FilterSummaryRaw?.Filters != null)
            {
                foreach (var model in FilterSummaryRaw?.Filters)
                {
                    int IcoefCount = 0;
                    int OcoefCount = 0;

                    for (int i = 0; i < filterCoefIvalList.Count; i++)
                    {
                        // Example: 0.12345678901 and 0.12345678899 both round to 0.1234567890 at
                        // ten places, so they count as equal.
                        if (Math.Round(model.Coefficients.Ivals[i], 10) == Math.Round(filterCoefIvalList[i], 10) || model.Coefficients.Ivals[i] == filterCoefIvalList[i])
                        {
                            IcoefCount++;
                        }
                    }

                    for (int i = 0; i < filterCoefOvalList.Count; i++)
                    {
                        if (Math.Round(model.Coefficients.OVals[i], 10) == Math.Round(filterCoefOvalList[i], 10) || model.Coefficients.OVals[i] == filterCoefOvalList[i])
                        {
                            OcoefCount++;
                        }
                    }

                    if (IcoefCount == filterCoefIvalList.Count && OcoefCount == filterCoefOvalList.Count && model.Order == filterOrderVal)
                    {
                        filter = model;
                        // Stops at the first full match, so a later raw filter with identical
                        // coefficients is never returned.
                        break;
                    }
                }
            }

            return filter;
        }
       
        public bool IsReadOrWriteCancelled { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes subscribers only when at least one is attached; with no view bound, setters just
        /// store their values.
        /// </summary>
        private void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        public ObservableCollection<DataList> SelectedList
        {
            get { return selectedList; }
            set
            {
                selectedList = value;
                RaisePropertyChanged("SelectedList");
            }
        }
        public RelayCommand MainPageCommand
        {
            get
            {
                return this._mainPageCommand;
            }
            set
            {
                this._mainPageCommand = value;
                this.RaisePropertyChanged("MainPageCommand");
            }
        }
        public RelayCommand AboutPageCommand
        {
            get
            {
                return this._aboutPageCommand;
            }
            set
            {
                this._aboutPageCommand = value;
                this.RaisePropertyChanged("AboutPageCommand");
            }
        }
        public RelayCommand SaveCommand
        {
            get
            {
                return this._saveCommand;
            }
            set
            {
                this._saveCommand = value;
                this.RaisePropertyChanged("SaveCommand");
            }
        }
        public RelayCommand SummaryPageCommand
        {
            get
            {
                return this._summaryPageCommand;
            }
            set
            {
                this._summaryPageCommand = value;
                this.RaisePropertyChanged("SummaryPageCommand");
            }
        }

        #region Properties

        public Visibility TabControlIsVisible
        {
            get
            {
                return _tabControlisVisible;
            }
            set
            {
                _tabControlisVisible = value;
                RaisePropertyChanged("TabControlIsVisible");
            }
        }
        public Visibility MainContentIsVisible
        {
            get
            {
                return _mainContentIsVisible;
            }
            set
            {
                _mainContentIsVisible = value;
                RaisePropertyChanged("MainContentIsVisible");
            }
        }
        public Visibility SubgridIsVisible
        {
            get
            {
                return _subgridIsVisible;
            }
            set
            {
                _subgridIsVisible = value;
                RaisePropertyChanged("SubgridIsVisible");
            }
        }

        /// <summary>
        /// Choosing an index also picks the bootloader executable. 0 gives the first name, and any
        /// other value, including 2 or -1, gives the second. SelectedCANExe is set before this
        /// property's own notification fires.
        /// </summary>
        public int SelectedCANIndex
        {
            get
            {
                return _SelectedCANIndex;
            }
            set
            {
                _SelectedCANIndex = value;

                if (value == 0)
                {
                    SelectedCANExe = "J1939-Bootloader-VectorCAN.exe";
                }
                else
                {
                    SelectedCANExe = "J1939-Bootloader-PCAN.exe";
                }
                RaisePropertyChanged("SelectedCANIndex");
            }
        }

        public string SelectedCANExe
        {
            get
            {
                return _SelectedCANExe;
            }
            set
            {
                _SelectedCANExe = value;
                RaisePropertyChanged("SelectedCANExe");
            }
        }

        public Visibility SettingsGridIsVisible
        {
            get
            {
                return _settingsGridIsVisible;
            }
            set
            {
                _settingsGridIsVisible = value;
                RaisePropertyChanged("SettingsGridIsVisible");
            }
        }
        public Visibility MainGridIsVisible
        {
            get
            {
                return _mainGridIsVisible;
            }
            set
            {
                _mainGridIsVisible = value;
                RaisePropertyChanged("MainGridIsVisible");
            }
        }
        public Visibility ListboxIsVisible
        {
            get
            {
                return _listboxIsVisible;
            }
            set
            {
                _listboxIsVisible = value;
                RaisePropertyChanged("ListboxIsVisible");
            }
        }
        public Visibility BottomPanelIsVisible
        {
            get
            {
                return _bottomPanelIsVisible;
            }
            set
            {
                _bottomPanelIsVisible = value;
                RaisePropertyChanged("BottomPanelIsVisible");
            }
        }
        public RelayCommand DownloadToTarsCommand
        {
            get
            {
                return this._downloadToTarsCommand;
            }
            set
            {
                this._downloadToTarsCommand = value;
                this.RaisePropertyChanged("DownloadToTarsCommand");
            }
        }
        public RelayCommand HelpCommand
        {
            get
            {
                return this._helpCommand;
            }
            set
            {
                this._helpCommand = value;
                this.RaisePropertyChanged("HelpCommand");
            }
        }
        public RelayCommand CANSettingsCommand
        {
            get
            {
                return this._cANSettingsCommand;
            }
            set
            {
                this._cANSettingsCommand = value;
                this.RaisePropertyChanged("CANSettingsCommand");
            }
        }

        #endregion
        #region Bessel Filter Properties
        /// <summary>
        /// Each read of these three properties builds a new RelayCommand around its handler, so a
        /// binding gets a fresh instance every time it reads the property.
        /// </summary>
        public ICommand SaveFilterCommand
        {
            get
            {
                return new RelayCommand(SaveFilter, null);
            }
        }
        public ICommand AddFilterCommand
        {
            get
            {
                return new RelayCommand(AddNewFilter, null);
            }
        }
        public ICommand DeleteFilterCommand
        {
            get
            {
                return new RelayCommand(DeleteFilter, null);
            }
        }
        #endregion
        /// <summary>
        /// Wires the page commands and collapses every panel except the tab control, whose unset
        /// Visibility field defaults to Visible. It then picks the second bootloader through index
        /// 1 and builds the filter helper.
        /// </summary>
        public MainPageViewModel()
        {
            log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            MainPageCommand = new RelayCommand(ShowMainGrid, null);
            SummaryPageCommand = new RelayCommand(ShowSummaryPage, null);
            AboutPageCommand = new RelayCommand(ShowAboutPage, null);
            SaveCommand = new RelayCommand(SaveToHexSrec, null);
            DownloadToTarsCommand = new RelayCommand(DownloadToTars, null);
            HelpCommand = new RelayCommand(ShowHelpPage, null);
            CANSettingsCommand = new RelayCommand(ShowCANSettingsPage, null);

            // Default Show and Hide Controls
            MainContentIsVisible = Visibility.Collapsed;
            SubgridIsVisible = Visibility.Collapsed;
            SettingsGridIsVisible = Visibility.Collapsed;
            ListboxIsVisible = Visibility.Collapsed;
            BottomPanelIsVisible = Visibility.Collapsed;
            MainGridIsVisible = Visibility.Collapsed;
            SelectedCANIndex = 1;
            // Repeats the name that the SelectedCANIndex setter has just assigned for index 1.
            SelectedCANExe = "J1939-Bootloader-PCAN.exe";
            // Has to run before any filter method, because it creates helper and OrderList, which
            // those methods use.
            InitializeFiltersummary();
        }

        /// <summary>
        /// Hands this view model to the converter and replaces valuePairs with the label-value map
        /// it reads from the file.
        /// </summary>
        public void LoadDefaultHexFile(string path)
        {
            ExcelToHexSrec excelToHexSrec = new ExcelToHexSrec();
            excelToHexSrec.vm = this;
            valuePairs = excelToHexSrec.GetValuesFromHexSrecFile(path);
        }


        /// <summary>
        /// Returns the value stored under labelName by LoadDefaultHexFile. A missing key gives null,
        /// because TryGetValue sets its out argument to null. An empty string comes back only while
        /// valuePairs is null. A null key makes the dictionary throw.
        /// </summary>
        public string GetDefaultValues(string labelName)
        {
            string defaultValue = "";
            if (valuePairs != null)
            {
                valuePairs.TryGetValue(labelName, out defaultValue);
                return defaultValue;
            }

            return defaultValue;
        }

        /// <summary>
        /// Ends each running process with the name given in the call, then loads default values
        /// with an empty path. Process.Kill stops each one at once, without a close request.
        /// </summary>
        public void LaunchDevice()
        {
            Process[] localByName = Process.GetProcessesByName("EXCEL");

            if (localByName != null && localByName.Count() > 0)
            {
                foreach (var inst in localByName)
                {
                    inst.Kill();
                }
            }

            LoadDefaultHexFile(string.Empty);
        }


        /// <summary>
        /// Replaces ItemsList with the JSON in the file. A null path does nothing, and an empty
        /// file leaves ItemsList as it was. An unreadable file or invalid JSON is logged at Info
        /// level and also leaves it unchanged.
        /// </summary>
        public void LoadDynamicDataFromConfig(string strFilePath)
        {
            string strLine = null;

            try
            {
                if (strFilePath != null)
                {
                    using (StreamReader reader = new StreamReader(strFilePath))
                    {
                        // ReadToEnd consumes the whole stream, so the loop body runs at most once;
                        // Peek returns -1 on an empty file, which skips it.
                        while (reader.Peek() >= 0)
                        {
                            strLine = reader.ReadToEnd();

                            if (strLine.Length != 0)
                            {
                                ItemsList = JsonConvert.DeserializeObject<DynamicOptions>(strLine);
                            }
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
                log.Info(ex1.Message + "\n" + ex1.InnerException + "\n" + ex1.StackTrace);
            }
        }

        /// <summary>
        /// Has the converter write SelectedList and the menu items to path under a wait cursor,
        /// passing isSrec through. The returned status is not checked, and the last argument is
        /// false where SetupTars passes true.
        /// </summary>
        public void SavetoHexSrecFile(bool isSrec, string path)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // Create a HexSrec
            ExcelToHexSrec excelToHexObj = new ExcelToHexSrec();
            excelToHexObj.vm = this;
            bool status = excelToHexObj.CreateHexSrecFile(isSrec, path, SelectedList, ItemsList.MenuItems, false);

            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Parses decimal text and formats it as upper-case hex with a 0x prefix: "255" gives
        /// "0xFF" and "-1" gives "0xFFFFFFFF". Text that is not an integer throws FormatException.
        /// </summary>
        private string ConvertIntToHex(string value)
        {
            return String.Format("0x{0:X}", Convert.ToInt32(value));
        }

        /// <summary>
        /// Pulls the token that follows an identifier in a bootloader output line. It finds the
        /// identifier preceded by a space, skips one separator character, and returns everything up
        /// to the next space or the end of the line. Example: in "Found address:0x80 ok", "
        /// address" starts at 5, index becomes 13 at the colon, the next space is at 18, and
        /// Substring(14, 4) gives "0x80". Returns null when the identifier is absent. The separator
        /// must not be a space: the space search would stop on it, and Substring would get a
        /// negative length and throw.
        /// </summary>
        public string GetValueFromMessage(string identifier, string value)
        {
            identifier = " " + identifier ?? "";
            int index = value.IndexOf(identifier);
            if (index != -1)
            {
                index += identifier.Length;
                int index1 = value.IndexOf(" ", index);
                if (index1 == -1)
                {
                    index1 = value.Length;
                }
                return value.Substring(index + 1, (index1 - (index + 1)));
            }

            return null;
        }

        /// <summary>
        /// Runs one read from or one download to the device. After the user confirms, a download
        /// first writes the configuration to a temporary hex file. Both paths then probe the device
        /// for address and baud rate, wait, and run the selected bootloader with read or write
        /// arguments, judging the outcome from its output lines. A successful read also asks for
        /// version lines, shows them in a popup and reloads the window from the file read back.
        /// IsReadOrWriteCancelled ends true when the user cancels or the probe finds nothing.
        /// </summary>
        public void SetupTars(bool read)
        {
            Mouse.SetCursor(Cursors.Arrow);
            // Reset on every call so that a cancel from an earlier attempt does not carry over.
            this.IsReadOrWriteCancelled = false;

            if (read)
            {
                // Read from Tars
                if (MessageBox.Show("This launches a J1939 Bootloader program that reads the Personality file from TARS IMU. This requires power supply of 5V or 12V, TARS IMU and suitable wiring harness to interface between the P-CAN/Vector CAN interface connected to computer. CAN interface can be selected at Options-> CAN Settings.", "Read from TARS", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.Cancel)
                {
                    this.IsReadOrWriteCancelled = true;
                    Mouse.SetCursor(Cursors.Arrow);
                    return;
                }
            }
            else
            {
                // Download to Tars
                if (MessageBox.Show("This launches a J1939 Bootloader program that downloads the Personality file onto a TARS IMU. Before proceeding make sure to save the summary file. Once the Download option is picked, it will be necessary to re-start the TARS Configurator for additional configuration changes. This requires power supply of 5V or 12V, TARS IMU and suitable wiring harness to interface between the P-CAN/Vector CAN interface connected to computer. CAN Interface can be changed at Options-> CAN Settings.", "Download to TARS", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.Cancel)
                {
                    this.IsReadOrWriteCancelled = true;
                    Mouse.SetCursor(Cursors.Arrow);
                    return;
                }
            }

            Mouse.SetCursor(Cursors.Wait);

            ExcelToHexSrec excelToHexObj = new ExcelToHexSrec();
            bool Status = false;

            excelToHexObj.vm = this;

            // Directories where the bootloader and dll xli files are placed.
            string AssetPath = Constants.DefaultAssestFilePath + "\\Assets\\Files\\";
            // Temporary file for the download path. It is deleted at the end of any run that gets
            // past the probe, reads included.
            string strFilePath = Constants.AppProgramDataFolder + "defaultonload.hex";
            // Create hex file and write to tars
            if (!read)
            {
                // isSrec false makes this a hex file. If creation fails, Status stays false and
                // nothing below runs, with no message from this method.
                Status = excelToHexObj.CreateHexSrecFile(false, strFilePath, SelectedList, ItemsList.MenuItems, true);
            }

            if (read || (!read && Status))
            {
                this.IsReadFromTARS = true;
                Tuple<string, string> getparameters = RunProcessGetAddress(AssetPath);

                // Only when both values are empty does this count as a failed connection; a probe
                // that found just one of them goes on with the other empty.
                if (getparameters != null && string.IsNullOrEmpty(getparameters.Item1) && string.IsNullOrEmpty(getparameters.Item2))
                {
                    this.IsReadOrWriteCancelled = true;
                    MessageBox.Show(Messages.DeviceConFailedMsg, Messages.ErrorCaption, MessageBoxButton.OK);
                    return;
                }

                //After Sucessful Detection, Connection needs to be Established.
                //For establishing the connection the arguments should be passed in the same process.And the module will wait until the connection gets established.
                Thread.Sleep(5000);


                // The read writes into a fixed file name in the program-data folder, which is
                // first overwritten with the default hex file, so the file is reset to the
                // defaults before each read.
                if (read)
                {
                    // Copy the default files to program data location.
                    CopyTheDefaultHexFileToDocsFolder();

                    bool successMsg = false;
                    Process procRead = CreateAndRunProcess(AssetPath, string.Format("{0} {1}", "\"" + SelectedCANExe + "\"", ("-b" + getparameters.Item2 + " -r " + Constants.AppProgramDataFolder + "32332721.hex -A" + getparameters.Item1 ?? "")));
                    // The first line containing "Reading" counts as success, and the first
                    // containing "Failed:" as a failure with a message. If the output ends with
                    // neither, successMsg stays false and no message is shown.
                    while (!procRead.StandardOutput.EndOfStream)
                    {
                        var line = procRead.StandardOutput.ReadLine();

                        if (line.Contains("Reading"))
                        {
                            successMsg = true;
                            break;
                        }
                        else if (line.Contains("Failed:"))
                        {
                            successMsg = false;
                            MessageBox.Show(Messages.ReadTARS_Error_Msg, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            break;
                        }
                    }
                    // Close connection
                    KillProcess(procRead, AssetPath + SelectedCANExe);

                    // A second fixed five-second pause before the info session opens.
                    Thread.Sleep(5000);
                    if (successMsg)
                    {
                        /*Read the sofware version of the Personality*/
                        this.IsOldFirmware = false;
                        // This session passes -I, asking for the device's info lines instead of
                        // reading memory.
                        Process versionProc = CreateAndRunProcess(AssetPath, string.Format("{0} {1}", "\"" + SelectedCANExe + "\"", ("-b" + getparameters.Item2 + " -I -A" + getparameters.Item1 ?? "")));
                        var versionParam = new[] { "AppRev", "Barcode", "BootRev" };
                        versionValues = new ObservableCollection<ReadInfoValues>(); //Clear the version values.

                        while (!versionProc.StandardOutput.EndOfStream)
                        {
                            var line = versionProc.StandardOutput.ReadLine();
                            log.Info(line);
                            // Only lines containing AppRev, Barcode or BootRev are kept.
                            if (versionParam.Any(line.Contains))
                            {
                                // Splits on every colon but keeps only the first two parts:
                                // "AppRev: A:B" gives option "AppRev" and value " A", dropping
                                // ":B".
                                var versionArray = line.Split(new Char[] { ':' });
                                ReadInfoValues readInfoVal = new ReadInfoValues();

                                if (versionArray.Length > 1)
                                {
                                    readInfoVal.Option = versionArray[0];
                                    readInfoVal.Value = versionArray[1];

                                    // Applies only when the text before the colon is exactly
                                    // AppRev. That value must mention Personality File, or the
                                    // read is reported as failed and the loop stops.
                                    if (readInfoVal.Option == "AppRev" && !readInfoVal.Value.Contains("Personality File"))
                                    {
                                        MessageBox.Show(Messages.ReadTARS_Error_Msg, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                                        successMsg = false;
                                        break;
                                    }

                                    // Takes the value up to its first semicolon, splits it on
                                    // spaces and parses the sixth token, counting the empty token
                                    // left by a leading space. A version below 2.1.0 marks old
                                    // firmware. "2.1" also counts as older, because a version with
                                    // no build part compares below one whose build is 0. This runs
                                    // for every matched line with a colon; a missing or
                                    // non-version token throws, is only logged, and leaves the
                                    // flag as it was.
                                    try
                                    {
                                        /*Identify and check for Old Firmware version.*/
                                        if (versionArray.Length > 1 && Version.Parse(versionArray[1].Split(new Char[] { ';' })[0].Split(new char[] { ' ' })[5]).CompareTo(Version.Parse("2.1.0")) < 0)
                                        {
                                            this.IsOldFirmware = true;
                                        }
                                    }
                                    catch (Exception exx)
                                    {
                                        log.Error(exx);
                                    }
                                }
                                // Lines without a colon are still added, with empty option and
                                // value.
                                versionValues.Add(readInfoVal);

                                // Three entries end the scan as a success. If the output ends
                                // first, successMsg keeps the true it had from the read, so fewer
                                // than three entries still reach the popup.
                                if (versionValues.Count == 3)
                                {
                                    successMsg = true;
                                    break;
                                }
                            }
                        }
                        // Close connection
                        KillProcess(versionProc, AssetPath + SelectedCANExe);
                    }

                    Mouse.SetCursor(Cursors.Arrow);
                    Mouse.OverrideCursor = Cursors.Arrow;
                    // On success this shows a modal popup of the version lines and a confirmation.
                    // The window then reloads its defaults from the file just read and rebuilds
                    // its dynamic data. The wait cursor set here stays until ReadFromTars restores
                    // the arrow.
                    if (successMsg)
                    {
                        ReadInfoPopup popup = new ReadInfoPopup();
                        popup.Height = 500;
                        popup.Width = 500;
                        popup.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        popup.Topmost = true;
                        popup.listView.ItemsSource = versionValues;
                        popup.ShowDialog();
         
                        MessageBox.Show(Messages.ReadTARS_Succ_msg, Messages.Success_Msg, MessageBoxButton.OK, MessageBoxImage.Information);
                        Mouse.OverrideCursor = Cursors.Wait;
                        MainWindow mainInstance = MainWindow.GetInstance();

                        LoadDefaultHexFile(Constants.AppProgramDataFolder + "32332721.hex");
                        mainInstance.filename = Constants.AppProgramDataFolder + "32332721.hex";

                        mainInstance.mainWindowCtrlHelper.CreateNewDynamicData();
                    }
                }
                else
                {
                    if (Status)
                    {
                        // Unlike the read command, the write command wraps the file path in
                        // quotes.
                        string cmd = "\"" + strFilePath  + "\"";
                        // Write Memory Command
                        Process procRead = CreateAndRunProcess(AssetPath, string.Format("{0} {1}", "\"" +SelectedCANExe+ "\"" , ("-b" + getparameters.Item2 + " -w " + cmd + " -A" + getparameters.Item1 ?? "")));
                        string line;
                        // Reads until the shell's output closes. The first line with "Writing" is
                        // success and the first with "Failed" an error; with neither, no message
                        // appears.
                        while ((line = procRead.StandardOutput.ReadLine()) != null)
                        {
                            if (line.Contains("Writing"))
                            {
                                Mouse.SetCursor(Cursors.Arrow);
                                MessageBox.Show(Messages.Download_Succ_msg, Messages.Success_Msg, MessageBoxButton.OK, MessageBoxImage.Information);
                                break;
                            }
                            else if (line.Contains("Failed"))
                            {
                                MessageBox.Show("Could not write values to Tars.", Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                                break;
                            }
                        }

                        // Close connection
                        KillProcess(procRead, AssetPath + SelectedCANExe);
                    }
                    else
                    {
                        MessageBox.Show("Cannot Download.", Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }


                Mouse.SetCursor(Cursors.Arrow);
                // Kill the read/Write Exeutable in Task manager if present
                var inst = Process.GetProcessesByName("J1939 Bootloader.exe");
                if (inst != null && inst.Count() > 0)
                {
                    foreach (var bootloader in inst)
                    {
                        bootloader.Kill();
                        bootloader.Kill();
                    }
                }

                // Delete temp file
                if (File.Exists(strFilePath))
                {
                    // Removes the temporary download file. After a read it is absent unless an
                    // earlier download stopped before this point.
                    File.Delete(strFilePath);
                }
            }
        }

        private void ProcRead_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {

        }

        /// <summary>
        /// Overwrites any existing copy, so each read starts from the file at
        /// Constants.DefaultHexFilePath.
        /// </summary>
        private void CopyTheDefaultHexFileToDocsFolder()
        {
            File.Copy(Constants.DefaultHexFilePath, Constants.AppProgramDataFolder + "32332721.hex", true);
        }

        /// <summary>
        /// Starts a hidden cmd.exe in the given folder, runs "&lt;exe&gt;" -ab, and scans the
        /// output for the device address and baud rate. Returns ("", "") when neither is seen,
        /// which SetupTars treats as a failed connection. The shell is awaited before returning.
        /// </summary>
        public Tuple<string, string> RunProcessGetAddress(string fileName)
        {
            Process proc = CreateAndRunProcess(fileName, string.Format("{0} {1}", "\"" + SelectedCANExe + "\"", "-ab"));

            string address = "";
            string baudrate = "";

            while (!proc.StandardOutput.EndOfStream)
            {
                var line = proc.StandardOutput.ReadLine();
                // Several address lines may appear, and the last one before BaudRate wins. A line
                // containing "address" without a preceding space makes GetValueFromMessage return
                // null, which SetupTars treats like empty.
                if (line.Contains("address"))
                {
                    address = GetValueFromMessage("address", line);
                }
                // BaudRate ends the scan, so an address printed after it is never seen.
                if (line.Contains("BaudRate"))
                {
                    baudrate = GetValueFromMessage("BaudRate", line);
                    break;
                }
                // Stops early with whatever was found so far; both values may still be empty.
                if (line.Contains("Failed"))
                {
                    break;
                }
            }

            Tuple<string, string> getparameters = new Tuple<string, string>(address, baudrate);
            KillProcess(proc, fileName);
            return getparameters;
        }

        /// <summary>
        /// Returns the running shell with the command and exit already sent. The caller owns it:
        /// it must read StandardOutput and then pass the process to KillProcess.
        /// </summary>
        public Process CreateAndRunProcess(string fileName, string command)
        {
            // cmd.exe is located through %SystemRoot%. Standard input and output are redirected so
            // commands can be written in and results read back, and no console window appears.
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = Environment.ExpandEnvironmentVariables("%SystemRoot%") + "\\System32\\cmd.exe",
                UseShellExecute = false,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardInput = true,
                Arguments = "–s –v –qn",
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                Verb = "runas"
            };

            Process proc = Process.Start(startInfo);
            // Changing into the folder lets the bare executable name in the command resolve there,
            // since cmd looks in the current directory first.
            proc.StandardInput.WriteLine("cd " + fileName ?? "");
            proc.StandardInput.WriteLine(command);
            // The shell exits after the command, so its output ends whatever the tool prints.
            proc.StandardInput.WriteLine("exit");
            return proc;
        }

        /// <summary>
        /// Ends the session by blocking until the shell, already told to exit by
        /// CreateAndRunProcess, quits; nothing is terminated by force.
        /// </summary>
        public void KillProcess(Process proc, string filePath)
        {
            // Kill connection
            proc.WaitForExit();
            // Input is closed and the Process handle released only after the shell has exited.
            proc.StandardInput.Close();
            proc.Close();
        }

        /// <summary>
        /// Inserts or updates the entry keyed by SectionName. An existing entry gets new Data and
        /// DisplayValue but keeps its SummarySectionName, and a new key is appended. A null list is
        /// replaced by a one-item collection, which raises the SelectedList notification. If
        /// duplicates exist, only the first entry with a matching name is updated.
        /// </summary>
        public void AddDatatoList(string Label, string Value, string DisplayString, string SummaryLabel)
        {
            if (SelectedList != null)
            {
                var existingName = SelectedList.Where(v => v.SectionName == Label).FirstOrDefault();

                    if (existingName != null)
                    {
                        existingName.Data = Value;
                        existingName.DisplayValue = DisplayString;
                        return;
                    }

                    if (SelectedList == null || existingName == null)
                        SelectedList.Add(new DataList()
                        {
                            SectionName = Label,
                            Data = Value,
                            DisplayValue = DisplayString,
                            SummarySectionName = SummaryLabel
                        });
                    
            }
            else
            {
                SelectedList = new ObservableCollection<DataList>
                {
                    new DataList()
                    {
                        SectionName = Label,
                        Data = Value,
                        DisplayValue = DisplayString,
                        SummarySectionName = SummaryLabel
                    }
                };
            }
        }

        /// <summary>
        /// Converts the Sentence from xls to proper format to be used for Text and Label field.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="preserveAcronyms"></param>
        /// <returns></returns>
        public string AddSpacesToSentence(string text, bool preserveAcronyms)
        {
            // Blank or null text gives an empty string. A space goes before each upper-case letter
            // whose predecessor is neither a space nor upper case. "PreferredAddress" becomes
            // "Preferred Address", and "CANBaudRate" becomes "CANBaud Rate" because the B follows
            // an upper-case N. Digits count as not upper case, so "Axis2Filter" becomes "Axis2
            // Filter".
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;
            StringBuilder newText = new StringBuilder(text.Length * 2);
            newText.Append(text[0]);
            for (int i = 1; i < text.Length; i++)
            {
                if (char.IsUpper(text[i]))
                    if ((text[i - 1] != ' ' && !char.IsUpper(text[i - 1])) ||
                        (preserveAcronyms && char.IsUpper(text[i - 1]) &&
                         i < text.Length - 1 && !char.IsUpper(text[i + 1])
                         && text[i + 1].ToString() == "CAN"))
                        newText.Append(' ');
                newText.Append(text[i]);
            }
            return newText.ToString();
        }

        public bool IsTextAllowed(string text)
        {
            Regex regex = new Regex(@"\-{0\,1}\d*");
            return regex.IsMatch(text);
        }

        /// <summary>
        /// Returns the first option whose description equals value exactly, or a new empty
        /// SelectedSubOptions when none does, so callers never get null. A null options list
        /// throws.
        /// </summary>
        public SelectedSubOptions GetValue(string value, List<SelectedSubOptions> options)
        {
            SelectedSubOptions sSubOption = new SelectedSubOptions();
            var matches = options.Where(v => v.SubOptionDescription == value).FirstOrDefault();
            if (matches != null)
            {
                sSubOption = matches;
            }
            return sSubOption;
        }

        /// <summary>
        /// Same lookup as GetValue, but matched on SubOptionValue instead of the description.
        /// </summary>
        public SelectedSubOptions GetValueForGyroAndAcc(string value, List<SelectedSubOptions> options)
        {
            SelectedSubOptions sSubOption = new SelectedSubOptions();
            var matches = options.Where(v => v.SubOptionValue == value).FirstOrDefault();
            if (matches != null)
            {
                sSubOption = matches;
            }
            return sSubOption;
        }


        #region Command Methods

        /// <summary>
        /// Hides the tab control, sub-grid, settings grid and bottom panel and shows the main
        /// content area; MainGridIsVisible and ListboxIsVisible keep their current values.
        /// </summary>
        public void ShowHelpPage(object obj)
        {
            try
            {
                TabControlIsVisible = Visibility.Collapsed;
                SubgridIsVisible = Visibility.Collapsed;
                SettingsGridIsVisible = Visibility.Collapsed;
                MainContentIsVisible = Visibility.Visible;
                BottomPanelIsVisible = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                log.Info(ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets the same panel flags as ShowHelpPage.
        /// </summary>
        public void ShowCANSettingsPage(object obj)
        {
            try
            {
                TabControlIsVisible = Visibility.Collapsed;
                SubgridIsVisible = Visibility.Collapsed;
                SettingsGridIsVisible = Visibility.Collapsed;
                MainContentIsVisible = Visibility.Visible;
                BottomPanelIsVisible = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                log.Info(ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Wraps a read in a wait cursor. Any exception from SetupTars is logged at Info level and
        /// the arrow cursor restored, with no error dialog.
        /// </summary>
        public void ReadFromTars()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                SetupTars(true);
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                log.Info(ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Downloads only when validation returns a non-empty listing. An empty SelectedList, or
        /// one without a user-listing entry, also yields empty text and blocks the download, in the
        /// first case without any message.
        /// </summary>
        public void DownloadToTars(object obj)
        {
            try
            {
                if (!String.IsNullOrEmpty(validateUserListingandGetFullListing()))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    SetupTars(false);
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                log.Info(ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows only the tab control; ListboxIsVisible is left as it was.
        /// </summary>
        public void ShowMainGrid(object obj)
        {
            TabControlIsVisible = Visibility.Visible;
            SubgridIsVisible = Visibility.Collapsed;
            SettingsGridIsVisible = Visibility.Collapsed;
            MainContentIsVisible = Visibility.Collapsed;
            MainGridIsVisible = Visibility.Collapsed;
            BottomPanelIsVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Proposes the validated listing text as the file name and refuses any other name. The
        /// part before the first dot must equal it, case included, so "ABC.v2.hex" passes for
        /// listing "ABC" and "abc.hex" does not. Filter index 1 passes isSrec false, and every
        /// other index passes true.
        /// </summary>
        public void SaveToHexSrec(object obj)
        {
            // Set filter options and filter index.
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveFileDialog.Filter = Messages.AcceptedFiltersList;

            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Title = Messages.SaveDialogTitle;
            saveFileDialog.OverwritePrompt = true;

            // An empty result means validation failed or found no listing, so no dialog opens.
            string satRef = validateUserListingandGetFullListing();
            if (!String.IsNullOrEmpty(satRef))
            {
                saveFileDialog.FileName = satRef;
            }
            else
            {
                return;
            }  

            if (saveFileDialog.ShowDialog() == true)
            {
                if (saveFileDialog.SafeFileName.Split('.')[0] != satRef)
                {
                    MessageBox.Show(Messages.SaveFileNameValidation, Messages.ErrorCaption, MessageBoxButton.OK);
                    return;
                }
               
  
                if (saveFileDialog.FilterIndex != 1)
                {
                    SavetoHexSrecFile(true, saveFileDialog.FileName);
                }
                else
                {
                    SavetoHexSrecFile(false, saveFileDialog.FileName);
                }
            }
        }


        /// <summary>
        /// Returns the trimmed Data of the user-listing entry once every check passes, or an empty
        /// string after showing the message of the first failing check. With a null or empty
        /// SelectedList no checks run and the result is empty.
        /// </summary>
        private string validateUserListingandGetFullListing()
        {
            // Get the full ucl string.
            StringBuilder sb = new StringBuilder();

            if (SelectedList != null && SelectedList.Count > 0)
            {
                #region User listing
                //All fields cannot be null or empty.
                var satref = SelectedList.FirstOrDefault(item => item.SectionName == Constants.UserListing);
                if (satref != null)
                {
                    // Data that is blank after trimming is rejected.
                    if (string.IsNullOrEmpty(satref.Data.Trim()))
                    {
                        MessageBox.Show(Messages.UserListingValidation, Messages.ErrorCaption, MessageBoxButton.OK);
                        return string.Empty;
                    }
                    sb.Append(satref.Data.Trim());
                }
                #endregion

                #region Preferred Address
                int addressVal = 0;


                if (PreferredAddTextVal != null)
                {
                    // NumberStyles.HexNumber accepts no 0x prefix, so "0x80" fails to parse and is
                    // rejected like an out-of-range value.
                    if (!int.TryParse(PreferredAddTextVal, System.Globalization.NumberStyles.HexNumber, null, out addressVal)
                        || addressVal < 128
                        || addressVal > 247)
                    {
                        MessageBox.Show(Constants.PreferredAddressToolTip, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                        return string.Empty;
                    }
                }
                #endregion
                /* Validate Bessel Model Weight
                     * Control Value Should not be Empty
                     *   Format should parse as decimal
                     *  Should not be 0
                     *  Should not be exceeds 100
                     */

                if (String.IsNullOrEmpty(BesselFilterInst.SelKalmanWeightText) || !double.TryParse(BesselFilterInst.SelKalmanWeightText, out double weight))
                {
                    // Both texts are tested for emptiness and parsed before either range is
                    // checked.
                    MessageBox.Show(Messages.AccelWeightValidation, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return string.Empty;
                }

                else if (String.IsNullOrEmpty(BesselFilterInst.SelWindowSizeText) || !double.TryParse(BesselFilterInst.SelWindowSizeText, out double windowSize))
                {
                    MessageBox.Show(Messages.WindowSizeValidation, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return string.Empty;
                }
                else if (weight == 0
                    || weight > 100
                    || (BesselFilterInst.SelKalmanWeightText.Length - (BesselFilterInst.SelKalmanWeightText.IndexOf(".") == -1 ? 0 : BesselFilterInst.SelKalmanWeightText.IndexOf("."))) - 1 > 2 )
                {
                    // Reached when the weight is 0, above 100 or has more than two characters
                    // after the dot. Without a dot the count is the length minus one, so "100"
                    // passes while "0100" fails; "50.25" passes and "50.125" fails.
                    MessageBox.Show(Messages.AccelWeightZeroValidation, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return string.Empty;
                }
                else if (windowSize == 0
                    || windowSize > 5
                    || (BesselFilterInst.SelWindowSizeText.Length - (BesselFilterInst.SelWindowSizeText.IndexOf(".") == -1 ? 0 : BesselFilterInst.SelWindowSizeText.IndexOf("."))) - 1 > 2 
                    || !Regex.IsMatch(BesselFilterInst.SelWindowSizeText, @"^\d+(?:\.\d)?[05]?$")
                    )
                {
                    // Window size must be above 0 and at most 5, with at most two decimals. The
                    // pattern also allows only one decimal digit plus an optional trailing 0 or 5.
                    // "2.25", "2.5" and "1.05" pass, "2.37" fails the pattern, and "5.5" fails the
                    // range.
                    MessageBox.Show(Messages.WindowSizeZeroValidation, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return string.Empty;
                }
            }
        
            return sb.ToString();
        }

        /// <summary>
        /// Same layout as ShowHelpPage, except that MainGridIsVisible is also collapsed.
        /// </summary>
        public void ShowAboutPage(object obj)
        {
            TabControlIsVisible = Visibility.Collapsed;
            SubgridIsVisible = Visibility.Collapsed;
            SettingsGridIsVisible = Visibility.Collapsed;
            MainContentIsVisible = Visibility.Visible;
            MainGridIsVisible = Visibility.Collapsed;
            BottomPanelIsVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the settings grid, main grid and list box, and hides the tab control, sub-grid,
        /// main content and bottom panel.
        /// </summary>
        public void ShowSummaryPage(object obj)
        {
            BottomPanelIsVisible = Visibility.Collapsed;
            TabControlIsVisible = Visibility.Collapsed;
            SubgridIsVisible = Visibility.Collapsed;
            SettingsGridIsVisible = Visibility.Visible;
            MainContentIsVisible = Visibility.Collapsed;
            MainGridIsVisible = Visibility.Visible;
            ListboxIsVisible = Visibility.Visible;
        }
        #endregion
        #region Bessel Fiter Helper Methods

        /// <summary>
        /// Copies each configured weight option into a TARSDataItem, with Key as Id and Value as
        /// Text. With no model-filter config or no weight list the result is empty rather than
        /// null.
        /// </summary>
        private ObservableCollection<TARSDataItem> GetkalmanWeightData()
        {
            ObservableCollection<TARSDataItem> itemList = new ObservableCollection<TARSDataItem>();
            if (this.ItemsList != null && this.ItemsList.Modelfilter != null && this.ItemsList.Modelfilter.FusionFilter.KalmanWeight != null)
            {
                foreach (var item in this.ItemsList.Modelfilter.FusionFilter.KalmanWeight)
                {
                    itemList.Add(new TARSDataItem() { Id = item.Key, Text = item.Value, ToolTip = item.ToolTip });
                }
            }
            return itemList;
        }

        /// <summary>
        /// Same mapping, for the window-size options.
        /// </summary>
        private ObservableCollection<TARSDataItem> GetkalmanSizeData()
        {
            ObservableCollection<TARSDataItem> itemList = new ObservableCollection<TARSDataItem>();
            if (this.ItemsList != null && this.ItemsList.Modelfilter != null && this.ItemsList.Modelfilter.FusionFilter.KalmanWindowsize != null)
            {
                foreach (var item in this.ItemsList.Modelfilter.FusionFilter.KalmanWindowsize)
                {
                    itemList.Add(new TARSDataItem() { Id = item.Key, Text = item.Value, ToolTip = item.ToolTip });
                }
            }

            return itemList;
        }
        #endregion

        #region Bessel Filter and Model Filter Common Methods
        /// <summary>
        /// Order 1 matches the first config entry of order 1 whatever its cut-off; higher orders
        /// need both order and cut-off to match. Returns null when the config has no coefficient
        /// list. When no entry matches, reading its values throws, and FrameCoefficientsString
        /// catches that and shows empty text.
        /// </summary>
        public Tuple<List<double>, List<double>> GetCoefficients(int Order, int CutOffFreq)
        {
            Tuple<List<double>, List<double>> coeffiecientsInst = null;
            if (this.ItemsList != null && this.ItemsList.Modelfilter != null && this.ItemsList.Modelfilter.Coefficients != null)
            {
                // Example: Order 1 with CutOffFreq -1 takes the first order-1 entry, while Order 2
                // with CutOffFreq 20 matches only an entry whose order is 2 and cut-off is 20.
                Coefficient filter = this.ItemsList.Modelfilter.Coefficients.FirstOrDefault(i => (i.Order == Order && Order == 1) || (i.Order == Order && i.CutOffFreq == CutOffFreq));
                coeffiecientsInst = new Tuple<List<double>, List<double>>(filter.NValues, filter.DValues);
            }

            return coeffiecientsInst;
        }
        #endregion

        /// <summary>
        /// Builds the two display lines for the chosen order and cut-off, such as "N Values: 0.5,
        /// 0.5" and "D Values: 1, 0". Any failure returns two empty strings, including an Id that
        /// is not a number or a combination with no config entry.
        /// </summary>
        public Tuple<string, string> FrameCoefficientsString(TARSDataItem orderDataItem, TARSDataItem cutOffFreqDataItem)
        {
            Tuple<string, string> CoifficientStrings = new Tuple<string, string>(string.Empty, string.Empty);
            try
            {
                string Nstr = string.Empty;
                string Dstr = string.Empty;

                Tuple<List<double>, List<double>> coefficients = null;

                // Gets the coeffiecients based on order selection.
                if (orderDataItem != null)
                {
                    // With no cut-off chosen, -1 is passed. First-order lookups ignore it, and
                    // higher orders then find no entry unless one has cut-off -1.
                    int cutOffFreqid = cutOffFreqDataItem != null ? Convert.ToInt16(cutOffFreqDataItem.Id) : -1;
                    coefficients = GetCoefficients(Convert.ToInt16(orderDataItem.Id), cutOffFreqid);
                }

                // Formates the coefiecients values to display on UI.
                if (coefficients != null && coefficients.Item1 != null && coefficients.Item2 != null)
                {
                    Nstr = "N Values: " + string.Join(", ", coefficients.Item1.ToArray());
                
                    Dstr = "D Values: " + string.Join(", ", coefficients.Item2.ToArray());

                    CoifficientStrings = new Tuple<string, string>(Nstr, Dstr);
                }
            }
            catch (Exception)
            {

                // Ignore it.
            }

            return CoifficientStrings;
        }

        #region Bessel Filter and Model Filter Common Methods
        /// <summary>
        /// Fills OrderList, starts with an empty FilterSummary and obtains the IFilterHelper from
        /// the factory; the constructor calls it once.
        /// </summary>
        private void InitializeFiltersummary()
        {
            // Orders are retrieved from Dynamic Options
            GetOrderDataList();

            FilterSummary = new FilterSummaryModel();

            IFilterFactory factory = new FilterConcrete();

            helper = factory.GetFilterHelper();
        }

        /// <summary>
        /// Needs ItemsList loaded with its model-filter section and helper already created. It
        /// loads filter names, selects order 1 and the alphabetically last name, and builds a new
        /// BesselFilterInst. Its format lists copy the formats the Bessel helper derives from the
        /// accel, inclination and gyro filter config. The weight, window-size and sensor-fusion
        /// lists are filled last.
        /// </summary>
        public void InitializeBesselFiltersummary()
        {
            // Filter Names are retrieved from Filter.json file.
            GetFilters();
            SelOrder = OrderList.FirstOrDefault();
            SelFilterName = FilterNames.LastOrDefault();
            
            // Created after GetFilters, so selections that GetFilters restored into a previous
            // instance are not carried into this one.
            BesselFilterInst = new BesselFilterModel();

            IBesselFilterFactory factory = new BesselFilterConcrete();

            IBesselFilterHelper Besselhelper = factory.GetBesselFilterHelper();

            // Following code method gets data for Acceleration filter and Accelertion data's require to add extra values to dynamically.
            var AccelformatList = Besselhelper.GetFormatsForFilter(this.ItemsList.Modelfilter.AccelFilters);

            var InclinationformatList = Besselhelper.GetFormatsForFilter(this.ItemsList.Modelfilter.InclinationFilters);

            var GyroformatList = Besselhelper.GetFormatsForFilter(this.ItemsList.Modelfilter.GyroFilters);

            BesselFilterInst.AccelFormatList = new ObservableCollection<TARSDataItem>();
            foreach (var item in AccelformatList)
            {
                BesselFilterInst.AccelFormatList.Add(
                    new TARSDataItem()
                    {
                        Id = item.Id,
                        Text = item.Text,
                        ToolTip = item.ToolTip
                    }
                    );
            }

            BesselFilterInst.InclinationFormatList = new ObservableCollection<TARSDataItem>();
            foreach (var item in InclinationformatList)
            {
                BesselFilterInst.InclinationFormatList.Add(
                    new TARSDataItem()
                    {
                        Id = item.Id,
                        Text = item.Text,
                        ToolTip = item.ToolTip
                    }
                    );
            }

            BesselFilterInst.GyroFormatList = new ObservableCollection<TARSDataItem>();
            foreach (var item in GyroformatList)
            {
                BesselFilterInst.GyroFormatList.Add(
                    new TARSDataItem()
                    {
                        Id = item.Id,
                        Text = item.Text,
                        ToolTip = item.ToolTip
                    }
                    );
            }

            BesselFilterInst.KalmanWeightList = GetkalmanWeightData();
            BesselFilterInst.KalmanWindowsizeList = GetkalmanSizeData();
            LoadSensorFusionData();
        }

        /// <summary>
        /// Lists the model-number sub-options of the "Product" menu item, with SubOption as Id and
        /// the description as both text and tooltip. Without that option or its sub-options,
        /// SensorFusionList keeps its previous value. A config with no Product item throws.
        /// </summary>
        private void LoadSensorFusionData()
        {

            var product = this.ItemsList.MenuItems.FirstOrDefault(i => i.Name == "Product");

            var filter = product.SelectedOptions.FirstOrDefault(i => i.LabelName == Constants.ModelNo);

            if (filter != null && filter.SelectedSubOptions != null)
            {
                SensorFusionList = new ObservableCollection<TARSDataItem>();
                foreach (var item in filter.SelectedSubOptions)
                {
                    SensorFusionList.Add(new TARSDataItem() { Id = item.SubOption, Text = item.SubOptionDescription, ToolTip = item.SubOptionDescription });
                }
            }
        }

        /// <summary>
        /// Reloads FilterSummaryRaw from the helper each time it is called.
        /// </summary>
        public void GetFiltersFromRawFile()
        {
            FilterSummaryRaw = this.helper.GetRawFilters();
        }

        /// <summary>
        /// Orders 1 to 5 with Ids "1" to "5". Other code finds entries by comparing Id with
        /// Order.ToString(), so an Order outside this range selects nothing.
        /// </summary>
        private void GetOrderDataList()
        {
            OrderList = new ObservableCollection<TARSDataItem>();
            this.OrderList.Add(new TARSDataItem() {  Id = "1", Text = "1"});
            this.OrderList.Add(new TARSDataItem() { Id = "2", Text = "2" });
            this.OrderList.Add(new TARSDataItem() { Id = "3", Text = "3" });
            this.OrderList.Add(new TARSDataItem() { Id = "4", Text = "4" });
            this.OrderList.Add(new TARSDataItem() { Id = "5", Text = "5" });
        }

        /// <summary>
        /// Validates and stores FilterSummary, as an update when SelFilterName carries an Id and as
        /// a new filter when it does not, as after AddNewFilter. A blank name, a reserved name, a
        /// name held by another filter or a declined overwrite stops the save. Otherwise
        /// helper.AddFilter stores it in both cases, and the list is reloaded with the saved filter
        /// selected.
        /// </summary>
        public void SaveFilter(object obj)
        {
            if (FilterSummary == null || string.IsNullOrEmpty(FilterSummary.Name) || string.IsNullOrEmpty(FilterSummary.Name.Trim()))
            {
                MessageBox.Show("Please enter the name of the filter", "TARS Validation", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (this.SelOrder != null)
            {
                FilterSummary.Order = Convert.ToInt16(this.SelOrder.Id);
            }

            if (this.SelFilterName != null && !string.IsNullOrEmpty(SelFilterName.Id))
            {
                // Can change the name but cannot override the existing name of already exiting other filters.
                if (FilterSummary?.Name != SelFilterName.Text)
                {
                    // This reserved-name check runs only when an existing filter is renamed, so a
                    // filter that already has such a name can still be saved unchanged. The
                    // literal "Auto" test is case-sensitive, so "MyAutoLP" is refused.
                    if (FilterSummary.Name.Contains(Constants.Auto_Filter_Name) || FilterSummary.Name.Contains(Constants.Auto_Filter_Name_For_Comp) || FilterSummary.Name.IndexOf("Auto") != -1)
                    {
                        MessageBox.Show($"Filter name {FilterSummary.Name} is not allowed to create since it is reserved for system use.", "TARS Validation Message", MessageBoxButton.OK);
                        BindSelectedFilter(SelFilterName);
                        return;
                    }
                }

                var duplicateFilter = this.helper.GetFilterDetails(FilterSummary.Name);
                if (duplicateFilter != null && !string.IsNullOrEmpty(duplicateFilter.Id))
                {
                    // Other selecte filter already exists with same name.
                    if (duplicateFilter.Id?.ToLower() != SelFilterName.Id?.ToLower())
                    {                        
                        MessageBox.Show("Filter name already exists.", "TARS Validation Message", MessageBoxButton.OK);
                        return;
                    }
                }

                var res = MessageBox.Show("Do you want to overwrite with new changes?", "TARS Confirmation", MessageBoxButton.YesNo);
                if (res == MessageBoxResult.No)
                {
                    BindSelectedFilter(SelFilterName);
                    return;
                }
            }
            else
            {
                // Cannot use a reserved name or the name of an already existing filter.
                if (FilterSummary.Name.Contains(Constants.Auto_Filter_Name) || FilterSummary.Name.Contains(Constants.Auto_Filter_Name_For_Comp) || FilterSummary.Name.IndexOf("Auto") != -1)
                {
                    MessageBox.Show($"Filter name {FilterSummary.Name} is not allowed to create since it is reserved for system use.", "TARS Validation Message", MessageBoxButton.OK);
                    return;
                }
                // For a new filter, the reserved-name and existing-name checks always run.
                if (this.helper.CheckFilterExists(FilterSummary.Name))
                {
                    MessageBox.Show("Filter name already exists.", "TARS Validation Message", MessageBoxButton.OK);
                    return;
                }
            }


            if (this.helper.AddFilter(this.FilterSummary))
            {
                if (SelFilterName != null && !string.IsNullOrEmpty(SelFilterName.Id))
                {
                    MessageBox.Show("Filter has been updated successfully.", "TARS Success Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Filter has been added successfully.", "TARS Success Message", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                RefreshFilterinformation();
            }
            else
            {
                MessageBox.Show("Failed to add new Filter.", "TARS Error Message", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Reloads the names, shows the list again, and reselects the saved filter by name and its
        /// order by Id text.
        /// </summary>
        private void RefreshFilterinformation()
        {
            GetFilters();
            /*Making Filterlist Visible*/
            FilterListVisibility = Visibility.Visible;

            /*Making Filter Selected */
            SelFilterName = FilterNames?.FirstOrDefault(i => i.Text == FilterSummary.Name);
            SelOrder = new TARSDataItem();
            SelOrder = this.OrderList.FirstOrDefault(item => item.Id == this.FilterSummary.Order.ToString());
        }

        /// <summary>
        /// Selects the alphabetically last name, or null when the list is empty or null.
        /// </summary>
        public void MakeFilterSelected()
        {
            SelFilterName = FilterNames?.LastOrDefault();
        }

        /// <summary>
        /// Selection saved by AddNewFilter so that CancelFilter can restore it.
        /// </summary>
        public string LastSelectedFilterId { get ; set; }

        /// <summary>
        /// Prepares a blank filter with a new Guid Id for entry. Clearing SelFilterName makes
        /// SaveFilter take the new-filter branch, and the previous selection is kept in
        /// LastSelectedFilterId for CancelFilter. Order 1 is selected, and OrderChangedHandler(1)
        /// leaves coefficients 0 and 1 enabled while zeroing and disabling the rest.
        /// </summary>
        public void AddNewFilter(object obj)
        {            
            FilterSummary = new FilterSummaryModel();
            FilterSummary.Id = Guid.NewGuid().ToString();
            FilterListVisibility = Visibility.Hidden;
            FilterNameVisibility = Visibility.Visible;
            this.LastSelectedFilterId = SelFilterName?.Id;
            SelFilterName = null;
            IsDeleteEnabled = false;
            IsSaveEnabled = true;
            IsAddEnabled = false;
            FilterSummary.IsOrderEnabled = true;
            IsCancelEnabled = true;
            MakeReadOnlyCoef(false);
            SelOrder = new TARSDataItem();
            SelOrder = this.OrderList.FirstOrDefault(item => item.Id == "1");

            OrderChangedHandler(1);

        }

        /// <summary>
        /// After an Add, restores the selection remembered in LastSelectedFilterId, which comes
        /// back null if that filter is no longer listed. Otherwise it reselects the current filter
        /// by Id from the current list, passing through null first.
        /// </summary>
        public void CancelFilter()
        {
            IsAddEnabled = true;
            FilterListVisibility = Visibility.Visible;
            // if "Add" button is clicked earlier.
            if (SelFilterName == null || string.IsNullOrEmpty(SelFilterName.Id))
            {
                SelFilterName = new TARSDataItem();
                SelFilterName = FilterNames?.FirstOrDefault(i => i.Id == LastSelectedFilterId);
            }
            else
            {
                string id = SelFilterName.Id;
                SelFilterName = null;

                if (FilterNames != null)
                {
                    SelFilterName = FilterNames.FirstOrDefault(i => i.Id == id);
                }
                else
                    SelFilterName = FilterNames.LastOrDefault();
            }
        }
        /// <summary>
        /// The current Bessel selections are saved before FilterNames is rebuilt and restored by Id
        /// afterwards, because the new list holds new items. A slot whose filter is gone ends up
        /// null. Names are listed alphabetically.
        /// </summary>
        public void GetFilters()
        {
            //Get the existing filters
            AllFiltersSummary = this.helper.GetAllFilters();

            BackupBesselFiltersSelections();

            FilterNames = new ObservableCollection<TARSDataItem>();
            if (this.AllFiltersSummary != null)
            {
                foreach (var item in AllFiltersSummary.OrderBy(i => i.Name))
                {
                    this.FilterNames.Add(
                        new TARSDataItem()
                        {
                            Id = item.Id,
                            Text = item.Name
                        });
                }
            }

            if (this.BesselFilterInst != null)
            {
                // Repopulates the filter names.
                RefreshBesselfilters();
            }


        }

        public string IncOutputFilterID { get; set; }
        public string GyroInputFilterID { get; set; }

        public string GyroOutputFilterID { get; set; }
        public string AccelInputFilterID { get; set; }
        public string AccelOutputFilterID { get; set; }

        /// <summary>
        /// Each saved Id is null when BesselFilterInst or that slot's selection is null.
        /// </summary>
        private void BackupBesselFiltersSelections()
        {
            this.IncOutputFilterID = string.Empty;
            this.GyroInputFilterID = string.Empty;
            this.GyroOutputFilterID = string.Empty;
            this.AccelInputFilterID = string.Empty;
            this.AccelOutputFilterID = string.Empty;
            this.IncOutputFilterID = this.BesselFilterInst?.SelIncOutputFilter?.Id;
            this.GyroInputFilterID = this.BesselFilterInst?.SelGyroInputFilter?.Id;
            this.GyroOutputFilterID = this.BesselFilterInst?.SelGyroOutputFilter?.Id;
            this.AccelInputFilterID = this.BesselFilterInst?.SelAccelInputFilter?.Id;
            this.AccelOutputFilterID = this.BesselFilterInst?.SelAccelOutputFilter?.Id;
        }

        /// <summary>
        /// A null saved Id matches only a list entry with a null Id, so an empty slot normally
        /// stays empty.
        /// </summary>
        private void RefreshBesselfilters()
        {
    
                this.BesselFilterInst.SelIncOutputFilter = this.FilterNames.FirstOrDefault(i => i.Id == this.IncOutputFilterID);
                this.BesselFilterInst.SelGyroInputFilter = this.FilterNames.FirstOrDefault(i => i.Id == this.GyroInputFilterID);
                this.BesselFilterInst.SelGyroOutputFilter = this.FilterNames.FirstOrDefault(i => i.Id == this.GyroOutputFilterID);
                this.BesselFilterInst.SelAccelInputFilter = this.FilterNames.FirstOrDefault(i => i.Id == this.AccelInputFilterID);
                this.BesselFilterInst.SelAccelOutputFilter = this.FilterNames.FirstOrDefault(i => i.Id == this.AccelOutputFilterID);
        }

        /// <summary>
        /// Copies the stored filter with the selected name into a new FilterSummary, keeping the
        /// list item's Id and enabling every coefficient. The name has to exist in
        /// AllFiltersSummary, or reading filterModel throws. Standard filters are shown read-only
        /// with Save, Delete and Cancel disabled, and all others are editable. Add is enabled
        /// either way, and a null list or selection changes nothing else.
        /// </summary>
        public void BindSelectedFilter(TARSDataItem selfilter)
        {
            IsAddEnabled = true;
            if (this.AllFiltersSummary != null && selfilter != null)
            {
                FilterSummaryModel filterModel = this.AllFiltersSummary.FirstOrDefault(item => item.Name == selfilter.Text);
                FilterSummary = new FilterSummaryModel()
                {
                    Id = selfilter.Id,
                    CreatedDate = filterModel.CreatedDate,
                    Description = filterModel.Description,
                    Ik0 = filterModel.Ik0,
                    Ik1 = filterModel.Ik1,
                    Ik2 = filterModel.Ik2,
                    Ik3 = filterModel.Ik3,
                    Ik4 = filterModel.Ik4,
                    Ik5 = filterModel.Ik5,
                    Name = filterModel.Name,
                    Ok1 = filterModel.Ok1,
                    Ok2 = filterModel.Ok2,
                    Ok3 = filterModel.Ok3,
                    Ok4 = filterModel.Ok4,
                    Ok5 = filterModel.Ok5,
                    Order = filterModel.Order,
                    Type = filterModel.Type,
                    IsIK0Enabled = true,
                    IsIK1Enabled = true,
                    IsIK2Enabled = true,
                    IsIK3Enabled = true,
                    IsIK4Enabled = true,
                    IsIK5Enabled = true,
                    IsOK1Enabled = true,
                    IsOK2Enabled = true,
                    IsOK3Enabled = true,
                    IsOK4Enabled = true,
                    IsOK5Enabled = true
                };

                if (this.FilterSummary?.Type == Constants.StandardFilter)
                {
                    IsDeleteEnabled = false;
                    IsSaveEnabled = false;
                    MakeReadOnlyCoef(true);
                    FilterSummary.IsNameReadOnly = true;
                    FilterSummary.IsDescReadOnly = true;
                    FilterSummary.IsOrderEnabled = false;
                    IsCancelEnabled = false; 

                }
                else
                {
                    IsDeleteEnabled = true;
                    IsSaveEnabled = true;                    
                    MakeReadOnlyCoef(false);
                    FilterSummary.IsNameReadOnly = false;
                    FilterSummary.IsDescReadOnly = false;
                    FilterSummary.IsOrderEnabled = true;
                    IsCancelEnabled = true;
                }

                //Selecting Order of the selected Filter
                SelOrder = null;
                // An Order outside 1 to 5 leaves SelOrder null here.
                SelOrder = this.OrderList.FirstOrDefault(item => item.Id == this.FilterSummary?.Order.ToString());
            }
        }

        /// <summary>
        /// Enables the coefficient fields from 0 up to order and zeroes and disables the rest,
        /// using property names built at run time. For order 2, indices 0 to 2 stay enabled and 3
        /// to 5 are zeroed; for order 5 nothing is zeroed. Each zero is written under two names and
        /// types, and only writes that hit an existing property of a compatible type take effect.
        /// </summary>
        public void OrderChangedHandler(int order)
        {
            for (int i = 0; i < 6; i++)
            {
                if(i <= order)
                {
                    FindFilterSumryPropAndSetvalue("IsIK" + i + "Enabled", true);
                    FindFilterSumryPropAndSetvalue("IsOK" + i + "Enabled", true);
                }
                else
                {
                    FindFilterSumryPropAndSetvalue("IK" + i, 0);
                    FindFilterSumryPropAndSetvalue("OK" + i, 0);
                    FindFilterSumryPropAndSetvalue("IsIK" + i + "Enabled", false);
                    FindFilterSumryPropAndSetvalue("IsOK" + i + "Enabled", false);
                    FindFilterSumryPropAndSetvalue("Ik" + i, 0d);
                    FindFilterSumryPropAndSetvalue("Ok" + i, 0d);
                }
            }
        }
        /// <summary>
        /// Sets the read-only flags of indices 0 to 5 for both coefficient rows; names the model
        /// lacks are skipped.
        /// </summary>
        private void MakeReadOnlyCoef(bool IsReadOnly)
        {
            for (int i = 0; i < 6; i++)
            {
                FindFilterSumryPropAndSetvalue("IsIK" + i + "ReadOnly", IsReadOnly);
                FindFilterSumryPropAndSetvalue("IsOK" + i + "ReadOnly", IsReadOnly);
            }
        }

        /// <summary>
        /// Sets a public instance property of FilterSummary by exact, case-sensitive name, and an
        /// unknown name does nothing. A value of an incompatible type, such as int 0 for a double
        /// property, or a null FilterSummary throws inside the try and is only logged at Error
        /// level.
        /// </summary>
        private void FindFilterSumryPropAndSetvalue(string propertyName, object value)
        {
            try
            {
                PropertyInfo propInst = FilterSummary.GetType().GetProperty(propertyName);
                if (propInst != null)
                {
                    propInst.SetValue(FilterSummary, value, null);
                }
            }
            catch (Exception e)
            {
                log.Error(e);
            }
        }

        /// <summary>
        /// Refuses standard filters and any filter whose Id is selected in one of the five Bessel
        /// slots. Otherwise it asks for confirmation, deletes by name, reloads the lists, clears
        /// FilterSummary and selects the alphabetically last remaining name.
        /// </summary>
        public void DeleteFilter(object obj)
        {
            if (this.SelFilterName != null)
            {
                var selectedFilter = this.AllFiltersSummary.FirstOrDefault(i => i.Name == this.SelFilterName?.Text);
                if (selectedFilter != null && selectedFilter.Type == Constants.StandardFilter)
                {
                    MessageBox.Show("Standard filters cannot be deleted.", "Delete Filter", MessageBoxButton.OK);
                    return;
                }
                else if (this.BesselFilterInst?.SelIncOutputFilter?.Id == selectedFilter?.Id
                   || this.BesselFilterInst?.SelAccelInputFilter?.Id == selectedFilter?.Id
                   || this.BesselFilterInst?.SelAccelOutputFilter?.Id == selectedFilter?.Id
                   || this.BesselFilterInst?.SelGyroInputFilter?.Id == selectedFilter?.Id
                   || this.BesselFilterInst?.SelGyroOutputFilter?.Id == selectedFilter?.Id)
                {
                    MessageBox.Show("This filter cannot be deleted as it is currently being used in Model Filters.", "Delete Filter", MessageBoxButton.OK);
                    return;
                }

                var result = MessageBox.Show("Are you sure you want to delete the filter " + this.SelFilterName?.Text + " ?", "Delete Filter", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    helper.DeleteFilter(this.SelFilterName?.Text);
                    GetFilters();
                    SelOrder = new TARSDataItem();
                    this.FilterSummary = new FilterSummaryModel();
                    SelFilterName = FilterNames.LastOrDefault();
                    MessageBox.Show("Filter has been removed successfully.", "TARS Success Message", MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Passes the config's standard filter definitions to the helper when the model-filter
        /// section has them; otherwise does nothing.
        /// </summary>
        public void CreateStandardFilters()
        {
            if (this.ItemsList?.Modelfilter?.StandardFilter != null)
            {
                helper.CreateStandardFilter(this.ItemsList?.Modelfilter?.StandardFilter);
            }
        }
        /// <summary>
        /// true selects the inclination format with Id "0", and false selects the one keyed by
        /// Constants.Filter_Off_Key. Either becomes null if the list has no such entry.
        /// </summary>
        public void EnableDisableIncOutputFilter(bool input)
        {
            if (input)
                BesselFilterInst.SelInclinationFormat = BesselFilterInst.InclinationFormatList.FirstOrDefault(i => i.Id == "0");
            else
                BesselFilterInst.SelInclinationFormat = BesselFilterInst.InclinationFormatList.FirstOrDefault(i => i.Id == Constants.Filter_Off_Key);
        }
        #endregion
    }
}
