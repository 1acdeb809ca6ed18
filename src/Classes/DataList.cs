namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Classes
{
    /// <summary>
    /// One row of the settings summary. SectionName is the setting's LabelName, Data the value
    /// that is saved and DisplayValue the text shown.
    /// </summary>
    public class DataList
    {
        public string SectionName { get; set; }
        public string SummarySectionName { get; set; }
        public string Data { get; set; }
        public string DisplayValue { get; set; }
    }
}
