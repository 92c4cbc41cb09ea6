/*
 * Declares the dual COM interface of the signer mapping under DispIds 1 to 5. It exposes name,
 * on-behalf-of, social security number and ID, and a method that maps a Penneo.Signer.
 */
using System;
using System.Runtime.InteropServices;

namespace MelleVik.Mappings
{
    [ComVisible(true)]
    [Guid("D6BF8937-11B5-4E6A-8243-1AD72444FC2F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ISigner
    {
        #region Properties
        [DispId(1)]
        string Name { get; set; }

        [DispId(2)]
        string OnBehalfOf { get; set; }

        [DispId(3)]
        string SocialSecurityNumber { get; set; }

        [DispId(4)]
        int ID { get; set; }

        [DispId(5)]
        Signer MapPeneoSigner(Penneo.Signer PenSigner);
        #endregion
    }
}
