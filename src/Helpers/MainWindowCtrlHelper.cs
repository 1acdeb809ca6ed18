/*
 * Builds the tabbed configuration form from the view model's menu items and keeps the main
 * window's summary list in step with what the user picks. CreateNewDynamicData makes one tab per
 * menu item and one grid row per visible option, holding a label and either a combo box, slider,
 * text box, check box or three-column list view with angle boxes, and wires each control to a
 * handler here. Every handler finds its sibling controls by row and column through GetGridElement
 * and reads the option's identity from the label's Tag, so cell positions and the tag format are
 * contracts shared by the builder and the handlers. Orientation rows also turn a Helix 3D model
 * through the shared transform group and the x, y, z fields, while the Reset and Apply Angle
 * buttons walk the user through the angle columns one at a time.
 */
using HelixToolkit.Wpf;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers
{
    /// <summary>
    /// Owns the dynamically built controls of one main window and view model; its fields carry
    /// orientation state from one event to the next, so one instance should serve one window.
    /// </summary>
    public class MainWindowCtrlHelper
    {
        /// <summary>
        /// Window whose tab control, resources, summary list and summary file name the builder and
        /// every handler write to.
        /// </summary>
        private MainWindow mainWindowObj;
        /// <summary>
        /// Holds the most recently built list-view grid; each list-view option built replaces it,
        /// so after a rebuild it refers to the last such row.
        /// </summary>
        public Grid gridOrientation { get; set; }
        /// <summary>
        /// Viewport showing the 3D model; CreateNewDynamicData clears it and an Orientation row
        /// gets a new one from Image3DHelper.ImportImage.
        /// </summary>
        public HelixViewport3D HelixViewport3DObj { get; set; }

        /// <summary>
        /// View model that supplies the menu items and defaults and receives filter and
        /// preferred-address updates.
        /// </summary>
        private MainPageViewModel vm;
        private readonly ILog log;
        /// <summary>
        /// Single group reused for every orientation text change: it is emptied, refilled with
        /// three rotations and passed to Image3DHelper.Rotate3DImageByGroup.
        /// </summary>
        private Transform3DGroup transformGroupObj = new Transform3DGroup();
        /// <summary>
        /// Set on the first yaw text change after a rebuild to the very object held in
        /// transformGroupObj, so it follows later changes to that group instead of keeping a
        /// snapshot.
        /// </summary>
        public Transform3DGroup transform3DGroupReset { get; set; } 
        /// <summary>
        /// Orientation defaults that matched an entry in their list, keyed by the trimmed column
        /// description; CreateNewDynamicData replaces it with an empty dictionary.
        /// </summary>
        public Dictionary<string, SelectedSubOptions> dictOrientationReset { get; set; }// For loading items
        /// <summary>
        /// Last angles entered for roll (x), yaw (y) and pitch (z); each orientation text change
        /// updates one of them and reuses the other two, so all three start at 0 and persist across
        /// rebuilds.
        /// </summary>
        private double x, y, z;

        /// <summary>
        /// Stores the window and view model; the viewport created here is set to null by the first
        /// CreateNewDynamicData call.
        /// </summary>
        public MainWindowCtrlHelper(MainWindow mainWindow, MainPageViewModel inputVM)
        {
            mainWindowObj = mainWindow;
            vm = inputVM;
            HelixViewport3DObj = new HelixViewport3D();
            // Logger for the declaring type; CreateNewDynamicData writes build failures to it.
            log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }
        /// <summary>
        /// Rebuilds every tab from the current menu items, in order: reset state, clear tabs, build
        /// one grid per item, then load the filter control and refresh the summary. Controls are
        /// added to their grid before their first value is set, so the change handlers, which find
        /// neighbours through Parent, record each default into the summary as the form is built.
        /// </summary>
        public void CreateNewDynamicData()
        {
            try
            {
                // Clearing the reset group and viewport makes the next yaw change capture a new
                // reset group and the next Orientation row import a new model.
                transform3DGroupReset = null;
                HelixViewport3DObj = null;
                dictOrientationReset = new Dictionary<string, SelectedSubOptions>();
                Grid grid = new Grid();
                // Old tabs and all their controls are dropped before any new one is added.
                mainWindowObj.tabControl.Items.Clear();
                // With no menu items, no tabs are built and the filter control is not loaded; the
                // summary is still refreshed.
                if (vm.ItemsList.MenuItems != null)
                {
                    foreach (var item in vm.ItemsList.MenuItems)
                    {
                        // Counts only visible options, so it is the grid row of the option being
                        // built; an option with Visible false takes no row and the next visible
                        // one gets the same index.
                        int index = 0;
                        // A fresh grid per menu item; the Clear calls that follow act on this new,
                        // empty grid.
                        grid = new Grid();
                        //When creating the UI full entire space
                        grid.HorizontalAlignment = HorizontalAlignment.Stretch;
                        grid.VerticalAlignment = VerticalAlignment.Top;
                        grid.Children.Clear();
                        // Left and top margin of 50 and 30 pixels around each tab's form.
                        grid.Margin = new Thickness(50, 30, 0, 0);
                        //Clearning Column & row definations
                        grid.ColumnDefinitions.Clear();
                        grid.RowDefinitions.Clear();
                        if (item.SelectedOptions != null)
                        {
                            foreach (var selectedoption in item.SelectedOptions)
                            {
                                if (selectedoption.Visible == true)
                                {
                                    // Three auto-width columns are added for every visible option,
                                    // so the grid's column count grows with the option count while
                                    // the rows only place children in columns 0 to 3.
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); //1st Column for Label
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); //2nd Column for Dropdown 2nd        
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); //3rd Column for Dropdown 2nd
                                    //Add as many rows as items in each collection
                                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                    //create a label control and textblockahead control
                                    Label label = new Label()
                                    {
                                        Content = selectedoption.LabelText.TrimEnd(),
                                        HorizontalAlignment = HorizontalAlignment.Right,
                                        HorizontalContentAlignment = HorizontalAlignment.Right,
                                        Tag = selectedoption.SummaryLabel + Constants.Label_Tag_Delimiter + selectedoption.LabelName
                                    };
                                    // The label Tag built above joins SummaryLabel and LabelName
                                    // with Constants.Label_Tag_Delimiter; every handler splits it
                                    // back with GetSummaryLabelFromTag and GetLabelNameFromTag.
                                    // The default from the view model may be null, and each
                                    // control branch below handles that in its own way.
                                    string defaultValue = vm.GetDefaultValues(selectedoption.LabelName);
                                    label.FontFamily = (FontFamily)mainWindowObj.FindResource("MediumFontFamily");
                                    label.Margin = new Thickness(10, 0, 20, 0);
                                    label.Foreground = Brushes.Black;
                                    label.ToolTip = selectedoption.Description;
                                    // Red hint shown beside each control; each branch below moves
                                    // it to its own cell and margin.
                                    TextBlock DefaultTextLabel = new TextBlock
                                    {
                                        Text = selectedoption.DefaultLabelText,
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                        VerticalAlignment = VerticalAlignment.Center,
                                        Tag = selectedoption.DefaultLabelText,
                                        Foreground = new SolidColorBrush(Colors.Red),
                                        TextWrapping = TextWrapping.Wrap,
                                        Margin = new Thickness(10, 0, 0, 0),
                                        FontSize = 10
                                    };
                                    //If controlname is a Dropdown
                                    if (selectedoption.ControlName == ControlConstants.ComboBox)
                                    {
                                        // Items are the option's sub-options shown by description;
                                        // an option marked Disable starts disabled.
                                        ComboBox comboB = new ComboBox()
                                        {
                                            ItemsSource = selectedoption.SelectedSubOptions,
                                            DisplayMemberPath = "SubOptionDescription",
                                            IsEnabled = !selectedoption.Disable,
                                        };
                                        // With filters on, the ModelNo row is collapsed but still
                                        // created and placed in the grid, so row-based lookups
                                        // against it keep working.
                                        if (vm.EnableFilters && selectedoption.LabelName == Constants.ModelNo)
                                        {
                                            comboB.Visibility = Visibility.Collapsed;
                                            label.Visibility = Visibility.Collapsed;
                                            DefaultTextLabel.Visibility = Visibility.Collapsed;
                                        }
                                        // The setting picked is the sub-option whose SubOption
                                        // equals the default; if none matches, index 0 is chosen
                                        // further down.
                                        comboB.Background = new SolidColorBrush(Colors.White);
                                        //Selected Items
                                        SelectedSubOptions SelecteddValue = selectedoption.SelectedSubOptions.Where(v => v.SubOption == defaultValue).FirstOrDefault();
                                        //Addding to grid
                                        Grid.SetRow(label, index); // Row 1
                                        // Label in column 0, combo in column 1, hint in column 2
                                        // of the same row.
                                        Grid.SetRow(comboB, index); // Row 1
                                        Grid.SetColumn(label, 0); // Col 1       
                                        Grid.SetColumn(comboB, 1); // Col 2
                                        Grid.SetRow(DefaultTextLabel, index); // Row 1
                                        DefaultTextLabel.Margin = new Thickness(-90, 0, 0, 0);
                                        DefaultTextLabel.HorizontalAlignment = HorizontalAlignment.Left;
                                        Grid.SetColumn(DefaultTextLabel, 2); // Col 1

                                        // The ModelNo combo depends on a check box two visible
                                        // rows above it; with BroadcastInclination at row 3,
                                        // ModelNo must sit at row 5 for this lookup and the one in
                                        // CheckBoxEventHandler to meet.
                                        if (GetLabelNameFromTag(label.Tag.ToString()) == Constants.ModelNo)
                                        {
                                            int pRow = Grid.GetRow(comboB);
                                            // GetGridElement returns the first child added at a
                                            // cell; a check box row adds its check box before the
                                            // hint that shares column 1, so this lookup gets the
                                            // check box.
                                            CheckBox chbParent = (CheckBox)GetGridElement(grid, pRow - 2, 1);
                                            Label chbParentLabel = (Label)GetGridElement(grid, pRow - 2, 0);
                                            // The enable rule applies only when the label two rows
                                            // up names BroadcastInclination; otherwise the combo
                                            // keeps the Disable setting.
                                            if (chbParentLabel != null && GetLabelNameFromTag(chbParentLabel.Tag.ToString()) == Constants.BroadcastInclination)
                                            {
                                                if (comboB != null)
                                                {
                                                    // A checked box enables the combo; unchecked or
                                                    // indeterminate leaves it disabled.
                                                    if (chbParent.IsChecked.HasValue)
                                                    {
                                                        if (chbParent.IsChecked.Value)
                                                        {
                                                            comboB.IsEnabled = true;
                                                        }
                                                        else
                                                        {
                                                            comboB.IsEnabled = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        comboB.IsEnabled = false;
                                                    }
                                                }
                                            }
                                        }
                                        // All three go into the grid before the handler runs,
                                        // because ComboBox_SelectionChanged finds the row's label
                                        // through the combo's Parent.
                                        grid.Children.Add(label);
                                        grid.Children.Add(comboB);
                                        // The handler is attached before the first selection,
                                        // either the saved value or index 0, so that selection
                                        // runs ComboBox_SelectionChanged and the default reaches
                                        // the summary.
                                        grid.Children.Add(DefaultTextLabel);
                                        //event handlers
                                        comboB.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);
                                        //If user has saved binary then defaults will not be loaded
                                        if (SelecteddValue != null)
                                            comboB.SelectedItem = SelecteddValue;
                                        else
                                            comboB.SelectedIndex = 0;
                                    }
                                    //if control name is a listview with textbox control
                                    else if (selectedoption.ControlName == ControlConstants.ListView)
                                    {
                                        // The default is a comma list with one entry per column:
                                        // "0,90,0" gives column 0 "0", column 1 "90" and column 2
                                        // "0"; j below indexes both the column and the entry.
                                        string[] defaults = null;
                                        if (defaultValue != null)
                                            defaults = defaultValue.Split(',');
                                        int j = 0;//To get the index of default data
                                        // Placeholder list view; a sub-option without
                                        // sub-sub-options keeps the list view from the previous
                                        // pass.
                                        ListView lstView = new ListView();
                                        // Inner grid placed in column 1 of the row: header text in
                                        // row 0, list view in row 1, angle box in row 2 and, for
                                        // Orientation, buttons in row 3, with one column per
                                        // sub-option.
                                        gridOrientation = new Grid { Name = "grdOrientation" };
                                        // Top padding moves the label text down beside the list.
                                        label.Padding = new Thickness(0, 20, 2, 0);
                                        Grid.SetRow(label, index);
                                        grid.Children.Add(label);
                                        if (selectedoption.SelectedSubOptions != null)
                                        {
                                            Grid.SetRow(gridOrientation, index);
                                            Grid.SetColumn(gridOrientation, 1);
                                            grid.Children.Add(gridOrientation);
                                            #region LoopAndInflageUIControl
                                            foreach (var subOption in selectedoption.SelectedSubOptions)
                                            {
                                                // Definitions are cleared and re-added on every
                                                // pass, so the grid ends with three 150-pixel
                                                // columns and three auto rows, plus the extra row
                                                // added for Orientation.
                                                gridOrientation.ColumnDefinitions.Clear();
                                                gridOrientation.RowDefinitions.Clear();
                                                gridOrientation.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
                                                gridOrientation.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
                                                gridOrientation.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
                                                gridOrientation.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                                gridOrientation.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                                gridOrientation.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                                // Tag and Name come from the column description,
                                                // Name with spaces removed; a Tag equal to
                                                // Constants.Yaw is what
                                                // ResetOrientationListAndTextbox enables.
                                                TextBox textboxAngle = new TextBox { Tag = subOption.SubOptionDescription.Trim(), Name = subOption.SubOptionDescription.Trim().Replace(" ", ""), ToolTip = "Allowed range of values is -180 to 180" };
                                                // Typing is range-checked here, and every text
                                                // change updates the summary and the 3D model
                                                // through OrientationText_TextChanged.
                                                textboxAngle.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                                                textboxAngle.TextChanged += new TextChangedEventHandler(OrientationText_TextChanged);
                                                textboxAngle.LostFocus += new RoutedEventHandler(TextBox_LostFocus);
                                                // The header's text is the column description that
                                                // OrientationText_TextChanged compares with Roll and
                                                // Pitch; its Tag holds the summary label.
                                                TextBlock headerText = new TextBlock { Style = (Style)mainWindowObj.FindResource("textBlockHeader"), Text = subOption.SubOptionDescription.Trim(), Tag = selectedoption.SummaryLabel };
                                                if (subOption.SelectedSubSubOptions != null)
                                                {
                                                    // The list shows the sub-sub-options by description;
                                                    // its Tag is the column description, which matches
                                                    // Constants.Yaw for the yaw list.
                                                    lstView = new ListView()
                                                    {
                                                        Width = 150,
                                                        DisplayMemberPath = "SubOptionDescription",
                                                        HorizontalContentAlignment = HorizontalAlignment.Center,
                                                        ItemsSource = subOption.SelectedSubSubOptions,
                                                        Tag = subOption.SubOptionDescription.Trim()
                                                    };
                                                    // Item container style from the window's resources.
                                                    lstView.ItemContainerStyle = (Style)mainWindowObj.FindResource("DynamicListViewContainerStyle");
                                                    // Header and list share column j, header in row 0
                                                    // and list in row 1.
                                                    Grid.SetRow(headerText, 0); // Row 1
                                                    Grid.SetRow(lstView, 1); // Row 1
                                                    Grid.SetColumn(headerText, j); // Col 1   
                                                    Grid.SetColumn(lstView, j); // Col 2
                                                }
                                                // Case-insensitive match, so a label name differing
                                                // only in case still counts as Orientation here but
                                                // not in the handlers, which compare exactly.
                                                if (selectedoption.LabelName.ToUpper() == Constants.Orientation.ToUpper())
                                                {
                                                    // Only Orientation places its angle box in row 2;
                                                    // other list-view rows have no box there, so row-2
                                                    // lookups in the handlers return null for them.
                                                    Grid.SetRow(textboxAngle, 2); // Row 1
                                                    Grid.SetColumn(textboxAngle, j); // Col 3
                                                    //3D Data
                                                    if (HelixViewport3DObj == null || HelixViewport3DObj.Children.Count == 0 || HelixViewport3DObj.Children.FirstOrDefault(i =>
                                                        AttachedProperties.GetName(i) == "TARSObject") == null)
                                                    {
                                                        // The model is imported unless the viewport already
                                                        // holds a child named TARSObject, so a second
                                                        // Orientation row keeps the model already loaded.
                                                        HelixViewport3DObj = Image3DHelper.ImportImage();
                                                    }
                                                    // Adds the fourth row, row 3, which the Reset and
                                                    // Apply Angle buttons use.
                                                    gridOrientation.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                                    // One Reset and one Apply Angle button for the
                                                    // whole row.
                                                    if (j == 0)
                                                    {
                                                        // Buttons are created only for the first column, so
                                                        // each orientation grid gets one pair.
                                                        gridOrientation.Children.Add(CreateResetButton());
                                                        gridOrientation.Children.Add(CreateSetAngleButton());
                                                    }
                                                }
                                                // Header and list go in after the buttons;
                                                // GetGridElement searches in this order.
                                                gridOrientation.Children.Add(headerText);
                                                gridOrientation.Children.Add(lstView);
                                                // The handler is attached before the default is
                                                // selected below, so the default selection runs it.
                                                // For Orientation the text box must already be in
                                                // the grid (added just before the selection) for that
                                                // to reach the summary.
                                                lstView.SelectionChanged += new SelectionChangedEventHandler(_listViewOrientation_SelectionChanged);
                                                if (selectedoption.LabelName.ToUpper() == Constants.Orientation.ToUpper())
                                                {
                                                    // The degree sign is only a display format;
                                                    // SubOptionDescription stays the bare number, which
                                                    // is what MakeListBoxItemSelected compares against.
                                                    lstView.ItemStringFormat = "{0}°";
                                                    gridOrientation.Children.Add(textboxAngle);
                                                    // GetValue maps this column's default entry to an
                                                    // item of its list, if one matches.
                                                    SelectedSubOptions defaultVal = vm.GetValue(defaults[j], subOption.SelectedSubSubOptions);
                                                    if (defaultVal != null && defaultVal.SubOptionName != null)
                                                    {
                                                        // Descriptions must be unique within the option;
                                                        // Dictionary.Add throws on a repeat, and the outer
                                                        // catch then stops building the remaining rows and
                                                        // tabs.
                                                        dictOrientationReset.Add(subOption.SubOptionDescription.Trim(), defaultVal);
                                                        // Selecting runs
                                                        // _listViewOrientation_SelectionChanged, which
                                                        // copies the description into the angle box, which
                                                        // in turn runs OrientationText_TextChanged to record
                                                        // the summary and turn the model.
                                                        lstView.SelectedItem = defaultVal;
                                                    }
                                                    else
                                                    {
                                                        // A default with no matching list item goes straight
                                                        // into the angle box, which still runs
                                                        // OrientationText_TextChanged.
                                                        textboxAngle.Text = defaults[j];
                                                    }
                                                    // Only the Yaw column stays enabled when built.
                                                    if (subOption.SubOptionDescription.Trim() != Constants.Yaw)
                                                    {
                                                        lstView.IsEnabled = false;
                                                        textboxAngle.IsEnabled = false;
                                                    }
                                                    // Attached once per grid; when the grid loads,
                                                    // GridOrientation_Loaded disables everything except
                                                    // Reset, overriding the Yaw enablement above.
                                                    if (j == 0)
                                                        gridOrientation.Loaded += GridOrientation_Loaded;
                                                }
                                                // Gyroscope and accelerometer rows select their
                                                // default through GetValueForGyroAndAcc; their
                                                // selection handler records SubOptionValue as the
                                                // value and the description for display.
                                                if (selectedoption.LabelName == Constants.GyroscopeOrientation || selectedoption.LabelName == Constants.AccelerometerOrientation)
                                                {
                                                    lstView.SelectedItem = vm.GetValueForGyroAndAcc(defaults[j], subOption.SelectedSubSubOptions);
                                                }
                                                // Advances to the next column and the next default
                                                // entry.
                                                j++;
                                            }
                                            #endregion
                                        }
                                        if (selectedoption.LabelName.ToUpper() == Constants.Orientation.ToUpper())
                                        {
                                            // Grid at column 2 of the row: the 3D viewport in a
                                            // two-star row above the hint in a one-star row, a 2:1
                                            // height split.
                                            Grid gridViewPort = new Grid { HorizontalAlignment = HorizontalAlignment.Left };
                                            gridViewPort.VerticalAlignment = VerticalAlignment.Top;
                                            gridViewPort.Children.Clear();
                                            //Clearning Column & row definations
                                            gridViewPort.ColumnDefinitions.Clear();
                                            gridViewPort.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
                                            gridViewPort.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                            Grid.SetRow(HelixViewport3DObj, 0); // Row 1
                                            Grid.SetColumn(HelixViewport3DObj, 0); // Col 3
                                            gridViewPort.Children.Add(HelixViewport3DObj); // 3D image
                                            // Negative top margin moves the hint up towards the
                                            // viewport.
                                            DefaultTextLabel.Margin = new Thickness(10, -10, 0, 0);
                                            Grid.SetRow(DefaultTextLabel, 1); // Row 1
                                            Grid.SetColumn(DefaultTextLabel, 0); // Col 3
                                            gridViewPort.Children.Add(DefaultTextLabel); //Default text
                                            Grid.SetRow(gridViewPort, index); // Row 1
                                            Grid.SetColumn(gridViewPort, 2); // Col 3
                                            grid.Children.Add(gridViewPort);
                                        }
                                        else
                                        {
                                            // Other list-view rows get a fixed 200-pixel hint in
                                            // column 2.
                                            DefaultTextLabel.Width = 200;
                                            DefaultTextLabel.Margin = new Thickness(10, 10, 0, 0);
                                            DefaultTextLabel.VerticalAlignment = VerticalAlignment.Center;
                                            Grid.SetRow(DefaultTextLabel, index); // Row 1
                                            Grid.SetColumn(DefaultTextLabel, 2); // Col 3
                                            grid.Children.Add(DefaultTextLabel);
                                        }
                                        // The label stays in column 0 of its row.
                                        Grid.SetColumn(label, 0); // Col 3       
                                    }
                                    //if control name is a slider with readonly textbox control
                                    else if (selectedoption.ControlName == ControlConstants.Slider)
                                    {
                                        // Adds a fourth column so the slider row's hint can sit in
                                        // column 3.
                                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); //3rd Column for Dropdown 2nd
                                        Slider slider = new Slider();
                                        // The broadcast-rate slider runs 1 to 10 in whole steps;
                                        // starting at 1.5, which is not a whole number, makes
                                        // setting a whole-number default further down a change
                                        // that raises ValueChanged.
                                        if (selectedoption.LabelName == Constants.CanBroadcastRate)
                                        {
                                            slider = new Slider { Minimum = 1, Maximum = 10, Value = 1.5, IsSnapToTickEnabled = true, TickFrequency = 1 };
                                        }
                                        else
                                        {
                                            // Other sliders start at 128.5 for the same reason: a
                                            // whole-number default assigned later always counts as
                                            // a change.
                                            slider = new Slider { Value = 128.5 };
                                        }
                                        // Name built from the row index, such as mcSlider2 for row
                                        // 2.
                                        slider.Name = string.Format("{0}{1}", "mcSlider", index);
                                        if (selectedoption.LabelName == Constants.CanBroadcastRate)
                                            slider.Style = (Style)mainWindowObj.FindResource("canBroadSliderstyle");
                                        else if (selectedoption.LabelName == Constants.PreferredAddress)
                                            slider.Style = (Style)mainWindowObj.FindResource("preferenceSliderstyle");
                                        TextBox textbox = new TextBox { Style = (Style)mainWindowObj.FindResource("sliderTextBoxstyle") };
                                        // The broadcast test is a case-insensitive Contains, while
                                        // the range and style choice above use exact equality.
                                        if (selectedoption.LabelName.ToLower().Contains(Constants.CanBroadcastRate.ToLower())) //this means it is special slider which has 1-1000
                                        {
                                            // A missing default becomes "1"; the read-only box
                                            // shows it until the slider value set below replaces
                                            // it with ten times the value.
                                            if (defaultValue == null)
                                            {
                                                defaultValue = "1";
                                            }
                                            double sliderValue = Convert.ToDouble(defaultValue);
                                            textbox.Text = Convert.ToString(sliderValue);
                                        }
                                        else
                                        {
                                            // The default is stored in decimal and shown in hex:
                                            // "128" becomes 128 and then "80".
                                            textbox.Text = string.Format("{0:X}", Convert.ToInt16(defaultValue));//User enter value in decimal converted it to hex default 128
                                        }
                                        if (selectedoption.LabelName.ToLower().Contains(Constants.CanBroadcastRate.ToLower()))//Added special for 1-1000 sliders
                                        {
                                            // The box is read-only and filled only by the slider.
                                            slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SliderBroardCast_ValueChanged);
                                            textbox.IsReadOnly = true;
                                        }
                                        else
                                        {
                                            // Two-way link: moving the slider writes hex into the
                                            // box, and valid typed hex moves the slider. The text
                                            // handlers are attached after the box's first text, so
                                            // that text is not processed by them.
                                            slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SliderPrefAddress_Changed);
                                            textbox.TextChanged += new TextChangedEventHandler(textboxSlider_Changed);
                                            textbox.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput2);
                                        }
                                        Grid.SetRow(label, index); // Row 1
                                        Grid.SetRow(slider, index); // Row 1
                                        Grid.SetRow(textbox, index); // Row 1
                                        Grid.SetColumn(label, 0); // Col 1       
                                        Grid.SetColumn(slider, 1); // Col 2
                                        Grid.SetColumn(textbox, 2); // Col 2
                                        grid.Children.Add(label);
                                        grid.Children.Add(slider);
                                        grid.Children.Add(textbox);
                                        // Set only once label, slider and box are all in the grid,
                                        // because both slider handlers find the box and label
                                        // through the slider's Parent; a broadcast default of "3"
                                        // ends as box text "30" and a summary entry.
                                        slider.Value = Convert.ToDouble(defaultValue);
                                        Grid.SetRow(DefaultTextLabel, index); // Row 1
                                        Grid.SetColumn(DefaultTextLabel, 3); // Col 1
                                        grid.Children.Add(DefaultTextLabel);
                                    }
                                    //if control name is a textbox control
                                    else if (selectedoption.ControlName == ControlConstants.TextBox)
                                    {
                                        // Starts as a single space so assigning the default later
                                        // is always a change and TextChanged records it, even for
                                        // an empty default.
                                        TextBox textBoxControl = new TextBox() { Style = (Style)mainWindowObj.FindResource("textboxstyle"), Text = " " };
                                        if (selectedoption.LabelName.ToUpper() == Constants.UserListing.ToUpper())
                                        {
                                            // User listing accepts at most 32 typed characters in
                                            // a 25-pixel-high box.
                                            textBoxControl.MaxLength = 32;
                                            textBoxControl.Height = 25;
                                            textBoxControl.VerticalContentAlignment = VerticalAlignment.Center;
                                            // Each 'ÿ' becomes a space and the ends are trimmed,
                                            // so "ABCÿÿÿ" is shown as "ABC".
                                            defaultValue = defaultValue?.Replace('ÿ', ' ').Trim();
                                        }
                                        if (selectedoption.LabelName.ToUpper() == Constants.HoneywellListing.ToUpper())
                                        {
                                            // MaxLength limits typing only; text assigned in code
                                            // is not cut to 16.
                                            textBoxControl.MaxLength = 16;
                                        }
                                        Grid.SetRow(label, index); // Row 1
                                        Grid.SetRow(textBoxControl, index); // Row 1
                                        Grid.SetColumn(label, 0); // Col 1       
                                        Grid.SetColumn(textBoxControl, 1); // Col 2
                                        grid.Children.Add(label);
                                        grid.Children.Add(textBoxControl);
                                        // Attached after the box is in the grid and before the
                                        // default is assigned, so TextBox_TextChanged records that
                                        // default.
                                        textBoxControl.TextChanged += new TextChangedEventHandler(TextBox_TextChanged);
                                        textBoxControl.Text = Convert.ToString(defaultValue);
                                        // Filters characters the user types; the default assigned
                                        // above is not subject to it.
                                        textBoxControl.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput1);
                                        Grid.SetRow(DefaultTextLabel, index); // Row 1
                                        Grid.SetColumn(DefaultTextLabel, 2); // Col 1
                                        grid.Children.Add(DefaultTextLabel);
                                    }
                                    //if control is checkbox then check for the CheckBoxConstants
                                    else if (selectedoption.ControlName == ControlConstants.Checkbox)
                                    {
                                        // Check box rows are built by CheckboxControlsCreate.
                                        CheckboxControlsCreate(label, index, grid, DefaultTextLabel, defaultValue);
                                    }
                                    // Only visible options advance the row.
                                    index = index + 1;
                                }
                            }
                            //--Adding horizontal scrollbar for the dynamic grid 
                            ScrollViewer scrollviewer = new ScrollViewer();
                            // Each tab's grid scrolls both ways inside a viewer at least 1000 by
                            // 700 pixels.
                            scrollviewer.Content = grid;
                            scrollviewer.MinHeight = 700; 
                            scrollviewer.MinWidth = 1000;
                            scrollviewer.Style = (Style)mainWindowObj.FindResource("scrollViewerStyle");
                            scrollviewer.HorizontalAlignment = HorizontalAlignment.Center;
                            scrollviewer.HorizontalContentAlignment = HorizontalAlignment.Center;
                            scrollviewer.VerticalAlignment = VerticalAlignment.Center;
                            scrollviewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                            scrollviewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                            // One tab per menu item whose SelectedOptions is not null; items
                            // without an option list get no tab.
                            mainWindowObj.tabControl.Items.Add(new TabItem
                            {
                                Header = item.Name,
                                Content = scrollviewer,
                                HorizontalContentAlignment = HorizontalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Center,
                                VerticalAlignment = VerticalAlignment.Top,
                                VerticalContentAlignment = VerticalAlignment.Top,
                                Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#484848"),
                                BorderThickness = new Thickness(1)
                            });
                            // Points the selection at the second tab; it is set again after each
                            // tab is added.
                            mainWindowObj.tabControl.SelectedIndex = 1;
                        }
                    }
                    // Runs once, after all menu items have been processed.
                    mainWindowObj.mainWindowHelper.LoadBasselFilterUC();
                }
                // Refreshes the summary panel with false once the build finishes or when there
                // were no menu items.
                mainWindowObj.ShowSummaryInfo(false);
            }
            catch (Exception ex)
            {
                // Any exception while building is logged at Info with message, inner exception and
                // stack trace; the rebuild stops there and the controls made so far stay.
                log.Info(ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Gets the focus from the component in order to vaildate the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostMouseCapture(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            string str = tb.Text;

            if (!string.IsNullOrEmpty(str))
            {
                if (!int.TryParse(str, NumberStyles.HexNumber, null, out int n) || Convert.ToInt16(str, 16) < 128 || Convert.ToInt16(str, 16) > 247)
                {
                    tb.BorderBrush = System.Windows.Media.Brushes.Red;
                    tb.ToolTip = Constants.PreferredAddressToolTip;
                    MessageBox.Show(Constants.PreferredAddressToolTip, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        /// <summary>
        /// Allows only numeric, Hex, A - F and a - f characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput2(object sender, TextCompositionEventArgs e)
        {
            // Allows typing only if the resulting text is a hex value the preferred-address range
            // accepts.
            TextBox tb = sender as TextBox;
            string result;
            // Works out the text as it would be after this input: a selection is replaced,
            // otherwise the input is inserted at the caret.
            if (tb.SelectionLength > 0)
            {
                result = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength).Insert(tb.SelectionStart, e.Text);
            }
            else
            {
                result = tb.Text.Insert(tb.SelectionStart, e.Text);
            }

            // Characters not matched by Constants.SliderTextbox_RegEx are rejected.
            if (!Regex.IsMatch(e.Text, Constants.SliderTextbox_RegEx))
            {
                e.Handled = true;
            }
            // The resulting text must parse as hex 80 to F7 (128 to 247), but a single character
            // is let through so the first digit can be typed: "8" passes, then "80" = 128 passes,
            // while "7F" = 127 and "F8" = 248 are rejected.
            if (!int.TryParse(result, NumberStyles.HexNumber, null, out int n) || n < 128 || n > 247)
            {
                if (result.Length > 1)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Allows only ASCII and blank space characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput1(object sender, TextCompositionEventArgs e)
        {
            // Rejects typed text that matches Constants.Persty_Fil_RegEx, so the pattern lists
            // what may not be typed.
            TextBox tb = sender as TextBox;
            if (Regex.IsMatch(e.Text, Constants.Persty_Fil_RegEx))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns the child control of the grid found at the given row and column
        /// </summary>
        /// <param name="g">The grid object whose child control we want to retrieve.</param>
        /// <param name="r">The row-index of the child control</param>
        /// <param name="c">The column-index of the child control</param>
        /// <returns>The child control found at the specified position either row/column</returns>
        public UIElement GetGridElement(Grid g, int r, int c)
        {
            // Returns the first child in Children order whose attached row and column match, so
            // when two children share a cell the one added first wins. Children never placed sit
            // at row 0, column 0, and a negative column never matches, giving null.
            for (int i = 0; i < g.Children.Count; i++)
            {
                UIElement ui = g.Children[i];
                if (Grid.GetRow(ui) == r && Grid.GetColumn(ui) == c)
                    return ui;
            }
            return null;
        }

        /// <summary>
        /// Method to create checkbox controls from the xml
        /// </summary>
        /// <param name="label"></param>
        /// <param name="index"></param>
        /// <param name="gridName"></param>
        /// <param name="DefaultTextLabel"></param>
        /// <param name="value"></param>
        private void CheckboxControlsCreate(Label label, int index, Grid gridName, TextBlock DefaultTextLabel, string value)
        {
            // The check box carries the option text, with "{deg}" turned into "°"; the label loses
            // its text but keeps the Tag that the handlers read.
            CheckBox chb = new CheckBox() { Style = (Style)mainWindowObj.FindResource("checkBoxstyle"), Content = label.Content.ToString().Replace("{deg}", "°"), Margin = new Thickness(0, 15, 0, 0) };
            // For BroadcastInclination the label reads "Broadcast Signals" and the window keeps
            // this check box as ChbBroadstInlination.
            if (GetLabelNameFromTag(label.Tag.ToString()) == Constants.BroadcastInclination)
            {
                label.Content = "Broadcast Signals";
                mainWindowObj.ChbBroadstInlination = chb;
            }
            else
            {
                label.Content = string.Empty;
            }
            label.Margin = new Thickness(0, 10, 20, 0);
            Grid.SetRow(label, index); // Row 1
            Grid.SetRow(chb, index); // Row 1
            Grid.SetColumn(label, 0); // Col 1
            Grid.SetColumn(chb, 1); // Col 1
            gridName.Children.Add(label);
            gridName.Children.Add(chb);
            // Starting from null, then attaching the handlers, then setting true or false makes
            // either value a change, so Checked or Unchecked fires and records the default. Only
            // the exact string "True" checks the box; "true", null or anything else leaves it
            // unchecked.
            chb.IsChecked = null;
            chb.Checked += CheckBox_Checked;
            chb.Unchecked += CheckBox_UnChecked;
            chb.IsChecked = value == "True" ? true : false;
            Grid.SetRow(DefaultTextLabel, index); // Row 1
            Grid.SetColumn(DefaultTextLabel, 1); // Col 1
            // The hint shares column 1 with the check box, pushed 150 pixels right; it is added
            // after the check box, so GetGridElement at that cell still returns the check box.
            DefaultTextLabel.Margin = new Thickness(150, 15, 0, 0);
            DefaultTextLabel.HorizontalAlignment = HorizontalAlignment.Left;
            gridName.Children.Add(DefaultTextLabel);
        }


        /// <summary>
        /// Event when user unchecks the checkbox control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking goes through the same handler as checking.
            CheckBoxEventHandler(sender, e);
        }

        /// <summary>
        /// Event when user checks the checkbox control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Checking goes through the same handler as unchecking.
            CheckBoxEventHandler(sender, e);
        }

        /// <summary>
        /// EventHandler to CheckBox_Checked and CheckBox_UnChecked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxEventHandler(object sender, RoutedEventArgs e)
        {
            // Finds the row label in column 0 beside the check box and records the state as "True"
            // or "False" for both value and display; those are the strings the builder's "True"
            // test reads back.
            CheckBox cb = sender as CheckBox;
            Grid gr = cb.Parent as Grid;
            int gridRow = Grid.GetRow(cb);
            Label lbl = (Label)GetGridElement(gr, gridRow, 0);
            // This condition is only for Broad Components Label, Dropdown columns and rows
            if (lbl != null)
            {
                string SummaryLabelName = (lbl.Tag != null) ? (GetSummaryLabelFromTag(lbl.Tag.ToString())) : string.Empty;
                mainWindowObj.AddDatatoList(GetLabelNameFromTag(lbl.Tag.ToString()), cb.IsChecked.ToString(), cb.IsChecked.ToString(), SummaryLabelName);
                // BroadcastInclination also controls the ModelNo combo two rows below in column 1,
                // the same offset the builder uses.
                if (GetLabelNameFromTag(lbl.Tag.ToString()) == Constants.BroadcastInclination)
                {
                    ComboBox ComboB = (ComboBox)GetGridElement(gr, gridRow + 2, 1);
                    //Staitical Inclination
                    if (cb.IsChecked.HasValue)
                    {
                        // Checked: the combo is enabled, switched to index 1 and the view model's
                        // inclination output filter enabled; changing the index runs
                        // ComboBox_SelectionChanged, which records the new choice.
                        if (cb.IsChecked.Value)
                        {
                            if (ComboB != null)
                            {
                                ComboB.IsEnabled = true;
                                //Earth_Frame
                                ComboB.SelectedIndex = 1;
                            }
                            vm.EnableDisableIncOutputFilter(true);
                            return;
                        }
                    }
                    // Unchecked or indeterminate: the combo is disabled, set back to index 0 and
                    // the filter disabled.
                    if (ComboB != null)
                    {
                        ComboB.IsEnabled = false;
                        ComboB.SelectedIndex = 0; //Sensor Frame
                    }
                    vm.EnableDisableIncOutputFilter(false);
                }
            }

        }

        /// <summary>
        /// Update the default Binary value while updating the .hex file with the values entered in controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Finds the row label in column 0 and records the box text as both value and display.
            TextBox tb = sender as TextBox;
            Grid gridCtrl = tb.Parent as Grid;
            int gridRow = Grid.GetRow(tb);
            Label lbl = (Label)GetGridElement(gridCtrl, gridRow, 0);
            if (lbl != null)
            {
                string SummaryLabelName = lbl.Tag != null ? (GetSummaryLabelFromTag(lbl.Tag.ToString())) : string.Empty;
                mainWindowObj.AddDatatoList(GetLabelNameFromTag(lbl.Tag.ToString()), tb.Text, tb.Text, SummaryLabelName);
            }
            //Added special condition to put file name in the Summary data
            if (GetLabelNameFromTag(lbl.Tag.ToString()) == Constants.UserListing)
            {
                // For the user listing the summary file name follows the text: "abc" shows
                // "Summary: abc.hex".
                mainWindowObj.txtSummaryFileName.Text = "Summary: " + tb.Text + ".hex";
            }
        }

        /// <summary>
        /// Event to update the selection value for comboBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Records the chosen sub-option under the row label's name, its SubOption as the value
            // and its description for display.
            ComboBox cb = sender as ComboBox;
            Grid gr = cb.Parent as Grid;
            int gridRow = Grid.GetRow(cb);
            Label lbl = (Label)GetGridElement(gr, gridRow, 0);
            // Index -1 means nothing is selected, and nothing is recorded.
            if (lbl != null && cb.SelectedIndex > -1)
            {
                string SummaryLabelName = lbl.Tag != null ? GetSummaryLabelFromTag(lbl.Tag.ToString()) : string.Empty;
                // Without a SelectedValuePath, SelectedValue is the selected item itself, so the
                // cast to SelectedSubOptions holds.
                mainWindowObj.AddDatatoList(GetLabelNameFromTag(lbl.Tag.ToString()), ((SelectedSubOptions)cb.SelectedValue).SubOption, ((SelectedSubOptions)cb.SelectedValue).SubOptionDescription, SummaryLabelName);
            }
        }

        /// <summary>
        /// Allows only numeric and '-' characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Checks the text as it would be after this input: it must be a whole number from -180
            // to 180 or a lone "-" so a negative can be started. "18" then "1" gives 181 and is
            // rejected, "-180" passes and "1.5" fails to parse and is rejected.
            TextBox tb = sender as TextBox;
            string result = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength).Insert(tb.SelectionStart, e.Text);
            if (int.TryParse(result, out int n))
            {
                if (n > 180 || n < -180)
                {
                    if (result != "-")
                    {
                        e.Handled = true;
                    }
                }
            }
            else
            {
                if (result != "-")
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Gets the current index of the column that has been changed
        /// </summary>
        public int OrienCurrentColIndex { get; set; }
        /// <summary>
        /// To update the orientation values and rotate the 3D image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrientationText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Walks from the angle box to its orientation grid and to the row grid; the row label
            // sits one column left of the orientation grid. The edited column is saved so Apply
            // Angle continues from it.
            TextBox tb = sender as TextBox;
            Grid g = tb.Parent as Grid;
            Grid parentGrid = g.Parent as Grid;
            int Mycol = Grid.GetColumn(tb);
            OrienCurrentColIndex = Mycol;
            int Myrow = Grid.GetRow(g);
            int Mycol1 = Grid.GetColumn(g);
            Label lbl = (Label)GetGridElement(parentGrid, Myrow, Mycol1 - 1);
            TextBlock headerText = (TextBlock)GetGridElement(g, 0, Mycol);
            // ListView derives from ListBox, so the list view in row 1 casts to ListBox.
            ListBox listBox = (ListBox)GetGridElement(g, 1, Mycol);
            if (headerText != null && !string.IsNullOrEmpty(headerText.Text))
            {
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                // Builds one comma list of the three columns: the edited column uses its own text,
                // the others their selected description or else their box text, with empty meaning
                // "0". Yaw text "45", pitch list "90" and roll box empty give "45,90,0".
                for (int i = 0; i <= 2; i++)
                {
                    ListView lv = (ListView)GetGridElement(g, 1, i);
                    if (lv != null)
                    {
                        if (i == Mycol)
                        {
                            string txt = tb.Text;
                            if (string.IsNullOrEmpty(tb.Text))
                            {
                                txt = "0";
                            }
                            sb1.Append(txt);
                            sb2.Append(txt);
                        }
                        else
                        {
                            object item = lv.SelectedValue;
                            if (item != null)
                            {
                                sb1.Append(((SelectedSubOptions)item).SubOptionDescription);
                                sb2.Append(((SelectedSubOptions)item).SubOptionDescription);
                            }
                            else
                            {
                                TextBox txt = (TextBox)GetGridElement(g, 2, i);
                                string txt1 = txt.Text;
                                if (string.IsNullOrEmpty(txt1))
                                {
                                    txt1 = "0";
                                }
                                sb1.Append(txt1);
                                sb2.Append(txt1);
                            }
                        }
                        // Commas go after columns 0 and 1 only.
                        if (i != 2)
                        {
                            sb1.Append(",");
                            sb2.Append(",");
                        }
                    }


                }

                string SummaryLabelName = lbl.Tag != null ? GetSummaryLabelFromTag(lbl.Tag.ToString()) : string.Empty;
                // Both strings are the same list, recorded as value and display.
                mainWindowObj.AddDatatoList(GetLabelNameFromTag(lbl.Tag.ToString()), sb1.ToString(), sb2.ToString(), SummaryLabelName);

                // The model turns only for the Orientation row and only when a viewport exists.
                if (GetLabelNameFromTag(lbl.Tag.ToString()) == Constants.Orientation && HelixViewport3DObj != null)
                {
                    string angleVal = tb.Text;
                    if (tb == null || string.IsNullOrEmpty(tb.Text))
                    {
                        angleVal = "0";
                    }

                    // Text that does not parse leaves the angle at 0.
                    Vector3D axis = new Vector3D();
                    double angle = 0;
                    RotateTransform3D rotateTransform3DNegativeObjX = null;
                    RotateTransform3D rotateTransform3DNegativeObjZ = null;
                    // Emptied first, so the group holds only the three rotations built below.
                    transformGroupObj.Children.Clear();
                    // Roll turns about X and is stored in x; the group applies it, then Z by the
                    // stored pitch, then Y by the negated stored yaw.
                    if (headerText.Text == Constants.Roll)
                    {
                        //3D
                        axis = new Vector3D(1, 0, 0);
                        double.TryParse(angleVal, out angle);
                        x = angle;
                        rotateTransform3DNegativeObjX = new RotateTransform3D();
                        rotateTransform3DNegativeObjX.Rotation = new AxisAngleRotation3D() { Angle = -y, Axis = new Vector3D(0, 1, 0) };
                        rotateTransform3DNegativeObjZ = new RotateTransform3D();
                        rotateTransform3DNegativeObjZ.Rotation = new AxisAngleRotation3D() { Angle = z, Axis = new Vector3D(0, 0, 1) };
                        RotateTransform3D rotateTransform3D = new RotateTransform3D();
                        rotateTransform3D.Rotation = new AxisAngleRotation3D() { Angle = angle, Axis = axis };
                        transformGroupObj.Children.Add(rotateTransform3D);
                        transformGroupObj.Children.Add(rotateTransform3DNegativeObjZ);
                        transformGroupObj.Children.Add(rotateTransform3DNegativeObjX);
                    }
                    else if (headerText.Text == Constants.Pitch)
                    {
                        //3D
                        axis = new Vector3D(0, 0, 1);
                        // Pitch turns about Z and is stored in z; the group applies it, then Y by
                        // the negated stored yaw, then X by the stored roll.
                        double.TryParse(angleVal, out angle);
                        z = angle;
                        rotateTransform3DNegativeObjX = new RotateTransform3D();
                        rotateTransform3DNegativeObjX.Rotation = new AxisAngleRotation3D() { Angle = x, Axis = new Vector3D(1, 0, 0) };
                        rotateTransform3DNegativeObjZ = new RotateTransform3D();
                        rotateTransform3DNegativeObjZ.Rotation = new AxisAngleRotation3D() { Angle = -y, Axis = new Vector3D(0, 1, 0) };
                        RotateTransform3D rotateTransform3D = new RotateTransform3D();
                        rotateTransform3D.Rotation = new AxisAngleRotation3D() { Angle = angle, Axis = axis };
                        transformGroupObj.Children.Add(rotateTransform3D);
                        transformGroupObj.Children.Add(rotateTransform3DNegativeObjZ);
                        transformGroupObj.Children.Add(rotateTransform3DNegativeObjX);
                    }
                    else
                    {
                        //3D
                        axis = new Vector3D(0, 1, 0);
                        // Yaw turns about Y with its sign flipped and is stored in y; the group
                        // applies stored roll about X, stored pitch about Z, and yaw last.
                        double.TryParse(angleVal, out angle);
                        y = angle;
                        rotateTransform3DNegativeObjX = new RotateTransform3D();
                        rotateTransform3DNegativeObjX.Rotation = new AxisAngleRotation3D() { Angle = x, Axis = new Vector3D(1, 0, 0) };
                        rotateTransform3DNegativeObjZ = new RotateTransform3D();
                        rotateTransform3DNegativeObjZ.Rotation = new AxisAngleRotation3D() { Angle = z, Axis = new Vector3D(0, 0, 1) };
                        RotateTransform3D rotateTransform3D = new RotateTransform3D();
                        rotateTransform3D.Rotation = new AxisAngleRotation3D() { Angle = -angle, Axis = axis };
                        transformGroupObj.Children.Add(rotateTransform3DNegativeObjX);
                        transformGroupObj.Children.Add(rotateTransform3DNegativeObjZ);
                        transformGroupObj.Children.Add(rotateTransform3D);
                        // Only the first yaw change after a rebuild sets the reset group.
                        if (transform3DGroupReset == null)
                        {
                            transform3DGroupReset = transformGroupObj;
                        }
                    }
                    //Make list box selected
                    MakeListBoxItemSelected(listBox, angleVal);
                    // Just before this, a list entry matching the angle text is selected, which
                    // runs _listViewOrientation_SelectionChanged and writes the same description
                    // back into the box; equal text raises no further TextChanged, so the exchange
                    // ends. The rotation group is then applied to the viewport.
                    Image3DHelper.Rotate3DImageByGroup(HelixViewport3DObj, transformGroupObj);
                }
            }
        }

        /// <summary>
        /// Method to enable or disable the controls based on the current index value
        /// egg 3rd Column BUTTON has been clicked, so enable the 3D and disable method for 2 column and so on
        /// </summary>
        /// <param name="currentItemColIndex"></param>
        /// <param name="controlParent"></param>
        private void EnableDisableOrientationCtrlsBasedOnOrder(int currentItemColIndex, Grid controlParent)
        {
            // The current column's angle box must hold a whole number from -180 to 180; otherwise
            // a message is shown and no control changes.
            int angleVal = 0;
            if (!Int32.TryParse(((TextBox)GetGridElement(controlParent, 2, currentItemColIndex)).Text, out angleVal))
            {
                MessageBox.Show("Please enter value between -180 and 180", "Validation", MessageBoxButton.OK);
                return;
            }
            if (angleVal > 180 || angleVal < -180)
            {
                MessageBox.Show("Please enter value between -180 and 180", "Validation", MessageBoxButton.OK);
                return;
            }

            //Disable current column
            EnableDisableCtrls(currentItemColIndex - 1, controlParent, true);
            // By this point the column to the left has been enabled; the current column is then
            // disabled and the index moves one left. From 2: column 1 enabled, column 2 disabled,
            // index 1; the next click gives index 0; the next finds no controls at column -1,
            // disables column 0 and leaves -1.
            if (currentItemColIndex < 0)
            {
                currentItemColIndex = 0;
            }
            //Enable next column
            EnableDisableCtrls(currentItemColIndex, controlParent, false);
            OrienCurrentColIndex = currentItemColIndex - 1;
        }

        /// <summary>
        /// To disable the yaw,pitch and roll listView control and textBox controls
        /// </summary>
        /// <param name="currentItemColIndex"></param>
        /// <param name="controlParent"></param>
        /// <param name="IsEnabled"></param>
        private void EnableDisableCtrls(int currentItemColIndex, Grid controlParent, bool IsEnabled)
        {
            // Both the list view and the angle box must exist; columns without an angle box are
            // left unchanged.
            ListBox listBox = (ListBox)GetGridElement(controlParent, 1, currentItemColIndex);
            TextBox textBox = (TextBox)GetGridElement(controlParent, 2, currentItemColIndex);
            if (listBox != null && textBox != null)
            {
                listBox.IsEnabled = IsEnabled;
                textBox.IsEnabled = IsEnabled;
            }
        }

        /// <summary>
        /// To reset the Yaw,Roll and Pitch values
        /// </summary>
        /// <returns></returns>
        private Button CreateResetButton()
        {
            // The "Reset" Tag is what GridOrientation_Loaded and ResetOrientationListAndTextbox
            // look for to keep this button enabled.
            Button btnReset = new Button()
            {
                Content = "Reset",
                Tag = "Reset",
                Width = 100,
                Foreground = new SolidColorBrush(Colors.White),
                Height = 25,
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalAlignment = HorizontalAlignment.Left,
                Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#1D96E7")
            };
            btnReset.Click += BtnReset_Click;
            // Row 3, column 0 of the orientation grid.
            Grid.SetRow(btnReset, 3); // Row 3
            Grid.SetColumn(btnReset, 0); // Col 1
            return btnReset;
        }

        /// <summary>
        /// Apply Angle Button used to update the angles 
        /// </summary>
        /// <returns></returns>
        private Button CreateSetAngleButton()
        {
            // The "NextAngle" Tag is what ResetOrientationListAndTextbox looks for to enable this
            // button.
            Button btnSetAngle = new Button()
            {
                Name = "btnSetAngle",
                Tag = "NextAngle",
                Content = "Apply Angle",
                Width = 100,
                Foreground = new SolidColorBrush(Colors.White),
                Height = 25,
                Margin = new Thickness(5, 5, 0, 5),
                Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#1D96E7")
            };
            btnSetAngle.Click += BtnSetAngle_Click;
            btnSetAngle.HorizontalAlignment = HorizontalAlignment.Right;
            // Row 3, column 2, right-aligned.
            Grid.SetRow(btnSetAngle, 3); // Row 3
            Grid.SetColumn(btnSetAngle, 2); // Col 1
            return btnSetAngle;
        }

        /// <summary>
        /// Enable only the Reset button when the orientation grid is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridOrientation_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs when the orientation grid loads and leaves only the Reset button enabled, so
            // after each rebuild Reset must be pressed before angles can be entered.
            Grid grOrientation = (Grid)sender;
            foreach (FrameworkElement item in grOrientation.Children)
            {
                if (item.Tag != null && item.Tag.ToString() == "Reset")
                {
                    item.IsEnabled = true;
                }
                else
                {
                    item.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Event to enable or disable the controls based on the index value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSetAngle_Click(object sender, RoutedEventArgs e)
        {
            // The button's parent is the orientation grid, where the column controls live.
            Grid gr = (Grid)((Button)sender).Parent;
            //Disable
            EnableDisableOrientationCtrlsBasedOnOrder(OrienCurrentColIndex, gr);
            // Once the index has gone below 0 the walk is over and this button disables itself
            // until Reset enables it again.
            if (OrienCurrentColIndex < 0)
            {
                ((Button)sender).IsEnabled = false;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Event when user clcik on Reset button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            // Resets the orientation grid that holds this button.
            Grid gr = (Grid)((Button)sender).Parent;
            ResetOrientationListAndTextbox(gr);
            // Set after the reset, because writing "0" into each box runs
            // OrientationText_TextChanged, which overwrites the index; 2 starts the Apply Angle
            // walk at the last column.
            OrienCurrentColIndex = 2;
        }

        /// <summary>
        /// To reset list items for Orientation and textbox for all the controls
        /// </summary>
        /// <param name="parentGrid"></param>
        private void ResetOrientationListAndTextbox(Grid parentGrid)
        {
            //If there is textbox control then reset the values
            foreach (FrameworkElement item in parentGrid.Children)
            {
                // Exact type match; every angle box gets "0", and each write updates the summary
                // and the model through OrientationText_TextChanged.
                if (item.GetType() == typeof(TextBox))
                {
                    (item as TextBox).Text = "0";
                }
                // Enables the Yaw-tagged list and box, Apply Angle and Reset; everything else in
                // the grid, headers included, is disabled.
                if (item.Tag != null && (item.Tag.ToString() == Constants.Yaw || item.Tag.ToString() == "NextAngle" || item.Tag.ToString() == "Reset"))
                {
                    item.IsEnabled = true;
                }
                else
                {
                    item.IsEnabled = false;
                }

            }
        }

        /// <summary>
        /// To highlight the selected textbox value in the listbox
        /// </summary>
        /// <param name="listbox"></param>
        /// <param name="value"></param>
        private void MakeListBoxItemSelected(ListBox listbox, string value)
        {
            // Compares each item's description exactly with the text, so "90" matches but "90.0"
            // does not; with no match the selection is cleared to -1, and a null list is ignored.
            if (listbox != null)
            {
                int indexVal = 0;
                foreach (var item in listbox.Items)
                {
                    if (item is SelectedSubOptions selectedSub)
                    {
                        if (selectedSub.SubOptionDescription == value)
                        {
                            listbox.SelectedIndex = indexVal;
                            return;
                        }
                    }
                    indexVal++;
                }
                //If fails to add it in the list then
                listbox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Event invoked when user changes the preceeding integer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SliderPrefAddress_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Writes the slider value as hex into the box in the next column and records it under
            // the row label.
            Slider sl = sender as Slider;
            Grid g = sl.Parent as Grid;
            int Myrow = Grid.GetRow(sl);
            int Mycol1 = Grid.GetColumn(sl);
            TextBox tb1 = (TextBox)GetGridElement(g, Myrow, Mycol1 + 1);
            Label lbl = (Label)GetGridElement(g, Myrow, 0);
            if (tb1 != null)
            {
                // Math.Round rounds halves to even: 128.5 gives 128, "80", and 129.5 gives 130,
                // "82". The new text runs textboxSlider_Changed, which sets the slider to that
                // whole number, and the exchange stops once text and value agree.
                tb1.Text = string.Format("{0:X}", Convert.ToInt16(Math.Round(sl.Value, 0)));
                string SummaryLabelName = lbl.Tag != null ? GetSummaryLabelFromTag(lbl.Tag.ToString()) : string.Empty;
                mainWindowObj.AddDatatoList(GetLabelNameFromTag(lbl.Tag.ToString()), tb1.Text, tb1.Text, SummaryLabelName);
            }
        }

        /// <summary>
        /// To get the Summary data element name by parsing the Label tag
        /// </summary>
        /// <param name="labelTag">Contains the value from the Tag attached to the label control</param>
        /// <returns></returns>
        private string GetSummaryLabelFromTag(string labelTag)
        {
            // Returns the part before the first delimiter; a tag with no delimiter comes back
            // whole, and null or empty gives an empty string.
            string SummaryLabelName = string.Empty;
            if (!string.IsNullOrEmpty(labelTag))
            {
                string[] arr = labelTag.Split(new string[] { Constants.Label_Tag_Delimiter }, StringSplitOptions.None);
                if (arr.Count() > 0)
                {
                    SummaryLabelName = arr[0];
                }
            }
            return SummaryLabelName;
        }

        /// <summary>
        /// Return Label name
        /// </summary>
        /// <param name="labelTag"></param>
        /// <returns></returns>
        private string GetLabelNameFromTag(string labelTag)
        {
            // Returns the part between the first and second delimiter; a tag with no delimiter
            // gives an empty string.
            string labelName = string.Empty;
            if (!string.IsNullOrEmpty(labelTag))
            {
                string[] arr = labelTag.Split(new string[] { Constants.Label_Tag_Delimiter }, StringSplitOptions.None);
                if (arr.Count() > 1)
                {
                    labelName = arr[1];
                }
            }
            return labelName;
        }

        /// <summary>
        /// to do 3d image transformation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _listViewOrientation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Walks up to the orientation grid and the row grid; the row label sits one column
            // left of the orientation grid and names the option.
            ListView listview = sender as ListView;
            Grid grid = listview.Parent as Grid;
            Grid parentGrid = grid.Parent as Grid;
            int _currentItemColIndex = Grid.GetColumn(listview);

            //Get summary labelcontrol
            int rowCount = Grid.GetRow(grid);
            int columnCount = Grid.GetColumn(grid);
            Label lbl = (Label)GetGridElement(parentGrid, rowCount, columnCount - 1);
            string LabelName = GetLabelNameFromTag(lbl.Tag.ToString()); //item.LabelName
            string SummaryLabelName = GetSummaryLabelFromTag(lbl.Tag.ToString());//item.SummaryLabel
            TextBlock lblRow = (TextBlock)GetGridElement(grid, 0, _currentItemColIndex);
            TextBox textBox = (TextBox)GetGridElement(grid, 2, _currentItemColIndex);
            // Needs a non-empty header above this list and a current selection; clearing a
            // selection does nothing.
            if (lblRow != null && !string.IsNullOrEmpty(lblRow.Text) && listview.SelectedIndex != -1)
            {
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                // Joins the selection of each column: Orientation uses descriptions for both
                // strings, other rows put SubOptionValue in the stored value and the description
                // in the display text. A comma follows each selected column except column 2, so
                // unselected columns leave no entry.
                for (int i = 0; i <= 2; i++)
                {
                    ListView lv = (ListView)GetGridElement(grid, 1, i);
                    if (lv != null)
                    {
                        textBox = (TextBox)GetGridElement(grid, 2, i);
                        object item = lv.SelectedValue;
                        if (item != null)
                        {
                            if (LabelName == Constants.Orientation)
                            {
                                sb1.Append(((SelectedSubOptions)item).SubOptionDescription);
                                sb2.Append(((SelectedSubOptions)item).SubOptionDescription);
                            }
                            else
                            {
                                sb1.Append(((SelectedSubOptions)item).SubOptionValue);
                                sb2.Append(((SelectedSubOptions)item).SubOptionDescription);
                            }

                            if (i != 2)
                            {
                                sb1.Append(",");
                                sb2.Append(",");
                            }
                            // Writes the description into that column's angle box; for Orientation
                            // this runs OrientationText_TextChanged, which records the summary and
                            // turns the model, while other rows have no box there.
                            if (textBox != null)
                            {
                                textBox.Text = ((SelectedSubOptions)item).SubOptionDescription;
                            }
                        }

                    }
                }

                // Rows other than Orientation are recorded here; Orientation is recorded through
                // the angle-box path above.
                if (GetLabelNameFromTag(lbl.Tag.ToString()) != Constants.Orientation)
                {
                    string SummaryLabel = lbl.Tag != null ? GetSummaryLabelFromTag(lbl.Tag.ToString()) : string.Empty;
                    mainWindowObj.AddDatatoList(GetLabelNameFromTag(lbl.Tag.ToString()), sb1.ToString(), sb2.ToString(), SummaryLabel);
                }
                //3D Rendering
                if (HelixViewport3DObj != null && GetLabelNameFromTag(lbl.Tag.ToString()) == Constants.Orientation)
                {
                    string angleVal1 = "";
                    Vector3D axis = new Vector3D();
                    double angle1 = 0;
                    angleVal1 = ((SelectedSubOptions)e.AddedItems[0]).SubOptionDescription;

                    // The ZUp and ZDown entries are not numbers, so they are replaced by
                    // Constants.DefaultZUpValue and Constants.DefaultZDownValue before parsing.
                    if (((SelectedSubOptions)e.AddedItems[0]).SubOptionDescription == Constants.ZUp)
                    {
                        angleVal1 = Constants.DefaultZUpValue;
                    }
                    else if (((SelectedSubOptions)e.AddedItems[0]).SubOptionDescription == Constants.ZDown)
                    {
                        angleVal1 = Constants.DefaultZDownValue;
                    }

                    // Roll maps to X, Pitch to Y and any other header to Z.
                    if (lblRow.Text == Constants.Roll)
                    {
                        axis = new Vector3D(1, 0, 0);
                    }
                    else if (lblRow.Text == Constants.Pitch)
                    {
                        axis = new Vector3D(0, 1, 0);
                    }
                    else
                    {
                        axis = new Vector3D(0, 0, 1);
                    }

                    angle1 = double.Parse(angleVal1); // Orientaion Default values                    
                }
            }
        }

        /// <summary>
        /// Event invoked when the broadcast slider value changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SliderBroardCast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows ten times the slider value in the box in the next column and records it under
            // the row label: 3 gives "30", and 0 gives "10".
            Slider sl = sender as Slider;
            Grid g = sl.Parent as Grid;
            int Myrow = Grid.GetRow(sl);
            int Mycol1 = Grid.GetColumn(sl);
            TextBox tb1 = (TextBox)GetGridElement(g, Myrow, Mycol1 + 1);
            Label lbl = (Label)GetGridElement(g, Myrow, 0);
            if (sl != null)
            {
                if (sl.Value == 0)
                {
                    tb1.Text = "10";
                }
                else
                {
                    tb1.Text = Convert.ToString(sl.Value * 10);
                }
            }
            string SummaryLabelName = lbl.Tag != null ? GetSummaryLabelFromTag(lbl.Tag.ToString()) : string.Empty;
            mainWindowObj.AddDatatoList(GetLabelNameFromTag(lbl.Tag.ToString()), tb1.Text, tb1.Text, SummaryLabelName);
        }

        /// <summary>
        /// Validates the Preferred address value entered and updates the slider
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textboxSlider_Changed(object sender, TextChangedEventArgs e)
        {
            // The raw text goes to the view model on every change, valid or not.
            TextBox textbox = sender as TextBox;
            string str = textbox.Text;
            vm.PreferredAddTextVal = str;
            Grid g = textbox.Parent as Grid;
            int myRow = Grid.GetRow(textbox);
            int myCol = Grid.GetColumn(textbox);
            // The slider sits one column left of the box in the same row.
            Slider _slider = (Slider)GetGridElement(g, myRow, myCol - 1);
            if (_slider != null)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    // Valid hex 80 to F7 (128 to 247) resets the border and tooltip and moves the
                    // slider; "A0" moves it to 160.
                    if (int.TryParse(str, NumberStyles.HexNumber, null, out int n) && n >= 128 && n <= 247)
                    {
                        textbox.BorderBrush = Brushes.Gray;
                        textbox.ToolTip = "";
                        _slider.Value = n;
                    }
                    else
                    {
                        // Invalid text gets a red border and the range tooltip, and the slider
                        // stays where it was.
                        textbox.BorderBrush = Brushes.Red;
                        textbox.ToolTip = Constants.PreferredAddressToolTip;
                    }
                }
                else
                {
                    // Empty text puts the slider at 128. If it was elsewhere,
                    // SliderPrefAddress_Changed writes "80" into the box and records it; the line
                    // below then empties the box again, leaving the slider at 128 and the summary
                    // at "80".
                    _slider.Value = 128;
                    textbox.Text = "";
                }
            }
        }
    }
}
