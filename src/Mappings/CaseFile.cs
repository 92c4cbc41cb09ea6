using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik.Mappings
{
    /// <summary>
    /// The Casefile as exposed to COM,
    /// should be disposed after use
    /// </summary>
    [ProgId("MelleVik"), Guid("639E67FD-D577-4A86-82B0-65CF1140B2BD"), ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(_ICaseFile))]
    [ComVisible(true)]
    public class CaseFile : IDisposable, _ICaseFile
    {
        public DateTime Created { get; set; }
        public DateTime ExpireAt { get; set; }
        public string MetaData { get; set; }
        public DateTime SendAt { get; set; }
        public int SignIteration { get; set; }
        public int Status { get; set; }
        public string Title { get; set; }
        public int VisibilityMode { get; set; }
        public int ID { get; set; }

        /// <summary>
        /// Maps a Penneo CaseFile to a COM visible form
        /// </summary>
        /// <param name="PenCase"></param>
        /// <returns></returns>
        public CaseFile MapPeneoCaseFile(Penneo.CaseFile PenCase)
        {
            // Nullable Penneo values fall back to defaults here, so an unset expiry or send time
            // arrives over COM as DateTime.MinValue and an unset status, visibility mode or id as
            // 0. A caller cannot tell "unset" from a real zero.
            return new CaseFile
            {
                Created = PenCase.Created,
                ExpireAt = PenCase.ExpireAt ?? new DateTime(),
                MetaData = PenCase.MetaData,
                SendAt = PenCase.SendAt ?? new DateTime(),
                SignIteration = PenCase.SignIteration,
                Status = PenCase.Status ?? 0,
                Title = PenCase.Title,
                VisibilityMode = PenCase.VisibilityMode ?? 0,
                ID = PenCase.Id ?? 0
            };
        }

        /// <summary>
        /// Disposes any disposable objects stored..
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) holds nothing to release, so this call only keeps the standard pattern
            // in place for COM clients that call Dispose.
            Dispose(true);
            // Suppressing finalization here means the finalizer below runs only when a caller
            // never calls Dispose.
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
        ~CaseFile()
        {
            // The finalizer passes false so that, if managed fields are ever released in
            // Dispose(bool), they will not be touched during finalization.
            Dispose(false);
        }
    }
}
