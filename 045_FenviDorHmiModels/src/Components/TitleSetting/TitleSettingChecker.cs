/*
 * Runs rule checks on a title-setting model and reports errors to the rule context at the TextLib
 * location under the given parent. Only models that ask for checking and use the text-library type
 * are checked. An empty id gives one error; an id absent from the text library service gives
 * another. The static helpers turn resource keys into messages through StringParser.
 */
using System;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.TitleSetting
{
	public class TitleSettingChecker : FenviDor.Hmi.Models.Rule.IChecker
	{
		private readonly ITitleSettingModel _model;

		public TitleSettingChecker([NotNull] ITitleSettingModel model)
		{
			if (model == null)
				throw new ArgumentNullException("model");

			_model = model;
		}

		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if (ruleContext == null)
				throw new ArgumentNullException("ruleContext");
			if (parentLocation == null)
				throw new ArgumentNullException("parentLocation");

			// Models that do not ask for checking produce no results at all; neither do types
			// other than TextLib.
			if (!_model.IsNeedCheckRule)
				return;

			if (_model.Type == TitleSettingType.TextLib)
			{
				if (_model.TextLibID.IsEmpty())
				{
					ruleContext.AddErrorResult(PleaseEnterOperationMsg(),
											   parentLocation.AppendNew(TitleSettingLocationTable.TextLib));
					// Returning here keeps it to one error per check, so an empty id is not also
					// reported as missing from the library.
					return;
				}
				// The chosen id must appear among the items of the text library service in the
				// rule context.
				if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.TextLibID))
				{
					ruleContext.AddErrorResult(GetOperationMsgError(),
											   parentLocation.AppendNew(TitleSettingLocationTable.TextLib));
				}
			}
		}

		public static string PleaseEnterOperationMsg()
		{
			return StringParser.Parse("${res:请选择一个文本条目。}");
		}

		public static string GetOperationMsgError()
		{
			return StringParser.Parse("${res:引用的文本库条目不存在。}");
		}

		public static string GetLabelTextEmptyMessage()
		{
			return StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseEnterOperationMsg}");
		}
	}
}
