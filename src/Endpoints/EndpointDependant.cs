namespace Eltador.Endpoints
{
    public class EndpointDependant<T>
    {
        public T Production { get; set; }

        public T Sandbox { get; set; }

        public T Local { get; set; }
    }
}
