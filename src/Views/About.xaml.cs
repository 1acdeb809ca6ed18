namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows.Controls;

    public partial class About : Page
    {
        /// <summary>
        /// Initializes a new instance of the About class.
        /// </summary>
        public About()
        {
            this.InitializeComponent();

            // FileVersion comes from the file's version resource, not the assembly version, and
            // can be null.
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            this.versionId.Text = version;
        }
    }
}
