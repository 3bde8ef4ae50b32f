namespace FenviDor.Build.Common.Structs
{
	#pragma warning disable
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	internal class Text : SerializableNode
	{
		private IList<FontEntry> fonts;
		private IList<PositionItem> styles;
		public object RootReference;
		public IList<FontEntry> Fonts
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fonts;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				fonts = value;
				return;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<PositionItem> Styles()
		{
			return styles;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WriteBody(BinaryWriter a, SegmentSerialization.StreamSegmentWriter b)
		{
			// Each call builds fresh state, so the font and style writers capture this call's
			// writer and segment context.
			Text.WriterState c = new Text.WriterState();
			c.owner = this;
			c.writer = a;
			c.context = b;
			base.WriteBody(c.writer, c.context);
			BinaryObjectWriter g = new BinaryObjectWriter(c.writer, KHSen6wNm2());
			// Fonts are registered before styles, and the root reference is written after both, so
			// that order fixes the output layout.
			RegisterAction(g, new System.Action(c.WriteFonts));
			RegisterAction(g, new System.Action(c.WriteStyles));
			g.jtYNz3dA6t((ObjectReference)RootReference, c.context);
			FinishTextWriter(g);
		}
		internal static void RegisterAction(object a, object b)
		{
			((BinaryObjectWriter)a).xeRel2LY8y((System.Action)b);
			return;
		}
		internal static void FinishTextWriter(object a)
		{
			((BinaryObjectWriter)a).iUne99itdr();
			return;
		}

		/// <summary>
		/// Holds the owner, writer and context so the registered actions can run later without
		/// taking arguments.
		/// </summary>
		private sealed class WriterState
		{
			public Text owner;
			public BinaryWriter writer;
			public SegmentSerialization.StreamSegmentWriter context;
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void WriteFonts()
			{
				// An empty font list writes no font items, and a null list throws here.
				System.Collections.Generic.IEnumerator<FontEntry> a = owner.Fonts.GetEnumerator();
				try {
					while (AdvanceEnumerator(a)) {
						FontEntry b = a.Current;
						WriteItem(writer, b, context);
					}
				} finally {
					// The enumerator is disposed even when writing an item throws partway through
					// the list.
					if (a != null) {
						DisposeEnumerator(a);
					}
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void WriteStyles()
			{
				// The style list follows the same rule as the font list: empty writes nothing, and
				// null throws.
				System.Collections.Generic.IEnumerator<PositionItem> a = owner.Styles().GetEnumerator();
				try {
					while (AdvanceEnumerator(a)) {
						PositionItem b = a.Current;
						WriteItem(writer, b, context);
					}
				} finally {
					if (a != null) {
						DisposeEnumerator(a);
					}
				}
			}
			internal static void WriteItem(object a, object b, object c)
			{
				FieldWriter.IMcNpsRGgk(a, b, c);
				return;
			}
			internal static bool AdvanceEnumerator(object a)
			{
				return ((System.Collections.IEnumerator)a).MoveNext();
			}
			internal static void DisposeEnumerator(object a)
			{
				((IDisposable)a).Dispose();
				return;
			}
		}
	}
}
