using System;
using System.Runtime.Serialization;

namespace Torvoto.Core
{
	/// <summary>
	/// Exception thrown when a service with a specific name was not found.
	/// </summary>
	[Serializable]
	public class ServiceNotFoundException : Exception
	{
		/// <summary>
		/// The name of the service that was not found.
		/// </summary>
		public string ServiceName { get; private set; }

		/// <summary>
		/// Creates a new ServiceNotFoundException object.
		/// </summary>
		/// <param name="serviceName">The name of the service that was not found</param>
		public ServiceNotFoundException(string serviceName)
		{
			// No message is passed on, so Message is the framework's default text and does not
			// include the service name.
			ServiceName = serviceName;
		}

		/// <summary>
		/// Creates a new ServiceNotFoundException object.
		/// </summary>
		/// <param name="serviceName">The name of the service that was not found</param>
		/// <param name="message">Exception message</param>
		public ServiceNotFoundException(string serviceName, string message)
			: base(message)
		{
			ServiceName = serviceName;
		}

		/// <summary>
		/// Creates a new ServiceNotFoundException object.
		/// </summary>
		/// <param name="serviceName">The name of the service that was not found</param>
		/// <param name="message">Exception message</param>
		/// <param name="inner">Inner exception</param>
		public ServiceNotFoundException(string serviceName, string message, Exception inner)
			: base(message, inner)
		{
			ServiceName = serviceName;
		}

		/// <summary>
		/// Creates a new ServiceNotFoundException object.
		/// </summary>
		/// <param name="serviceName">The name of the service that was not found</param>
		/// <param name="inner">Inner exception</param>
		public ServiceNotFoundException(string serviceName, Exception inner)
			: base(string.Format("Servie '{0}' not found.", serviceName), inner)
		{
			// The message is built from the name. A null name shows as empty quotes.
			ServiceName = serviceName;
		}

		/// <summary>
		/// Constructor for serializing.
		/// </summary>
		protected ServiceNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads back the value written by GetObjectData, so the key must match "ServiceName"
			// there exactly. Without this, the name would be null after crossing a serialization
			// boundary.
			ServiceName = info.GetString("ServiceName");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base Exception does not know about ServiceName, so it has to be stored here or
			// it is lost in serialization. The key must match the one read in the serialization
			// constructor.
			info.AddValue("ServiceName", ServiceName);
			base.GetObjectData(info, context);
		}
	}
}
