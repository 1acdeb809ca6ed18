/*
 * Plain data holders: an option and value text pair, and an item with Id, display Text and
 * ToolTip.
 */
namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels
{
    public class ReadInfoValues
    {
        public string Option { get; set; }

        public string Value { get; set; }
    }

    public class TARSDataItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
    }
}
