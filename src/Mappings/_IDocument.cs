/*
 * Declares the dual COM interface of the document mapping, with eleven properties and a mapping
 * method under fixed DispIds. The dates, Status and ID are value types, so a mapping has to supply
 * some value for each even when its source has none.
 */
using System;
using System.Runtime.InteropServices;

namespace MelleVik.Mappings
{
    [ComVisible(true)]
    [Guid("B56DC590-BF4F-493A-9245-BB81EC46C504")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _IDocument
    {
        #region Properties

        [DispId(1)]
        DateTime Completed { get; set; }

        [DispId(2)]
        DateTime Created { get; set; }

        [DispId(3)]
        string DocumentId { get; set; }

        [DispId(4)]
        string MetaData { get; set; }

        [DispId(5)]
        DateTime Modified { get; set; }

        [DispId(6)]
        string Options { get; set; }

        [DispId(7)]
        string PdfFile { get; set; }

        [DispId(8)]
        int Status { get; set; }

        [DispId(9)]
        string Title { get; set; }

        [DispId(10)]
        string Type { get; set; }

        [DispId(11)]
        int ID { get; set; }

        /// <summary>
        /// Returns the unqualified Document, not Penneo.Document.
        /// </summary>
        [DispId(12)]
        Document MapPeneoDoc(Penneo.Document PenDoc);

        #endregion
    }
}
