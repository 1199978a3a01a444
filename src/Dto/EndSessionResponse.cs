/*
 * Reply to EndSessionAsync: a grace-period token, the server time and the license status.
 */
using System;

namespace Eltador.License.Dto
{
    public class EndSessionResponse
    {
        public string GracePeriodToken { get; set; }

        public DateTime ServerUtcNow { get; set; }

        public LicenseStatus LicenseStatus { get; set; }

    }
}
