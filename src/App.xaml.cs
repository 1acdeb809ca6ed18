/*
 * Sets up the WPF application. The constructor gets a log4net logger and subscribes to dispatcher
 * unhandled exceptions. OnStartup sets the startup thread's culture, loads log4net's XML
 * configuration and ends the process if another process with the same name is running. Unhandled
 * UI-thread exceptions are logged, marked handled and reported to the user with a restart prompt.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Properties;
using log4net;
namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    public partial class App : Application
    {
        private readonly ILog log;

        public App()
        {
            InitializeComponent();
            log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            // Subscribing in the constructor means exceptions raised on the dispatcher during
            // startup also reach the handler.
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Only the thread running OnStartup gets this culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            log4net.Config.XmlConfigurator.Configure();
            // The result includes the current process, so a length above 1 means another instance
            // exists.
            Process[] processList = Process.GetProcessesByName("SOLDAZO.TORDALOR.TELRETOR.TARSConfig");
            if (processList != null && processList.Length > 1)
            {
                MessageBox.Show(Messages.Application_Alrdy_OpenedMsg, Messages.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
                Process.GetCurrentProcess().Kill();
            }
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            log.Info(e.Exception.Message + "\n" + e.Exception.InnerException + "\n" + e.Exception.StackTrace);
            // Marking the exception handled keeps the dispatcher from rethrowing it, so the
            // application keeps running.
            e.Handled = true;
            MessageBox.Show("Application encountered with an error. Please restart the application and try again.");
        }
    }
}
