namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : Page
    {
        /// <summary>
        /// horizontal Border Height
        /// </summary>
        public double horizontalBorderHeight = SystemParameters.PrimaryScreenHeight;

        /// <summary>
        /// vertical Border Width
        /// </summary>
        public double verticalBorderWidth = SystemParameters.PrimaryScreenWidth;

        /// <summary>
        /// Setting Constants.DefaultAssestFilePath to specify the path for help file
        /// </summary>
        private string path = string.Format("{0}{1}", Constants.DefaultAssestFilePath, "\\Assets\\Files\\TARIMUUserManual.pdf");

        /// <summary>
        /// Destination path
        /// </summary>
        private string destPath = Constants.AppProgramDataFolder + "TARIMUUserManual.pdf";

        /// <summary>
        /// Initializes a new instance of the Help class
        /// </summary>
        public Help()
        {
            this.InitializeComponent();

            // A missing source file yields a default placeholder date rather than an exception.
            DateTime sourceFileModifiedDate = File.GetLastWriteTime(this.path);

            if (File.Exists(this.destPath))
            {
                // File.Copy keeps the source's write time, so the copy is refreshed only when the
                // bundled manual changes.
                if (File.GetLastWriteTime(this.destPath) != sourceFileModifiedDate)
                {
                    // The copy is marked hidden, and copying over a hidden file throws even with
                    // overwrite, so it is deleted first.
                    File.Delete(this.destPath);
                    File.Copy(this.path, this.destPath, true);
                    File.SetAttributes(this.destPath, File.GetAttributes(this.destPath) | FileAttributes.Hidden);
                }
            }
            else
            {
                File.Copy(this.path, this.destPath, true);
            }

            this.pdfViewer.NavigateToString("<HTML SCROLLING=\"NO\"> <body> <IFRAME style='position: absolute; height: 98 %; width:100%; border: none; overflow:hidden;' SCROLLING=\"NO\" SRC=" + this.destPath + " ></IFRAME> </body> </HTML>");
        }
    }
}
