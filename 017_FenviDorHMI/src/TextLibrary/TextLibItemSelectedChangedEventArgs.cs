/*
 * Event data carrying the identifier of the text library item that became selected; SelectedId may
 * be null.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls.Primitives;
using Caliburn.Micro;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Hmi.TextLibrary
{
	public class TextLibItemSelectedChangedEventArgs : EventArgs
	{
		public TextLibItemSelectedChangedEventArgs(Guid? selectedId)
		{
			SelectedId = selectedId;
		}

		public Guid? SelectedId { get; private set; }
	}

}
