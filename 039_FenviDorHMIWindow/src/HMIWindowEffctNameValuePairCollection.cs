/*
 * Supplies localized names for window effect types. GetDataSource builds the full type-to-name
 * dictionary used as a selection list, and SetSelectedItem returns the matching pair for one
 * effect item so that it can be selected in that list.
 */
using System.Collections.Generic;
using ICSharpCode.Core;
using FenviDor.Hmi.Window;

namespace FenviDor.HMI.Window
{
	public class HMIWindowEffctNameValuePairCollection
	{
		public static Dictionary<HMIWindowEffectType, string> GetDataSource()
		{
			var keyPairList = new Dictionary<HMIWindowEffectType, string>();
			// Entries come from the items returned by CreateAsChild(true), one per effect;
			// Dictionary.Add throws if two items share a type.
			foreach (var item in HMIWindowEffectCollection.CreateAsChild(true))
			{
				switch (item.EffectType)
				{
					case HMIWindowEffectType.SlowIn:
						keyPairList.Add(item.EffectType, StringParser.Parse("${res:HMIWindow.WindowEffect.SlowIn}"));
						break;
					case HMIWindowEffectType.SlowOut:
						keyPairList.Add(item.EffectType, StringParser.Parse("${res:HMIWindow.WindowEffect.SlowOut}"));
						break;
					default:
						// Only SlowIn and SlowOut have names; any other effect type throws
						// InvalidOperationException.
						throw new System.InvalidOperationException("unknown type:"+item.EffectType.ToString());
				}
			}

			return keyPairList;
		}

		public static KeyValuePair<HMIWindowEffectType, string> SetSelectedItem(HMIWindowEffectItem effectItem)
		{
			// Uses the same resource keys as GetDataSource, so for a given type the returned pair
			// has the same key and name as the list entry.
			switch (effectItem.EffectType)
			{
				case HMIWindowEffectType.SlowIn:
					return new KeyValuePair<HMIWindowEffectType, string>(HMIWindowEffectType.SlowIn, StringParser.Parse("${res:HMIWindow.WindowEffect.SlowIn}"));
				case HMIWindowEffectType.SlowOut:
					return new KeyValuePair<HMIWindowEffectType, string>(HMIWindowEffectType.SlowOut, StringParser.Parse("${res:HMIWindow.WindowEffect.SlowOut}"));
				default:
					throw new System.InvalidOperationException("unknown type:"+effectItem.EffectType.ToString());
			}
		}
	}
}
