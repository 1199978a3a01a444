/*
 * Licence type plus an expiry; Expires is nullable, so it stays null when no date is given.
 */
using System;

namespace Eltador.License.Dto
{
    public class LicenseData
    {
        public LicenseType Type { get; set; }

        public DateTime? Expires { get; set; }
    }
}
