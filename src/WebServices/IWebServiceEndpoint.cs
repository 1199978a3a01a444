/*
 * Base address that LicenseClient resolves each operation path against.
 */
using System;

namespace Eltador.WebServices
{
    public interface IWebServiceEndpoint
    {
        Uri BaseAddress { get; }
    }
}
