using System;
using System.Runtime.Serialization;

namespace FenviDor.Device.Configuration
{
    /// <summary>
    /// No HMI configuration in the device catalogue has the id or name asked for.
    /// </summary>
    [Serializable]
    public class HmiNotConfiguratedException : Exception
    {
        public HmiNotConfiguratedException(string message)
            : base(message)
        {
        }

        protected HmiNotConfiguratedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
