/*
 * Casts a graphic model to a requested reference type, throwing instead of returning null when the
 * graphic is missing or not of that type.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;

namespace GraphicExtensions
{
	internal static class GraphicModelExtensions
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[NotNull]
		public static T CastTo<T>([NotNull] this IGraphicModel graphic)
			where T : class
		{
			if (graphic == null)
			{
				throw new ArgumentNullException(nameof(graphic));
			}

			var result = graphic as T;

			// Here `as` yields null for a graphic that is not a T, so callers never receive null.
			if (result == null)
			{
				throw new ArgumentNullException("cannot convert to " + typeof(T));    
			}
            
			return result;
		}
	}
}
