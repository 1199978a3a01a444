/*
 * Holds one value per environment and returns the one for the given EndpointType. An unset entry
 * gives the type's default, which is null for a string. A value outside the three names, such as
 * (EndpointType)3, throws ArgumentOutOfRangeException.
 */
using System;

namespace Eltador.Endpoints
{
    public class EndpointDependant<T>
    {
        public T Production { get; set; }

        public T Sandbox { get; set; }

        public T Local { get; set; }

        public T Get(EndpointType endpointType)
        {
            return endpointType switch
            {
                EndpointType.Production => Production,
                EndpointType.Sandbox => Sandbox,
                EndpointType.Local => Local,
                _ => throw new ArgumentOutOfRangeException(nameof(endpointType))
            };
        }
    }
}
