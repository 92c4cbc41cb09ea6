using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik.Mappings
{
    /// <summary>
    /// The document as exposed to COM,
    /// should be disposed after use
    /// </summary>
    [ProgId("MelleVik"), Guid("D2CE20EC-404F-447B-B59E-6B98C8A0F0C2"), ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(_IDocument))]
    [ComVisible(true)]
    public class Document : IDisposable, _IDocument
    {
        public DateTime Completed { get; set; }
        public DateTime Created { get; set; }
        public string DocumentId { get; set; }
        public string MetaData { get; set; }
        public DateTime Modified { get; set; }
        public string Options { get; set; }
        public string PdfFile { get; set; }
        public int Status { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public int ID { get; set; }
        public Array optss { get; set; }

        /// <summary>
        /// Maps a Penneo Document to a COM visible form
        /// </summary>
        /// <param name="PenDoc"></param>
        /// <returns></returns>
        public Document MapPeneoDoc(Penneo.Document PenDoc)
        {
            // Status and id fall back to 0 when Penneo leaves them unset. Options and optss are
            // never filled by this mapping, so they stay null on the returned object.
            return new Document
            {
                Completed = PenDoc.Completed,
                Created = PenDoc.Created,
                DocumentId = PenDoc.DocumentId,
                MetaData = PenDoc.MetaData,
                Modified = PenDoc.Modified,
                PdfFile = PenDoc.PdfFile,
                Status = PenDoc.Status ?? 0,
                Title = PenDoc.Title,
                Type = PenDoc.Type,
                ID = PenDoc.Id ?? 0
            };
        }

        /// <summary>
        /// Disposes any disposable objects stored..
        /// </summary>
        public void Dispose()
        {
            // There is nothing to release. This only keeps the standard dispose pattern for COM
            // callers.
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
        ~Document()
        {
            // Called with false so that managed members are never touched from the finalizer
            // thread.
            Dispose(false);
        }
    }
}
