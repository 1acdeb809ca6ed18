using System.Collections.Generic;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes
{
    /// <summary>
    /// Root object of the JSON configuration (Assets\Files\filter.json): the settings tabs and the
    /// model filter sections.
    /// </summary>
    public class DynamicOptions
    {
        public List<MenuItems> MenuItems { get; set; }

        public ModelFilter Modelfilter { get; set; }
    }

    /// <summary>
    /// One settings tab; Name is its header.
    /// </summary>
    public class MenuItems
    {
        public string Name { get; set; }

        public List<SelectedOptions> SelectedOptions { get; set; }
    }

    /// <summary>
    /// One setting: its label, the control that edits it and the worksheet cell that holds it.
    /// </summary>
    public class SelectedOptions
    {
        public string LabelName { get; set; }
        public string LabelText { get; set; }
        public string SummaryLabel { get; set; }
        public string Description { get; set; }
        public string DefaultLabelText { get; set; }
        public string ControlName { get; set; }
        public string CellName { get; set; }
        public bool Visible { get; set; }
        public bool Disable { get; set; }
        public List<SelectedSubOptions> SelectedSubOptions { get; set; }
    }

    public class SelectedSubOptions
    {
        public string SubOption { get; set; }
        public string SubOptionName { get; set; }
        public string SubOptionDescription { get; set; }
        public string SubOptionValue { get; set; }
        public List<SelectedSubOptions> SelectedSubSubOptions { get; set; }
    }
}
