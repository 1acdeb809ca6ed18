/*
 * Builds the Model Filters tab of the main window and keeps the summary list in step with it. Both
 * parts branch on the same view-model flags: IsReadFromTARS, IsOldFirmware and EnableFilters.
 * LoadBasselFilterUC picks which user control and message to show. RefreshSensorFusionAndFilters
 * writes the matching sensor-fusion and model-filter entries into vm.SelectedList and rebinds the
 * window's listbox to it. The handlers link the chosen control back to the window: a combo
 * selection is recorded through the window, and the button swaps the tab view for the filter
 * creation page.
 */
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.UserControls;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers
{
    public class MainWindowHelper
    {
        private MainWindow mainWindowObj;
        private MainPageViewModel vm;
        public MainWindowHelper(MainWindow mainWindow, MainPageViewModel inputVM)
        {
            mainWindowObj = mainWindow;
            vm = inputVM;
        }
        public void LoadBasselFilterUC()
        {
            // Each call builds a new grid and adds a new tab, so calling this twice gives two
            // Model Filters tabs.
            Grid innerFilterCntnr = new Grid();
            innerFilterCntnr.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            innerFilterCntnr.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            innerFilterCntnr.Children.Clear();
            innerFilterCntnr.Margin = new Thickness(50, 30, 0, 20);
            innerFilterCntnr.ColumnDefinitions.Clear();
            innerFilterCntnr.RowDefinitions.Clear();

            // SensorFusionModel is the default control, and its combo handler is hooked before the
            // branching. It is replaced by UCBesselFilters only when filters are enabled and,
            // after a TARS read, the firmware is not old.
            UserControl uc = new SensorFusionModel();
            uc.DataContext = vm;
            ((SensorFusionModel)uc).cmbSensorFusionModel.SelectionChanged += CmbSensorFusionModel_SelectionChanged;
            vm.ErrorMsgModelFilter = string.Empty;
            // After a TARS read there are four cases. Old firmware with filters hides the
            // sensor-fusion control and shows OldFirmDetectMsg. Old firmware without filters shows
            // it with OldFirmAndCoeffDetectMsg. New firmware without filters hides it with
            // OldPersonalityDetectedMsg. New firmware with filters shows the Bessel filter
            // control.
            if (vm.IsReadFromTARS)
            {
                if (vm.IsOldFirmware && vm.EnableFilters)
                {
                    vm.ShowSensorFusionModelCtrl = Visibility.Collapsed;
                    vm.ErrorMsgModelFilter = Messages.OldFirmDetectMsg;
                }
                else if (vm.IsOldFirmware && !vm.EnableFilters)
                {
                    vm.ShowSensorFusionModelCtrl = Visibility.Visible;
                    vm.ErrorMsgModelFilter = Messages.OldFirmAndCoeffDetectMsg;
                }
                else if (!vm.IsOldFirmware && !vm.EnableFilters)
                {
                    vm.ShowSensorFusionModelCtrl = Visibility.Collapsed;
                    vm.ErrorMsgModelFilter = Messages.OldPersonalityDetectedMsg;
                }
                else
                {
                    vm.ErrorMsgModelFilter = string.Empty;
                    uc = new UCBesselFilters();
                    ((UCBesselFilters)uc).btnNavigateToFilterCreate.Click += BtnNavigateToFilterCreate_Click;
                }
            }
            else if (!vm.EnableFilters)
            {
                // Without a TARS read only EnableFilters matters: when it is false the
                // sensor-fusion control shows with OldPersonalityDetectedMsg, and when true the
                // Bessel filter control is used.
                vm.ErrorMsgModelFilter = Messages.OldPersonalityDetectedMsg;
                vm.ShowSensorFusionModelCtrl = Visibility.Visible;
            }
            else
            {
                vm.ErrorMsgModelFilter = string.Empty;
                uc = new UCBesselFilters();
                ((UCBesselFilters)uc).btnNavigateToFilterCreate.Click += BtnNavigateToFilterCreate_Click;
            }

            innerFilterCntnr.Children.Add(uc);
            innerFilterCntnr.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // FindResource throws if no style named scrollViewerStyle is reachable from the main
            // window.
            System.Windows.Controls.ScrollViewer scrollViewer = new System.Windows.Controls.ScrollViewer
            {
                Content = innerFilterCntnr,
                Style = (Style)mainWindowObj.FindResource("scrollViewerStyle"),
                HorizontalAlignment = HorizontalAlignment.Left,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            };
            TabItem tbItem = new TabItem
            {
                Header = "Model Filters",
                Content = scrollViewer,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top,
                VerticalContentAlignment = VerticalAlignment.Top
            };
            mainWindowObj.tabControl.Items.Add(tbItem);
        }
        private void CmbSensorFusionModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a non-null newly selected item is recorded, so clearing the selection leaves
            // the summary unchanged; the selected TARSDataItem's Text is passed as both value
            // arguments.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] != null)
            {
                mainWindowObj.AddDatatoList(Constants.Sensor_Fusion_Model_SecName, ((TARSDataItem)e.AddedItems[0]).Text, ((TARSDataItem)e.AddedItems[0]).Text, Constants.Sensor_Fusion_Model_SummarySecName);
                mainWindowObj.listbox.ItemsSource = vm.SelectedList;
            }
        }
        private void BtnNavigateToFilterCreate_Click(object sender, RoutedEventArgs e)
        {
            // The relative URI loads the filter creation page into the frame. The frame is then
            // shown, and the tab control, main grid and settings grid are hidden so only the page
            // is visible.
            mainWindowObj.frmMainContent.Source = new Uri("\\Views\\FilterCreation.xaml", UriKind.Relative);
            mainWindowObj.frmMainContent.Visibility = Visibility.Visible;
            mainWindowObj.tabControl.Visibility = Visibility.Collapsed;
            mainWindowObj.Maingrid.Visibility = Visibility.Collapsed;
            mainWindowObj.settingsGrid.Visibility = Visibility.Collapsed;
        }
        public void RefreshSensorFusionAndFilters()
        {
            // Mirrors the branches of LoadBasselFilterUC so the summary matches the control shown;
            // after a cancelled TARS read or write nothing changes except the final rebind.
            if (vm.IsReadFromTARS)
            {
                if (!vm.IsReadOrWriteCancelled)
                {
                    if (vm.IsOldFirmware && vm.EnableFilters)
                    {
                        // Both entries get a not-applicable message here: the sensor-fusion entry
                        // uses NotAppliForPersonalityFile and the model-filter entry uses
                        // NotAppliForFirmware.
                        AddModelFilteritemToSummary(Constants.Sensor_Fusion_Model_SummarySecName, Constants.Sensor_Fusion_Model_SecName, Messages.NotAppliForPersonalityFile);
                        AddModelFilteritemToSummary(Constants.Model_Filters_SummarySecName, Constants.Model_Filters_SecName, Messages.NotAppliForFirmware);
                    }
                    else if (vm.IsOldFirmware && !vm.EnableFilters)
                    {
                        // The existing sensor-fusion value is read and re-added, which keeps its
                        // text but moves it to the end of the list; if there was none, an entry
                        // with a null display value is added.
                        DataList item = GetSummaryItem(Constants.Sensor_Fusion_Model_SecName);
                        AddModelFilteritemToSummary(Constants.Sensor_Fusion_Model_SummarySecName, Constants.Sensor_Fusion_Model_SecName, item?.DisplayValue);
                        RemoveItemFromSummary(Constants.Model_Filters_SecName);
                    }
                    else if (!vm.IsOldFirmware && !vm.EnableFilters)
                    {
                        AddModelFilteritemToSummary(Constants.Sensor_Fusion_Model_SummarySecName, Constants.Sensor_Fusion_Model_SecName, Messages.NotAppliForFirmware);
                        AddModelFilteritemToSummary(Constants.Model_Filters_SummarySecName, Constants.Model_Filters_SecName, Messages.NotAppliForPersonalityFile);
                    }
                    else
                    {
                        RemoveItemFromSummary(Constants.Sensor_Fusion_Model_SecName);
                        AddModelFilteritemToSummary(Constants.Model_Filters_SummarySecName, Constants.Model_Filters_SecName, "Click to View Model Filters");
                    }
                }
            }
            else if (!vm.EnableFilters)
            {
                RemoveItemFromSummary(Constants.Model_Filters_SecName);
                DataList item = GetSummaryItem(Constants.Sensor_Fusion_Model_SecName);
                AddModelFilteritemToSummary(Constants.Sensor_Fusion_Model_SummarySecName, Constants.Sensor_Fusion_Model_SecName, item?.DisplayValue);
            }
            else
            {
                RemoveItemFromSummary(Constants.Sensor_Fusion_Model_SecName);
                AddModelFilteritemToSummary(Constants.Model_Filters_SummarySecName, Constants.Model_Filters_SecName, "Click to View Model Filters");
            }
            // Rebinding here makes the listbox show the updated list in every branch, including
            // the cancelled one.
            mainWindowObj.listbox.ItemsSource = vm.SelectedList;
        }
        private void RemoveItemFromSummary(string sectionName)
        {
            DataList item = vm.SelectedList.FirstOrDefault(i => i.SectionName == sectionName);
            if (item != null)
            {
                vm.SelectedList.Remove(item);
            }
        }
        private DataList GetSummaryItem(string sectionName)
        {
            return vm.SelectedList.FirstOrDefault(i => i.SectionName == sectionName);
        }
        /// <summary>
        /// Removes the first entry with this section name, then appends a new one, so the entry
        /// always ends up last. For example, with entries A, B, C, calling this for A leaves B, C,
        /// A. A section that had at most one entry never gains a duplicate.
        /// </summary>
        private void AddModelFilteritemToSummary(string summarySectionName, string sectionName, string displayVal)
        {
            DataList item = vm.SelectedList.FirstOrDefault(i => i.SectionName == sectionName);
            if (item != null)
            {
                vm.SelectedList.Remove(item);
            }
            vm.SelectedList.Add(new DataList
            {
                SummarySectionName = summarySectionName,
                DisplayValue = displayVal,
                SectionName = sectionName
            });
        }
    }
}
