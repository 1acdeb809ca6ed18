/*
 * Builds a form of labelled dropdowns from a JSON filter file. The constructor first loads the
 * file into ItemsList, keyed by top-level property name, and then turns each entry into one grid
 * row holding a right-aligned TextBlock and a ComboBox. The load must come before the grid build,
 * because the grid is built only from ItemsList. ItemsList and jsonFilterCfg are the state the two
 * steps share.
 */
namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using log4net;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Interaction logic for LandingPage.xaml
    /// </summary>
    public partial class LandingPage : Page
    {

        private readonly ILog log;

        /// <summary>
        /// Maps each top-level JSON property name to the string form of each of its child tokens;
        /// for example "Region": ["North","South"] becomes "Region" → ["North","South"].
        /// </summary>
        Dictionary<string, List<string>> ItemsList = new Dictionary<string, List<string>>();
        JObject jsonFilterCfg;

        public LandingPage()
        {
            InitializeComponent();
            this.log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            // Must run before CreateNewGridLabels, otherwise ItemsList is empty and no rows
            // appear.
            LoadDropDownItemsFromConfig("C:\\Users\\user01\\Documents\\FilterTool\\config\\config\\filter.json");
            CreateNewGridLabels();

        }

        public void LoadDropDownItemsFromConfig(string strFilePath)
        {
            string jsonFilterData = null;
           
            try
            {
                if (strFilePath != null)
                {
                    using (StreamReader readJSON = new StreamReader(strFilePath))
                    {
                        // ReadToEnd consumes the whole stream, so this loop body runs at most
                        // once, and an empty file skips it entirely.
                        while (readJSON.Peek() >= 0)
                        {
                            jsonFilterData = readJSON.ReadToEnd();
                            if (jsonFilterData.Length != 0)
                            {
                                // The cast requires the root to be a JSON object; any other root
                                // throws, and the catch below handles it.
                                jsonFilterCfg = (JObject)JsonConvert.DeserializeObject(jsonFilterData);
                                if (jsonFilterCfg.Count != 0)
                                {
                                    foreach (var item in jsonFilterCfg)
                                    {
                                        string headerName = item.Key;
                                        List<string> dataList = new List<string>();

                                        // Iterates the value's child tokens, so a primitive value
                                        // such as "abc" yields nothing, and its header is skipped
                                        // below.
                                        foreach (var data in item.Value)
                                        {
                                            dataList.Add(data.ToString());
                                        }
                                        if (dataList.Count != 0)
                                        {
                                            // Dictionary.Add throws on an existing key, so calling
                                            // this method twice aborts at the first repeated
                                            // header and keeps earlier entries.
                                            ItemsList.Add(headerName, dataList);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or bad JSON, is logged and swallowed, and
                // the page shows whatever entries were added before it.
                this.log.Info(ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace);
            }
        }

        public void CreateNewGridLabels()
        {
            Grid Maingrid = grdCenterContext;
            int rowCount = 0;
            // Clearing children and definitions lets a repeat call rebuild the grid from scratch.
            Maingrid.Children.Clear();
            Maingrid.ColumnDefinitions.Clear();
            Maingrid.RowDefinitions.Clear();
            foreach (var item in ItemsList)
            {
                // With n entries the grid gets 2n auto columns and n rows, while controls use only
                // columns 0 and 1.
                Maingrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                Maingrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                Maingrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                TextBlock headerLabel = new TextBlock();
                headerLabel.Text = item.Key;
                headerLabel.TextAlignment = TextAlignment.Right;

                // This mutates the list stored in ItemsList, so each rebuild prepends another
                // placeholder; index 0 is then selected below.
                item.Value.Insert(0, "Select Option");
                ComboBox DataLabel = new ComboBox();
                DataLabel.ItemsSource = item.Value;
                DataLabel.Width = 200;
                // The handler is attached before SelectedItem is set, so selecting the placeholder
                // raises SelectionChanged once per ComboBox.
                DataLabel.SelectionChanged += DataLabel_SelectionChanged;
                DataLabel.SelectedItem = item.Value.FirstOrDefault();
                DataLabel.Margin = new Thickness(10,0,0,0);

                Grid.SetRow(headerLabel, rowCount);
                Grid.SetRow(DataLabel, rowCount);
                Grid.SetColumn(headerLabel, 0);
                Grid.SetColumn(DataLabel, 1);

                Maingrid.Children.Add(headerLabel);
                Maingrid.Children.Add(DataLabel);
                rowCount++;
            }
        }

        private void DataLabel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
