/*
 * Picks the title text to show for a history-data part in the current display language, from one
 * of two sources. When a flag says the id matches the title index, it reads the part's own
 * localized title collection. Otherwise it fetches a text item by GUID through the application
 * service and searches its language texts. The four bindings must arrive in the order flag,
 * language number, collection, GUID.
 */
#pragma warning disable 1591
using System;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using Torvoto.Core;
using FenviDor.Hmi.Components.Parts;
using FenviDor.HMI;
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class HistoryDataLocalizedTitleConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// If any binding has not resolved yet, it returns null instead of casting an unset
			// value.
			if (values.Any(t => t == DependencyProperty.UnsetValue))
			{
				return null;
			}

			bool isIdMatchingTitleIndex = (bool)values[0];
			
			int displayLanguage = (int)values[1];
            LocalizedTitleDescriptionCollection lclTitleDescCollection = (LocalizedTitleDescriptionCollection)values[2];
            Guid titleIdForTitleLCLStatusText = (Guid)values[3];

			// An empty string is the result when the service finds no text item or no text for the
			// language.
			string localizedStr = String.Empty;
			if (isIdMatchingTitleIndex)
			{
				localizedStr = lclTitleDescCollection.GetItemByKey(displayLanguage).Value;
			}
			else
			{
				// The service is called by its string name with the title GUID and may return
				// null.
				TextItemInfo textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById",
						titleIdForTitleLCLStatusText);
				if (textItemInfo != null)
				{
					// Only the first text status of the item is searched, matching LanguageSN as
					// an int against the display language.
					LanguageTextInfo ltextInfo = textItemInfo.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault
                        (t => (int)t.LanguageSN == displayLanguage);
					if (ltextInfo != null)
					{
						localizedStr = (String)ltextInfo.LanguageText;
					}
				}
			}

			return localizedStr;	
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
#pragma warning restore 1591
