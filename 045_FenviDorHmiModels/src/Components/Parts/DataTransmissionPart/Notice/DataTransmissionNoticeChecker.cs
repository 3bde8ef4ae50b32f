/*
 * Validates a data-transmission notice and reports errors into the rule context, each at a
 * location built from DataTransmissionNoticeLocationTable so it points at the exact setting. Every
 * enabled address is first checked with the shared address rules. Then each enabled macro trigger
 * must name a macro that exists.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice
{
	public class DataTransmissionNoticeChecker//这样以后复用
		: IChecker
	{
		/// <summary>
		/// 数据传送提醒。
		/// </summary>
		private readonly FenviDor.Hmi.Components.Parts.DataTransmissionPart.IDataTransmissionNoticeModel _model;

		public DataTransmissionNoticeChecker(
			[NotNull] FenviDor.Hmi.Components.Parts.DataTransmissionPart.IDataTransmissionNoticeModel model)
		{
			if (model == null) throw new ArgumentNullException(nameof(model));

			this._model = model;
		}

		#region Implementation of IChecker

		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if (ruleContext == null) throw new ArgumentNullException(nameof(ruleContext));
			if (parentLocation == null) throw new ArgumentNullException(nameof(parentLocation));

			// The provider pairs each enabled address with its location under parentLocation, so
			// address errors land on the right sub-setting.
			foreach (var item in new DataTransmissionNoticeAddressProvider(_model).GetAddresses(parentLocation))
			{
				AddressUtils.Check(item.Address, ruleContext, item.Location);
			}

			CheckNotificationSettings(ruleContext, parentLocation);
		}

		#endregion

		/// <summary>
		/// Each enabled trigger yields at most one error. An empty Guid gives the "choose a macro"
		/// message. Otherwise, a Guid that MacroService does not know gives the missing-macro
		/// message. A disabled trigger is never checked, whatever Guid it holds.
		/// </summary>
		private void CheckNotificationSettings(IRuleContext ruleContext, Location parentLocation)
		{
			if (this._model.IsTriggerMacroBefore)
			{
				if (GuidExtension.IsEmpty(this._model.TriggerMacroBefore))
				{
					ruleContext.AddErrorResult(GetChooseAMacroError(), parentLocation.AppendNew(DataTransmissionNoticeLocationTable.TriggerMacroBefore));
				}
				else if (!ruleContext.Services.MacroService.Exists(this._model.TriggerMacroBefore))
				{
					ruleContext.AddErrorResult(GetMacroBeforeError(), parentLocation.AppendNew(DataTransmissionNoticeLocationTable.TriggerMacroBefore));
				}
			}
			if (this._model.IsTriggerMacroAfter)
			{
				if (this._model.TriggerMacroAfter == Guid.Empty)
				{
					ruleContext.AddErrorResult(GetChooseAMacroError(), parentLocation.AppendNew(DataTransmissionNoticeLocationTable.TriggerMacroAfter));
					// This is the last check in the method, so returning here skips only the
					// existence test for this same trigger.
					return;
				}
				if (!ruleContext.Services.MacroService.Exists(this._model.TriggerMacroAfter))
				{
					// The after trigger reports the same missing-macro message as the before
					// trigger.
					ruleContext.AddErrorResult(GetMacroBeforeError(), parentLocation.AppendNew(DataTransmissionNoticeLocationTable.TriggerMacroAfter));
				}
			}
		}

		/// <summary>
		/// Public and static, so other checkers can produce the same message text.
		/// </summary>
		public static string GetChooseAMacroError()
		{
			return StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}");
		}

		public static string GetMacroBeforeError()
		{
			return StringParser.Parse("${res:引用的宏不存在。}");
		}
	}
}
