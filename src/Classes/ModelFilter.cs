using System.Collections.Generic;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes
{
    /// <summary>
    /// The Model Filters part of the configuration: where each filter section sits on the
    /// worksheet, the Kalman lists and the standard filters.
    /// </summary>
    public class ModelFilter
    {
        public Filter InclinationFilters { get; set; }
        public Filter GyroFilters { get; set; }
        public Filter AccelFilters { get; set; }
        public FusionFilter FusionFilter { get; set; }
        public List<Coefficient> Coefficients { get; set; }
        public List<StandardFilter> StandardFilter { get; set; }
    }

    /// <summary>
    /// Cells: Key is the cell's role (such as "formatCell"), Value its address.
    /// </summary>
    public class Filter
    {
        public List<KeyVal> Cells { get; set; }
        public List<KeyVal> FormatList { get; set; }
    }

    public class KeyVal
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string ToolTip { get; set; }
    }

    public class FusionFilter
    {
        public string WeightCellName { get; set; }
        public string WindowSizeCellName { get; set; }
        public List<KeyVal> KalmanWeight { get; set; }
        public List<KeyVal> KalmanWindowsize { get; set; }
    }

    public class Coefficient
    {
        public int Order { get; set; }
        public int CutOffFreq { get; set; }
        public List<double> NValues { get; set; }
        public List<double> DValues { get; set; }
    }

    /// <summary>
    /// A standard filter of the configuration, stored in the filter library as it stands.
    /// </summary>
    public class StandardFilter : Models.Filter
    {
    }
}
