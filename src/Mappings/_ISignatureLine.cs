/*
 * Declares the dual COM interface of the signature-line mapping under DispIds 1 to 6. It holds
 * conditions, role, signing time, sign order and ID, plus a method that maps a
 * Penneo.SignatureLine.
 */
using System;
using System.Runtime.InteropServices;

namespace MelleVik.Mappings
{
    [Guid("137FD2AF-90A6-4264-B7E3-31F0B4E222BA")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ISignatureLine
    {
        #region Properties

        [DispId(1)]
        string Conditions { get; set; }

        [DispId(2)]
        string Role { get; set; }

        [DispId(3)]
        DateTime SignedAt { get; set; }

        [DispId(4)]
        int SignOrder { get; set; }

        [DispId(5)]
        int ID { get; set; }

        [DispId(6)]
        SignatureLine MapPeneoSignatureLine(Penneo.SignatureLine PenSignatureLine);

        #endregion
    }
}
