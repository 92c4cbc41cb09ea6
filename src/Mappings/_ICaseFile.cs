/*
 * Declares the dual COM interface of the case-file mapping: nine properties plus a mapping method,
 * each with a fixed DispId so late-bound calls keep their numbers if members are reordered.
 */
using System;
using System.Runtime.InteropServices;

namespace MelleVik.Mappings
{
    [ComVisible(true)]
    [Guid("173123BA-E241-45E3-8314-3B811FE1083F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ICaseFile
    {
        #region Properties
        [DispId(1)]
        DateTime Created { get; set; }

        [DispId(2)]
        DateTime ExpireAt { get; set; }

        [DispId(3)]
        string MetaData { get; set; }

        [DispId(4)]
        DateTime SendAt { get; set; }

        [DispId(5)]
        int SignIteration { get; set; }

        [DispId(6)]
        int Status { get; set; }

        [DispId(7)]
        string Title { get; set; }

        [DispId(8)]
        int VisibilityMode { get; set; }

        [DispId(9)]
        int ID { get; set; }

        /// <summary>
        /// Returns the unqualified CaseFile, which is distinct from the Penneo.CaseFile it takes.
        /// </summary>
        [DispId(10)]
        CaseFile MapPeneoCaseFile(Penneo.CaseFile PenCase);

        #endregion
    }
}
