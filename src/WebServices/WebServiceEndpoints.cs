/*
 * Builds endpoints for one environment, fixed at construction. It takes that environment's string
 * and parses it as an absolute Uri, so a null or relative string throws.
 */
using System;
using Eltador.Endpoints;

namespace Eltador.WebServices
{
    public class WebServiceEndpoints : IWebServiceEndpoints
    {
        private readonly EndpointType _endpointType;

        public WebServiceEndpoints(EndpointType endpointType)
        {
            _endpointType = endpointType;
        }

        public IWebServiceEndpoint CreateEndpoint(EndpointDependant<string> endpoint)
        {
            return new WebServiceEndpoint(new Uri(endpoint.Get(_endpointType)));
        }
    }
}
