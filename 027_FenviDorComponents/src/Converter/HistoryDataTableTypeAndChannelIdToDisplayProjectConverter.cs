/*
 * Builds the localized header text for a history-data table column from the column type and a
 * channel number. Each type maps to one resource token resolved through StringParser. Only Channel
 * columns append the number, and an unknown type throws. The conversion is one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;

namespace FenviDor.Components.Converter
{
	public class HistoryDataTableTypeAndChannelIdToDisplayProjectConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var type = (HistoryDataTableTypes)values[0];
			var channelId = 0;
			try
			{
				// Any failed cast, such as a null, unset or non-int value, falls back to channel 0
				// instead of failing the header.
				channelId = (int)values[1];
			}
			catch (Exception)
			{
				channelId = 0;
			}
			switch (type)
			{
				case HistoryDataTableTypes.RowNo:
					return StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}");
				case HistoryDataTableTypes.Series:
					return StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Series}");
				case HistoryDataTableTypes.Date:
					return StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Date}");
				case HistoryDataTableTypes.Time:
					return StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Time}");
				case HistoryDataTableTypes.Channel:
					// Channel id 3 gives the Channel resource text immediately followed by "3".
					return StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Channel}") + channelId.ToString();
				default:
					throw new InvalidOperationException("历史数据类型异常:" + type);
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Headers are display-only, so writing back is rejected.
			throw new NotSupportedException();
		}
	}
}
