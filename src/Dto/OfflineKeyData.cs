/*
 * Parsed offline key: license id, issue and expiry times, and key/value pairs read from every
 * metadata claim; the key type is fixed.
 */
using System;
using System.Collections.Generic;

namespace Eltador.License.Dto
{
    public class OfflineKeyData: ILicenseKeyData
    {
        public LicenseKeyType Type => LicenseKeyType.OfflineKey;

        public string LicenseId { get; set; }

        public DateTime IssuedAt { get; set; }

        public DateTime Expires { get; set; }

        public ICollection<KeyValuePair<string, string>> Metadata { get; set; }
    }
}
