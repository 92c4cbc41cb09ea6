/*
 * Declares the dual COM interface that Validation sets as its default, so COM clients reach that
 * class only through these seven properties and MapPeneoValidation.
 */
using System;
using System.Runtime.InteropServices;

namespace MelleVik.Mappings
{
    [ComVisible(true)]
    [Guid("D2A1F9BE-8474-4FE9-8755-FF37EB9E0449")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _IValidation
    {
        #region Properties

        [DispId(1)]
        string Email { get; set; }

        [DispId(2)]
        string EmailSubject { get; set; }

        [DispId(3)]
        string EmailText { get; set; }

        [DispId(4)]
        string Name { get; set; }

        [DispId(5)]
        int Status { get; set; }

        [DispId(6)]
        string Title { get; set; }

        [DispId(7)]
        int ID { get; set; }

        /// <summary>
        /// Status and ID are int here, so the implementation maps null Penneo values to 0.
        /// </summary>
        [DispId(8)]
        Validation MapPeneoValidation(Penneo.Validation PenValidation);

        #endregion
    }
}
