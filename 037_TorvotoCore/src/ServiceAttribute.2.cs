/*
 * Marks a method with a service name, exposed through ServiceName; at most one per method, not
 * inherited.
 */
using System;

namespace Torvoto.Core
{
	[AttributeUsage(AttributeTargets.Method,AllowMultiple=false,Inherited=false)]
	public class ServiceAttribute :Attribute
	{
string serviceName;public ServiceAttribute(string name){serviceName = name;}

public string ServiceName{get{return serviceName;}}
	}
}
