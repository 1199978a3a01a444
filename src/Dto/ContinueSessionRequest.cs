/*
 * Body of the ContinueSession call, sent as JSON with only the session key.
 */
namespace Eltador.License.Dto
{
    public class ContinueSessionRequest
    {
        public string SessionKey { get; set; }
    }
}
