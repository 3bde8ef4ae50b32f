/*
 * Carries the name of a failed service and the argument array it was called with, alongside the
 * usual message and inner exception. Every public constructor stores both values. The constructor
 * that takes only an inner exception builds its message from a resource string that StringParser
 * resolves and string.Format fills with the service name. GetObjectData writes the two values
 * under the keys "ServiceName" and "Parameters", and the protected constructor reads them back
 * under the same keys, so those keys must stay in step.
 */
using System;
using System.Runtime.Serialization;
using ICSharpCode.Core;
	namespace Torvoto.Core
	{
		[Serializable]
		public class ServiceInvokeException : Exception	
		{
		    string serviceName;
		    /// <summary>
		    /// Stores the caller's array reference without copying it, so later changes to that
		    /// array show through Parameters.
		    /// </summary>
		    object[] parameters;

		    public String ServiceName
		    {
		        get { return serviceName; }
		        private set { serviceName = value; }
		    }

		    public object[] Parameters
		    {
		        get { return parameters; }
		        private set { parameters = value; }
		    }
		    
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceInvokeException(string serviceName, object[] parameters):
		        base()
		    {
		        this.ServiceName = serviceName;
		        this.Parameters = parameters;
		    }

		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceInvokeException(string serviceName, object[] parameters, 
		        string message) : base(message)
		    {
		        this.ServiceName = serviceName;
		        this.Parameters = parameters;
		    }

		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceInvokeException(string serviceName, object[] parameters, 
		        string message, Exception inner)
		        : base(message, inner)
		    {
		        this.ServiceName = serviceName;
		        this.Parameters = parameters;
		    }

		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceInvokeException(string serviceName, object[] parameters, 
		        Exception inner) : 
		        base(string.Format(StringParser.Parse("${res:Torvoto.Core.AppService.ServiceInvokeFail}"), serviceName), 
		        inner)
		    {
		        this.Parameters = parameters;
		        this.ServiceName = serviceName;
		    }

		    // This constructor is needed for serialization.
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected ServiceInvokeException(SerializationInfo info, 
		        StreamingContext context) : base(info, context)
		    {
		        this.ServiceName = info.GetString("ServiceName");
		        // GetValue returns object, so the cast restores the array type; a key absent from
		        // info makes the lookup throw SerializationException.
		        this.Parameters = (object[])info.GetValue("Parameters", typeof(object[]));
		    }

		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		    {

		        info.AddValue("ServiceName", this.ServiceName);
		        info.AddValue("Parameters", this.Parameters);
		        // The base call is still required so the message and inner exception survive the
		        // serialization round trip.
		        base.GetObjectData(info, context);
		    }
		}
	}
