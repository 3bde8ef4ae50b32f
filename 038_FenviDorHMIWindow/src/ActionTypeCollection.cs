/*
 * Builds a lookup list that pairs each window action type with display text resolved from a
 * resource token by StringParser. Fetch goes through the CSLA data portal, which runs the private
 * DataPortal_Fetch to fill the pairs. RemoveItem lets callers drop entries from the loaded list
 * afterwards.
 */
using System.Collections.Generic;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Window
{
	/// <summary>
	/// The ActionTypeCollection Class.
	/// </summary>
	public class ActionTypeCollection : NameValueListBase<HMIWindowActionType, string>
	{
		/// <summary>
		/// Private, so instances come only from Fetch through the data portal.
		/// </summary>
		private ActionTypeCollection()
		{
		}

		/// <summary>
		/// Builds a new <see cref="ActionTypeCollection"/> instance.
		/// </summary>
		/// <returns>The created <see cref="ActionTypeCollection"/> instance.</returns>
		public static ActionTypeCollection Fetch()
		{
			return
				DataPortal.Fetch<ActionTypeCollection>(
					);
		}

		private void DataPortal_Fetch()
		{
			// Enabled here so that later RemoveItem calls are permitted on the loaded list.
			AllowRemove = true;
			Items.Add(new NameValuePair(HMIWindowActionType.WindowInit, StringParser.Parse("${res:FenviDor.HMI.Window.ActionTypeCollection.WindowInitialize}")));
			Items.Add(new NameValuePair(HMIWindowActionType.WindowQuit, StringParser.Parse("${res:FenviDor.HMI.Window.ActionTypeCollection.WindowExit}")));
			Items.Add(new NameValuePair(HMIWindowActionType.SlideLeft, StringParser.Parse("${res:FenviDor.HMI.Window.ActionTypeCollection.SlideTotheLeft}")));
			Items.Add(new NameValuePair(HMIWindowActionType.SlideRight, StringParser.Parse("${res:FenviDor.HMI.Window.ActionTypeCollection.SlideTotheRight}")));
			Items.Add(new NameValuePair(HMIWindowActionType.SlideUp, StringParser.Parse("${res:FenviDor.HMI.Window.ActionTypeCollection.SlideTotheTop}")));
			Items.Add(new NameValuePair(HMIWindowActionType.SlideDown, StringParser.Parse("${res:FenviDor.HMI.Window.ActionTypeCollection.SlideTotheBottom}")));
		}
		
		public void RemoveItem(HMIWindowActionType key)
		{
			// Looks up the pair by its action type and removes it from the list.
			Items.Remove(GetItemByKey(key)); 
		}
	}
}
