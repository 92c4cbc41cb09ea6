using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik.Mappings
{
    /// <summary>
    /// The SignatureLine as exposed to COM,
    /// should be disposed after use
    /// </summary>
    [ProgId("MelleVik"), Guid("CD7E6DCB-6CC3-428B-B1F1-D7854D628B23"), ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(_ISignatureLine))]
    [ComVisible(true)]
    public class SignatureLine : IDisposable, _ISignatureLine
    {
        public string Conditions { get; set; }
        public string Role { get; set; }
        public DateTime SignedAt { get; set; }
        public int SignOrder { get; set; }
        public int ID { get; set; }

        /// <summary>
        /// Maps a Penneo SignatureLine to a COM visible form
        /// </summary>
        /// <param name="PenSignatureLine"></param>
        /// <returns></returns>
        public SignatureLine MapPeneoSignatureLine(Penneo.SignatureLine PenSignatureLine)
        {
            // SignedAt and SignOrder are copied as they are. A missing id becomes 0.
            return new SignatureLine
            {
                Conditions = PenSignatureLine.Conditions,
                Role = PenSignatureLine.Role,
                SignedAt = PenSignatureLine.SignedAt,
                SignOrder = PenSignatureLine.SignOrder,
                ID = PenSignatureLine.Id ?? 0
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
        ~SignatureLine()
        {
            // Called with false so that managed members are never touched from the finalizer
            // thread.
            Dispose(false);
        }
    }
}
