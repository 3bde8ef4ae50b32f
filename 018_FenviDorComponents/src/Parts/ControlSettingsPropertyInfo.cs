/*
 * Holds a part's control settings as a CSLA child business object. It covers the enable switch and
 * condition type, sound, macros run before and after, four bit/word notification addresses,
 * keyboard key, timing values and the operation message. Objects come from CreateAsChild, which
 * fills defaults in Child_Create, or from FetchAsChild, which upgrades a DTO by its Version in
 * Child_Fetch; Save writes every value back and stamps Version 5. Creation, fetch and
 * deserialization all end in Init, which hooks the children's PropertyChanged so edits inside them
 * re-run this object's rules. Most rules from AddBusinessRules add errors only while IsEnabled is
 * true, and IsValid is true whenever IsEnabled is false.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;

namespace FenviDor.Components.Parts
{
	[Serializable]
	public class ControlSettingsPropertyInfo : XmlModelBase<ControlSettingsPropertyInfo>, IControlSettingsPropertyModel
	{
		/// <summary>
		/// Like the other three visibility strings, this holds the name of a WPF Visibility value
		/// ("Visible" or "Collapsed") rather than the enum. Child_Create sets it to Visible, and
		/// Child_Fetch substitutes Visible when the DTO's value is null or empty.
		/// </summary>
		public static readonly PropertyInfo<string> PulseWidthBeforeSwageProperty =
			RegisterProperty<string>(c => c.PulseWidthBeforeSwage);

		public string PulseWidthBeforeSwage
		{
			get { return GetProperty(PulseWidthBeforeSwageProperty); }
			set { SetProperty(PulseWidthBeforeSwageProperty, value); }
		}

		/// <summary>
		/// Visibility name; Child_Create sets Collapsed, and Child_Fetch uses Collapsed when the
		/// stored value is blank.
		/// </summary>
		public static readonly PropertyInfo<string> PulseWidthBeforeNumberProperty =
			RegisterProperty<string>(c => c.PulseWidthBeforeNumber);

		public string PulseWidthBeforeNumber
		{
			get { return GetProperty(PulseWidthBeforeNumberProperty); }
			set { SetProperty(PulseWidthBeforeNumberProperty, value); }
		}

		/// <summary>
		/// Visibility name; set to Visible on creation and when a fetched DTO leaves it blank.
		/// </summary>
		public static readonly PropertyInfo<string> SoundVisibilityProperty =
			RegisterProperty<string>(c => c.SoundVisibility);

		public string SoundVisibility
		{
			get { return GetProperty(SoundVisibilityProperty); }
			set { SetProperty(SoundVisibilityProperty, value); }
		}

		/// <summary>
		/// Visibility name set to Collapsed by Child_Create; Child_Fetch fills a blank DTO value
		/// with Collapsed.
		/// </summary>
		public static readonly PropertyInfo<string> NormalDisplayVisibilityProperty =
			RegisterProperty<string>(c => c.NormalDisplayVisibility);

		public string NormalDisplayVisibility
		{
			get { return GetProperty(NormalDisplayVisibilityProperty); }
			set { SetProperty(NormalDisplayVisibilityProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsNormalDisplayProperty = RegisterProperty<bool>(c => c.IsNormalDisplay);

		public bool IsNormalDisplay
		{
			get { return GetProperty(IsNormalDisplayProperty); }
			set { SetProperty(IsNormalDisplayProperty, value); }
		}

		/// <summary>
		/// Master switch, turned on by Child_Create. While it is false, IsValid returns true, every
		/// rule lambda except the keyboard one adds no error, and IsPropertyEffective reports the
		/// gated reference properties, other than OperationMsg, as not in effect. Its Dependency
		/// rule re-runs those dependent rules whenever it changes.
		/// </summary>
		public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(c => c.IsEnabled);

		public bool IsEnabled
		{
			get { return GetProperty(IsEnabledProperty); }
			set { SetProperty(IsEnabledProperty, value); }
		}

		/// <summary>
		/// Gates the AudioToPlay rule and its reference relation; a Dependency re-checks
		/// AudioToPlay whenever this flag changes.
		/// </summary>
		public static readonly PropertyInfo<bool> PlaySoundProperty = RegisterProperty<bool>(c => c.PlaySound);

		public bool PlaySound
		{
			get { return GetProperty(PlaySoundProperty); }
			set { SetProperty(PlaySoundProperty, value); }
		}

		/// <summary>
		/// Identifier of the audio to play. The default Guid counts as no audio chosen. Any other
		/// value is looked up in the project's AudioService, but only while the object is
		/// referenced.
		/// </summary>
		public static readonly PropertyInfo<Guid> AudioToPlayProperty = RegisterProperty<Guid>(c => c.AudioToPlay);

		public Guid AudioToPlay
		{
			get { return GetProperty(AudioToPlayProperty); }
			set { SetProperty(AudioToPlayProperty, value); }
		}

		/// <summary>
		/// Only the Condition value is handled specially here: through PropertyHasChanged it
		/// switches VisibilityInfo.Enabled on, and it makes the EnableType rule demand at least one
		/// condition flag in VisibilityInfo.
		/// </summary>
		public static readonly PropertyInfo<ControlSettingsEnableType> EnableTypeProperty =
			RegisterProperty<ControlSettingsEnableType>(c => c.EnableType);

		public ControlSettingsEnableType EnableType
		{
			get { return GetProperty(EnableTypeProperty); }
			set { SetProperty(EnableTypeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsShowDirtyMarkProperty =
			RegisterProperty<bool>(c => c.IsShowDirtyMark);

		public bool IsShowDirtyMark
		{
			get { return GetProperty(IsShowDirtyMarkProperty); }
			set { SetProperty(IsShowDirtyMarkProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsHideWhenNotMatchProperty =
			RegisterProperty<bool>(c => c.IsHideWhenNotMatch);

		public bool IsHideWhenNotMatch
		{
			get { return GetProperty(IsHideWhenNotMatchProperty); }
			set { SetProperty(IsHideWhenNotMatchProperty, value); }
		}

		/// <summary>
		/// Child object whose IsControlLogic, IsControlUserLevel and IsControlUserPermission flags
		/// are read by the EnableType rule, and whose Enabled flag follows EnableType. Edits inside
		/// it reach this object both through OnChildChanged and through the handler attached by
		/// Init.
		/// </summary>
		public static readonly PropertyInfo<GraphicsVisibilityInfo> VisibilityInfoProperty =
			RegisterProperty<GraphicsVisibilityInfo>(c => c.VisibilityInfo, RelationshipTypes.Child);

		public GraphicsVisibilityInfo VisibilityInfo
		{
			get { return GetProperty(VisibilityInfoProperty); }
			set { SetProperty(VisibilityInfoProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty =
			RegisterProperty<bool>(c => c.IsAutoPopupPasswordWindow);

		public bool IsAutoPopupPasswordWindow
		{
			get { return GetProperty(IsAutoPopupPasswordWindowProperty); }
			set { SetProperty(IsAutoPopupPasswordWindowProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsDisableWhenNotMatchProperty =
			RegisterProperty<bool>(c => c.IsDisableWhenNotMatch);

		public bool IsDisableWhenNotMatch
		{
			get { return GetProperty(IsDisableWhenNotMatchProperty); }
			set { SetProperty(IsDisableWhenNotMatchProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsLostFocusWhenNotMatchProperty =
			RegisterProperty<bool>(c => c.IsLostFocusWhenNotMatch);

		public bool IsLostFocusWhenNotMatch
		{
			get { return GetProperty(IsLostFocusWhenNotMatchProperty); }
			set { SetProperty(IsLostFocusWhenNotMatchProperty, value); }
		}

		public static readonly PropertyInfo<uint> MinPressTimeProperty = RegisterProperty<uint>(c => c.MinPressTime);

		public uint MinPressTime
		{
			get { return GetProperty(MinPressTimeProperty); }
			set { SetProperty(MinPressTimeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsConfirmBeforeOperationProperty =
			RegisterProperty<bool>(c => c.IsConfirmBeforeOperation);

		public bool IsConfirmBeforeOperation
		{
			get { return GetProperty(IsConfirmBeforeOperationProperty); }
			set { SetProperty(IsConfirmBeforeOperationProperty, value); }
		}

		/// <summary>
		/// Child_Create sets this to 100; a fetch copies the stored value unchanged.
		/// </summary>
		public static readonly PropertyInfo<uint> WaitingTimeProperty = RegisterProperty<uint>(c => c.WaitingTime);

		public uint WaitingTime
		{
			get { return GetProperty(WaitingTimeProperty); }
			set { SetProperty(WaitingTimeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsRecordOperationProperty =
			RegisterProperty<bool>(c => c.IsRecordOperation);

		public bool IsRecordOperation
		{
			get { return GetProperty(IsRecordOperationProperty); }
			set { SetProperty(IsRecordOperationProperty, value); }
		}

		/// <summary>
		/// Setter is private: the child is assigned only in Child_Create and Child_Fetch. A fetch
		/// from a DTO without an operation message leaves it null, which is why Save tests it for
		/// null.
		/// </summary>
		public static readonly PropertyInfo<TitleSettingInfo> OperationMsgProperty =
			RegisterProperty<TitleSettingInfo>(c => c.OperationMsg, RelationshipTypes.Child);

		public TitleSettingInfo OperationMsg
		{
			get { return GetProperty(OperationMsgProperty); }
			private set { SetProperty(OperationMsgProperty, value); }
		}

		/// <summary>
		/// Copied to and from the DTO as is; no rule reads it.
		/// </summary>
		public static readonly PropertyInfo<uint> MinIntervalProperty = RegisterProperty<uint>(c => c.MinInterval);

		public uint MinInterval
		{
			get { return GetProperty(MinIntervalProperty); }
			set { SetProperty(MinIntervalProperty, value); }
		}

		/// <summary>
		/// Macro to run before the operation. An empty Guid means none chosen; any other value must
		/// exist in the project's MacroService while the object is referenced and
		/// IsTriggerMacroBefore and IsEnabled are set.
		/// </summary>
		public static readonly PropertyInfo<Guid> TriggerMacroBeforeProperty =
			RegisterProperty<Guid>(c => c.TriggerMacroBefore);

		public Guid TriggerMacroBefore
		{
			get { return GetProperty(TriggerMacroBeforeProperty); }
			set { SetProperty(TriggerMacroBeforeProperty, value); }
		}

		/// <summary>
		/// Counterpart of TriggerMacroBefore for the macro after the operation, checked by its own
		/// rule under IsTriggerMacroAfter.
		/// </summary>
		public static readonly PropertyInfo<Guid> TriggerMacroAfterProperty =
			RegisterProperty<Guid>(c => c.TriggerMacroAfter);

		public Guid TriggerMacroAfter
		{
			get { return GetProperty(TriggerMacroAfterProperty); }
			set { SetProperty(TriggerMacroAfterProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsTriggerMacroBeforeProperty =
			RegisterProperty<bool>(c => c.IsTriggerMacroBefore);

		public bool IsTriggerMacroBefore
		{
			get { return GetProperty(IsTriggerMacroBeforeProperty); }
			set { SetProperty(IsTriggerMacroBeforeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsTriggerMacroAfterProperty =
			RegisterProperty<bool>(c => c.IsTriggerMacroAfter);

		public bool IsTriggerMacroAfter
		{
			get { return GetProperty(IsTriggerMacroAfterProperty); }
			set { SetProperty(IsTriggerMacroAfterProperty, value); }
		}

		/// <summary>
		/// Each of the four IsNotice flags switches on one address child. The matching address rule
		/// requires a non-empty Abbreviation only while that flag and IsEnabled are both true, and
		/// IsPropertyEffective uses the same pair.
		/// </summary>
		public static readonly PropertyInfo<bool> IsNoticeBitAddressBeforeProperty =
			RegisterProperty<bool>(c => c.IsNoticeBitAddressBefore);

		public bool IsNoticeBitAddressBefore
		{
			get { return GetProperty(IsNoticeBitAddressBeforeProperty); }
			set { SetProperty(IsNoticeBitAddressBeforeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsNoticeBitAddressAfterProperty =
			RegisterProperty<bool>(c => c.IsNoticeBitAddressAfter);

		public bool IsNoticeBitAddressAfter
		{
			get { return GetProperty(IsNoticeBitAddressAfterProperty); }
			set { SetProperty(IsNoticeBitAddressAfterProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsNoticeWordAddressBeforeProperty =
			RegisterProperty<bool>(c => c.IsNoticeWordAddressBefore);

		public bool IsNoticeWordAddressBefore
		{
			get { return GetProperty(IsNoticeWordAddressBeforeProperty); }
			set { SetProperty(IsNoticeWordAddressBeforeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsNoticeWordAddressAfterProperty =
			RegisterProperty<bool>(c => c.IsNoticeWordAddressAfter);

		public bool IsNoticeWordAddressAfter
		{
			get { return GetProperty(IsNoticeWordAddressAfterProperty); }
			set { SetProperty(IsNoticeWordAddressAfterProperty, value); }
		}

		/// <summary>
		/// The four address children have private setters and are assigned only in Child_Create and
		/// Child_Fetch. There each gets its AddressType (Bit or Word), and Init later subscribes to
		/// its PropertyChanged.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> BeforeBitAddressProperty =
			RegisterProperty<AddressInfo>(c => c.BeforeBitAddress, RelationshipTypes.Child);

		public AddressInfo BeforeBitAddress
		{
			get { return GetProperty(BeforeBitAddressProperty); }
			private set { SetProperty(BeforeBitAddressProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> BeforeWordAddressProperty =
			RegisterProperty<AddressInfo>(c => c.BeforeWordAddress, RelationshipTypes.Child);

		public AddressInfo BeforeWordAddress
		{
			get { return GetProperty(BeforeWordAddressProperty); }
			private set { SetProperty(BeforeWordAddressProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> AfterBitAddressProperty =
			RegisterProperty<AddressInfo>(c => c.AfterBitAddress, RelationshipTypes.Child);

		public AddressInfo AfterBitAddress
		{
			get { return GetProperty(AfterBitAddressProperty); }
			private set { SetProperty(AfterBitAddressProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> AfterWordAddressProperty =
			RegisterProperty<AddressInfo>(c => c.AfterWordAddress, RelationshipTypes.Child);

		public AddressInfo AfterWordAddress
		{
			get { return GetProperty(AfterWordAddressProperty); }
			private set { SetProperty(AfterWordAddressProperty, value); }
		}

		/// <summary>
		/// Neither Child_Fetch nor Save copies this property. The fetch path reads the DTO's
		/// IsSetOnBefore only to derive BitNotifyActionBefore for DTOs below Version 4.
		/// </summary>
		public static readonly PropertyInfo<bool> IsSetOnBeforeProperty =
			RegisterProperty<bool>(c => c.IsSetOnBefore);

		public bool IsSetOnBefore
		{
			get { return GetProperty(IsSetOnBeforeProperty); }
			set { SetProperty(IsSetOnBeforeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsSetOnAfterProperty =
			RegisterProperty<bool>(c => c.IsSetOnAfter);

		public bool IsSetOnAfter
		{
			get { return GetProperty(IsSetOnAfterProperty); }
			set { SetProperty(IsSetOnAfterProperty, value); }
		}

		/// <summary>
		/// Copied to and from the DTO as is; no rule in this class reads it.
		/// </summary>
		public static readonly PropertyInfo<double> WriteValueBeforeProperty =
			RegisterProperty<double>(c => c.WriteValueBefore);

		public double WriteValueBefore
		{
			get { return GetProperty(WriteValueBeforeProperty); }
			set { SetProperty(WriteValueBeforeProperty, value); }
		}


		public static readonly PropertyInfo<double> WriteValueAfterProperty =
			RegisterProperty<double>(c => c.WriteValueAfter);

		public double WriteValueAfter
		{
			get { return GetProperty(WriteValueAfterProperty); }
			set { SetProperty(WriteValueAfterProperty, value); }
		}


		/// <summary>
		/// Child_Create sets Off. For DTOs below Version 4, Child_Fetch derives it from
		/// IsSetOnBefore: true gives On, false gives Off.
		/// </summary>
		public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionBeforeProperty =
			RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionBefore);

		public BitNotifyActionType BitNotifyActionBefore
		{
			get { return GetProperty(BitNotifyActionBeforeProperty); }
			set { SetProperty(BitNotifyActionBeforeProperty, value); }
		}


		public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionAfterProperty =
			RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionAfter);

		public BitNotifyActionType BitNotifyActionAfter
		{
			get { return GetProperty(BitNotifyActionAfterProperty); }
			set { SetProperty(BitNotifyActionAfterProperty, value); }
		}

		/// <summary>
		/// Defaults to 0.2 on creation, and DTOs below Version 5 are forced to 0.2 before loading.
		/// </summary>
		public static readonly PropertyInfo<double> PulseWidthBeforeProperty =
			RegisterProperty<double>(c => c.PulseWidthBefore);

		public double PulseWidthBefore
		{
			get { return GetProperty(PulseWidthBeforeProperty); }
			set { SetProperty(PulseWidthBeforeProperty, value); }
		}

		public static readonly PropertyInfo<double> PulseWidthAfterProperty =
			RegisterProperty<double>(c => c.PulseWidthAfter);

		public double PulseWidthAfter
		{
			get { return GetProperty(PulseWidthAfterProperty); }
			set { SetProperty(PulseWidthAfterProperty, value); }
		}

		/// <summary>
		/// Gates the KeyId rule: with this off, any KeyId passes.
		/// </summary>
		public static readonly PropertyInfo<bool> IsUseKeyboardProperty = RegisterProperty<bool>(c => c.IsUseKeyboard);

		public bool IsUseKeyboard
		{
			get { return GetProperty(IsUseKeyboardProperty); }
			set { SetProperty(IsUseKeyboardProperty, value); }
		}

		/// <summary>
		/// Defaults to 0. While IsUseKeyboard is on and a current project exists, it must name a
		/// keyboard known to that project's DeviceService.
		/// </summary>
		public static readonly PropertyInfo<int> KeyIdProperty = RegisterProperty<int>(c => c.KeyId);

		public int KeyId
		{
			get { return GetProperty(KeyIdProperty); }
			set { SetProperty(KeyIdProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsFocuseLoopProperty = RegisterProperty<bool>(c => c.IsFocuseLoop);

		public bool IsFocuseLoop
		{
			get { return GetProperty(IsFocuseLoopProperty); }
			set { SetProperty(IsFocuseLoopProperty, value); }
		}

		/// <summary>
		/// Child_Create sets 1, and DTOs below Version 1 are reset to 1.
		/// </summary>
		public static readonly PropertyInfo<int> LoopValueProperty = RegisterProperty<int>(c => c.LoopValue);

		public int LoopValue
		{
			get { return GetProperty(LoopValueProperty); }
			set { SetProperty(LoopValueProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsLostFocusForeverProperty =
			RegisterProperty<bool>(c => c.IsLostFocusForever);

		public bool IsLostFocusForever
		{
			get { return GetProperty(IsLostFocusForeverProperty); }
			set { SetProperty(IsLostFocusForeverProperty, value); }
		}

		#region 构造

		/// <summary>
		/// The CSLA data portal still builds instances through this parameterless non-public
		/// constructor, so it must stay.
		/// </summary>
		ControlSettingsPropertyInfo()
		{
			// 禁用直接创建
		}

		/// <summary>
		/// The data portal constructs the object and runs Child_Create, so callers get the full set
		/// of defaults and hooked child events.
		/// </summary>
		public static ControlSettingsPropertyInfo CreateAsChild()
		{
			return DataPortal.CreateChild<ControlSettingsPropertyInfo>();
		}

		#endregion

		/// <summary>
		/// With IsEnabled false this returns true without looking at broken rules. Example:
		/// IsUseKeyboard true with an unknown KeyId breaks the keyboard rule, yet the object still
		/// reports valid once IsEnabled is off.
		/// </summary>
		public override bool IsValid => base.IsValid || !IsEnabled;

		/// <summary>
		/// All defaults are written inside BypassPropertyChecks, so these assignments run no rules
		/// and skip the PropertyHasChanged override. That is why VisibilityInfo.Enabled is set
		/// directly here instead of being derived from EnableType.
		/// </summary>
		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				IsEnabled = true;
				// Each address is created empty and then typed; the address rules later test only
				// its Abbreviation.
				BeforeBitAddress = AddressInfo.CreateAsChild();
				BeforeBitAddress.AddressType = AddressType.Bit;
				BeforeWordAddress = AddressInfo.CreateAsChild();
				BeforeWordAddress.AddressType = AddressType.Word;

				AfterBitAddress = AddressInfo.CreateAsChild();
				AfterBitAddress.AddressType = AddressType.Bit;
				AfterWordAddress = AddressInfo.CreateAsChild();
				AfterWordAddress.AddressType = AddressType.Word;

				VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
				// Starts disabled; PropertyHasChanged turns it on when EnableType is later set to
				// Condition.
				VisibilityInfo.Enabled = false;
				WaitingTime = 100;
				OperationMsg = TitleSettingInfo.CreateAsChild();
				IsAutoPopupPasswordWindow = true;
				// Init subscribes to events on VisibilityInfo and the four addresses, so it must
				// come after all of them are created; calling it earlier would dereference null
				// children.
				Init();

				LoopValue = 1;
				KeyId = 0;
				BitNotifyActionBefore = BitNotifyActionType.Off;
				BitNotifyActionAfter = BitNotifyActionType.Off;

				PulseWidthBefore = 0.2D;
				PulseWidthAfter = 0.2D;

				// Stored as enum names; Child_Fetch applies these same values when a DTO's strings
				// are blank.
				NormalDisplayVisibility = Visibility.Collapsed.ToString();
				SoundVisibility = Visibility.Visible.ToString();
				PulseWidthBeforeSwage = Visibility.Visible.ToString();
				PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
				IsNormalDisplay = false;
			}

			// Called last so the base sees the finished defaults.
			base.Child_Create();
		}

		protected override void OnFetched()
		{
			base.OnFetched();
			// Child_Fetch copies IsEnabled from the DTO and then calls this, so the stored value
			// is kept.
			Init();
		}

		/// <summary>
		/// Event subscriptions to the children are made only in Init, so a deserialized copy
		/// re-attaches them here. Otherwise edits inside the children would not re-run this
		/// object's rules.
		/// </summary>
		protected override void OnDeserialized(StreamingContext context)
		{
			base.OnDeserialized(context);
			Init();
		}

		/// <summary>
		/// The audio and macro rules return early while the object is not referenced, because they
		/// need ProjectContext services. Re-checking them here and in OnUnReferenced makes their
		/// errors appear and clear as the reference state changes.
		/// </summary>
		protected override void OnReferenced(IHmiProject projectContext)
		{
			base.OnReferenced(projectContext);

			BusinessRules.CheckRules(AudioToPlayProperty);
			BusinessRules.CheckRules(TriggerMacroBeforeProperty);
			BusinessRules.CheckRules(TriggerMacroAfterProperty);
		}

		protected override void OnUnReferenced()
		{
			base.OnUnReferenced();
			BusinessRules.CheckRules(AudioToPlayProperty);
			BusinessRules.CheckRules(TriggerMacroBeforeProperty);
			BusinessRules.CheckRules(TriggerMacroAfterProperty);
		}


		/// <summary>
		/// Maps a change inside a child to the parent property whose rule reads it, then re-checks
		/// and notifies that property. A change in any TitleSettingContentInfo re-checks
		/// OperationMsg. A change in any GraphicsVisibilityInfo re-checks EnableType, whose rule
		/// reads that child's condition flags.
		/// </summary>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);
			if (e.ChildObject == OperationMsg)
				CheckRulesAndNotifyChanged(OperationMsgProperty);

			if (e.ChildObject is TitleSettingContentInfo)
				CheckRulesAndNotifyChanged(OperationMsgProperty);

			if (e.ChildObject is GraphicsVisibilityInfo)
				CheckRulesAndNotifyChanged(EnableTypeProperty);

			if (e.ChildObject == BeforeBitAddress)
				CheckRulesAndNotifyChanged(BeforeBitAddressProperty);

			if (e.ChildObject == BeforeWordAddress)
				CheckRulesAndNotifyChanged(BeforeWordAddressProperty);

			if (e.ChildObject == AfterBitAddress)
				CheckRulesAndNotifyChanged(AfterBitAddressProperty);

			if (e.ChildObject == AfterWordAddress)
				CheckRulesAndNotifyChanged(AfterWordAddressProperty);
		}

		/// <summary>
		/// Each handler re-runs the rules of the parent property that holds its sender. Every child
		/// must be non-null here, and each call adds one more subscription per child, because +=
		/// does not replace earlier ones.
		/// </summary>
		private void Init()
		{
			VisibilityInfo.PropertyChanged += VisibilityInfo_PropertyChanged;
			BeforeBitAddress.PropertyChanged += BeforeBitAddress_PropertyChanged;
			BeforeWordAddress.PropertyChanged += BeforeWordAddress_PropertyChanged;
			AfterBitAddress.PropertyChanged += AfterBitAddress_PropertyChanged;
			AfterWordAddress.PropertyChanged += AfterWordAddress_PropertyChanged;
		}

		private void AfterWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BusinessRules.CheckRules(AfterWordAddressProperty);
		}

		private void AfterBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BusinessRules.CheckRules(AfterBitAddressProperty);
		}

		private void BeforeWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BusinessRules.CheckRules(BeforeWordAddressProperty);
		}

		private void BeforeBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BusinessRules.CheckRules(BeforeBitAddressProperty);
		}

		private void VisibilityInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			BusinessRules.CheckRules(VisibilityInfoProperty);
		}

		/// <summary>
		/// Raises CSLA's notification for an unspecified property, so bound views re-read all
		/// values.
		/// </summary>
		public void Refresh()
		{
			OnUnknownPropertyChanged();
		}

		/// <summary>
		/// Public entry points for callers outside the class to re-run all rules, or those of one
		/// property.
		/// </summary>
		public void CheckRules()
		{
			BusinessRules.CheckRules();
		}

		public void CheckRules(IPropertyInfo property)
		{
			BusinessRules.CheckRules(property);
		}

		/// <summary>
		/// Goes through PropertyHasChanged rather than CheckRules, so the KeyId rules run together
		/// with the base change handling and its notification. Callers can re-validate the key
		/// after the project's keyboards change.
		/// </summary>
		public void CheckKeyIdRule()
		{
			PropertyHasChanged(KeyIdProperty);
		}

		/// <summary>
		/// Registers the rules for each reference property, then Dependency rules so that switching
		/// a gate flag re-validates what it gates, and last the EnableType condition rule.
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			AddBeforeBitAddressRule();
			AddBeforeWordAddressRule();
			AddAfterBitAddressRule();
			AddAfterWordAddressRule();
			AddUseKeyboardRule();
			AddAudioToPlayRules();
			AddTriggerMacroRules();
			AddOperationMsgRules();
			// A Dependency re-runs the rules of the listed properties when the first property
			// changes. For example, turning PlaySound on re-runs the AudioToPlay rule at once, so
			// a missing audio is flagged without AudioToPlay being touched.
			BusinessRules.AddRule(new Dependency(IsTriggerMacroBeforeProperty, TriggerMacroBeforeProperty));
			BusinessRules.AddRule(new Dependency(IsTriggerMacroAfterProperty, TriggerMacroAfterProperty));
			BusinessRules.AddRule(new Dependency(IsRecordOperationProperty, OperationMsgProperty));
			BusinessRules.AddRule(new Dependency(PlaySoundProperty, AudioToPlayProperty));
			BusinessRules.AddRule(new Dependency(IsUseKeyboardProperty, KeyIdProperty));
			// Switching IsEnabled re-validates every gated property, so their errors clear when it
			// turns off and return when it turns on. KeyId is not listed; its rule follows
			// IsUseKeyboard only.
			BusinessRules.AddRule(new Dependency(IsEnabledProperty, BeforeBitAddressProperty, BeforeWordAddressProperty,
				AfterBitAddressProperty, AfterWordAddressProperty, AudioToPlayProperty, TriggerMacroAfterProperty,
				TriggerMacroBeforeProperty, OperationMsgProperty));

			// Error on EnableType when the settings are enabled, Condition is chosen, and
			// VisibilityInfo has none of its three condition kinds switched on.
			Lambda lambda = new Lambda(EnableTypeProperty, c =>
			{
				var target = (ControlSettingsPropertyInfo)c.Target;
				if (target.IsEnabled
				    && target.EnableType == ControlSettingsEnableType.Condition
				    && !target.VisibilityInfo.IsControlLogic
				    && !target.VisibilityInfo.IsControlUserLevel
				    && !target.VisibilityInfo.IsControlUserPermission)
				{
					// Example: IsEnabled true, EnableType Condition and all three flags false
					// gives this error. Setting IsControlUserLevel in VisibilityInfo clears it on
					// the next check, which OnChildChanged triggers by re-checking EnableType.
					c.AddErrorResult(EnableTypeProperty, StringParser.Parse("${res:请至少选择一种控制条件。}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		/// <summary>
		/// Runs after the base change handling for properties set outside BypassPropertyChecks, and
		/// for KeyId through CheckKeyIdRule. It keeps VisibilityInfo.Enabled equal to whether
		/// EnableType is Condition, and passes the new IsRecordOperation value to OperationMsg so
		/// its text library rule follows that switch.
		/// </summary>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			base.PropertyHasChanged(property);
			if (property == EnableTypeProperty)
			{
				VisibilityInfo.Enabled = EnableType == ControlSettingsEnableType.Condition;
			}

			if (property == IsRecordOperationProperty)
			{
				OperationMsg.CheckTextLibIdRule(IsRecordOperation);
			}
		}

		/// <summary>
		/// The rule targets AudioToPlay and is re-run by the PlaySound and IsEnabled dependencies
		/// and by OnReferenced and OnUnReferenced.
		/// </summary>
		private void AddAudioToPlayRules()
		{
			Lambda lambda = new Lambda(AudioToPlayProperty, c =>
			{
				// A target of any other type throws ArgumentNullException instead of being
				// skipped.
				var info = c.Target as ControlSettingsPropertyInfo;
				if (info == null)
				{
					throw new ArgumentNullException(nameof(info));
				}
				// Without a reference there is no ProjectContext to ask, so no error is added at
				// all.
				if (!info.IsReferenced)
				{
					return;
				}
				if (info.IsEnabled && info.PlaySound)
				{
					// Two exclusive errors: the default Guid means nothing chosen; any other value
					// fails only when the project's AudioService does not report it as existing.
					if (info.AudioToPlay == default(Guid))
						c.AddErrorResult(AudioToPlayProperty,
							StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAnAudio}"));
					else if (!info.ProjectContext.Services.AudioService.Exists(info.AudioToPlay))
						c.AddErrorResult(AudioToPlayProperty, StringParser.Parse("${res:引用的音频文件不存在}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		private void AddOperationMsgRules()
		{
			// Requires non-blank message text while IsEnabled and IsRecordOperation are both set.
			// Unlike the audio and macro rules, it does not check IsReferenced.
			Lambda lambda = new Lambda(OperationMsgProperty, c =>
			{
				var info = (ControlSettingsPropertyInfo)c.Target;
				if (info.IsEnabled && info.IsRecordOperation)
				{
					var currentLanguage = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
					string text;
					// Any type other than TextLib gets a fixed non-blank placeholder, so such a
					// message always passes the blank check below.
					if (info.OperationMsg.Type != TitleSettingType.TextLib)
					{
						text = "UseLabel";
					}
					else
					{
						// For TextLib messages, the text item is fetched by id through an
						// application service; an unknown id gives blank text and so an error.
						var item = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", info.OperationMsg.TextLibID);
						if (item != null)
						{
							// Only the first status entry is searched, for the text whose
							// LanguageSN equals the current language's SN. For example, an item
							// holding text only for another language yields "" and fails.
							var textInfo =
								item.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(o => o.LanguageSN == currentLanguage.SN);
							text = textInfo != null ? textInfo.LanguageText : "";
						}
						else
						{
							text = "";
						}
					}
					// Whitespace-only text counts as missing, the same as an empty string.
					if (string.IsNullOrWhiteSpace(text))
						c.AddErrorResult(OperationMsgProperty,
							StringParser.Parse(
								"${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseEnterOperationMsg}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		private void AddTriggerMacroRules()
		{
			// Same shape as the audio rule: a wrong target type throws, an unreferenced object
			// adds no error, and checks run only while enabled with IsTriggerMacroBefore on.
			var openCloseLambda = new Lambda(TriggerMacroBeforeProperty, context =>
			{
				var info = context.Target as ControlSettingsPropertyInfo;
				if (info == null) throw new ArgumentNullException(nameof(info));
				if (!info.IsReferenced) return;
				if (info.IsEnabled && info.IsTriggerMacroBefore)
				{
					// An empty identifier means no macro chosen; otherwise the macro must exist in
					// the project's MacroService. These errors name no property and so attach to
					// the rule's primary property, TriggerMacroBefore.
					if (info.TriggerMacroBefore.IsEmpty())
						context.AddErrorResult(
							StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
					else if (!info.ProjectContext.Services.MacroService.Exists(info.TriggerMacroBefore))
						context.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
				}
			});
			BusinessRules.AddRule(openCloseLambda);

			// The variable is reused for a second, separate rule on TriggerMacroAfter, gated by
			// IsTriggerMacroAfter.
			openCloseLambda = new Lambda(TriggerMacroAfterProperty, context =>
			{
				var info = context.Target as ControlSettingsPropertyInfo;
				if (info == null) throw new ArgumentNullException(nameof(info));
				if (!info.IsReferenced) return;
				if (info.IsEnabled && info.IsTriggerMacroAfter)
				{
					if (info.TriggerMacroAfter == Guid.Empty)
						context.AddErrorResult(TriggerMacroAfterProperty,
							StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
					else if (!info.ProjectContext.Services.MacroService.Exists(info.TriggerMacroAfter))
						context.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
				}
			});
			BusinessRules.AddRule(openCloseLambda);
		}

		#region 设置消息类属性

		/// <summary>
		/// The four address rules are alike: each errors on its own property when IsEnabled and its
		/// IsNotice flag are set but its address's Abbreviation is null or empty.
		/// </summary>
		private void AddBeforeBitAddressRule()
		{
			var lambda = new Lambda(BeforeBitAddressProperty, t =>
			{
				var target = (ControlSettingsPropertyInfo)t.Target;
				// Example: IsNoticeBitAddressBefore on with no address entered gives the error;
				// turning the flag off re-runs this rule through its Dependency and clears it.
				if (target.IsEnabled && target.IsNoticeBitAddressBefore && string.IsNullOrEmpty(target.BeforeBitAddress.Abbreviation))
				{
					t.AddErrorResult(
						StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		private void AddBeforeWordAddressRule()
		{
			var lambda = new Lambda(BeforeWordAddressProperty, t =>
			{
				var target = (ControlSettingsPropertyInfo)t.Target;
				if (target.IsEnabled && target.IsNoticeWordAddressBefore &&
				    string.IsNullOrEmpty(target.BeforeWordAddress.Abbreviation))
				{
					t.AddErrorResult(
						StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		private void AddAfterBitAddressRule()
		{
			Lambda lambda = new Lambda(AfterBitAddressProperty, t =>
			{
				var target = (ControlSettingsPropertyInfo)t.Target;
				if (target.IsEnabled && target.IsNoticeBitAddressAfter && string.IsNullOrEmpty(target.AfterBitAddress.Abbreviation))
				{
					t.AddErrorResult(
						StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		private void AddAfterWordAddressRule()
		{
			Lambda lambda = new Lambda(AfterWordAddressProperty, t =>
			{
				var target = (ControlSettingsPropertyInfo)t.Target;
				if (target.IsEnabled && target.IsNoticeWordAddressAfter && string.IsNullOrEmpty(target.AfterWordAddress.Abbreviation))
				{
					t.AddErrorResult(
						StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		#endregion

		/// <summary>
		/// Checks only when IsUseKeyboard is on, and skips checking when no project is current. It
		/// reads the global current project rather than ProjectContext, and ignores IsEnabled and
		/// IsReferenced.
		/// </summary>
		private void AddUseKeyboardRule()
		{
			var lambda = new Lambda(KeyIdProperty, t =>
			{
				var target = (ControlSettingsPropertyInfo)t.Target;
				if (!target.IsUseKeyboard) return;
				if (HmiServices.ProjectService.CurrentProject == null)
					return;
				if (!HmiServices.ProjectService.CurrentProject.Services.DeviceService.IsExistKeyboardId(target.KeyId))
				{
					t.AddErrorResult(StringParser.Parse("${res:KeyboardNotExist}"));
				}
			});
			BusinessRules.AddRule(lambda);
		}

		/// <summary>
		/// Each entry pairs a property that refers to something with the flags that switch it on
		/// and, for all but VisibilityInfo, the kind of reference. The flag lists match the
		/// conditions in IsPropertyEffective; OperationMsg has no entry.
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);
			referenceRelations.Add(new ReferenceRelationInfo(VisibilityInfoProperty,
				new IPropertyInfo[] { EnableTypeProperty, IsEnabledProperty }));

			referenceRelations.Add(new ReferenceRelationInfo(BeforeBitAddressProperty,
				new[] { IsNoticeBitAddressBeforeProperty, IsEnabledProperty }, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(AfterBitAddressProperty,
				new[] { IsNoticeBitAddressAfterProperty, IsEnabledProperty }, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(BeforeWordAddressProperty,
				new[] { IsNoticeWordAddressBeforeProperty, IsEnabledProperty }, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(AfterWordAddressProperty,
				new[] { IsNoticeWordAddressAfterProperty, IsEnabledProperty }, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroBeforeProperty,
				new[] { IsTriggerMacroBeforeProperty, IsEnabledProperty }, ReferenceTypes.MacroLib));
			referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroAfterProperty,
				new[] { IsTriggerMacroAfterProperty, IsEnabledProperty }, ReferenceTypes.MacroLib));
			referenceRelations.Add(new ReferenceRelationInfo(AudioToPlayProperty,
				new[] { PlaySoundProperty, IsEnabledProperty }, ReferenceTypes.AudioLib));
		}

		/// <summary>
		/// Reports whether a property currently matters. Each gated property needs both its own
		/// switch and IsEnabled; all others defer to the base.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (property == VisibilityInfoProperty)
				return EnableType == ControlSettingsEnableType.Condition && IsEnabled;
			if (property == BeforeBitAddressProperty)
				return IsNoticeBitAddressBefore && IsEnabled;
			if (property == AfterBitAddressProperty)
				return IsNoticeBitAddressAfter && IsEnabled;
			if (property == BeforeWordAddressProperty)
				return IsNoticeWordAddressBefore && IsEnabled;
			if (property == AfterWordAddressProperty)
				return IsNoticeWordAddressAfter && IsEnabled;
			if (property == TriggerMacroBeforeProperty)
				return IsTriggerMacroBefore && IsEnabled;
			if (property == TriggerMacroAfterProperty)
				return IsTriggerMacroAfter && IsEnabled;
			if (property == AudioToPlayProperty)
				return PlaySound && IsEnabled;
			// OperationMsg depends on IsRecordOperation alone, without IsEnabled.
			if (property == OperationMsgProperty)
				return IsRecordOperation;
			return base.IsPropertyEffective(property);
		}

		/// <summary>
		/// The data portal routes the DTO to Child_Fetch.
		/// </summary>
		public static ControlSettingsPropertyInfo FetchAsChild(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
		{
			return DataPortal.FetchChild<ControlSettingsPropertyInfo>(controlSettingsPropertyInfoDto);
		}

		/// <summary>
		/// Loads in four stages: fill blank visibility strings, upgrade fields by Version, copy
		/// values inside BypassPropertyChecks, then OnFetched hooks the child events. The defaults
		/// and upgrades are written into the DTO passed in, so the caller's DTO is changed as well.
		/// </summary>
		[System.Reflection.Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
		{
			// Blank strings get the same defaults as Child_Create.
			if (string.IsNullOrEmpty(controlSettingsPropertyInfoDto.NormalDisplayVisibility))
			{
				controlSettingsPropertyInfoDto.NormalDisplayVisibility = Visibility.Collapsed.ToString();
			}
			if (string.IsNullOrEmpty(controlSettingsPropertyInfoDto.SoundVisibility))
			{
				controlSettingsPropertyInfoDto.SoundVisibility = Visibility.Visible.ToString();
			}
			if (string.IsNullOrEmpty(controlSettingsPropertyInfoDto.PulseWidthBeforeSwage))
			{
				controlSettingsPropertyInfoDto.PulseWidthBeforeSwage = Visibility.Visible.ToString();
			}
			if (string.IsNullOrEmpty(controlSettingsPropertyInfoDto.PulseWidthBeforeNumber))
			{
				controlSettingsPropertyInfoDto.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
			}

			if (controlSettingsPropertyInfoDto == null)
			{
				throw new ArgumentNullException(nameof(controlSettingsPropertyInfoDto));
			}

			// DTOs older than Version 1 have their keyboard and loop fields reset to the create
			// defaults before copying.
			if (controlSettingsPropertyInfoDto.Version < 1)
			{
				controlSettingsPropertyInfoDto.IsUseKeyboard = false;
				controlSettingsPropertyInfoDto.KeyId = 0;
				controlSettingsPropertyInfoDto.IsFocuseLoop = false;
				controlSettingsPropertyInfoDto.LoopValue = 1;
			}

			// Older DTOs stored only the IsSetOn flags. Example: a Version 3 DTO with
			// IsSetOnBefore true and IsSetOnAfter false loads as Before On, After Off.
			if(controlSettingsPropertyInfoDto.Version < 4)
			{
				controlSettingsPropertyInfoDto.BitNotifyActionBefore = controlSettingsPropertyInfoDto.IsSetOnBefore ? 
					BitNotifyActionTypeDto.On:BitNotifyActionTypeDto.Off;
				controlSettingsPropertyInfoDto.BitNotifyActionAfter = controlSettingsPropertyInfoDto.IsSetOnAfter ? 
					BitNotifyActionTypeDto.On : BitNotifyActionTypeDto.Off;
			}

			// DTOs below Version 5 get 0.2 for both pulse widths, whatever they held.
			if(controlSettingsPropertyInfoDto.Version < 5)
			{
				controlSettingsPropertyInfoDto.PulseWidthBefore = 0.2D;
				controlSettingsPropertyInfoDto.PulseWidthAfter = 0.2D;
			}

			// BypassPropertyChecks keeps rules and the PropertyHasChanged override from running
			// while loading. So VisibilityInfo.Enabled is not derived from EnableType here except
			// in the branch that creates a new VisibilityInfo.
			using (BypassPropertyChecks)
			{
				PulseWidthBeforeSwage = controlSettingsPropertyInfoDto.PulseWidthBeforeSwage;
				PulseWidthBeforeNumber = controlSettingsPropertyInfoDto.PulseWidthBeforeNumber;
				SoundVisibility = controlSettingsPropertyInfoDto.SoundVisibility;
				IsNormalDisplay = controlSettingsPropertyInfoDto.IsNormalDisplay;
				IsEnabled = controlSettingsPropertyInfoDto.IsEnabled;
				PlaySound = controlSettingsPropertyInfoDto.PlaySound;
				AudioToPlay = controlSettingsPropertyInfoDto.AudioToPlay;
				EnableType = controlSettingsPropertyInfoDto.EnableType.FromDto();
				IsShowDirtyMark = controlSettingsPropertyInfoDto.IsShowDirtyMark;
				IsHideWhenNotMatch = controlSettingsPropertyInfoDto.IsHideWhenNotMatch;
				// Flags newer than the DTO's Version load as false. Example: a Version 2 DTO keeps
				// IsDisableWhenNotMatch, but both lost-focus flags become false.
				IsDisableWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 2 && controlSettingsPropertyInfoDto.IsDisableWhenNotMatch;
				IsLostFocusForever = controlSettingsPropertyInfoDto.Version >= 3 && controlSettingsPropertyInfoDto.IsLostFocusForever;
				IsLostFocusWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 3 && controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch;
				// The visibility info and the four addresses that Init needs are created as in
				// Child_Create when the DTO lacks them; other missing children stay unset.
				if (controlSettingsPropertyInfoDto.VisibilityInfo != null)
					VisibilityInfo = GraphicsVisibilityInfo.FetchAsChild(controlSettingsPropertyInfoDto.VisibilityInfo);
				else
				{
					VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
					// A new VisibilityInfo takes its Enabled state from the already loaded
					// EnableType, which is set earlier in this block for that reason.
					VisibilityInfo.Enabled = EnableType == ControlSettingsEnableType.Condition;
				}

				IsAutoPopupPasswordWindow = controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow;
				MinPressTime = controlSettingsPropertyInfoDto.MinPressTime;
				IsConfirmBeforeOperation = controlSettingsPropertyInfoDto.IsConfirmBeforeOperation;
				WaitingTime = controlSettingsPropertyInfoDto.WaitingTime;
				IsRecordOperation = controlSettingsPropertyInfoDto.IsRecordOperation;
				if (controlSettingsPropertyInfoDto.OperationMsg != null)
					OperationMsg = TitleSettingInfo.FetchAsChild(controlSettingsPropertyInfoDto.OperationMsg);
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
					BeforeBitAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.BeforeBitAddress);
				else
				{
					BeforeBitAddress = AddressInfo.CreateAsChild();
					BeforeBitAddress.AddressType = AddressType.Bit;
				}
				if (controlSettingsPropertyInfoDto.BeforeWordAddress != null)
				{
					// Fetched word addresses are forced back to Word; fetched bit addresses keep
					// whatever type the DTO held.
					BeforeWordAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.BeforeWordAddress);
					BeforeWordAddress.AddressType = AddressType.Word;
				}
				else
				{
					BeforeWordAddress = AddressInfo.CreateAsChild();
					BeforeWordAddress.AddressType = AddressType.Word;
				}
					
				if (controlSettingsPropertyInfoDto.AfterBitAddress != null)
					AfterBitAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.AfterBitAddress);
				else
				{
					AfterBitAddress = AddressInfo.CreateAsChild();
					AfterBitAddress.AddressType = AddressType.Bit;
				}
				if (controlSettingsPropertyInfoDto.AfterWordAddress != null)
				{
					AfterWordAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.AfterWordAddress);
					AfterWordAddress.AddressType = AddressType.Word;
				}
				else
				{
					AfterWordAddress = AddressInfo.CreateAsChild();
					AfterWordAddress.AddressType = AddressType.Word;
				}
					
				BitNotifyActionBefore = controlSettingsPropertyInfoDto.BitNotifyActionBefore.FromDto();
				BitNotifyActionAfter = controlSettingsPropertyInfoDto.BitNotifyActionAfter.FromDto();
				WriteValueBefore = controlSettingsPropertyInfoDto.WriteValueBefore;
				WriteValueAfter = controlSettingsPropertyInfoDto.WriteValueAfter;
				KeyId = controlSettingsPropertyInfoDto.KeyId;
				IsUseKeyboard = controlSettingsPropertyInfoDto.IsUseKeyboard;
				IsFocuseLoop = controlSettingsPropertyInfoDto.IsFocuseLoop;
				LoopValue = controlSettingsPropertyInfoDto.LoopValue;
				PulseWidthBefore = controlSettingsPropertyInfoDto.PulseWidthBefore;
				PulseWidthAfter = controlSettingsPropertyInfoDto.PulseWidthAfter;
			}
			// OnFetched must come last: it hooks the child events with Init.
			OnFetched();
		}

		/// <summary>
		///     Persists the business object to a DTO.
		/// </summary>
		/// <param name="controlSettingsPropertyInfoDto" />
		/// <exception cref="ArgumentNullException"></exception>
		public void Save(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
		{
			// Null children are skipped, and a child DTO is created only when missing, so an
			// existing child DTO is updated in place rather than replaced.
			if (controlSettingsPropertyInfoDto == null)
			{
				throw new ArgumentNullException(nameof(controlSettingsPropertyInfoDto));
			}
			controlSettingsPropertyInfoDto.IsNormalDisplay = IsNormalDisplay;
			controlSettingsPropertyInfoDto.IsEnabled = IsEnabled;
			controlSettingsPropertyInfoDto.PlaySound = PlaySound;
			controlSettingsPropertyInfoDto.AudioToPlay = AudioToPlay;
			controlSettingsPropertyInfoDto.EnableType = EnableType.ToDto();
			controlSettingsPropertyInfoDto.IsShowDirtyMark = IsShowDirtyMark;
			controlSettingsPropertyInfoDto.IsHideWhenNotMatch = IsHideWhenNotMatch;
			controlSettingsPropertyInfoDto.IsDisableWhenNotMatch = IsDisableWhenNotMatch;
			controlSettingsPropertyInfoDto.IsLostFocusForever = IsLostFocusForever;
			controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch = IsLostFocusWhenNotMatch;
			if (VisibilityInfo != null)
			{
				if (controlSettingsPropertyInfoDto.VisibilityInfo == null)
					controlSettingsPropertyInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
				VisibilityInfo.Save(controlSettingsPropertyInfoDto.VisibilityInfo);
			}
			controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow = IsAutoPopupPasswordWindow;
			controlSettingsPropertyInfoDto.MinPressTime = MinPressTime;
			controlSettingsPropertyInfoDto.IsConfirmBeforeOperation = IsConfirmBeforeOperation;
			controlSettingsPropertyInfoDto.WaitingTime = WaitingTime;
			controlSettingsPropertyInfoDto.IsRecordOperation = IsRecordOperation;
			if (OperationMsg != null)
			{
				if (controlSettingsPropertyInfoDto.OperationMsg == null)
					controlSettingsPropertyInfoDto.OperationMsg = new TitleSettingInfoDto();
				OperationMsg.Save(controlSettingsPropertyInfoDto.OperationMsg);
			}
			controlSettingsPropertyInfoDto.MinInterval = MinInterval;
			controlSettingsPropertyInfoDto.TriggerMacroBefore = TriggerMacroBefore;
			controlSettingsPropertyInfoDto.TriggerMacroAfter = TriggerMacroAfter;
			controlSettingsPropertyInfoDto.IsTriggerMacroBefore = IsTriggerMacroBefore;
			controlSettingsPropertyInfoDto.IsTriggerMacroAfter = IsTriggerMacroAfter;
			controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore = IsNoticeBitAddressBefore;
			controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter = IsNoticeBitAddressAfter;
			controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore = IsNoticeWordAddressBefore;
			controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter = IsNoticeWordAddressAfter;
			if (BeforeBitAddress != null)
			{
				if (controlSettingsPropertyInfoDto.BeforeBitAddress == null)
					controlSettingsPropertyInfoDto.BeforeBitAddress = new AddressInfoDto();
				BeforeBitAddress.Save(controlSettingsPropertyInfoDto.BeforeBitAddress);
			}
			if (BeforeWordAddress != null)
			{
				if (controlSettingsPropertyInfoDto.BeforeWordAddress == null)
					controlSettingsPropertyInfoDto.BeforeWordAddress = new AddressInfoDto();
				// The word address type is forced to Word again before saving, so the DTO always
				// records Word for both word addresses.
				BeforeWordAddress.AddressType = AddressType.Word;
				BeforeWordAddress.Save(controlSettingsPropertyInfoDto.BeforeWordAddress);
			}
				
			if (AfterBitAddress != null)
			{
				if (controlSettingsPropertyInfoDto.AfterBitAddress == null)
					controlSettingsPropertyInfoDto.AfterBitAddress = new AddressInfoDto();
				AfterBitAddress.Save(controlSettingsPropertyInfoDto.AfterBitAddress);
			}
			if (AfterWordAddress != null)
			{
				if (controlSettingsPropertyInfoDto.AfterWordAddress == null)
					controlSettingsPropertyInfoDto.AfterWordAddress = new AddressInfoDto();
				AfterWordAddress.AddressType = AddressType.Word;
				AfterWordAddress.Save(controlSettingsPropertyInfoDto.AfterWordAddress);
			}
				
			// The IsSetOn flags are not written. Because Version is set to 5 below, the fetch path
			// takes the notify actions directly instead of deriving them from those flags.
			controlSettingsPropertyInfoDto.BitNotifyActionBefore = BitNotifyActionBefore.ToDto();
			controlSettingsPropertyInfoDto.BitNotifyActionAfter = BitNotifyActionAfter.ToDto();
			controlSettingsPropertyInfoDto.WriteValueBefore = WriteValueBefore;
			controlSettingsPropertyInfoDto.WriteValueAfter = WriteValueAfter;
			controlSettingsPropertyInfoDto.IsUseKeyboard = IsUseKeyboard;
			controlSettingsPropertyInfoDto.KeyId = KeyId;
			controlSettingsPropertyInfoDto.IsFocuseLoop = IsFocuseLoop;
			controlSettingsPropertyInfoDto.LoopValue = LoopValue;
			controlSettingsPropertyInfoDto.PulseWidthBefore = PulseWidthBefore;
			controlSettingsPropertyInfoDto.PulseWidthAfter = PulseWidthAfter;
			// Stamping 5 makes Child_Fetch skip every version upgrade and read all version-gated
			// flags when this DTO is loaded again.
			controlSettingsPropertyInfoDto.Version = 5;
		}

		#region 数据成员

		/// <summary>
		/// Explicit interface members expose the child objects as interface types while the public
		/// properties keep their concrete types.
		/// </summary>
		IGraphicsVisibilityModel IControlSettingsPropertyModel.VisibilityInfo => VisibilityInfo;

		ITitleSettingModel IControlSettingsPropertyModel.OperationMsg => OperationMsg;

		IWritableAddress IControlSettingsPropertyModel.BeforeBitAddress => BeforeBitAddress;
		IWritableAddress IControlSettingsPropertyModel.BeforeWordAddress => BeforeWordAddress;
		IWritableAddress IControlSettingsPropertyModel.AfterBitAddress => AfterBitAddress;
		IWritableAddress IControlSettingsPropertyModel.AfterWordAddress => AfterWordAddress;

		#endregion
	}
}
