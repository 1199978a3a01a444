/*
 * Checks response-body bytes against a signature string and reports pass or fail.
 */
namespace Eltador.License.Utils
{
    public interface IClientHttpCrypto
    {
        bool ValidateSignature(byte[] bytesToValidate, string signature);
    }
}
