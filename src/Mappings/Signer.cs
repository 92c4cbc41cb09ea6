using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik.Mappings
{
    /// <summary>
    /// The Signer as exposed to COM,
    /// should be disposed after use
    /// </summary>
    [ProgId("MelleVik"), Guid("EA8941B4-40B2-42B2-B1A7-3D3C92D7E2E0"), ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(_ISigner))]
    [ComVisible(true)]
    public class Signer : IDisposable, _ISigner
    {
        public string Name { get; set; }
        public string OnBehalfOf { get; set; }
        public string SocialSecurityNumber { get; set; }
        public int ID { get; set; }

        /// <summary>
        /// Maps a Penneo Signer to a COM visible form
        /// </summary>
        /// <param name="PenSigner"></param>
        /// <returns></returns>
        public Signer MapPeneoSigner(Penneo.Signer PenSigner)
        {
            // Only the id gets a fallback, to 0. The text fields can arrive over COM as null.
            return new Signer
            {
                Name = PenSigner.Name,
                OnBehalfOf = PenSigner.OnBehalfOf,
                SocialSecurityNumber = PenSigner.SocialSecurityNumber,
                ID = PenSigner.Id ?? 0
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
        ~Signer()
        {
            // Called with false so that managed members are never touched from the finalizer
            // thread.
            Dispose(false);
        }
    }
}
