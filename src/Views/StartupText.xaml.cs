using System.Windows;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    /// <summary>
    /// Terms shown at start. Accept returns true from ShowDialog; Decline, or closing the window,
    /// does not, and MainWindow then shuts the application down.
    /// </summary>
    public partial class StartupText : Window
    {
        public StartupText()
        {
            InitializeComponent();
        }

        private void Accept_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Decline_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
