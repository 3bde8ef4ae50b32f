/*
 * Builds the list of connection choices (keys 0 to 4, with display names) for one HMI, using the
 * shared HMI configuration collection. Fetch stores the caller's flag in a static field and then
 * asks the CSLA DataPortal for a new instance, which runs DataPortal_Fetch. The labels come from
 * the configuration's FlinkDictionary when it has the key, and from built-in defaults otherwise.
 * The OEM name and the flag decide which set of defaults is used.
 */
using System.Collections.Generic;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Services.Fs;

namespace FenviDor.HMIWizard
{
	public class FLinkCollection : NameValueListBase<int,string>
	{
		/// <summary>
		/// Creates a new collection instance.
		/// </summary>
		public FLinkCollection()
		{ }


		public static FLinkCollection Fetch(int hmiId,bool isFlink)
		{
			// Fetch must set this before the portal call, because DataPortal_Fetch reads it from
			// the shared static and not from a parameter.
			_isFlink = isFlink;
			return DataPortal.Fetch<FLinkCollection>(hmiId);
			
		}

		/// <summary>
		/// Shared by every instance and kept until the next Fetch call overwrites it.
		/// </summary>
		private static bool _isFlink;
		/// <summary>
		/// Fetches the list of available values
		/// </summary>
		[UsedImplicitly]
		private void DataPortal_Fetch(int hmiId)
		{
			// This may be null; HasKey treats a null dictionary as having no keys, so every
			// default label is used.
			var dic = HMIConfigCollection.Instance.FlinkDictionary;

			// OEM 305, and OEM 306 when the flag is false, get the "Fway" defaults; every other
			// case gets the "FLink" defaults. The keys and the rules are the same in every branch.
			if (ProductInformation.OemName == "305")
			{
				Items.Add(new Csla.NameValueListBase<int, string>.NameValuePair(0, StringParser.Parse("${res:FenviDor.HMI.HMISettingViewModel.NotUse}")));
				var hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == hmiId);
				// Key 1 is added only when an HMI with this ID exists and IsGimped is false. With
				// dictionary {2:"X"} and a gimped HMI, the list is 0 (not used), 2 "X", 3
				// default-4G, 4 default-Wifi.
				if (hmiConfig != null && !hmiConfig.IsGimped)
				{
					Items.Add(new Csla.NameValueListBase<int, string>.NameValuePair(1, HasKey(dic,1) ? dic[1] : "Fway"));
				}

				Items.Add(new NameValuePair(2, HasKey(dic, 2) ? dic[2] : "Fway-2G"));
				Items.Add(new NameValuePair(3, HasKey(dic, 3)  ? dic[3] : "Fway-4G"));
				Items.Add(new NameValuePair(4, HasKey(dic, 4) ? dic[4] : "Fway-Wifi"));
			}
			else if(ProductInformation.OemName == "306" && !_isFlink)
			{
				Items.Add(new Csla.NameValueListBase<int, string>.NameValuePair(0, StringParser.Parse("${res:FenviDor.HMI.HMISettingViewModel.NotUse}")));
				var hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == hmiId);
				if (hmiConfig != null && !hmiConfig.IsGimped)
				{
					Items.Add(new Csla.NameValueListBase<int, string>.NameValuePair(1, HasKey(dic, 1) ? dic[1] : "Fway"));
				}

				Items.Add(new NameValuePair(2, HasKey(dic, 2) ? dic[2] : "Fway-2G"));
				Items.Add(new NameValuePair(3, HasKey(dic, 3) ? dic[3] : "Fway-4G"));
				Items.Add(new NameValuePair(4, HasKey(dic, 4) ? dic[4] : "Fway-Wifi"));
			}
			else
			{
				Items.Add(new Csla.NameValueListBase<int, string>.NameValuePair(0, StringParser.Parse("${res:FenviDor.HMI.HMISettingViewModel.NotUse}")));

				var hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t=>t.ID == hmiId);
				if (hmiConfig != null && !hmiConfig.IsGimped)
				{
					Items.Add(new Csla.NameValueListBase<int, string>.NameValuePair(1, HasKey(dic, 1) ? dic[1] : "FLink"));
				}

				Items.Add(new NameValuePair(2, HasKey(dic, 2) ? dic[2] : "FLink-2G"));
				Items.Add(new NameValuePair(3, HasKey(dic, 3) ? dic[3] :"FLink-4G"));
				Items.Add(new NameValuePair(4, HasKey(dic, 4) ? dic[4] : "FLink-Wifi"));
			}
		}

		/// <summary>
		/// Returns true only for a non-null dictionary that contains the key.
		/// </summary>
		private bool HasKey(Dictionary<int, string> dic, int key)
		{
			if (dic != null && dic.ContainsKey(key))
				return true;
			return false;

		}
	}
}
