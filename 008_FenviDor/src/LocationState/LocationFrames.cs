/*
 * An exception type that also carries four location frames (identity, tab item, component and
 * window) as plain read/write properties.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;

namespace LocationState
{
	internal class LocationFrames : ApplicationException
	{

		/// <summary>
		/// These are backing fields for the properties below, and setting them runs no checks.
		/// </summary>
		private IdentityLocationFrame identityLocationFrame;
		private TabItemLocationFrame tabItemLocationFrame;
		private ComponentLocationFrame componentLocationFrame;
		private WindowLocationFrame windowLocationFrame;

		public IdentityLocationFrame IdentityLocationFrame
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return identityLocationFrame; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { identityLocationFrame = value; }
		}

		public TabItemLocationFrame TabItemLocationFrame
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return tabItemLocationFrame; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { tabItemLocationFrame = value; }
		}

		public ComponentLocationFrame ComponentLocationFrame
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return componentLocationFrame; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { componentLocationFrame = value; }
		}

		public WindowLocationFrame WindowLocationFrame
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return windowLocationFrame; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { windowLocationFrame = value; }
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public LocationFrames()
		: base()
		{
			// Only this constructor assigns a frame, starting the identity frame at
			// RootLocationTable.Windows. The tab item, component and window frames stay null until
			// a caller sets them.
			IdentityLocationFrame = RootLocationTable.Windows;
		}

		/// <summary>
		/// The message constructors set no frames, so all four, including IdentityLocationFrame,
		/// start out null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LocationFrames(string message)
		: base(message)
		{ }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LocationFrames(string message, Exception innerException)
		: base(message, innerException)
		{ }

	}
}
