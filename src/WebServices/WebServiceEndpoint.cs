/*
 * Holds a base address that is set once in the constructor and never changed.
 */
using System;

namespace Eltador.WebServices
{
    public class WebServiceEndpoint : IWebServiceEndpoint
    {
        public WebServiceEndpoint(Uri baseAddress)
        {
            BaseAddress = baseAddress;
        }

        public Uri BaseAddress { get; }
    }
}
