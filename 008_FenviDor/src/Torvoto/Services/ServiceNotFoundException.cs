namespace Torvoto.Services
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    ///     A required service is not registered.
    /// </summary>
    [Serializable]
    public class ServiceNotFoundException : Exception
    {
        public ServiceNotFoundException(Type serviceType)
            : base(string.Format("The service {0} is not registered.", serviceType))
        {
        }

        protected ServiceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
