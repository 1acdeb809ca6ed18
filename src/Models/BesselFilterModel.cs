/*
 * Holds the Model Filters tab state for data binding: the lists to choose from, the current
 * choices, enable flags for the three output-filter boxes and the Kalman texts. Each setter stores
 * the value and then raises PropertyChanged with a literal name, even when the value is unchanged.
 * The class checks nothing and derives nothing, so a chosen item is not tested against its list.
 */
using SOLDAZO.TORDALOR.TELRETOR.TARSConfig.ViewModels;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models
{
    /// <summary>
    /// State of the Model Filters tab: the broadcast formats, the five filter choices and the
    /// Kalman weight and window size. Every set notifies, so the bound boxes follow the code.
    /// </summary>
    public class BesselFilterModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Replacing a whole list raises PropertyChanged here; adding to or removing from a list is
        /// reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<TARSDataItem> inclinationFormatList;
        private ObservableCollection<TARSDataItem> gyroFormatList;
        private ObservableCollection<TARSDataItem> accelFormatList;
        private ObservableCollection<TARSDataItem> kalmanWeightList;
        private ObservableCollection<TARSDataItem> kalmanWindowsizeList;
        /// <summary>
        /// The chosen broadcast format for each sensor; null until set.
        /// </summary>
        private TARSDataItem selInclinationFormat;
        private TARSDataItem selGyroFormat;
        private TARSDataItem selAccelFormat;
        /// <summary>
        /// Five filter choices: one output filter for inclination, and an input and an output
        /// filter each for gyro and accel.
        /// </summary>
        private TARSDataItem selIncOutputFilter;
        private TARSDataItem selGyroInputFilter;
        private TARSDataItem selGyroOutputFilter;
        private TARSDataItem selAccelInputFilter;
        private TARSDataItem selAccelOutputFilter;
        /// <summary>
        /// These start true, so the three output-filter boxes are enabled until code turns them
        /// off.
        /// </summary>
        private bool isIncOutputFilterEnabled = true;
        private bool isSelGyroOutputFilterEnabled = true;
        private bool isSelAccelOutputFilterEnabled = true;
        /// <summary>
        /// Kept as text; nothing here parses or range-checks them, and null or empty is accepted.
        /// </summary>
        private string selKalmanWeightText;
        private string selWindowSizeText;

        public ObservableCollection<TARSDataItem> InclinationFormatList
        {
            get { return inclinationFormatList; }
            // The string must match the property name exactly, or bound controls miss the change;
            // the same holds for every setter below.
            set { inclinationFormatList = value; this.RaisePropertyChanged("InclinationFormatList"); }
        }

        public ObservableCollection<TARSDataItem> GyroFormatList
        {
            get { return gyroFormatList; }
            set { gyroFormatList = value; this.RaisePropertyChanged("GyroFormatList"); }
        }

        public ObservableCollection<TARSDataItem> AccelFormatList
        {
            get { return accelFormatList; }
            set { accelFormatList = value; this.RaisePropertyChanged("AccelFormatList"); }
        }

        public ObservableCollection<TARSDataItem> KalmanWeightList
        {
            get { return kalmanWeightList; }
            set { kalmanWeightList = value; this.RaisePropertyChanged("KalmanWeightList"); }
        }

        public ObservableCollection<TARSDataItem> KalmanWindowsizeList
        {
            get { return kalmanWindowsizeList; }
            set { kalmanWindowsizeList = value; this.RaisePropertyChanged("KalmanWindowsizeList"); }
        }

        public TARSDataItem SelInclinationFormat
        {
            get { return selInclinationFormat; }
            set { selInclinationFormat = value; this.RaisePropertyChanged("SelInclinationFormat"); }
        }

        public TARSDataItem SelGyroFormat
        {
            get { return selGyroFormat; }
            set { selGyroFormat = value; this.RaisePropertyChanged("SelGyroFormat"); }
        }

        public TARSDataItem SelAccelFormat
        {
            get { return selAccelFormat; }
            set { selAccelFormat = value; this.RaisePropertyChanged("SelAccelFormat"); }
        }

        /// <summary>
        /// Inclination has only this output filter; no input filter property exists for it.
        /// </summary>
        public TARSDataItem SelIncOutputFilter
        {
            get { return selIncOutputFilter; }
            set { selIncOutputFilter = value; this.RaisePropertyChanged("SelIncOutputFilter"); }
        }

        public TARSDataItem SelGyroInputFilter
        {
            get { return selGyroInputFilter; }
            set { selGyroInputFilter = value; this.RaisePropertyChanged("SelGyroInputFilter"); }
        }

        public TARSDataItem SelGyroOutputFilter
        {
            get { return selGyroOutputFilter; }
            set { selGyroOutputFilter = value; this.RaisePropertyChanged("SelGyroOutputFilter"); }
        }

        public TARSDataItem SelAccelInputFilter
        {
            get { return selAccelInputFilter; }
            set { selAccelInputFilter = value; this.RaisePropertyChanged("SelAccelInputFilter"); }
        }

        public TARSDataItem SelAccelOutputFilter
        {
            get { return selAccelOutputFilter; }
            set { selAccelOutputFilter = value; this.RaisePropertyChanged("SelAccelOutputFilter"); }
        }

        /// <summary>
        /// Pairs with SelIncOutputFilter, just as the two flags below pair with the gyro and accel
        /// output filters.
        /// </summary>
        public bool IsIncOutputFilterEnabled
        {
            get { return isIncOutputFilterEnabled; }
            set { isIncOutputFilterEnabled = value; this.RaisePropertyChanged("IsIncOutputFilterEnabled"); }
        }

        public bool IsSelGyroOutputFilterEnabled
        {
            get { return isSelGyroOutputFilterEnabled; }
            set { isSelGyroOutputFilterEnabled = value; this.RaisePropertyChanged("IsSelGyroOutputFilterEnabled"); }
        }

        public bool IsSelAccelOutputFilterEnabled
        {
            get { return isSelAccelOutputFilterEnabled; }
            set { isSelAccelOutputFilterEnabled = value; this.RaisePropertyChanged("IsSelAccelOutputFilterEnabled"); }
        }

        public string SelKalmanWeightText
        {
            get { return selKalmanWeightText; }
            set { selKalmanWeightText = value; this.RaisePropertyChanged("SelKalmanWeightText"); }
        }

        public string SelWindowSizeText
        {
            get { return selWindowSizeText; }
            set { selWindowSizeText = value; this.RaisePropertyChanged("SelWindowSizeText"); }
        }

        /// <summary>
        /// Null until a binding or other listener subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string name)
        {
            // The null-conditional call skips raising when no one listens; the sender is always
            // this model.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
