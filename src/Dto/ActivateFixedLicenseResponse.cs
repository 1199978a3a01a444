/*
 * Carries the license status returned by ActivateFixedLicenseAsync; it has no logic.
 */
namespace Eltador.License.Dto
{
    public class ActivateFixedLicenseResponse
    {
        public LicenseStatus LicenseStatus { get; set; }
    }
}
