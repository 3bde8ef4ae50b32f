/*
 * Defines the exception type for clipboard failures, with the usual message, inner-exception and
 * serialization constructors; the protected one lets it be rebuilt when deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
	[Serializable]
	public class GraphicsClipboardException : Exception
	{
		public GraphicsClipboardException()
		{
		}

		public GraphicsClipboardException(string message) : base(message)
		{
		}

		public GraphicsClipboardException(string message, Exception inner) : base(message, inner)
		{
		}

		protected GraphicsClipboardException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
