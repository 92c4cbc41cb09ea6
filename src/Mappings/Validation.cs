/*
 * Carries a Penneo validation's fields in a COM-visible class that clients reach through
 * _IValidation. MapPeneoValidation reads a Penneo.Validation and returns a new instance. The
 * object it is called on keeps its own values, so a COM caller creates any Validation first and
 * then uses the returned one.
 */
using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik.Mappings
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only the members of _IValidation, and the
    /// ProgId lets late-bound clients create the class by name.
    /// </summary>
    [ComVisible(true)]
    [ProgId("MelleVik")]
    [Guid("A5E0AD54-3145-4C46-9CAD-4C11F820CAE4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(Mappings._IValidation))]
    public class Validation : Mappings._IValidation, IDisposable
    {
        #region Class variables

#pragma warning disable 1591

        public string Email { get; set; }
        public string EmailSubject { get; set; }
        public string EmailText { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
        public string Title { get; set; }
        public int ID { get; set; }

#pragma warning restore 1591


        #endregion

        public Validation MapPeneoValidation(Penneo.Validation PenValidation)
        {
            // Nullable Status and Id become 0 when absent, so a missing Penneo status and a real
            // status 0 look the same here. Strings are copied as they are, nulls included.
            return new Validation
            {
                Email = PenValidation.Email,
                EmailSubject = PenValidation.EmailSubject,
                EmailText = PenValidation.EmailText,
                Name = PenValidation.Name,
                Status = PenValidation.Status ?? 0,
                Title = PenValidation.Title,
                ID = PenValidation.Id ?? 0
            };
        }

        #region IDisposable Support

        /// <summary>
        /// Dispose of objects in memory.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The body is empty, so SuppressFinalize is the only effect Dispose has.
        /// </summary>
        private void Dispose(bool disposing)
        {
        }

        ~Validation()
        {
            Dispose(false);
        }
        #endregion
    }
}
