/*
 * Binds the CAN settings page to the main window's shared data context when the page is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Views
{
    /// <summary>
    /// Interaction logic for CANSettingsPage.xaml
    /// </summary>
    public partial class CANSettingsPage : Page
    {
        public CANSettingsPage()
        {
            InitializeComponent();

            // The cast assumes the application's main window is a MainWindow, and construction
            // throws otherwise.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            layoutGrid.DataContext = mainWindow.DataContext;
        }

    }
}
