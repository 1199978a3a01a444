/*
 * Turns a per-environment address set into one endpoint for the implementation's chosen
 * environment.
 */
using Eltador.Endpoints;

namespace Eltador.WebServices
{
    public interface IWebServiceEndpoints
    {
        IWebServiceEndpoint CreateEndpoint(EndpointDependant<string> endpoint);
    }
}
