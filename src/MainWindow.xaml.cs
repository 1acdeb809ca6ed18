/*
 * Main shell window. The constructor creates the program-data folder and asks the user to confirm
 * before continuing. It then builds the view model and two helpers that share this window and that
 * view model, loads default data and shows the tab control. Once the window has loaded, a modal
 * terms dialog must be accepted or the application shuts down. Navigation handlers toggle
 * visibility among tabControl, Maingrid, settingsGrid and the frmMainContent frame. Open and read
 * handlers set IsReadorOpen, and summary updates rebind listbox to vm.SelectedList.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Properties;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.UserControls;
using System.Windows.Threading;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// View model used as DataContext and passed to both helpers, so all three act on the same
        /// state.
        /// </summary>
        MainPageViewModel vm;
        /// <summary>
        /// Assigned only after the user confirms the startup prompt, so GetInstance returns null
        /// before that point.
        /// </summary>
        static MainWindow _this;
        /// <summary>
        /// Grandparent of the working directory; for a working directory of C:\a\b\c this is C:\a.
        /// </summary>
        private string applicationPath = Directory.GetParent(Directory.GetCurrentDirectory()).Parent.FullName;
        public string filename;
        /// <summary>
        /// Despite its name, this holds the primary screen height, read once when the window is
        /// constructed.
        /// </summary>
        public double horizontalBorderHeight = SystemParameters.PrimaryScreenHeight;
        /// <summary>
        /// Holds the primary screen width; ShowSummaryInfo sizes listbox to 87% of it.
        /// </summary>
        public double verticalBorderWidth = SystemParameters.PrimaryScreenWidth;
        private string debugPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        private readonly log4net.ILog log;

        public static MainWindow GetInstance()
        {
            return _this;
        }

        public string GetfileName()
        {
            return filename;
        }
        /// <summary>
        /// Set to true by Open_Click and readFromTars_Click; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsReadorOpen { get; set; }
        public Helpers.MainWindowHelper mainWindowHelper { get; set; }
        public Helpers.MainWindowCtrlHelper mainWindowCtrlHelper { get; set; }

        public System.Windows.Controls.CheckBox ChbBroadstInlination { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            // The folder is created before the prompt, so it exists even if the user declines;
            // CreateDirectory does nothing if it already exists.
            CreateDirectoryInProgramData();
            if (MessageBox.Show("This application will close all the open Excel files. Please save the files and do not open any Excel files until this application is closed." +
                "\nDo you want to proceed?", "Honeywell TARS Configurator Warning!", MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                // Shutdown does not stop the constructor, so the return is needed to skip the rest
                // of the setup.
                Application.Current.Shutdown();
                return;
            }
            _this = this;
            vm = new MainPageViewModel();
            log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            this.DataContext = vm;

            mainWindowHelper = new Helpers.MainWindowHelper(this, vm);
            mainWindowCtrlHelper = new Helpers.MainWindowCtrlHelper(this, vm);

            // Stays at the default hex path until Open_Click replaces it with the chosen file.
            filename = Constants.DefaultHexFilePath;
            // The view model methods run in this order: default controls from config, standard
            // filters, Bessel filter summary, then device launch.
            vm.LoadDynamicDataFromConfig(Constants.DefaultControlsLoadPath);

            vm.CreateStandardFilters();
            vm.InitializeBesselFiltersummary();
            vm.LaunchDevice();

            mainWindowCtrlHelper.CreateNewDynamicData();

            tabControl.Visibility = Visibility.Visible;
            Maingrid.Visibility = Visibility.Hidden;
            frmMainContent.Visibility = Visibility.Hidden;
            // Index 1 is the same tab that MainPage_Click returns to.
            tabControl.SelectedIndex = 1;
            // Subscribed last, so the terms dialog appears only after the window has loaded.
            this.Loaded += MainWindow_Loaded;
        }
        /// <summary>
        /// Creates the directory handle all the log files
        /// </summary>
        private void CreateDirectoryInProgramData()
        {
            System.IO.Directory.CreateDirectory(Constants.AppProgramDataFolder);
        }

        /// <summary>
        /// Startup terms and consition screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            StartupText startupText = new StartupText();
            startupText.Owner = this;
            startupText.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            startupText.Topmost = true;

            var assembly = Assembly.GetExecutingAssembly();
            // An embedded resource name is the default namespace plus the folder path, so moving
            // or renaming the file changes this string.
            var resourceName = @"SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Assets.Files.TermsInRTF.rtf";

            Stream stream = assembly.GetManifestResourceStream(resourceName);
            // Loads the RTF stream into the rich text box's current selection.
            startupText.tbTermsText.Selection.Load(stream, System.Windows.DataFormats.Rtf);


            // Owner plus ShowDialog makes the dialog modal to this window, and the call blocks
            // until it closes.
            var dialogResult = startupText.ShowDialog();
            //if dailog result is null or false, code will execute shutdown command (which will terminate the app)
            if (!dialogResult.HasValue || !dialogResult.Value)
            {
                Application.Current.Shutdown();
            }
        }

        private void ShowStartupMessage()
        {
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Summary_Click(object sender, RoutedEventArgs e)
        {
            ShowSummaryInfo(true);
        }
        /// <summary>
        /// With the default false, sensor fusion and filters are refreshed before binding; the
        /// menu's Summary click passes true and skips that refresh. On a 1920-pixel-wide screen,
        /// listbox becomes 1670.4 wide.
        /// </summary>
        public void ShowSummaryInfo(bool IsSummaryClick = false)
        {

            tabControl.Visibility = Visibility.Hidden;
            Maingrid.Visibility = Visibility.Visible;
            frmMainContent.Visibility = Visibility.Hidden;
            settingsGrid.Visibility = Visibility.Visible;
            listbox.Width = verticalBorderWidth * 0.87d;
            listbox.Visibility = Visibility.Visible;
            // Clearing the selection lets the same item raise SelectionChanged again when it is
            // next picked.
            listbox.SelectedItem = null;
            // If the list is null or empty, listbox keeps whatever ItemsSource it already had.
            if (vm.SelectedList != null && vm.SelectedList.Count() > 0)
            {
                if (!IsSummaryClick)
                {
                    mainWindowHelper.RefreshSensorFusionAndFilters();
                }
                listbox.ItemsSource = vm.SelectedList;
                var defaultView = CollectionViewSource.GetDefaultView(listbox.ItemsSource);
                // Refreshing the default view makes the listbox re-read the items.
                defaultView?.Refresh();
            }
        }
        #region Navigation Buttons
        private void ViewHelp_Click(object sender, RoutedEventArgs e)
        {
            // Relative URIs are resolved against the application's own pack location.
            frmMainContent.Source = new Uri(@"\Views\Help.xaml", UriKind.Relative);
        }

        private void MainPage_Click(object sender, RoutedEventArgs e)
        {
            tabControl.SelectedIndex = 1;
        }

        private void AboutPage_Click(object sender, RoutedEventArgs e)
        {
            frmMainContent.Source = new Uri(@"\Views\About.xaml", UriKind.Relative);
        }
        private void CANSettingsPage_Click(object sender, RoutedEventArgs e)
        {
            frmMainContent.Source = new Uri(@"\Views\CANSettingsPage.xaml", UriKind.Relative);
            tabControl.Visibility = Visibility.Hidden;
            Maingrid.Visibility = Visibility.Hidden;
            settingsGrid.Visibility = Visibility.Hidden;
        }
        private void FilterCreation_Click(object sender, RoutedEventArgs e)
        {
            frmMainContent.Source = new Uri(@"\Views\FilterCreation.xaml", UriKind.Relative);
            frmMainContent.Visibility = Visibility.Visible;
            tabControl.Visibility = Visibility.Hidden;
            Maingrid.Visibility = Visibility.Hidden;
            settingsGrid.Visibility = Visibility.Hidden;
        }

        #endregion
        private void Open_Click(object sender, RoutedEventArgs e)
        {

            // Marks the data source as a file rather than a device read.
            vm.IsReadFromTARS = false;
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.DefaultExt = ".hex";

            dlg.Filter = Messages.AcceptedFiltersList;

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();
            // Process open file dialog box results 
            if (result == true)
            {
                IsReadorOpen = true;
                // Open document 
                filename = dlg.FileName;
                txtSummaryFileName.Text = "Summary: " + dlg.SafeFileName;

                // The wait cursor covers the synchronous load and rebuild, and is cleared before
                // the success message.
                Mouse.OverrideCursor = Cursors.Wait;

                vm.LoadDefaultHexFile(filename);
                mainWindowCtrlHelper.CreateNewDynamicData();

                Mouse.OverrideCursor = null;

                MessageBox.Show(Messages.Data_Loaded_Success_Msg, Messages.Success_Msg, MessageBoxButton.OK, MessageBoxImage.Information);


                listbox.ItemsSource = vm.SelectedList;
                Mouse.OverrideCursor = null;

            }
        }

        private void readFromTars_Click(object sender, RoutedEventArgs e)
        {

            IsReadorOpen = true;
            // Clears any earlier cancel flag so the new read is not treated as cancelled.
            vm.IsReadOrWriteCancelled = false;
            vm.ReadFromTars();

        }

        private void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes list items are DataList. Picking the filters section runs MainPageCommand
            // and switches to tab 2.
            if (e.AddedItems !=null && e.AddedItems.Count > 0 && ((DataList)e.AddedItems[0]).SectionName == Constants.Model_Filters_SecName)
            {
                vm.MainPageCommand.Execute(null);
                tabControl.SelectedIndex = 2;
            }
        }

        public void AddDatatoList(string Label, string Value, string DisplayString, string SummaryLabel)
        {            
            vm.AddDatatoList(Label, Value, DisplayString, SummaryLabel);
            // Setting the source to null and back forces a rebind, even though vm.SelectedList is
            // the same collection object.
            listbox.ItemsSource = null;
            listbox.ItemsSource = vm.SelectedList;
            var defaultView = CollectionViewSource.GetDefaultView(listbox.ItemsSource);
            defaultView?.Refresh();
        }
    }
}
