namespace FenviDor.Hmi.Device
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>A device the project uses has no driver configuration on this machine; the message names it.</summary>
    [Serializable]
    public class DeviceConfigurationMissingException : Exception
    {
        public DeviceConfigurationMissingException()
        {
        }

        public DeviceConfigurationMissingException(string message)
            : base(message)
        {
        }

        protected DeviceConfigurationMissingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
