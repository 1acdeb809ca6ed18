using System.Windows;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    /// <summary>
    /// Shows the AppRev, Barcode and BootRev lines read from the unit.
    /// </summary>
    public partial class ReadInfoPopup : Window
    {
        public ReadInfoPopup()
        {
            InitializeComponent();
        }
    }
}
