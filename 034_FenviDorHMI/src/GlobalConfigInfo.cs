/*
 * Holds an HMI project's global settings as a CSLA child business object kept in a single
 * configuration file: feature passwords, start and home windows, backlight, screensaver, clock,
 * buzzer and sound, multi-word data orders and display options. Child_Fetch reads the file into a
 * DTO, LoadFromDto upgrades older DTO versions field by field and then copies the values in with
 * property checks bypassed, and Save turns the properties back into a version 16 DTO, writes it
 * and queues a global build. Validation rules tie each enable flag to the password, address,
 * window, macro or audio choice it needs. Several of these rules are rerun when the object becomes
 * referenced or unreferenced by a project. The buzzer and sound flags are kept mutually exclusive
 * by their setters.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;

using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;

using ICSharpCode.Core;

using Newtonsoft.Json;

using Torvoto.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.DAL;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Reference;
using FenviDor.Hmi.Reference;
using FenviDor.Rules;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Payment;
using FenviDor.Utility;

namespace FenviDor.HMI
{
	/// <summary>
	/// Every accessor goes through CSLA's GetProperty or SetProperty, so a change marks the object
	/// dirty, runs the rules attached to that property and raises change notification. The static
	/// PropertyInfo fields register each managed property once for the type.
	/// </summary>
	[Serializable]
	public class GlobalConfigInfo : XmlFileModelBase<GlobalConfigInfo>, ILocationDescriptor, IGlobalConfigurationService, IGlobalConfigModel
	{
		#region Properties

		/// <summary>
		/// Check clears this flag at insert or update time when UploadPassword is null or empty. A
		/// Dependency rule reruns the UploadPassword rule whenever the flag changes.
		/// </summary>
		public static readonly PropertyInfo<bool> UploadIsEnabledProperty = RegisterProperty<bool>(c => c.UploadIsEnabled);
		public bool UploadIsEnabled
		{
			get { return GetProperty(UploadIsEnabledProperty); }
			set { SetProperty(UploadIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<string> UploadPasswordProperty = RegisterProperty<string>(c => c.UploadPassword);
		public string UploadPassword
		{
			get { return GetProperty(UploadPasswordProperty); }
			set { SetProperty(UploadPasswordProperty, value); }
		}

		public static readonly PropertyInfo<bool> DecompileIsEnabledProperty = RegisterProperty<bool>(c => c.DecompileIsEnabled);
		public bool DecompileIsEnabled
		{
			get { return GetProperty(DecompileIsEnabledProperty); }
			set { SetProperty(DecompileIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<string> DecompilePasswordProperty = RegisterProperty<string>(c => c.DecompilePassword);
		public string DecompilePassword
		{
			get { return GetProperty(DecompilePasswordProperty); }
			set { SetProperty(DecompilePasswordProperty, value); }
		}

		public static readonly PropertyInfo<bool> DownloadIsEnabledProperty = RegisterProperty<bool>(c => c.DownloadIsEnabled);
		public bool DownloadIsEnabled
		{
			get { return GetProperty(DownloadIsEnabledProperty); }
			set { SetProperty(DownloadIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<string> DownloadPasswordProperty = RegisterProperty<string>(c => c.DownloadPassword);
		public string DownloadPassword
		{
			get { return GetProperty(DownloadPasswordProperty); }
			set { SetProperty(DownloadPasswordProperty, value); }
		}

		public static readonly PropertyInfo<bool> DeveloperIsEnableProperty = RegisterProperty<bool>(c => c.DeveloperIsEnable);
		public bool DeveloperIsEnable
		{
			get { return GetProperty(DeveloperIsEnableProperty); }
			set { SetProperty(DeveloperIsEnableProperty, value); }
		}

		public static readonly PropertyInfo<string> DeveloperPasswordProperty = RegisterProperty<string>(c => c.DeveloperPassword);
		public string DeveloperPassword
		{
			get { return GetProperty(DeveloperPasswordProperty); }
			set { SetProperty(DeveloperPasswordProperty, value); }
		}

		/// <summary>
		/// Start window id, checked first for existence at priority 1 and then for emptiness at
		/// priority 2. Both checks are rerun whenever the object becomes referenced or
		/// unreferenced.
		/// </summary>
		public static readonly PropertyInfo<Guid> InitWindowProperty = RegisterProperty<Guid>(c => c.InitWindow);
		public Guid InitWindow
		{
			get { return GetProperty(InitWindowProperty); }
			set { SetProperty(InitWindowProperty, value); }
		}

		/// <summary>
		/// Gates the InitMacro rule: an empty or unknown macro is only reported while this flag is
		/// set and the object is referenced.
		/// </summary>
		public static readonly PropertyInfo<bool> InitMacroIsEnabledProperty = RegisterProperty<bool>(c => c.InitMacroIsEnabled);
		public bool InitMacroIsEnabled
		{
			get { return GetProperty(InitMacroIsEnabledProperty); }
			set { SetProperty(InitMacroIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<Guid> InitMacroProperty = RegisterProperty<Guid>(c => c.InitMacro);
		public Guid InitMacro
		{
			get { return GetProperty(InitMacroProperty); }
			set { SetProperty(InitMacroProperty, value); }
		}

		/// <summary>
		/// Home window id, validated the same way as InitWindow, with its own messages.
		/// </summary>
		public static readonly PropertyInfo<Guid> HomeWindowIdProperty = RegisterProperty<Guid>(c => c.HomeWindowId);
		public Guid HomeWindowId
		{
			get { return GetProperty(HomeWindowIdProperty); }
			set { SetProperty(HomeWindowIdProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsUseDropDownWindowProperty = RegisterProperty<bool>(c => c.IsUseDropDownWindow);
		public bool IsUseDropDownWindow
		{
			get { return GetProperty(IsUseDropDownWindowProperty); }
			set { SetProperty(IsUseDropDownWindowProperty, value); }
		}

		/// <summary>
		/// LoadFromDto only reads this id when IsUseDropDownWindow is set, so it stays Guid.Empty
		/// otherwise. SaveTo always writes it.
		/// </summary>
		public static readonly PropertyInfo<Guid> DropDownWindowIdProperty = RegisterProperty<Guid>(c => c.DropDownWindowId);
		public Guid DropDownWindowId
		{
			get { return GetProperty(DropDownWindowIdProperty); }
			set { SetProperty(DropDownWindowIdProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsUseRightDownWindowProperty = RegisterProperty<bool>(c => c.IsUseRightDownWindow);
		public bool IsUseRightDownWindow
		{
			get { return GetProperty(IsUseRightDownWindowProperty); }
			set { SetProperty(IsUseRightDownWindowProperty, value); }
		}

		/// <summary>
		/// Read and written only while IsUseRightDownWindow is true. When that flag is off, a
		/// loaded object keeps the default false here.
		/// </summary>
		public static readonly PropertyInfo<bool> ShowNetworkIconProperty = RegisterProperty<bool>(c => c.ShowNetworkIcon);
		public bool ShowNetworkIcon
		{
			get { return GetProperty(ShowNetworkIconProperty); }
			set { SetProperty(ShowNetworkIconProperty, value); }
		}

		public static readonly PropertyInfo<bool> BacklitTurnDownIsEnabledProperty = RegisterProperty<bool>(c => c.BacklitTurnDownIsEnabled);
		public bool BacklitTurnDownIsEnabled
		{
			get { return GetProperty(BacklitTurnDownIsEnabledProperty); }
			set { SetProperty(BacklitTurnDownIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<int> BacklitTurnDownRatioProperty = RegisterProperty<int>(c => c.BacklitTurnDownRatio);
		public int BacklitTurnDownRatio
		{
			get { return GetProperty(BacklitTurnDownRatioProperty); }
			set { SetProperty(BacklitTurnDownRatioProperty, value); }
		}

		public static readonly PropertyInfo<int?> BacklitTurnDownTimeProperty = RegisterProperty<int?>(c => c.BacklitTurnDownTime);
		public int? BacklitTurnDownTime
		{
			get { return GetProperty(BacklitTurnDownTimeProperty); }
			set
			{
				// A null assignment is ignored and the stored value stays as it was. For example,
				// after Child_Create sets 3, assigning null still reads back 3, and a DTO carrying
				// null cannot clear it.
				if (value.HasValue)
				{
					SetProperty(BacklitTurnDownTimeProperty, value);
				}
			}
		}

		public static readonly PropertyInfo<bool> BacklitConservationIsEnabledProperty = RegisterProperty<bool>(c => c.BacklitConservationIsEnabled);
		public bool BacklitConservationIsEnabled
		{
			get { return GetProperty(BacklitConservationIsEnabledProperty); }
			set { SetProperty(BacklitConservationIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<int?> BacklitConservationTimeProperty = RegisterProperty<int?>(c => c.BacklitConservationTime);
		public int? BacklitConservationTime
		{
			get { return GetProperty(BacklitConservationTimeProperty); }
			set
			{
				// Same null-ignoring rule as BacklitTurnDownTime: null leaves the previous value,
				// for example 10 after Child_Create.
				if (value.HasValue)
				{
					SetProperty(BacklitConservationTimeProperty, value);
				}
			}
		}

		public static readonly PropertyInfo<bool> BacklitIsAutomaticProperty = RegisterProperty<bool>(c => c.BacklitIsAutomatic);
		public bool BacklitIsAutomatic
		{
			get { return GetProperty(BacklitIsAutomaticProperty); }
			set { SetProperty(BacklitIsAutomaticProperty, value); }
		}

		public static readonly PropertyInfo<bool> ScreensaverIsEnabledProperty = RegisterProperty<bool>(c => c.ScreensaverIsEnabled);
		public bool ScreensaverIsEnabled
		{
			get { return GetProperty(ScreensaverIsEnabledProperty); }
			set { SetProperty(ScreensaverIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<int?> ScreensaverTimeProperty = RegisterProperty<int?>(c => c.ScreensaverTime);
		public int? ScreensaverTime
		{
			get { return GetProperty(ScreensaverTimeProperty); }
			set
			{
				// Null is ignored here too, so only a real number replaces the stored screensaver
				// time.
				if (value.HasValue)
				{
					SetProperty(ScreensaverTimeProperty, value);
				}
			}
		}

		public static readonly PropertyInfo<Guid> ScreensaverWindowProperty = RegisterProperty<Guid>(c => c.ScreensaverWindow);
		public Guid ScreensaverWindow
		{
			get { return GetProperty(ScreensaverWindowProperty); }
			set { SetProperty(ScreensaverWindowProperty, value); }
		}

		public static readonly PropertyInfo<bool> ScreensaverQuitPasswordIsEnabledProperty = RegisterProperty<bool>(c => c.ScreensaverQuitPasswordIsEnabled);
		public bool ScreensaverQuitPasswordIsEnabled
		{
			get { return GetProperty(ScreensaverQuitPasswordIsEnabledProperty); }
			set { SetProperty(ScreensaverQuitPasswordIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<int> ScreensaverQuitPwdLevelProperty = RegisterProperty<int>(c => c.ScreensaverQuitPwdLevel);
		public int ScreensaverQuitPwdLevel
		{
			get { return GetProperty(ScreensaverQuitPwdLevelProperty); }
			set { SetProperty(ScreensaverQuitPwdLevelProperty, value); }
		}

		public static readonly PropertyInfo<bool> ReturnToOriginalScreenIsEnabledProperty = RegisterProperty<bool>(c => c.ReturnToOriginalScreenIsEnabled);
		public bool ReturnToOriginalScreenIsEnabled
		{
			get { return GetProperty(ReturnToOriginalScreenIsEnabledProperty); }
			set { SetProperty(ReturnToOriginalScreenIsEnabledProperty, value); }
		}

		public static readonly PropertyInfo<bool> ForbidToScreensaverWhenAlarmNotRecoverProperty = RegisterProperty<bool>(c => c.ForbidToScreensaverWhenAlarmNotRecover);
		public bool ForbidToScreensaverWhenAlarmNotRecover
		{
			get { return GetProperty(ForbidToScreensaverWhenAlarmNotRecoverProperty); }
			set { SetProperty(ForbidToScreensaverWhenAlarmNotRecoverProperty, value); }
		}

		public static readonly PropertyInfo<bool> AutoExitScreensaverWhenAlarmProperty = RegisterProperty<bool>(c => c.AutoExitScreensaverWhenAlarm);
		public bool AutoExitScreensaverWhenAlarm
		{
			get { return GetProperty(AutoExitScreensaverWhenAlarmProperty); }
			set { SetProperty(AutoExitScreensaverWhenAlarmProperty, value); }
		}

		public static readonly PropertyInfo<bool> AlwaysDisplayUntilCloseProperty = RegisterProperty<bool>(c => c.AlwaysDisplayUntilClose);
		public bool AlwaysDisplayUntilClose
		{
			get { return GetProperty(AlwaysDisplayUntilCloseProperty); }
			set { SetProperty(AlwaysDisplayUntilCloseProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsEnableCloseBacklitAndTurnDownProperty = RegisterProperty<bool>(c => c.IsEnableCloseBacklitAndTurnDown);
		public bool IsEnableCloseBacklitAndTurnDown
		{
			get { return GetProperty(IsEnableCloseBacklitAndTurnDownProperty); }
			set { SetProperty(IsEnableCloseBacklitAndTurnDownProperty, value); }
		}

		public static readonly PropertyInfo<ClockSourceType> ClockSourceProperty = RegisterProperty<ClockSourceType>(c => c.ClockSource);
		public ClockSourceType ClockSource
		{
			get { return GetProperty(ClockSourceProperty); }
			set { SetProperty(ClockSourceProperty, value); }
		}

		/// <summary>
		/// Only effective when ClockSource is ExternalDevice (see IsPropertyEffective).
		/// Child_Create creates it as a word address with 7 registers.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> ClockAddressProperty = RegisterProperty<AddressInfo>(c => c.ClockAddress);
		public AddressInfo ClockAddress
		{
			get { return GetProperty(ClockAddressProperty); }
			// LoadProperty stores the child without running rules or marking the object dirty.
			// Only Child_Create and LoadFromDto assign it.
			private set { LoadProperty(ClockAddressProperty, value); }
		}

		public static readonly PropertyInfo<bool> DisableClockProperty = RegisterProperty<bool>(c => c.DisableClock);
		public bool DisableClock
		{
			get { return GetProperty(DisableClockProperty); }
			set { SetProperty(DisableClockProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsEnableDisableClockProperty = RegisterProperty<bool>(c => c.IsEnableDisableClock);
		public bool IsEnableDisableClock
		{
			get { return GetProperty(IsEnableDisableClockProperty); }
			set { SetProperty(IsEnableDisableClockProperty, value); }
		}

		public static readonly PropertyInfo<bool> BuzzerIsEnabledProperty = RegisterProperty<bool>(c => c.BuzzerIsEnabled);
		public bool BuzzerIsEnabled
		{
			get { return GetProperty(BuzzerIsEnabledProperty); }
			set
			{
				// Stores the new value first, then turns sound off through SetProperty directly
				// rather than through the SoundIsEnabled setter, so the two setters never call
				// each other. Example: with sound on, setting this to true leaves sound false.
				// Setting it to false leaves sound untouched.
				SetProperty(BuzzerIsEnabledProperty, value);
				if (BuzzerIsEnabled && SoundIsEnabled)
				{
					SetProperty(SoundIsEnabledProperty, false);
				}
			}
		}

		public static readonly PropertyInfo<double> BuzzerTimeProperty = RegisterProperty<double>(c => c.BuzzerTime);
		public double BuzzerTime
		{
			get { return GetProperty(BuzzerTimeProperty); }
			set { SetProperty(BuzzerTimeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsBuzzerRegProperty = RegisterProperty<bool>(c => c.IsBuzzerReg);
		public bool IsBuzzerReg
		{
			get { return GetProperty(IsBuzzerRegProperty); }
			set { SetProperty(IsBuzzerRegProperty, value); }
		}

		/// <summary>
		/// The field is named IsIsBuzzGradeProperty but registers IsBuzzGrade; the lambda, not the
		/// field name, decides the property name.
		/// </summary>
		public static readonly PropertyInfo<bool> IsIsBuzzGradeProperty = RegisterProperty<bool>(c => c.IsBuzzGrade);
		public bool IsBuzzGrade
		{
			get { return GetProperty(IsIsBuzzGradeProperty); }
			set { SetProperty(IsIsBuzzGradeProperty, value); }
		}

		/// <summary>
		/// Required only while both BuzzerIsEnabled and IsBuzzerReg are true. Both flags have
		/// Dependency rules that rerun this address rule.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> BuzzerRegAddressProperty = RegisterProperty<AddressInfo>(c => c.BuzzerRegAddress);
		public AddressInfo BuzzerRegAddress
		{
			get { return GetProperty(BuzzerRegAddressProperty); }
			set { SetProperty(BuzzerRegAddressProperty, value); }
		}

		public static readonly PropertyInfo<bool> SoundIsEnabledProperty = RegisterProperty<bool>(c => c.SoundIsEnabled);
		public bool SoundIsEnabled
		{
			get { return GetProperty(SoundIsEnabledProperty); }
			set
			{
				// Mirror of the buzzer setter: turning sound on forces BuzzerIsEnabled to false
				// through SetProperty, bypassing the buzzer setter.
				SetProperty(SoundIsEnabledProperty, value);
				if (SoundIsEnabled && BuzzerIsEnabled)
				{
					SetProperty(BuzzerIsEnabledProperty, false);
				}
			}
		}

		/// <summary>
		/// Validated only while SoundIsEnabled is true. PropertyHasChanged reruns this rule when
		/// SoundIsEnabled changes, because no Dependency rule links the two.
		/// </summary>
		public static readonly PropertyInfo<Guid> AudioToPlayProperty = RegisterProperty<Guid>(c => c.AudioToPlay);
		public Guid AudioToPlay
		{
			get { return GetProperty(AudioToPlayProperty); }
			set { SetProperty(AudioToPlayProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsSoundRegProperty = RegisterProperty<bool>(c => c.IsSoundReg);
		public bool IsSoundReg
		{
			get { return GetProperty(IsSoundRegProperty); }
			set { SetProperty(IsSoundRegProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> SoundRegAddressProperty = RegisterProperty<AddressInfo>(c => c.SoundRegAddress);
		public AddressInfo SoundRegAddress
		{
			get { return GetProperty(SoundRegAddressProperty); }
			set { SetProperty(SoundRegAddressProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsUsingHMICodeProperty = RegisterProperty<bool>(c => c.IsUsingHMICode);
		public bool IsUsingHMICode
		{
			get { return GetProperty(IsUsingHMICodeProperty); }
			set { SetProperty(IsUsingHMICodeProperty, value); }
		}

		public static readonly PropertyInfo<string> HMICodePasswordProperty = RegisterProperty<string>(c => c.HMICodePassword);
		public string HMICodePassword
		{
			get { return GetProperty(HMICodePasswordProperty); }
			set { SetProperty(HMICodePasswordProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsShowAllRowsProperty = RegisterProperty<bool>(c => c.IsShowAllRow);
		public bool IsShowAllRow
		{
			get { return GetProperty(IsShowAllRowsProperty); }
			set { SetProperty(IsShowAllRowsProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsShowKeyboardValueProperty = RegisterProperty<bool>(c => c.IsShowKeyboardValue);
		public bool IsShowKeyboardValue
		{
			get { return GetProperty(IsShowKeyboardValueProperty); }
			set
			{
				// Turning the keyboard value display off also clears UseSelectedCursor, and does
				// so before the flag itself changes. Turning it on leaves UseSelectedCursor as it
				// is.
				if (!value)
				{
					SetProperty(UseSelectedCursorProperty, false);
				}
				SetProperty(IsShowKeyboardValueProperty, value);
			}
		}

		public static readonly PropertyInfo<bool> IsAntiAliasingProperty = RegisterProperty<bool>(c => c.IsAntiAliasing);
		public bool IsAntiAliasing
		{
			get { return GetProperty(IsAntiAliasingProperty); }
			set { SetProperty(IsAntiAliasingProperty, value); }
		}

		public static readonly PropertyInfo<ByteOrderType> ByteOrderProperty = RegisterProperty<ByteOrderType>(c => c.ByteOrder);
		public ByteOrderType ByteOrder
		{
			get { return GetProperty(ByteOrderProperty); }
			set { SetProperty(ByteOrderProperty, value); }
		}

		/// <summary>
		/// New objects start with WordOrder 1, DWordOrder and FloatOrder 3, QWordOrder and
		/// DoubleOrder 7. LoadFromDto assigns the same numbers to old HighFirst files and 0 to old
		/// LowFirst files.
		/// </summary>
		public static readonly PropertyInfo<int> WordOrderProperty = RegisterProperty<int>(c => c.WordOrder);
		public int WordOrder
		{
			get { return GetProperty(WordOrderProperty); }
			set { SetProperty(WordOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> DWordOrderProperty = RegisterProperty<int>(c => c.DWordOrder);
		public int DWordOrder
		{
			get { return GetProperty(DWordOrderProperty); }
			set { SetProperty(DWordOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> FloatOrderProperty = RegisterProperty<int>(c => c.FloatOrder);
		public int FloatOrder
		{
			get { return GetProperty(FloatOrderProperty); }
			set { SetProperty(FloatOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> QWordOrderProperty = RegisterProperty<int>(c => c.QWordOrder);
		public int QWordOrder
		{
			get { return GetProperty(QWordOrderProperty); }
			set { SetProperty(QWordOrderProperty, value); }
		}

		public static readonly PropertyInfo<int> DoubleOrderProperty = RegisterProperty<int>(c => c.DoubleOrder);
		public int DoubleOrder
		{
			get { return GetProperty(DoubleOrderProperty); }
			set { SetProperty(DoubleOrderProperty, value); }
		}

		public static readonly PropertyInfo<int?> ScrollBarWidthProperty = RegisterProperty<int?>(c => c.ScrollBarWidth);
		public int? ScrollBarWidth
		{
			get { return GetProperty(ScrollBarWidthProperty); }
			set
			{
				// A null width is ignored, so the value from Child_Create (20) or from the file
				// stays in place.
				if (value.HasValue)
				{
					SetProperty(ScrollBarWidthProperty, value);
				}
			}
		}

		public static readonly PropertyInfo<FontLibType> FontLibTypeProperty = RegisterProperty<FontLibType>(c => c.FontLibType);
		public FontLibType FontLibType
		{
			get { return GetProperty(FontLibTypeProperty); }
			set { SetProperty(FontLibTypeProperty, value); }
		}

		/// <summary>
		/// Returns one fixed font family name for FontLibType.HBATANG and a second fixed name for
		/// every other value, including Default.
		/// </summary>
		public string GetFontNameByFontLibType()
		{
			if (FontLibType == FontLibType.HBATANG)
			{
				return "Haansoft Batang";
			}
			return "Alibaba PuHuiTi";
		}

		public static readonly PropertyInfo<bool> IsGifAlawysReplayProperty = RegisterProperty<bool>(c => c.IsGifAlawysReplay);
		public bool IsGifAlawysReplay
		{
			get { return GetProperty(IsGifAlawysReplayProperty); }
			set { SetProperty(IsGifAlawysReplayProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsAlawysFocusProperty = RegisterProperty<bool>(c => c.IsAlawysFocus);
		public bool IsAlawysFocus
		{
			get { return GetProperty(IsAlawysFocusProperty); }
			set { SetProperty(IsAlawysFocusProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsAutoSyncTimeProperty = RegisterProperty<bool>(c => c.IsAutoSyncTime);
		public bool IsAutoSyncTime
		{
			get { return GetProperty(IsAutoSyncTimeProperty); }
			set { SetProperty(IsAutoSyncTimeProperty, value); }
		}

		public static readonly PropertyInfo<bool> UseSelectedCursorProperty = RegisterProperty<bool>(c => c.UseSelectedCursor);
		public bool UseSelectedCursor
		{
			get { return GetProperty(UseSelectedCursorProperty); }
			set { SetProperty(UseSelectedCursorProperty, value); }
		}

		#endregion

		#region Business Rules

		/// <summary>
		/// Registers every rule for the type. Each lambda reads state from the rule context's
		/// Target rather than from this instance, so the same rule objects work for any
		/// GlobalConfigInfo.
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			
      // Each Dependency makes a change to the first property rerun the rules of the second.
      // Example: setting UploadIsEnabled to true while UploadPassword is empty breaks the
      // UploadPassword rule without the password being touched.
      BusinessRules.AddRule(new Dependency(InitMacroIsEnabledProperty, InitMacroProperty));

      BusinessRules.AddRule(new Dependency(UploadIsEnabledProperty, UploadPasswordProperty));

      BusinessRules.AddRule(new Dependency(DownloadIsEnabledProperty, DownloadPasswordProperty));

      BusinessRules.AddRule(new Dependency(DecompileIsEnabledProperty, DecompilePasswordProperty));

      BusinessRules.AddRule(new Dependency(DeveloperIsEnableProperty, DeveloperPasswordProperty));

      // The buzzer address depends on two flags, so two Dependency rules rerun its rule when
      // either changes. The sound address below is handled the same way.
      BusinessRules.AddRule(new Dependency(BuzzerIsEnabledProperty, BuzzerRegAddressProperty));

      BusinessRules.AddRule(new Dependency(IsBuzzerRegProperty, BuzzerRegAddressProperty));

      BusinessRules.AddRule(new Dependency(SoundIsEnabledProperty, SoundRegAddressProperty));

      BusinessRules.AddRule(new Dependency(IsSoundRegProperty, SoundRegAddressProperty));

      BusinessRules.AddRule(new Dependency(ScreensaverIsEnabledProperty, ScreensaverWindowProperty));

      BusinessRules.AddRule(new Dependency(IsUsingHMICodeProperty, HMICodePasswordProperty));

		  // Rules on one property run in ascending Priority, so the existence check (1) comes
		  // before the empty check (2). Each reports its own GlobalConfigChecker message.
		  BusinessRules.AddRule(new CheckBasicWindowExistsRule(InitWindowProperty)
		  {
				Priority = 1,
		    MessageText = GlobalConfigChecker.InitWindowNotExsit
		  });

      BusinessRules.AddRule(new CheckGuidIsEmptyRule(InitWindowProperty)
      {
        Priority = 2,
        MessageText = GlobalConfigChecker.InitWindowEmpty
      });
      
      // Same two-step check for the home window: existence at priority 1, emptiness at priority 2.
      BusinessRules.AddRule(new CheckBasicWindowExistsRule(HomeWindowIdProperty)
      {
        Priority = 1,
        MessageText = GlobalConfigChecker.HomeWindowNotExsit
      });
      BusinessRules.AddRule(new CheckGuidIsEmptyRule(HomeWindowIdProperty)
      {
        Priority = 2,
        MessageText = GlobalConfigChecker.HomeWindowEmpty
      });

      // Each helper below adds one Lambda rule for a password, address or window that must be
      // filled in when its flag is on.
      AddUploadPasswordRule();

		  AddDownloadPasswordRule();

		  AddDecompilePasswordRule();

      AddDevelopPasswordRule();

		  AddBuzzerRegAddressRule();

		  AddSoundRegAddressRule();

			AddScreensaverWindowRule();

      AddHMICodePasswordRule();

			// Throws if the rule target is not a GlobalConfigInfo. Nothing is checked while the
			// object is not referenced, which is why OnReferenced reruns this rule. With the macro
			// enabled, an empty id gives InitMacroEmpty. A non-empty id is looked up in the
			// project's macro service only when ProjectContext is set, so without a context any
			// non-empty id passes.
			BusinessRules.AddRule(new Lambda(InitMacroProperty,
	      t =>
	      {
	        GlobalConfigInfo info = t.Target as GlobalConfigInfo;
	        if (info == null)
	        {
		        throw new ArgumentNullException("info");
	        }

		      if (!info.IsReferenced)
		      {
			      return;
		      }

	        if (info.InitMacroIsEnabled)
	        {
	          if (info.InitMacro.IsEmpty())
	          {
	            t.AddErrorResult(GlobalConfigChecker.InitMacroEmpty);
	          }
	          else if (info.ProjectContext != null 
								&& !info.ProjectContext.Services.MacroService.Exists(info.InitMacro))
	          {
	            t.AddErrorResult(GlobalConfigChecker.InitMacroNotExsit);
	          }
	        }
        }));

			// Added last. Its results are attached explicitly to AudioToPlayProperty.
			AddAudioToPlayRules();
		}

		/// <summary>
		/// Breaks HMICodePassword when IsUsingHMICode is true and the password is null or empty.
		/// The rule does nothing if the target is not a GlobalConfigInfo.
		/// </summary>
		private void AddHMICodePasswordRule()
		{
      var cscHmiCodePassword = new Lambda(HMICodePasswordProperty,
        t =>
        {
          GlobalConfigInfo info = t.Target as GlobalConfigInfo;

          if (info != null && info.IsUsingHMICode && string.IsNullOrEmpty(info.HMICodePassword))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.GlobalConfigView_PasswordIsRequired}"));
          }
        });

      BusinessRules.AddRule(cscHmiCodePassword);
		}

		/// <summary>
		/// Skips the check entirely while the screensaver is disabled, so a stale or empty window
		/// id is accepted then.
		/// </summary>
		private void AddScreensaverWindowRule()
		{
			var cscScreensaverWindow = new Lambda(ScreensaverWindowProperty,
				t =>
				{
					// A direct cast, so a target of another type throws InvalidCastException
					// instead of being skipped.
					GlobalConfigInfo info = (GlobalConfigInfo)t.Target;
					if (!info.ScreensaverIsEnabled)
					{
						return;
					}

					// An empty id is reported first. Otherwise, when a project context exists, the
					// id must name an existing Basic window in the project's window manager.
					if (info.ScreensaverWindow == Guid.Empty)
					{
						t.AddErrorResult(GlobalConfigChecker.ScreensaverWindowEmpty);
					}
					else if (info.ProjectContext != null && 
						!info.ProjectContext.Services.WindowService.WindowManager
						.Exists(Hmi.Window.WindowType.Basic, info.ScreensaverWindow))
					{
						t.AddErrorResult(GlobalConfigChecker.ScreensaverWindowNotExsit);
					}
				});

			BusinessRules.AddRule(cscScreensaverWindow);
		}

		/// <summary>
		/// Breaks UploadPassword when UploadIsEnabled is true and the password is null or empty.
		/// Check at save time may later clear the flag instead.
		/// </summary>
		private void AddUploadPasswordRule()
		{
      var cscUploadPassword = new Lambda(UploadPasswordProperty,
        t =>
        {
          GlobalConfigInfo info = t.Target as GlobalConfigInfo;

          if (info != null && info.UploadIsEnabled && string.IsNullOrEmpty(info.UploadPassword))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.GlobalConfigView_PasswordIsRequired}"));
          }
        });

      BusinessRules.AddRule(cscUploadPassword);
		}

	  private void AddDownloadPasswordRule()
	  {
	    var cscDownloadPassword = new Lambda(DownloadPasswordProperty,
		    t =>
		    {
		      // Cast directly; the message is parsed through Services.Fs.StringParser rather than
		      // the StringParser used by the sibling password rules.
		      GlobalConfigInfo info = (GlobalConfigInfo)t.Target;

		      if (info.DownloadIsEnabled && string.IsNullOrEmpty(info.DownloadPassword))
		      {
		        t.AddErrorResult(Services.Fs.StringParser.Parse("${res:FenviDor.HMI.GlobalConfigView_PasswordIsRequired}"));
		      }
		    });

		  BusinessRules.AddRule(cscDownloadPassword);
	  }

		/// <summary>
		/// Same shape as the upload rule: an enabled flag with a null or empty password breaks the
		/// password property.
		/// </summary>
		private void AddDecompilePasswordRule()
		{
      var cscDecompilePassword = new Lambda(DecompilePasswordProperty,
        t =>
        {
          GlobalConfigInfo info = t.Target as GlobalConfigInfo;

          if (info != null && info.DecompileIsEnabled && string.IsNullOrEmpty(info.DecompilePassword))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.GlobalConfigView_PasswordIsRequired}"));
          }
        });

      BusinessRules.AddRule(cscDecompilePassword);
		}

		/// <summary>
		/// Returns quietly for a foreign target. Requires an address only when BuzzerIsEnabled and
		/// IsBuzzerReg are both true. A null address, or one whose Abbreviation is the empty
		/// string, counts as missing.
		/// </summary>
		private void AddBuzzerRegAddressRule()
		{
			var cscBuzzerRegAddress = new Lambda(BuzzerRegAddressProperty,
        t =>
        {
          GlobalConfigInfo info = t.Target as GlobalConfigInfo;
		      if (info == null)
		      {
			      return;
		      }

          if (info.BuzzerIsEnabled && info.IsBuzzerReg)
          {
            if (info.BuzzerRegAddress == null
              || info.BuzzerRegAddress.Abbreviation == string.Empty)
            {
              t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
            }
          }
        });

      BusinessRules.AddRule(cscBuzzerRegAddress);
		}

		/// <summary>
		/// Sound counterpart of the buzzer address rule, gated by SoundIsEnabled and IsSoundReg
		/// together.
		/// </summary>
		private void AddSoundRegAddressRule()
		{
			var cscSoundRegAddress = new Lambda(SoundRegAddressProperty,
	      t =>
	      {
	        GlobalConfigInfo info = t.Target as GlobalConfigInfo;
	        if (info == null)
	        {
	          return;
	        }

	        if (info.SoundIsEnabled && info.IsSoundReg)
	        {
	          if (info.SoundRegAddress == null
	            || info.SoundRegAddress.Abbreviation == string.Empty)
	          {
	            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
	          }
	        }
	      });

			BusinessRules.AddRule(cscSoundRegAddress);
		}

    /// <summary>
    /// Breaks DeveloperPassword when DeveloperIsEnable is true and the password is null or empty.
    /// </summary>
    private void AddDevelopPasswordRule()
    {
      var cscDevelopPassword = new Lambda(DeveloperPasswordProperty,
        t =>
        {
          GlobalConfigInfo info = t.Target as GlobalConfigInfo;

          if (info != null && info.DeveloperIsEnable && string.IsNullOrEmpty(info.DeveloperPassword))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.GlobalConfigView_PasswordIsRequired}"));
          }
        });

      BusinessRules.AddRule(cscDevelopPassword);
    }

		/// <summary>
		/// Throws for a foreign target. While sound is enabled, an empty audio id asks the user to
		/// choose one. A non-empty id that the project's audio service does not know produces a
		/// second message, but only when ProjectContext is set.
		/// </summary>
		private void AddAudioToPlayRules()
		{
			var cscAudioToPlayRule = new Lambda(AudioToPlayProperty,
        context =>
        {
          var info = context.Target as GlobalConfigInfo;
          if (info == null)
          {
            throw new ArgumentNullException("info");
          }

          if (info.SoundIsEnabled)
          {
            if (info.AudioToPlay == Guid.Empty)
            {
              context.AddErrorResult(AudioToPlayProperty, StringParser.Parse("${res:FenviDor.HMI.GlobalConfigView_PleaseChooseAnAudio}"));
            }
            else if (info.ProjectContext != null
              && !info.ProjectContext.Services.AudioService.Exists(info.AudioToPlay))
            {
              context.AddErrorResult(AudioToPlayProperty, StringParser.Parse("${res:引用的音频文件不存在}"));
            }
          }
        });

			BusinessRules.AddRule(cscAudioToPlayRule);
		}

		/// <summary>
		/// Sets the defaults of a new configuration inside BypassPropertyChecks. Rule checks are
		/// suppressed, but SetProperty still stores each value and all setter code still runs, so
		/// assignment order matters.
		/// </summary>
		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				// Each feature that starts enabled is given a non-empty default password, so its
				// password rule starts satisfied.
				UploadIsEnabled = true;
				UploadPassword = "888888";

				DecompileIsEnabled = true;
				DecompilePassword = "888888";

				DownloadIsEnabled = true;
				DownloadPassword = "888888";

        DeveloperIsEnable = false;
        DeveloperPassword = "888888";

				BacklitTurnDownIsEnabled = true;
				BacklitTurnDownTime = 3;

        BacklitConservationIsEnabled = true;
				BacklitConservationTime = 10;
				BacklitIsAutomatic = true;

				ScreensaverTime = 10;

        ScrollBarWidth = 20;

				// The clock address is created as a word address spanning 7 registers.
				ClockAddress = AddressInfo.CreateAsChild();
				ClockAddress.AddressType = AddressType.Word;
				ClockAddress.RegCount = 7;

				BuzzerIsEnabled = true;
				BuzzerTime = 50;
				BuzzerRegAddress = AddressInfo.CreateAsChild();
				BuzzerRegAddress.AddressType = AddressType.Bit;

				// BuzzerIsEnabled was set to true just above, but this setter then clears it, so a
				// new object ends with sound on and buzzer off.
				SoundIsEnabled = true;
				SoundRegAddress = AddressInfo.CreateAsChild();
				SoundRegAddress.AddressType = AddressType.Bit;
        // Same order values that LoadFromDto assigns to pre-version-1 HighFirst files.
        WordOrder = 1;
				DWordOrder = 3;
				FloatOrder = 3;
				QWordOrder = 7;
				DoubleOrder = 7;
				IsBuzzGrade = true;
				FontLibType = FontLibType.Default;
        IsShowAllRow = true;
        // Set true before UseSelectedCursor is set false; the keyboard setter only touches the
        // cursor flag when given false.
        IsShowKeyboardValue = true;
		    HMICodePassword = "123456";
			  IsUsingHMICode = false;
        IsAntiAliasing =false;
        UseSelectedCursor = false;
			}

		  base.Child_Create();
		}

    /// <summary>
    /// Check runs before the base insert, so the object is persisted with flags already cleared.
    /// </summary>
    protected override void Child_Insert()
    {
      Check();
      base.Child_Insert();
    }

    /// <summary>
    /// Same pre-save adjustment as Child_Insert, for updates.
    /// </summary>
    protected override void Child_Update()
    {
      Check();
      base.Child_Update();
    }

    /// <summary>
    /// Runs outside BypassPropertyChecks, so clearing a flag marks the object dirty and reruns its
    /// rules. Only the upload pair and the next flag/password pair are adjusted here; the other
    /// enabled-without-password cases are left to their validation rules.
    /// </summary>
    private void Check()
    {
      if (UploadIsEnabled && String.IsNullOrEmpty(UploadPassword))
        UploadIsEnabled = false;
      if (DecompileIsEnabled && String.IsNullOrEmpty(DecompilePassword))
        DecompileIsEnabled = false;
    }

		/// <summary>
		/// After the base bookkeeping, a change to SoundIsEnabled reruns the AudioToPlay rule and
		/// raises its change notification. This makes the audio error appear or disappear together
		/// with the sound flag.
		/// </summary>
		protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
		{
			base.PropertyHasChanged(property);

			if (property.Equals(SoundIsEnabledProperty))
			{
				CheckRulesAndNotifyChanged(AudioToPlayProperty);
			}
		}

	  /// <summary>
	  /// The window and macro rules depend on IsReferenced and ProjectContext, so they are rerun
	  /// once the object joins a project. The screensaver window rule is rerun only while the
	  /// screensaver is enabled.
	  /// </summary>
	  protected override void OnReferenced(IHmiProject projectContext)
	  {
	    base.OnReferenced(projectContext);

			BusinessRules.CheckRules(InitWindowProperty);
			BusinessRules.CheckRules(InitMacroProperty);
			BusinessRules.CheckRules(HomeWindowIdProperty);

			if (ScreensaverIsEnabled)
			{
				BusinessRules.CheckRules(ScreensaverWindowProperty);
			}
    }

	  /// <summary>
	  /// Reruns the same rules after the object leaves a project. The InitMacro rule then returns
	  /// without error, because IsReferenced is false.
	  /// </summary>
	  protected override void OnUnReferenced()
	  {
	    base.OnUnReferenced();

			BusinessRules.CheckRules(InitWindowProperty);
			BusinessRules.CheckRules(InitMacroProperty);
			BusinessRules.CheckRules(HomeWindowIdProperty);

			if (ScreensaverIsEnabled)
			{
				BusinessRules.CheckRules(ScreensaverWindowProperty);
			}
    }

		#endregion

		#region ReferenceRelations

		/// <summary>
		/// Declares which properties hold references to addresses, macros or HMI windows. Where
		/// gating properties are listed, the reference is tied to those enable flags. The start and
		/// home windows are declared without any gate.
		/// </summary>
		protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
    {
      base.InitializeReferenceRelations(referenceRelations);

      referenceRelations.Add(new ReferenceRelationInfo(ClockAddressProperty, 
				ClockSourceProperty, ReferenceTypes.Address));

      referenceRelations.Add(new ReferenceRelationInfo(BuzzerRegAddressProperty, 
				new[] { BuzzerIsEnabledProperty, IsBuzzerRegProperty }, ReferenceTypes.Address));

      referenceRelations.Add(new ReferenceRelationInfo(SoundRegAddressProperty, 
				new[] { SoundIsEnabledProperty, IsSoundRegProperty }, ReferenceTypes.Address));

      referenceRelations.Add(new ReferenceRelationInfo(InitMacroProperty, 
				InitMacroIsEnabledProperty, ReferenceTypes.MacroLib));

      referenceRelations.Add(new ReferenceRelationInfo(InitWindowProperty, 
				ReferenceTypes.HMIWindow));

			referenceRelations.Add(new ReferenceRelationInfo(HomeWindowIdProperty,
				ReferenceTypes.HMIWindow));

			referenceRelations.Add(new ReferenceRelationInfo(ScreensaverWindowProperty,
				ScreensaverIsEnabledProperty, ReferenceTypes.HMIWindow));
		}

		/// <summary>
		/// Reports whether a reference property currently matters. Example: InitMacro enabled with
		/// an empty id returns false, and the same id becomes effective once it is non-empty.
		/// Properties not listed here fall through to the base implementation.
		/// </summary>
		public override bool IsPropertyEffective(Csla.Core.IPropertyInfo property)
		{
			if (property == ClockAddressProperty)
			{
				return ClockSource == ClockSourceType.ExternalDevice;
			}
			
			if (property == BuzzerRegAddressProperty)
			{
				return BuzzerIsEnabled && IsBuzzerReg;
			}
			
			if (property == SoundRegAddressProperty)
			{
				return SoundIsEnabled && IsSoundReg;
			}
			
			if (property == InitMacroProperty)
			{
				return InitMacro != Guid.Empty && InitMacroIsEnabled;
			}
			
			if (property == ScreensaverWindowProperty)
			{
				return ScreensaverIsEnabled && ScreensaverWindow != Guid.Empty;
			}

			return base.IsPropertyEffective(property);
		}

		#endregion

		#region ILocationDescriptor 成员

		/// <summary>
		/// Names this object by a localized resource string when it is shown as a location.
		/// </summary>
		string ILocationDescriptor.Location
		{
			get { return StringParser.Parse("${res:FenviDor.HMI.GlobalConfig_Name}"); }
		}

		#endregion

    /// <summary>
    /// Path of the settings file relative to the project, using Windows separators.
    /// </summary>
    public const string RelativeFileName = @"HMI\System\GlobalConfigInfo.cfg";

		#region IGlobalConfigModel Members

		/// <summary>
		/// Explicit IGlobalConfigModel views expose the address children as IWritableAddress. They
		/// return whatever is stored, so null if the address was never created or loaded.
		/// </summary>
		FenviDor.Hmi.Address.IWritableAddress IGlobalConfigModel.ClockAddress
		{
			get
			{
				return ClockAddress;
			}
		}

		FenviDor.Hmi.Address.IWritableAddress IGlobalConfigModel.BuzzerRegAddress
		{
			get
			{
				return BuzzerRegAddress;
			}
		}

		FenviDor.Hmi.Address.IWritableAddress IGlobalConfigModel.SoundRegAddress
		{
			get
			{
				return SoundRegAddress;
			}
		}

		#endregion

		#region Serialization Methods

		/// <summary>
		/// Throws on a null DTO. Otherwise it upgrades the DTO in place, one Version threshold at a
		/// time, and then copies every field into the object. The blocks are cumulative: a version
		/// 3 file skips only the first two blocks and passes through every block from version &lt;
		/// 4 onward.
		/// </summary>
		private void LoadFromDto(GlobalConfigInfoDto globalConfigInfoDto)
		{
			if (globalConfigInfoDto == null)
			{
				throw new ArgumentNullException("globalConfigInfoDto");
			}

			// OBSOLETED, working with compatible history versions
			if (globalConfigInfoDto.Version < 1)
			{
			  // Pre-version-1 files only had a ByteOrder value, so the per-width orders are
			  // derived from it. Any ByteOrder other than HighFirst or LowFirst leaves the stored
			  // orders as they are.
			  switch (globalConfigInfoDto.ByteOrder)
			  {
					case ByteOrderTypeDto.HighFirst:
						globalConfigInfoDto.WordOrder = 1;
						globalConfigInfoDto.DWordOrder = 3;
						globalConfigInfoDto.FloatOrder = 3;
						globalConfigInfoDto.QWordOrder = 7;
						globalConfigInfoDto.DoubleOrder = 7;
						break;
					case ByteOrderTypeDto.LowFirst:
						globalConfigInfoDto.WordOrder = 0;
						globalConfigInfoDto.DWordOrder = 0;
						globalConfigInfoDto.FloatOrder = 0;
						globalConfigInfoDto.QWordOrder = 0;
						globalConfigInfoDto.DoubleOrder = 0;
						break;
			  }
			}

			// Files older than version 2 get download turned off with the default password.
			if (globalConfigInfoDto.Version < 2)
			{
				globalConfigInfoDto.DownloadIsEnabled = false;
				globalConfigInfoDto.DownloadPassword = "888888";
			}

			// Each threshold below fills a field introduced at that version with a fixed value, so
			// older files read consistently.
			if (globalConfigInfoDto.Version < 4)
			{
				globalConfigInfoDto.FontLibType = Hmi.FontLibTypeDto.Default;
			}

			if (globalConfigInfoDto.Version < 5)
			{
				globalConfigInfoDto.DisableClock = false;
			}

			if (globalConfigInfoDto.Version < 6)
			{
				globalConfigInfoDto.IsEnableCloseBacklitAndTurnDown = false;
			}

      if (globalConfigInfoDto.Version < 7)
        globalConfigInfoDto.IsGifAlawysReplay = false;

      if (globalConfigInfoDto.Version < 8)
			{
				globalConfigInfoDto.IsAlawysFocus = false;
			}

      if (globalConfigInfoDto.Version < 9)
      {
        globalConfigInfoDto.DeveloperIsEnable = false;
        globalConfigInfoDto.DeveloperPassword = "888888";
      }

      if (globalConfigInfoDto.Version < 10)
      {
        globalConfigInfoDto.IsAutoSyncTime = false;
      }

			// Below version 11 only the QWord and Double orders are re-derived from ByteOrder. For
			// a version 0 file this repeats the values already set in the first block.
			if (globalConfigInfoDto.Version < 11)
			{
			  switch (globalConfigInfoDto.ByteOrder)
			  {
					case ByteOrderTypeDto.HighFirst:
						globalConfigInfoDto.QWordOrder = 7;
						globalConfigInfoDto.DoubleOrder = 7;
						break;
					case ByteOrderTypeDto.LowFirst:
						globalConfigInfoDto.QWordOrder = 0;
						globalConfigInfoDto.DoubleOrder = 0;
						break;
			  }
			}
      if (globalConfigInfoDto.Version < 12) // 12 设置全部显示
      {
        globalConfigInfoDto.IsShowAllRow = true;
      }
      if (globalConfigInfoDto.Version < 13)//version-13 增加HMI加密功能
      {
				globalConfigInfoDto.IsUsingHMICode = false;
				globalConfigInfoDto.HMICodePassword = "123456";
      }
      // Decides the clock-disable settings from the first row of the payment table. With no row,
      // disabling the clock is simply allowed. Otherwise the row's PaymentInfoDetail JSON is
      // deserialized and the current project's runtime is checked.
      if (globalConfigInfoDto.Version < 15) // 15控制时钟使能
      {
        DataTable dt = PaymentDAL.GetPaymentManage();

        if (dt.Rows.Count > 0)
        {
          PaymentDto info = new PaymentDto();

          info = JsonConvert.DeserializeObject<PaymentDto>(dt.Rows[0]["PaymentInfoDetail"].ToString());

          // For the c200s runtime (case-insensitive), disabling the clock is allowed and
          // DisableClock keeps its prior value. For any other runtime, DisableClock follows
          // IsEnablePayment and permission is its inverse. Example: IsEnablePayment true gives
          // DisableClock true and IsEnableDisableClock false.
          HMIProjectInfo projectInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
          if (projectInfo.HMIConfig != null && projectInfo.HMIConfig.Runtime.Equals("c200s", StringComparison.OrdinalIgnoreCase))
          {
            globalConfigInfoDto.IsEnableDisableClock = true;
          }
          else
          {
            globalConfigInfoDto.DisableClock = info.IsEnablePayment;
            globalConfigInfoDto.IsEnableDisableClock = !info.IsEnablePayment;
          }
        }
        else
        {
          globalConfigInfoDto.IsEnableDisableClock = true;
        }
      }

      if (globalConfigInfoDto.Version < 16) //系统键盘的设置
      {
        globalConfigInfoDto.IsShowKeyboardValue = true;
      }


			// Values are copied with rule checks suppressed; setter side effects such as the
			// buzzer/sound exclusion still run.
			using (BypassPropertyChecks)
			{  
				UploadIsEnabled = globalConfigInfoDto.UploadIsEnabled;
				UploadPassword = globalConfigInfoDto.UploadPassword;
				DownloadPassword = globalConfigInfoDto.DownloadPassword;
				DownloadIsEnabled = globalConfigInfoDto.DownloadIsEnabled;
				DecompileIsEnabled = globalConfigInfoDto.DecompileIsEnabled;
				DecompilePassword = globalConfigInfoDto.DecompilePassword;

        DeveloperIsEnable = globalConfigInfoDto.DeveloperIsEnable;
        DeveloperPassword = globalConfigInfoDto.DeveloperPassword;

				InitWindow = globalConfigInfoDto.InitWindow;
				HomeWindowId = globalConfigInfoDto.HomeWindowId;

				IsUseDropDownWindow = globalConfigInfoDto.IsUseDropDownWindow;
				// The drop-down window id is only taken when the flag read just before it is true.
				if (IsUseDropDownWindow)
				{
					DropDownWindowId = globalConfigInfoDto.DropDownWindowId;
				}

				IsUseRightDownWindow = globalConfigInfoDto.IsUseRightDownWindow;
				if (IsUseRightDownWindow)
				{
					ShowNetworkIcon = globalConfigInfoDto.ShowNetworkIcon;
				}

				InitMacroIsEnabled = globalConfigInfoDto.InitMacroIsEnabled;
				InitMacro = globalConfigInfoDto.InitMacro;

				BacklitTurnDownIsEnabled = globalConfigInfoDto.BacklitTurnDownIsEnabled;
				BacklitTurnDownRatio = globalConfigInfoDto.BacklitTurnDownRatio;
				BacklitTurnDownTime = globalConfigInfoDto.BacklitTurnDownTime;

        BacklitConservationIsEnabled = globalConfigInfoDto.BacklitConservationIsEnabled;
				BacklitConservationTime = globalConfigInfoDto.BacklitConservationTime;
				BacklitIsAutomatic = globalConfigInfoDto.BacklitIsAutomatic;

				ScreensaverIsEnabled = globalConfigInfoDto.ScreensaverIsEnabled;
				ScreensaverTime = globalConfigInfoDto.ScreensaverTime;
				ScreensaverWindow = globalConfigInfoDto.ScreensaverWindow;
				ScreensaverQuitPasswordIsEnabled = globalConfigInfoDto.ScreensaverQuitPasswordIsEnabled;
				ScreensaverQuitPwdLevel = globalConfigInfoDto.ScreensaverQuitPwdLevel;
				ReturnToOriginalScreenIsEnabled = globalConfigInfoDto.ReturnToOriginalScreenIsEnabled;
				ForbidToScreensaverWhenAlarmNotRecover = globalConfigInfoDto.ForbidToScreensaverWhenAlarmNotRecover;
				AutoExitScreensaverWhenAlarm = globalConfigInfoDto.AutoExitScreensaverWhenAlarm;
				AlwaysDisplayUntilClose = globalConfigInfoDto.AlwaysDisplayUntilClose;

				// Address children are rebuilt from the DTO only when it carries them; otherwise
				// the property is left unset.
				ClockSource = globalConfigInfoDto.ClockSource.FromDto();
				if (globalConfigInfoDto.ClockAddress != null)
				{
					ClockAddress = AddressInfo.FetchAsChild(globalConfigInfoDto.ClockAddress);
				}

        // Assigning both flags in sequence would let the SoundIsEnabled setter turn the buzzer
        // off. When a file has both on, the buzzer is kept and sound is dropped explicitly
        // instead.
        if (globalConfigInfoDto.BuzzerIsEnabled && globalConfigInfoDto.SoundIsEnabled)
        {
          this.BuzzerIsEnabled = true;
          this.SoundIsEnabled = false;
        }
        else
        {
				  BuzzerIsEnabled = globalConfigInfoDto.BuzzerIsEnabled;
          SoundIsEnabled = globalConfigInfoDto.SoundIsEnabled;
        }

				BuzzerTime = globalConfigInfoDto.BuzzerTime;

				IsBuzzerReg = globalConfigInfoDto.IsBuzzerReg;
				IsBuzzGrade = globalConfigInfoDto.IsBuzzGrade;
				if (globalConfigInfoDto.BuzzerRegAddress != null)
				{
					BuzzerRegAddress = AddressInfo.FetchAsChild(globalConfigInfoDto.BuzzerRegAddress);
				}

				AudioToPlay = globalConfigInfoDto.AudioToPlay;

				IsSoundReg = globalConfigInfoDto.IsSoundReg;
				if (globalConfigInfoDto.SoundRegAddress != null)
				{
					SoundRegAddress = AddressInfo.FetchAsChild(globalConfigInfoDto.SoundRegAddress);
				}

				ByteOrder = globalConfigInfoDto.ByteOrder.FromDto();
        ScrollBarWidth = globalConfigInfoDto.ScrollBarWidth;
				WordOrder = globalConfigInfoDto.WordOrder;
				DWordOrder = globalConfigInfoDto.DWordOrder;
				FloatOrder = globalConfigInfoDto.FloatOrder;
				QWordOrder = globalConfigInfoDto.QWordOrder;
				DoubleOrder = globalConfigInfoDto.DoubleOrder;
				FontLibType = globalConfigInfoDto.FontLibType.FromDto();
				DisableClock = globalConfigInfoDto.DisableClock;
        IsEnableDisableClock = globalConfigInfoDto.IsEnableDisableClock;

				IsEnableCloseBacklitAndTurnDown = globalConfigInfoDto.IsEnableCloseBacklitAndTurnDown;

				IsGifAlawysReplay = globalConfigInfoDto.IsGifAlawysReplay;

				IsAlawysFocus = globalConfigInfoDto.IsAlawysFocus;
        IsAutoSyncTime = globalConfigInfoDto.IsAutoSyncTime;

        if (this.BuzzerIsEnabled && this.SoundIsEnabled)
        {
          this.BuzzerIsEnabled = true;
        }

        IsShowAllRow = globalConfigInfoDto.IsShowAllRow;

			  IsUsingHMICode = globalConfigInfoDto.IsUsingHMICode;

			  HMICodePassword = globalConfigInfoDto.HMICodePassword;

        IsShowKeyboardValue = globalConfigInfoDto.IsShowKeyboardValue;

        IsAntiAliasing = globalConfigInfoDto.IsAntiAliasing;

        UseSelectedCursor = globalConfigInfoDto.UseSelectedCursor;
			}
		}

    /// <summary>
    /// Reads the file after the base fetch, deserializes it as a GlobalConfigInfoDto and applies it
    /// through LoadFromDto, which upgrades older versions.
    /// </summary>
    [Obfuscation]
		protected override void Child_Fetch(string fileName)
		{
			base.Child_Fetch(fileName);

			GlobalConfigInfoDto globalConfigInfoDto = DataContractSerializerHelper.LoadDto<GlobalConfigInfoDto>(fileName);

			LoadFromDto(globalConfigInfoDto);
		}

    /// <summary>
    /// Writes the current state as a DTO file, records a performance log entry and queues a Global
    /// build item, so each save triggers a rebuild of the global settings.
    /// </summary>
    protected override void Save(string fileName)
    {
      GlobalConfigInfoDto globalConfigInfoDto = SaveTo();

      DataContractSerializerHelper.SaveDto(globalConfigInfoDto, fileName);

      PerfLog.AddPerfLog("Save GlobalConfigInfo", LogType.PerfLog);

      // Add Hmi build
      Hmi.Services.BuildQueueService.AddBuildItem(Hmi.Services.BuildItemType.Global);
    }

		/// <summary>
		/// Builds a fresh DTO from the properties. Address children are saved into new
		/// AddressInfoDto instances, and null addresses are left null in the DTO.
		/// </summary>
		private GlobalConfigInfoDto SaveTo()
		{
			GlobalConfigInfoDto globalConfigInfoDto = new GlobalConfigInfoDto()
			{
				UploadIsEnabled = UploadIsEnabled,
				UploadPassword = UploadPassword,

				DownloadIsEnabled = DownloadIsEnabled,
				DownloadPassword = DownloadPassword,

        DecompileIsEnabled = DecompileIsEnabled,
				DecompilePassword = DecompilePassword,

        DeveloperIsEnable = DeveloperIsEnable,
        DeveloperPassword = DeveloperPassword,

				InitWindow = InitWindow,
				HomeWindowId = HomeWindowId,

				IsUseDropDownWindow = IsUseDropDownWindow,
				DropDownWindowId = DropDownWindowId,
				
				InitMacroIsEnabled = InitMacroIsEnabled,
				InitMacro = InitMacro,

				BacklitTurnDownIsEnabled = BacklitTurnDownIsEnabled,
				BacklitTurnDownRatio = BacklitTurnDownRatio,
				BacklitTurnDownTime = BacklitTurnDownTime,

        BacklitConservationIsEnabled = BacklitConservationIsEnabled,
				BacklitConservationTime = BacklitConservationTime,
				BacklitIsAutomatic = BacklitIsAutomatic,

				ScreensaverIsEnabled = ScreensaverIsEnabled,
				ScreensaverTime = ScreensaverTime,
				ScreensaverWindow = ScreensaverWindow,
				ScreensaverQuitPasswordIsEnabled = ScreensaverQuitPasswordIsEnabled,
				ScreensaverQuitPwdLevel = ScreensaverQuitPwdLevel,
				ReturnToOriginalScreenIsEnabled = ReturnToOriginalScreenIsEnabled,
				ForbidToScreensaverWhenAlarmNotRecover = ForbidToScreensaverWhenAlarmNotRecover,
				AutoExitScreensaverWhenAlarm = AutoExitScreensaverWhenAlarm,
				AlwaysDisplayUntilClose = AlwaysDisplayUntilClose,

				ClockSource = ClockSource.ToDto(),

				FontLibType = FontLibType.ToDto(),
				DisableClock = DisableClock,
        IsEnableDisableClock = IsEnableDisableClock,
				IsEnableCloseBacklitAndTurnDown = IsEnableCloseBacklitAndTurnDown,
        IsGifAlawysReplay = IsGifAlawysReplay,
				IsAlawysFocus = IsAlawysFocus,
        IsAutoSyncTime = IsAutoSyncTime,
			};

			// The DTO is new at this point, so its address is always created here before the child
			// saves into it.
			if (ClockAddress != null)
			{
				if (globalConfigInfoDto.ClockAddress == null)
				{
					globalConfigInfoDto.ClockAddress = new AddressInfoDto();
				}
				ClockAddress.Save(globalConfigInfoDto.ClockAddress);
			}

			globalConfigInfoDto.BuzzerIsEnabled = BuzzerIsEnabled;
			globalConfigInfoDto.BuzzerTime = BuzzerTime;
			globalConfigInfoDto.IsBuzzerReg = IsBuzzerReg;
			if (BuzzerRegAddress != null)
			{
				if (globalConfigInfoDto.BuzzerRegAddress == null)
				{
					globalConfigInfoDto.BuzzerRegAddress = new AddressInfoDto();
				}
				BuzzerRegAddress.Save(globalConfigInfoDto.BuzzerRegAddress);
			}

			globalConfigInfoDto.SoundIsEnabled = SoundIsEnabled;
			globalConfigInfoDto.AudioToPlay = AudioToPlay;
			globalConfigInfoDto.IsSoundReg = IsSoundReg;
			if (SoundRegAddress != null)
			{
				if (globalConfigInfoDto.SoundRegAddress == null)
				{
					globalConfigInfoDto.SoundRegAddress = new AddressInfoDto();
				}
				SoundRegAddress.Save(globalConfigInfoDto.SoundRegAddress);
			}
      globalConfigInfoDto.ByteOrder = ByteOrder.ToDto();
      globalConfigInfoDto.ScrollBarWidth = ScrollBarWidth;
			globalConfigInfoDto.WordOrder = WordOrder;
			globalConfigInfoDto.DWordOrder = DWordOrder;
			globalConfigInfoDto.FloatOrder = FloatOrder;
			globalConfigInfoDto.QWordOrder = QWordOrder;
			globalConfigInfoDto.DoubleOrder = DoubleOrder;
			globalConfigInfoDto.IsBuzzGrade = IsBuzzGrade;

			// ShowNetworkIcon is written only when the right-down window is used, matching how
			// LoadFromDto reads it.
			globalConfigInfoDto.IsUseRightDownWindow = IsUseRightDownWindow;
			if (IsUseRightDownWindow)
			{
				globalConfigInfoDto.ShowNetworkIcon = ShowNetworkIcon;
			}

      // Stamping version 16 means a later LoadFromDto skips every upgrade block, since each one
      // tests Version below 16 or lower.
      globalConfigInfoDto.Version = 16;
      globalConfigInfoDto.IsShowAllRow = IsShowAllRow;

			globalConfigInfoDto.IsUsingHMICode = IsUsingHMICode;
			globalConfigInfoDto.HMICodePassword = HMICodePassword;
      globalConfigInfoDto.IsShowKeyboardValue = IsShowKeyboardValue;
      globalConfigInfoDto.IsAntiAliasing = IsAntiAliasing;
      globalConfigInfoDto.UseSelectedCursor = UseSelectedCursor;

			return globalConfigInfoDto;
		}

		#endregion

		#region IGlobalConfigModel Members

		/// <summary>
		/// Runs every rule of the object at once, not only those of changed properties.
		/// </summary>
		public void CheckRules()
		{
			BusinessRules.CheckRules();
		}

		/// <summary>
		/// Reruns only the rules attached to the given property.
		/// </summary>
		public void CheckRules(Csla.Core.IPropertyInfo property)
		{
			BusinessRules.CheckRules(property);
		}

		/// <summary>
		/// Raises a property change with no specific name, so bindings re-read every property.
		/// </summary>
		public void Refresh()
		{
			OnUnknownPropertyChanged();
		}

		#endregion
	}
}
