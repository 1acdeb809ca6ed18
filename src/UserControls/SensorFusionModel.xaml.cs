/*
 * Code-behind for a user control that takes the main window's view model as its own binding source
 * and opens clicked hyperlinks outside the application.
 */
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

/// <summary>
/// Interaction logic for SensorFusionModel.xaml
/// </summary>
namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.UserControls
{
    public partial class SensorFusionModel : UserControl
    {
        MainPageViewModel vm;
        public SensorFusionModel()
        {
            InitializeComponent();
            this.Loaded += SensorFusionModel_Loaded;
        }

        /// <summary>
        /// Runs on Loaded rather than in the constructor, so the main window already exists; the
        /// cast requires the window's DataContext to be a MainPageViewModel.
        /// </summary>
        void SensorFusionModel_Loaded(object sender, RoutedEventArgs e)
        {
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                var window = Application.Current.MainWindow as MainWindow;
                if (window != null)
                {
                    vm = (MainPageViewModel)window.DataContext;
                }
                this.DataContext = vm;
            }
        }

        /// <summary>
        /// Passes the hyperlink's NavigateUri text to Process.Start, so the link opens with the
        /// system's handler.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(((Hyperlink)sender).NavigateUri.ToString());
        }
    }
}
