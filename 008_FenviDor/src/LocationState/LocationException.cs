/*
 * An exception that carries where in the HMI a problem happened, as four separate location frames
 * (identity, tab item, component and window). Each frame can be read and set on its own after
 * construction. Only the parameterless constructor sets a frame.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Locating;

namespace LocationState
{
	internal class LocationException : ApplicationException
	{
		private IdentityLocationFrame identityFrame;
		private TabItemLocationFrame tabItemFrame;
		private ComponentLocationFrame componentFrame;
		private WindowLocationFrame windowFrame;

		public IdentityLocationFrame GetIdentityFrame()
		{
			return identityFrame;
		}

		public void SetIdentityFrame(IdentityLocationFrame frame)
		{
			identityFrame = frame;
		}

		public TabItemLocationFrame GetTabItemFrame()
		{
			return tabItemFrame;
		}

		public void SetTabItemFrame(TabItemLocationFrame frame)
		{
			tabItemFrame = frame;
		}

		public ComponentLocationFrame GetComponentFrame()
		{
			return componentFrame;
		}

		public void SetComponentFrame(ComponentLocationFrame frame)
		{
			componentFrame = frame;
		}

		public WindowLocationFrame GetWindowFrame()
		{
			return windowFrame;
		}

		public void SetWindowFrame(WindowLocationFrame frame)
		{
			windowFrame = frame;
		}

		/// <summary>
		/// The identity frame starts as RootLocationTable.Windows, while the tab item, component
		/// and window frames stay null until set.
		/// </summary>
		public LocationException()
		{
			SetIdentityFrame(RootLocationTable.Windows);
		}

		/// <summary>
		/// These constructors set only the message and inner exception, leaving all four frames
		/// null.
		/// </summary>
		public LocationException(string message) : base(message)
		{
		}

		public LocationException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
