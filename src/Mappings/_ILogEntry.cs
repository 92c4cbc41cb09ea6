/*
 * Declares the dual COM interface of the log-entry mapping under DispIds 1 to 6. It holds an event
 * date, the hour, minute and second as separate integers, an event type and a mapping method.
 */
using System;
using System.Runtime.InteropServices;

namespace MelleVik.Mappings
{
    [Guid("F0F0951F-658E-4695-AB42-33141D892E13")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ILogEntry
    {
        #region Properties

        [DispId(1)]
        DateTime EventDate { get; set; }

        [DispId(2)]
        int EventHours { get; set; }

        [DispId(3)]
        int EventMinutes { get; set; }

        [DispId(4)]
        int EventSeconds { get; set; }

        [DispId(5)]
        int EventType { get; set; }

        [DispId(6)]
        LogEntry MapPeneoLogEntry(Penneo.LogEntry PenLogEntry);

        #endregion
    }
}
