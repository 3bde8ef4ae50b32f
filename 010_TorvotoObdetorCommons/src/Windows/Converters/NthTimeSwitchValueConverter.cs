using System;
using System.Globalization;
using System.Windows.Data;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	/// <summary>
	/// Gives <c>initialValue</c> for the first conversions and <c>afterValue</c> from the
	/// <c>switchAt</c>-th one on, whatever the bound value (the converter of <c>SkipFirstTimeBinding</c>).
	/// </summary>
	public class NthTimeSwitchValueConverter : IValueConverter
	{
		private readonly object _initialValue;
		private readonly int _switchAt;
		private readonly object _afterValue;
		private int _nth;

		public NthTimeSwitchValueConverter(object initialValue, int switchAt, object afterValue)
		{
			_initialValue = initialValue;
			_switchAt = switchAt;
			_afterValue = afterValue;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			_nth++;
			return _nth >= _switchAt ? _afterValue : _initialValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
