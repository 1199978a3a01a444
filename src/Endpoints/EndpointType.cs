/*
 * Environments a client can target; EndpointDependant maps each one to its own value.
 */
namespace Eltador.Endpoints
{
    public enum EndpointType
    {
        Production,
        Sandbox,
        Local
    }
}
