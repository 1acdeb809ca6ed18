namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig
{
    using System;
    using System.Diagnostics;

    public class Log
    {
        /// <summary>
        /// To save error log in the application event log
        /// </summary>
        /// <param name="message">Exception message</param>
        public void SaveError(string message)
        {
            using (EventLog eventLog = new EventLog("Application"))
            {
                string eventMessage = string.Format("An unhandled exception occurred: {0}", message);

                // Source must be set before WriteEntry, which otherwise throws; an unregistered
                // source is created on first write.
                eventLog.Source = "Application";
                eventLog.WriteEntry(eventMessage);
            }
        }
    }
}
