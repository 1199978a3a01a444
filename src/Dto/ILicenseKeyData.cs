/*
 * Common shape of every parsed key: a fixed kind plus the license id.
 */
namespace Eltador.License.Dto
{
    public interface ILicenseKeyData
    {
        LicenseKeyType Type { get; }

        string LicenseId { get; set; }
    }
}
