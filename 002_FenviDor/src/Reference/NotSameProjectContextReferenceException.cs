/*
 * Exception type with only a parameterless constructor and the protected deserialization
 * constructor that [Serializable] types need.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.Reference
{
	[Serializable]
	public class NotSameProjectContextReferenceException : Exception
	{
		public NotSameProjectContextReferenceException()
		{
		}

		protected NotSameProjectContextReferenceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
