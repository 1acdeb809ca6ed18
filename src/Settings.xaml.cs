/*
 * Code-behind for a WPF page; its constructor only loads the content defined in XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using log4net;
using System.Windows.Markup;
using Newtonsoft.Json;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : Page
    {
        public Settings()
        {
            InitializeComponent();
        }
    }
}
