/*
 * Maps each OperateLogTypes value to the localized caption of its operation-log column. It
 * resolves a "${res:...}" token through StringParser, and it works in one direction only.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Converter
{
	public class OperateLogTypeToTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null or non-enum value makes this unboxing cast throw.
			var type = (OperateLogTypes)value;
			switch (type)
			{
				case OperateLogTypes.RowNo:
					// The row-number caption reuses the history-data view's resource, so editing
					// that resource changes both tables.
					return StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}");
				case OperateLogTypes.SequenceId:
					// The sequence-id caption comes from the alert-and-event index resource, not
					// from an operation-log key.
					return StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventNormalInfo.EventIndex}");
				case OperateLogTypes.Date:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Date}");
				case OperateLogTypes.Time:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Time}");
				case OperateLogTypes.UserName:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_UserName}");
				case OperateLogTypes.OperLog:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_OperateLog}");
				case OperateLogTypes.WindowNo:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_WindowNo}");
				case OperateLogTypes.Action:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Action}");
				case OperateLogTypes.Information:
					// The Information column shows the Information resource.
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Information}");
				case OperateLogTypes.ControlName:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_ContorlName}");
				case OperateLogTypes.Address:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_Address}");
				case OperateLogTypes.WindowName:
					return StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_WindowName}");
				default:
					// A value outside the listed members throws, and the message includes the
					// offending type.
					throw new InvalidOperationException("操作日志类别异常:" + type);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Captions cannot be turned back into a log type, so any write-back throws
			// NotSupportedException.
			throw new NotSupportedException();
		}
	}
}
