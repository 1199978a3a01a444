/*
 * Header names and a value: SignatureValidatingHttpProvider sends the enable header and reads the
 * signature header.
 */
namespace Eltador.License.Dto
{
    public static class LicenseRequestConstants
    {
        public const string SignatureHeaderName = "X-Signature";
        public const string EnableResponseSigningHeaderName = "X-EnableResponseSigning";
        public const string EnableResponseSigningEnabledValue = "true";
    }
}
