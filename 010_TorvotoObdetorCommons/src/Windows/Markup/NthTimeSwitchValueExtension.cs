/*
 * Yields InitialValue for the first SwitchAt - 1 evaluations and AfterValue from then on, with the
 * count kept per extension instance.
 */
using System;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace Torvoto.Obdetor.Commons.Windows.Markup
{
	public class NthTimeSwitchValueExtension : MarkupExtension
	{
		public int SwitchAt { get; set; }
		public object InitialValue { get; set; }
		public object AfterValue { get; set; }


		public NthTimeSwitchValueExtension(object initialValue, int switchAt, object afterValue)
		{
			SwitchAt = switchAt;
			InitialValue = initialValue;
			AfterValue = afterValue;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			IProvideValueTarget provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			// A template's SharedDp placeholder gets the extension itself and leaves the count
			// untouched. With SwitchAt 2, the first real call gives InitialValue, and later calls
			// give AfterValue.
			if (provideValueTarget != null &&
				provideValueTarget.TargetObject != null && provideValueTarget.TargetObject.GetType().FullName == "System.Windows.SharedDp")
			{
				return this;
			}
			nth++;
			if (nth >= SwitchAt)
			{
				return AfterValue;
			}
			return InitialValue;
		}
		int nth = 0;

	}
}
