/*
 * Pairs a payload object with the Type used to look it up, and adds IGraphicsClipboard extension
 * helpers that wrap a single graphic or a single typed payload into the arrays the interface's
 * SetGraphics overloads take. On reading, the helpers take the first graphic of a GetGraphics
 * result and cast the additional-data lookup to the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;

namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
	public sealed class AdditionalData
	{
		/// <summary>
		/// Both arguments are required; a null for either throws ArgumentNullException, so an entry
		/// never holds a null type or payload.
		/// </summary>
		public AdditionalData(Type additionalDataType, object additionalData)
		{
			if (additionalDataType == null) throw new ArgumentNullException("additionalDataType");
			if (additionalData == null) throw new ArgumentNullException("additionalData");
			DataType = additionalDataType;
			Data = additionalData;
		}

		public Type DataType { get; private set; }
		public object Data { get; private set; }
	}

	public static class GraphicsClipboardExtension
	{
		public static void SetGraphics([NotNull] this IGraphicsClipboard graphicsClipboard, [NotNull] IGraphic graphic)
		{
			graphicsClipboard.SetGraphics(new IGraphic[] { graphic });
		}

		public static void SetGraphics<T>([NotNull] this IGraphicsClipboard graphicsClipboard, [NotNull] IEnumerable<IGraphic> graphs, [NotNull] T additionalData)
		{
			// The lookup key is typeof(T), the static type argument rather than additionalData's
			// runtime type, so reading it back needs the same T.
			graphicsClipboard.SetGraphics(graphs, new[] { new AdditionalData(typeof(T), additionalData) });
		}

		public static void SetGraphics<T>([NotNull] this IGraphicsClipboard graphicsClipboard, [NotNull] IGraphic graphic, [NotNull] T additionalData)
		{
			graphicsClipboard.SetGraphics(new[] { graphic }, new[] { new AdditionalData(typeof(T), additionalData) });
		}

		[CanBeNull]
		public static IGraphic GetGraphics([NotNull] this IGraphicsClipboard graphicsClipboard, [NotNull] GraphicsClipboardParameters parameters)
		{
			// Yields null when the clipboard returns no graphics; any graphics after the first are
			// dropped.
			return graphicsClipboard.GetGraphics(parameters).FirstOrDefault();
		}

		[CanBeNull]
		public static T GetAdditionlData<T>([NotNull] this IGraphicsClipboard graphicsClipboard)
		{
			// A stored object that is not a T makes the cast throw; a null lookup result casts to
			// null only for reference or nullable T.
			return (T)graphicsClipboard.GetAdditionlData(typeof(T));
		}
	}
}
