/*
 * Body of the EndSession call, sent as JSON with only the session key.
 */
namespace Eltador.License.Dto
{
    public class EndSessionRequest
    {
        public string SessionKey { get; set; }
    }
}
