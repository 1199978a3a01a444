/*
 * Kinds of key; ClientLicenseCrypto maps the token's type claim onto these.
 */
namespace Eltador.License.Dto
{
    public enum LicenseKeyType
    {
        Unknown,
        LicenseKey,
        SessionKey,
        OfflineKey,
        GracePeriodToken
    }
}
