/*
 * Outcome codes; ClientLicenseCrypto returns NoError, InvalidKey, FingerprintError or Expired from
 * these.
 */
namespace Eltador.License.Dto
{
    public enum LicenseError
    {
        NoError = 0,
        NoSeatLeft = 1,
        Expired = 2,
        Revoked = 3,
        InvalidKey = 4,
        FingerprintError = 5,
        ServiceIsUnavailable = 6
    }
}
