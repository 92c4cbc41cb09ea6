/*
 * Declares the dual COM interface of the signing-request mapping. It holds the email fields,
 * success and fail URLs, reject reason, reminder interval, status and ID, with a method that maps
 * a Penneo.SigningRequest.
 */
using System;
using System.Runtime.InteropServices;

namespace MelleVik.Mappings
{
    [ComVisible(true)]
    [Guid("842880C3-DB40-4D8F-817A-FC5839F762D7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ISigningRequest
    {
        #region Properties

        [DispId(1)]
        string Email { get; set; }

        [DispId(2)]
        string EmailSubject { get; set; }

        [DispId(3)]
        string EmailText { get; set; }

        [DispId(4)]
        string FailUrl { get; set; }

        [DispId(5)]
        string RejectReason { get; set; }

        [DispId(6)]
        int ReminderInterval { get; set; }

        [DispId(7)]
        int Status { get; set; }

        [DispId(8)]
        string SuccessUrl { get; set; }

        [DispId(9)]
        int ID { get; set; }

        /// <summary>
        /// DispId 10 follows the nine properties, and the method returns the unqualified
        /// SigningRequest.
        /// </summary>
        [DispId(10)]
        SigningRequest MapPeneoSigningRequest(Penneo.SigningRequest PenRequest);
        #endregion
    }
}
