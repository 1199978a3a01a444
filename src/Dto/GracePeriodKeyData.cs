/*
 * Parsed grace-period token: the license id plus issue and expiry times read from the JWT, with a
 * fixed key type.
 */
using System;

namespace Eltador.License.Dto
{
    public class GracePeriodKeyData: ILicenseKeyData
    {
        public LicenseKeyType Type => LicenseKeyType.GracePeriodToken;

        public string LicenseId { get; set; }

        public DateTime IssuedAt { get; set; }

        public DateTime Expires { get; set; }
    }
}
