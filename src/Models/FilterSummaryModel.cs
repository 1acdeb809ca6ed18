/*
 * Holds one filter's summary for data binding: an identity (Id, Name, Description, Order), six
 * numeric values Ik0 to Ik5 and five numeric values Ok1 to Ok5, plus a read-only flag and an
 * enabled flag for each numeric value. Each notifying setter stores its value and then calls
 * RaisePropertyChanged with the property's exact name, so a bound view re-reads that one property.
 * The class keeps the flags but never checks them itself; its numeric setters accept writes
 * whatever the flags say, so any locking of fields is up to whatever consumes the flags. Numeric
 * values are normalised by Helpers.CommonHelper.GetRoundedNumber before they are stored.
 */
using System;
using System.ComponentModel;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Models
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that bindings refresh on change; every property except
    /// Type and CreatedDate takes part in this.
    /// </summary>
    public class FilterSummaryModel:INotifyPropertyChanged
    {
        private string id;

        public string Id
        {
            get { return id; }
            // The event fires on every assignment, even when the new value equals the old one, so
            // listeners can see repeated notifications for a single unchanged value.
            set { id = value; this.RaisePropertyChanged("Id"); }
        }
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; this.RaisePropertyChanged("Name"); }
        }
        
        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; this.RaisePropertyChanged("Description"); }
        }
        
        /// <summary>
        /// Order is stored as given, with no range or uniqueness check, so duplicate or negative
        /// orders are allowed here.
        /// </summary>
        private int order;

        public int Order
        {
            get { return order; }
            set { order = value; this.RaisePropertyChanged("Order"); }
        }
        /// <summary>
        /// The numeric fields hold only what GetRoundedNumber returns, never the raw assigned
        /// value.
        /// </summary>
        private double ik0;

        public double Ik0
        {
            get { return ik0; }
            // Reading Ik0 back after setting it gives the result of GetRoundedNumber, which need
            // not equal the value that was assigned; compare against the getter, not the input,
            // when checking for changes.
            set { ik0 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ik0"); }
        }
        private double ik1;

        public double Ik1
        {
            get { return ik1; }
            set { ik1 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ik1"); }
        }
        private double ik2;

        public double Ik2
        {
            get { return ik2; }
            set { ik2 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ik2"); }
        }
        private double ik3;

        public double Ik3
        {
            get { return ik3; }
            set { ik3 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ik3"); }
        }
        private double ik4;

        public double Ik4
        {
            get { return ik4; }
            set { ik4 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ik4"); }
        }
        private double ik5;

        public double Ik5
        {
            get { return ik5; }
            set { ik5 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ik5"); }
        }
        /// <summary>
        /// The Ok series starts at 1 while the Ik series starts at 0, so there is an Ik0 but no
        /// Ok0; code that loops over both series by index must allow for this offset.
        /// </summary>
        private double ok1;

        public double Ok1
        {
            get { return ok1; }
            set { ok1 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ok1"); }
        }
        private double ok2;

        public double Ok2
        {
            get { return ok2; }
            set { ok2 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ok2"); }
        }
        private double ok3;

        public double Ok3
        {
            get { return ok3; }
            set { ok3 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ok3"); }
        }
        private double ok4;

        public double Ok4
        {
            get { return ok4; }
            set { ok4 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ok4"); }
        }
        private double ok5;

        public double Ok5
        {
            get { return ok5; }
            set { ok5 = Helpers.CommonHelper.GetRoundedNumber(value); this.RaisePropertyChanged("Ok5"); }
        }
        /// <summary>
        /// Type and CreatedDate are auto-properties that raise no PropertyChanged, so a view bound
        /// to them will not update if they change after binding.
        /// </summary>
        public string Type { get; set; }
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Name and Description each have only a read-only flag, while Order has only an enabled
        /// flag; there is no matching pair for these three as there is for the numeric values.
        /// </summary>
        private bool isNameReadOnly;

        public bool IsNameReadOnly
        {
            get { return isNameReadOnly; }
            set { isNameReadOnly = value; this.RaisePropertyChanged("IsNameReadOnly"); }
        }
        private bool isDescReadOnly;

        public bool IsDescReadOnly
        {
            get { return isDescReadOnly; }
            set { isDescReadOnly = value; this.RaisePropertyChanged("IsDescReadOnly"); }
        }

        private bool isOrderEnabled;
        public bool IsOrderEnabled
        {
            get { return isOrderEnabled; }
            set { isOrderEnabled = value; this.RaisePropertyChanged("IsOrderEnabled"); }
        }

        /// <summary>
        /// Each numeric value has two independent flags, read-only and enabled; nothing here keeps
        /// them consistent, so any combination, such as enabled but read-only, can be set.
        /// </summary>
        private bool isIK0ReadOnly;

        public bool IsIK0ReadOnly
        {
            get { return isIK0ReadOnly; }
            set { isIK0ReadOnly = value; this.RaisePropertyChanged("IsIK0ReadOnly"); }
        }

        private bool isIK1ReadOnly;

        public bool IsIK1ReadOnly
        {
            get { return isIK1ReadOnly; }
            set { isIK1ReadOnly = value; this.RaisePropertyChanged("IsIK1ReadOnly"); }
        }

        private bool isIK2ReadOnly;

        public bool IsIK2ReadOnly
        {
            get { return isIK2ReadOnly; }
            set { isIK2ReadOnly = value; this.RaisePropertyChanged("IsIK2ReadOnly"); }
        }
        private bool isIK3ReadOnly;

        public bool IsIK3ReadOnly
        {
            get { return isIK3ReadOnly; }
            set { isIK3ReadOnly = value; this.RaisePropertyChanged("IsIK3ReadOnly"); }
        }

        private bool isIK4ReadOnly;

        public bool IsIK4ReadOnly
        {
            get { return isIK4ReadOnly; }
            set { isIK4ReadOnly = value; this.RaisePropertyChanged("IsIK4ReadOnly"); }
        }

        private bool isIK5ReadOnly;

        public bool IsIK5ReadOnly
        {
            get { return isIK5ReadOnly; }
            set { isIK5ReadOnly = value; this.RaisePropertyChanged("IsIK5ReadOnly"); }
        }

        private bool isOK1ReadOnly;

        public bool IsOK1ReadOnly
        {
            get { return isOK1ReadOnly; }
            set { isOK1ReadOnly = value; this.RaisePropertyChanged("IsOK1ReadOnly"); }
        }

        private bool isOK2ReadOnly;

        public bool IsOK2ReadOnly
        {
            get { return isOK2ReadOnly; }
            set { isOK2ReadOnly = value; this.RaisePropertyChanged("IsOK2ReadOnly"); }
        }
        private bool isOK3ReadOnly;

        public bool IsOK3ReadOnly
        {
            get { return isOK3ReadOnly; }
            set { isOK3ReadOnly = value; this.RaisePropertyChanged("IsOK3ReadOnly"); }
        }
        private bool isOK4ReadOnly;

        public bool IsOK4ReadOnly
        {
            get { return isOK4ReadOnly; }
            set { isOK4ReadOnly = value; this.RaisePropertyChanged("IsOK4ReadOnly"); }
        }

        private bool isOK5ReadOnly;

        public bool IsOK5ReadOnly
        {
            get { return isOK5ReadOnly; }
            set { isOK5ReadOnly = value; this.RaisePropertyChanged("IsOK5ReadOnly"); }
        }


        /// <summary>
        /// The enabled flags default to false, like the read-only flags, so every numeric value
        /// starts disabled and writable until a caller sets them.
        /// </summary>
        private bool isIK0Enabled;
        public bool IsIK0Enabled
        {
            get { return isIK0Enabled; }
            set { isIK0Enabled = value; this.RaisePropertyChanged("IsIK0Enabled"); }
        }

        private bool isIK1Enabled;

        public bool IsIK1Enabled
        {
            get { return isIK1Enabled; }
            set { isIK1Enabled = value; this.RaisePropertyChanged("IsIK1Enabled"); }
        }

        private bool isIK2Enabled;

        public bool IsIK2Enabled
        {
            get { return isIK2Enabled; }
            set { isIK2Enabled = value; this.RaisePropertyChanged("IsIK2Enabled"); }
        }
        private bool isIK3Enabled;

        public bool IsIK3Enabled
        {
            get { return isIK3Enabled; }
            set { isIK3Enabled = value; this.RaisePropertyChanged("IsIK3Enabled"); }
        }

        private bool isIK4Enabled;

        public bool IsIK4Enabled
        {
            get { return isIK4Enabled; }
            set { isIK4Enabled = value; this.RaisePropertyChanged("IsIK4Enabled"); }
        }

        private bool isIK5Enabled;

        public bool IsIK5Enabled
        {
            get { return isIK5Enabled; }
            set { isIK5Enabled = value; this.RaisePropertyChanged("IsIK5Enabled"); }
        }

        private bool isOK1Enabled;

        public bool IsOK1Enabled
        {
            get { return isOK1Enabled; }
            set { isOK1Enabled = value; this.RaisePropertyChanged("IsOK1Enabled"); }
        }

        private bool isOK2Enabled;

        public bool IsOK2Enabled
        {
            get { return isOK2Enabled; }
            set { isOK2Enabled = value; this.RaisePropertyChanged("IsOK2Enabled"); }
        }
        private bool isOK3Enabled;

        public bool IsOK3Enabled
        {
            get { return isOK3Enabled; }
            set { isOK3Enabled = value; this.RaisePropertyChanged("IsOK3Enabled"); }
        }
        private bool isOK4Enabled;

        public bool IsOK4Enabled
        {
            get { return isOK4Enabled; }
            set { isOK4Enabled = value; this.RaisePropertyChanged("IsOK4Enabled"); }
        }

        private bool isOK5Enabled;

        public bool IsOK5Enabled
        {
            get { return isOK5Enabled; }
            set { isOK5Enabled = value; this.RaisePropertyChanged("IsOK5Enabled"); }
        }
        /// <summary>
        /// Subscribers receive the property name string passed by each setter; a string that is
        /// misspelled or does not match the property's name would leave a binding stale with no
        /// error.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Private, so only this class's own setters raise notifications; outside code cannot force
        /// a refresh of a property.
        /// </summary>
        private void RaisePropertyChanged(string name)
        {
            // The null-conditional operator reads the delegate once and skips the call when there
            // are no subscribers, so setting a property before any view binds does not throw.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
