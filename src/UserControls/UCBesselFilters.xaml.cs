/*
 * Code-behind that binds to the main window's MainPageViewModel on load and keeps output-filter
 * flags on vm.BesselFilterInst in step with three broadcast combo boxes. It also stops typing in
 * two editable combo boxes when the text would no longer parse as a number. Choosing the entry
 * whose Id is Constants.Filter_Off_Key disables that output filter and resets its selection. The
 * inclination box also sets a checkbox on the main window.
 */
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.UserControls
{
    /// <summary>
    /// Interaction logic for UCBesselFilters.xaml
    /// </summary>
    public partial class UCBesselFilters : UserControl
    {
        /// <summary>
        /// Set only by the Loaded handler; until then it is null, and the selection handlers skip
        /// their view-model updates.
        /// </summary>
        MainPageViewModel vm;
        public UCBesselFilters()
        {
            InitializeComponent();
            this.Loaded += UCBesselFilters_Loaded;
        }

        void UCBesselFilters_Loaded(object sender, RoutedEventArgs e)
        {
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                var window = Application.Current.MainWindow as MainWindow;
                if (window != null)
                {
                    vm = (MainPageViewModel)window.DataContext;
                }
                this.DataContext = vm;
            }
        }

        /// <summary>
        /// If the first newly added item has the off Id, the accel output filter is disabled and
        /// its selection is set to the FilterNames entry whose Id is "3", or null if none matches.
        /// Any other change, including one with no added items, enables it. Added items must be
        /// TARSDataItem for the cast to succeed.
        /// </summary>
        private void cbmAccellBroadCast_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0 && ((TARSDataItem)e.AddedItems[0]).Id == Constants.Filter_Off_Key)
            {
                if (vm != null && vm.BesselFilterInst != null)
                {
                    vm.BesselFilterInst.IsSelAccelOutputFilterEnabled = false;
                    vm.BesselFilterInst.SelAccelOutputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Id == "3");
                }
            }
            else
            {
                if (vm != null && vm.BesselFilterInst != null)
                {
                    vm.BesselFilterInst.IsSelAccelOutputFilterEnabled = true;
                }
            }
        }

        /// <summary>
        /// Same rule as the accel handler, applied to the gyro output filter flag and selection.
        /// </summary>
        private void cmbGyroBroadcast_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0 && ((TARSDataItem)e.AddedItems[0]).Id == Constants.Filter_Off_Key)
            {
                if (vm != null && vm.BesselFilterInst != null)
                {
                    vm.BesselFilterInst.IsSelGyroOutputFilterEnabled = false;
                    vm.BesselFilterInst.SelGyroOutputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Id == "3");
                }
            }
            else
            {
                if (vm != null && vm.BesselFilterInst != null)
                {
                    vm.BesselFilterInst.IsSelGyroOutputFilterEnabled = true;
                }
            }
        }

        /// <summary>
        /// Same filter rule for inclination, but the main-window checkbox update runs whether or
        /// not vm is set, and it needs the main window to be a MainWindow.
        /// </summary>
        private void cbmIncBroadcast_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0 && ((TARSDataItem)e.AddedItems[0]).Id == Constants.Filter_Off_Key)
            {
                if (vm != null && vm.BesselFilterInst != null)
                {
                    vm.BesselFilterInst.IsIncOutputFilterEnabled = false;
                    vm.BesselFilterInst.SelIncOutputFilter = vm?.FilterNames?.FirstOrDefault(i => i.Id == "3");
                }
                //Optimization : Broadcast Inclination should also be disabled when Broadcast Mode is selected as Off
                ((MainWindow)Application.Current.MainWindow).ChbBroadstInlination.IsChecked = false;
            }
            else
            {
                if (vm != null && vm.BesselFilterInst != null)
                {
                    vm.BesselFilterInst.IsIncOutputFilterEnabled = true;
                }
                //Optimization : Broadcast Inclination should also be enabled when Broadcast Mode is selected as On.
                ((MainWindow)Application.Current.MainWindow).ChbBroadstInlination.IsChecked = true;
            }
        }

        /// <summary>
        /// Builds the candidate text by appending the typed text to the current Text, and cancels
        /// the input when the result does not parse as a double in the current culture. For
        /// example, with "." as the decimal separator, "0." plus "5" gives "0.5" and is allowed,
        /// while "0.5" plus "x" is blocked.
        /// </summary>
        private void cmbAccelWeight_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var txtBox = (ComboBox)sender;
            double entryValueAsDouble;
            var newValue = txtBox.Text + e.Text;
            if (!double.TryParse(newValue, out entryValueAsDouble))
                e.Handled = true;
            if (String.IsNullOrEmpty(newValue))
                e.Handled = true;
        }

        /// <summary>
        /// Same number check as cmbAccelWeight_PreviewTextInput, so values with a fractional part,
        /// such as "2.5", also pass here.
        /// </summary>
        private void cbmWindowSize_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var txtBox = (ComboBox)sender;
            double entryValueAsDouble;
            var newValue = txtBox.Text + e.Text;
            if (!double.TryParse(newValue, out entryValueAsDouble))
                e.Handled = true;
            if (String.IsNullOrEmpty(newValue))
                e.Handled = true;
        }
    }
}
