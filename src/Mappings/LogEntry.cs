using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik.Mappings
{
    /// <summary>
    /// The logentry as exposed to COM,
    /// should be disposed after use
    /// </summary>
    [ProgId("MelleVik"), Guid("4D620B4C-1F29-4CC8-ADBE-E8C2A1D66101"), ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(_ILogEntry))]
    [ComVisible(true)]
    public class LogEntry : IDisposable, _ILogEntry
    {
        public DateTime EventDate { get; set; }
        public int EventHours { get; set; }
        public int EventMinutes { get; set; }
        public int EventSeconds { get; set; }
        public int EventType { get; set; }

        /// <summary>
        /// Maps a Penneo LogEntry to a COM visible form
        /// </summary>
        /// <param name="PenLogEntry"></param>
        /// <returns></returns>
        public LogEntry MapPeneoLogEntry(Penneo.LogEntry PenLogEntry)
        {
            // A missing event time becomes DateTime.MinValue, so hours, minutes and seconds all
            // come out as 0. For example, 14:05:09 gives EventHours 14, EventMinutes 5 and
            // EventSeconds 9.
            var eventDate = PenLogEntry.EventTime ?? new DateTime();
            return new LogEntry
            {
                EventDate = eventDate,
                EventHours = eventDate.Hour,
                EventMinutes = eventDate.Minute,
                EventSeconds = eventDate.Second,
                EventType = PenLogEntry.EventType
            };
        }

        /// <summary>
        /// Disposes any disposable objects stored..
        /// </summary>
        public void Dispose()
        {
            // There is nothing to release. This only keeps the standard dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        //when you have nothing to dispose...
        // ReSharper disable once UnusedParameter.Local
        void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Signifies need to clear unmanaged resources
        /// </summary>
        ~LogEntry()
        {
            // Called with false so that managed members are never touched from the finalizer
            // thread.
            Dispose(false);
        }
    }
}
