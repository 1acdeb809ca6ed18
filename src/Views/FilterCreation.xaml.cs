/*
 * Code-behind for a filter editing page that passes button clicks and combo box selections to the
 * main window's MainPageViewModel and filters keystrokes in its text boxes. The view model is
 * fetched on Loaded, so every handler depends on Loaded having run first. Numeric boxes keep at
 * most seven integer digits when nothing is selected and seven significant fraction digits. The
 * name box accepts only text that matches a configured pattern.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Views

{
    /// <summary>
    /// Interaction logic for FilterCreation.xaml
    /// </summary>
    public partial class FilterCreation : Page
    {
        /// <summary>
        /// Shared view model, assigned in FilterCreation_Loaded rather than in the constructor.
        /// </summary>
        MainPageViewModel vm;
        public FilterCreation()
        {
            InitializeComponent();
            this.Loaded += FilterCreation_Loaded;
        }
        private void FilterCreation_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            vm = (MainPageViewModel)mainWindow.DataContext;
            this.DataContext = vm;
            vm.FilterListVisibility = Visibility.Visible;
            vm.FilterNameVisibility = Visibility.Collapsed;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            vm.AddNewFilter(null);
        }
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            vm.CancelFilter();
        }
        private void NavigateModelFilters(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            vm.ShowMainGrid(null);
            // Resets the view model's main grid first, then switches the main window's tab control
            // to index 2.
            mainWindow.tabControl.SelectedIndex = 2;
        }
        private void cmbFilterList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                vm.BindSelectedFilter((TARSDataItem)e.AddedItems[0]);
            }
        }

        private void cmbOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // The chosen item's Text must be a 16-bit integer string, or Convert.ToInt16
                // throws.
                vm.OrderChangedHandler(Convert.ToInt16(((TARSDataItem)e.AddedItems[0]).Text));
            }
        }
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var input = sender as TextBox;
            // The typed text replaces the selection. The integer-part check below is skipped while
            // a selection exists.
            var newText = input.Text.Remove(input.SelectionStart, input.SelectionLength).Insert(input.SelectionStart, e.Text);

            double myNumber = 0;
            // A lone "-" or "." is let through as partial input for a number still being typed.
            if (!double.TryParse(newText, out myNumber) && newText != "-" && newText != ".")
            {
                e.Handled = true;
            }
            else if ((!String.IsNullOrEmpty(newText))
                &&
                (newText.Split('.')[0].Count() > 7)
                &&
                input.SelectionLength == 0
                )
            {
                e.Handled = true;

            }

            // These checks only ever set Handled to true, so an earlier rejection is never undone.
            // Text that decimal cannot parse, such as a lone "-", is accepted as it is.
            decimal parsedNumber;
            if (!decimal.TryParse(newText, NumberStyles.Any, CultureInfo.CurrentCulture, out parsedNumber))
            {
                return;
            }

            string[] displayNumSplit = parsedNumber.ToString("G", new CultureInfo("en-US")).Split('.');

            int decimalsTrailedExcel = 0;
            int decimalsLength = 0;
            if (displayNumSplit.Length > 1)
            {                
                // Counts the leading zeros of the fraction: for "0.00123" the fraction "00123"
                // parses to 123, so 5 - 3 = 2, which leaves 3 significant fraction digits.
                decimalsTrailedExcel = displayNumSplit[1].Count() - double.Parse(displayNumSplit[1], CultureInfo.InvariantCulture).ToString().Count();
                decimalsLength = displayNumSplit[1].Count();
            }
            int inputLength = 7;
            // Rejects more than seven fraction digits after the leading zeros; for example,
            // "0.12345678" has eight.
            if (decimalsLength - decimalsTrailedExcel > inputLength)
            {
                e.Handled = true;
            }

        }
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var input = sender as TextBox;
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                // Matches when the key would empty the box, either because all the text is
                // selected or because there is one character with the caret after it for Backspace
                // or before it for Delete. For example, "5" with Backspace becomes "0".
                if (input.Text.Length == input.SelectionLength || (input.Text.Length == 1 && input.SelectionStart == (e.Key == Key.Back ? 1 : 0)))
                {
                    e.Handled = true;
                    input.Text = "0";
                }
            }

        }
        private void txtFilterName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var input = sender as TextBox;
            // Unlike the numeric handler, this one does not remove the selection before testing
            // the pattern.
            var text = input.Text.Insert(input.SelectionStart, e.Text);
            string regexData = Constants.RegEx_Name;
            Regex regex = new Regex(regexData);
            var result = regex.IsMatch(text);
            if (!result)
            {
                e.Handled = true;
            }
        }
    }
}
