namespace FenviDor.GraphicsDesigner
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A pasted graphic names a device that the copy recorded no type for (DeviceAddition); the paste
    /// commands show its message and abandon the paste.
    /// </summary>
    [Serializable]
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException()
        {
        }

        public DeviceNotFoundException(string message)
            : base(message)
        {
        }

        protected DeviceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
