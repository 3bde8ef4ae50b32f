/*
 * Decides which control-setting properties count as effective, based on their enabling switches,
 * and loads an instance from a serialized settings DTO. FetchAsChild asks the CSLA data portal for
 * a ControlSettingsPropertyInfo child built from such a DTO. Child_Fetch first upgrades fields of
 * older DTO versions in place, then copies every value with property checks bypassed, and finally
 * marks the object old.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
	/// <summary>
	/// 控件相关设置
	/// </summary>
	public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
	{
		/// <summary>
		/// 判断属性是否有效。
		/// </summary>
		/// <param name="property"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			// The visibility condition matters only when the enable type is ByCondition and the
			// setting as a whole is enabled.
			if (property == VisibilityInfoProperty) return EnableType == ControlSettingsEnableType.ByCondition && IsEnabled;
			if (property == BeforeBitAddressProperty) return IsNoticeBitAddressBefore && IsEnabled;
			if (property == AfterBitAddressProperty) return IsNoticeBitAddressAfter && IsEnabled;
			if (property == BeforeWordAddressProperty) return IsNoticeWordAddressBefore && IsEnabled;
			if (property == AfterWordAddressProperty) return IsNoticeWordAddressAfter && IsEnabled;
			if (property == TriggerMacroBeforeProperty) return IsTriggerMacroBefore && IsEnabled;
			if (property == TriggerMacroAfterProperty) return IsTriggerMacroAfter && IsEnabled;
			if (property == AudioToPlayProperty) return PlaySound && IsEnabled;
			// The operation message depends only on IsRecordOperation, so it stays effective even
			// when IsEnabled is false.
			if (property == OperationMsgProperty) return IsRecordOperation;
			// Any property not listed above falls back to the base class rule.
			return base.IsPropertyEffective(property);
		}

		#region FetchAsChild

		/// <summary>
		/// 查询所对应的数据库操作层的信息。
		/// </summary>
		/// <param name="controlSettingsPropertyInfoDto">控件配置项传输实体。</param>
		/// <returns>控件配置项信息。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ControlSettingsPropertyInfo FetchAsChild(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
		{
			// The portal is asked for a ControlSettingsPropertyInfo, not for this class.
			return DataPortal.FetchChild<ControlSettingsPropertyInfo>(controlSettingsPropertyInfoDto);
		}

		/// <summary>
		/// 查询所对应的数据库操作层的信息。
		/// </summary>
		/// <param name="controlSettingsPropertyInfoDto">控件配置项传输实体。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[UsedImplicitly]
		private void Child_Fetch(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
		{
			if (controlSettingsPropertyInfoDto == null) throw new ArgumentNullException("controlSettingsPropertyInfoDto");
			
			// The version upgrades write into the caller's DTO itself and are cumulative. A
			// version 0 DTO passes all three blocks, and a version 4 DTO passes only the last.
			// Here, versions below 1 get keyboard defaults: no keyboard, key 0, no focus loop,
			// loop value 1.
			if (controlSettingsPropertyInfoDto.Version < 1)
			{
				controlSettingsPropertyInfoDto.IsUseKeyboard = false;
				controlSettingsPropertyInfoDto.KeyId = 0;
				controlSettingsPropertyInfoDto.IsFocuseLoop = false;
				controlSettingsPropertyInfoDto.LoopValue = 1;
			}

			// Before version 4, the bit action was stored as the IsSetOnBefore and IsSetOnAfter
			// flags. A true flag becomes SetOn and a false flag becomes SetOff, so the conversion
			// below always receives one of these two values.
			if (controlSettingsPropertyInfoDto.Version < 4)
			{
				controlSettingsPropertyInfoDto.BitNotifyActionBefore = controlSettingsPropertyInfoDto.IsSetOnBefore ? BitNotifyActionTypeDto.SetOn : BitNotifyActionTypeDto.SetOff;
				controlSettingsPropertyInfoDto.BitNotifyActionAfter = controlSettingsPropertyInfoDto.IsSetOnAfter ? BitNotifyActionTypeDto.SetOn : BitNotifyActionTypeDto.SetOff;
			}

			// DTOs older than version 5 get a pulse width of 0.2 on both sides.
			if (controlSettingsPropertyInfoDto.Version < 5)
			{
				controlSettingsPropertyInfoDto.PulseWidthBefore = 0.2;
				controlSettingsPropertyInfoDto.PulseWidthAfter = 0.2;
			}

			// While loading, setters skip CSLA authorization and business-rule checks, so values
			// are stored exactly as read.
			using (BypassPropertyChecks)
			{
				IsEnabled = controlSettingsPropertyInfoDto.IsEnabled;
				
				PlaySound = controlSettingsPropertyInfoDto.PlaySound;
				AudioToPlay = controlSettingsPropertyInfoDto.AudioToPlay;
				EnableType = ConvertEnableTypeFromDto(controlSettingsPropertyInfoDto.EnableType);
				IsShowDirtyMark = controlSettingsPropertyInfoDto.IsShowDirtyMark;
				IsHideWhenNotMatch = controlSettingsPropertyInfoDto.IsHideWhenNotMatch;

				// Flags added in later versions are forced to false for older DTOs. For example, a
				// version 2 DTO loads IsDisableWhenNotMatch but ignores its two lost-focus flags.
				IsDisableWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 2 && controlSettingsPropertyInfoDto.IsDisableWhenNotMatch;
				IsLostFocusForever = controlSettingsPropertyInfoDto.Version >= 3 && controlSettingsPropertyInfoDto.IsLostFocusForever;
				IsLostFocusWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 3 && controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch;

				// A null child DTO skips the assignment, so the property keeps its current value
				// rather than being cleared.
				if (controlSettingsPropertyInfoDto.VisibilityInfo != null)
				{
					VisibilityInfo = (GraphicsVisibilityInfo)FetchVisibilityInfoChild(controlSettingsPropertyInfoDto.VisibilityInfo);
				}
				IsAutoPopupPasswordWindow = controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow;

				MinPressTime = controlSettingsPropertyInfoDto.MinPressTime;
				IsConfirmBeforeOperation = controlSettingsPropertyInfoDto.IsConfirmBeforeOperation;
				WaitingTime = controlSettingsPropertyInfoDto.WaitingTime;
				IsRecordOperation = controlSettingsPropertyInfoDto.IsRecordOperation;
				if (controlSettingsPropertyInfoDto.OperationMsg != null)
				{
					OperationMsg = (TitleSettingInfo)FetchTitleSettingInfoChild(controlSettingsPropertyInfoDto.OperationMsg);
				}
				MinInterval = controlSettingsPropertyInfoDto.MinInterval;
				
				TriggerMacroBefore = controlSettingsPropertyInfoDto.TriggerMacroBefore;
				TriggerMacroAfter = controlSettingsPropertyInfoDto.TriggerMacroAfter;

				IsTriggerMacroBefore = controlSettingsPropertyInfoDto.IsTriggerMacroBefore;
				IsTriggerMacroAfter = controlSettingsPropertyInfoDto.IsTriggerMacroAfter;

				IsNoticeBitAddressBefore = controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore;
				IsNoticeBitAddressAfter = controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter;

				IsNoticeWordAddressBefore = controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore;
				IsNoticeWordAddressAfter = controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter;

				if (controlSettingsPropertyInfoDto.BeforeBitAddress != null)
				{
					BeforeBitAddress = (AddressInfo)FetchAddressInfoChild(controlSettingsPropertyInfoDto.BeforeBitAddress);
				}
				if (controlSettingsPropertyInfoDto.BeforeWordAddress != null)
				{
					BeforeWordAddress = (AddressInfo)FetchAddressInfoChild(controlSettingsPropertyInfoDto.BeforeWordAddress);
				}
				if (controlSettingsPropertyInfoDto.AfterBitAddress != null)
				{
					AfterBitAddress = (AddressInfo)FetchAddressInfoChild(controlSettingsPropertyInfoDto.AfterBitAddress);
				}
				if (controlSettingsPropertyInfoDto.AfterWordAddress != null)
				{
					AfterWordAddress = (AddressInfo)FetchAddressInfoChild(controlSettingsPropertyInfoDto.AfterWordAddress);
				}

				// The enum values are converted from their DTO form through helper methods.
				BitNotifyActionBefore = ConvertBitNotifyActionFromDto(controlSettingsPropertyInfoDto.BitNotifyActionBefore);
				BitNotifyActionAfter = ConvertBitNotifyActionFromDto(controlSettingsPropertyInfoDto.BitNotifyActionAfter);
				
				WriteValueBefore = controlSettingsPropertyInfoDto.WriteValueBefore;
				WriteValueAfter = controlSettingsPropertyInfoDto.WriteValueAfter;
				
				// For DTOs below version 1, these keyboard fields arrive already reset by the
				// upgrade step above.
				KeyId = controlSettingsPropertyInfoDto.KeyId;
				IsUseKeyboard = controlSettingsPropertyInfoDto.IsUseKeyboard;
				IsFocuseLoop = controlSettingsPropertyInfoDto.IsFocuseLoop;
				LoopValue = controlSettingsPropertyInfoDto.LoopValue;
				
				PulseWidthBefore = controlSettingsPropertyInfoDto.PulseWidthBefore;
				PulseWidthAfter = controlSettingsPropertyInfoDto.PulseWidthAfter;
			}
			// Marking the object old flags it as existing and unchanged, so loaded values are not
			// reported as unsaved edits.
			MarkOld();
		}

		#endregion
	}
}
