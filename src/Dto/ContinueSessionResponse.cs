/*
 * Reply to ContinueSessionAsync: a session key, a grace-period token, two server times and the
 * license status.
 */
using System;

namespace Eltador.License.Dto
{
    public class ContinueSessionResponse
    {
        public string SessionKey { get; set; }

        public string GracePeriodToken { get; set; }

        public DateTime ServerUtcNow { get; set; }

        public DateTime ServerUtcValidUntil { get; set; }

        public LicenseStatus LicenseStatus { get; set; }

    }
}
