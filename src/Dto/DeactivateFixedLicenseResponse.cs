/*
 * Carries the license status returned by DeactivateFixedLicenseAsync; it has no logic.
 */
namespace Eltador.License.Dto
{
    public class DeactivateFixedLicenseResponse
    {
        public LicenseStatus LicenseStatus { get; set; }
    }
}
