using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik.Mappings
{
    /// <summary>
    /// The SigningRequest as exposed to COM,
    /// should be disposed after use
    /// </summary>
    [ProgId("MelleVik"), Guid("E501284E-DAC1-445B-AC42-431F4D545C2C"), ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(_ISigningRequest))]
    [ComVisible(true)]
    public class SigningRequest : IDisposable, _ISigningRequest
    {
        public string Email { get; set; }
        public string EmailSubject { get; set; }
        public string EmailText { get; set; }
        public string FailUrl { get; set; }
        public string RejectReason { get; set; }
        public int ReminderInterval { get; set; }
        public int Status { get; set; }
        public string SuccessUrl { get; set; }
        public int ID { get; set; }

        /// <summary>
        /// Maps a Penneo SigningRequest to a COM visible form
        /// </summary>
        /// <param name="PenRequest"></param>
        /// <returns></returns>
        public SigningRequest MapPeneoSigningRequest(Penneo.SigningRequest PenRequest)
        {
            // An unset reminder interval, status or id becomes 0.
            return new SigningRequest
            {
                Email = PenRequest.Email,
                EmailSubject = PenRequest.EmailSubject,
                EmailText = PenRequest.EmailText,
                FailUrl = PenRequest.FailUrl,
                RejectReason = PenRequest.RejectReason,
                ReminderInterval = PenRequest.ReminderInterval ?? 0,
                Status = PenRequest.Status ?? 0,
                SuccessUrl = PenRequest.SuccessUrl,
                ID = PenRequest.Id ?? 0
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
        ~SigningRequest()
        {
            // Called with false so that managed members are never touched from the finalizer
            // thread.
            Dispose(false);
        }
    }
}
