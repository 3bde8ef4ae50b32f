/*
 * Holds a service's name, type name and method name, and moves them through an Archive in a single
 * Serialize method that writes or reads depending on ar.IsWrite. The read branch consumes values
 * in the same order the write branch emits them, so the two branches must change together.
 * ServiceConfigException is a plain exception type with the standard four constructors, including
 * the protected serialization one.
 */
using System;
using System.Windows;

namespace Torvoto.Core
{
	public class ServiceConfig : IArchivable
	{
public string ServiceName{get;set;}

public string ServiceTypeName{get;set;}

public string MethodName{get;set;}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public  void Serialize(Archive ar){

            if (ar.IsWrite)
            {
                // A leading byte, written as 1, precedes the strings; the read branch takes it
                // into version before reading any field.
                ar.Write((byte)1);
                ar.Write(this.ServiceName);
                // The true argument is paired with ReadString(true) on the read side, and the two
                // calls must keep the same flag.
                ar.Write(ServiceTypeName, true);
                ar.Write(MethodName);    
            }
            else
            {
                byte version = ar.ReadByte();
                this.ServiceName = (string)ar.ReadString();
                this.ServiceTypeName = (string)ar.ReadString(true);
                this.MethodName = (string)ar.ReadString();              
            }

        }
	}
	

	[Serializable]
	public class ServiceConfigException : Exception
	{
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceConfigException():base(){}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceConfigException(string message):base(message){}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceConfigException(string message,Exception inner):base(message,inner){}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected ServiceConfigException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context):base(info,context){}
	}
}
