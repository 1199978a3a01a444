/*
 * Reply to GetLicenseDataAsync: the server time, a grace-period token, the license id, its data
 * and its status.
 */
using System;

namespace Eltador.License.Dto
{
    public class GetLicenseDataResponse
    {
        public DateTime ServerUtcNow { get; set; }
        public string GracePeriodToken { get; set; }
        public string LicenseId { get; set; }
        public LicenseData LicenseData { get; set; }
        public LicenseStatus LicenseStatus { get; set; }
    }
}
