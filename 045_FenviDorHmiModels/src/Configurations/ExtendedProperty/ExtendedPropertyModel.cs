/*
 * Holds the HMI project's extended-property settings and converts them to and from
 * ExtendedPropertyInfoDto, which DataContractSerializerHelper reads from and writes to a
 * configuration file. Loading runs from Load(FileName) to Load(dto) and then LoadCore, which
 * upgrades older DTOs step by step according to their Version number, filling in defaults for
 * settings older files lack before copying the values onto the model. Save() builds a fresh DTO
 * from the current properties, copying the nested models and the text dictionaries, and stamps it
 * as Version 14; Save(string) serializes that DTO. Nested models stay null when the DTO lacks
 * them, and Save then leaves them out.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.CharAddress;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
	/// <summary>
	/// 附加属性子模型。
	/// </summary>
	[Serializable]
	public class ExtendedPropertyModel : ModelBaseModel, IExtendedPropertyModel
	{
		#region Properties

		/// <summary>
		/// 获取配置文件的相对路径。
		/// </summary>
		public string RelativeFileName
		{
			// The path is a constant, so every instance reports the same location whatever content
			// was loaded into it.
			get { return "HMI\\System\\ExtendedPropertyInfo.cfg"; }
		}

		/// <summary>
		/// 获取或设置公共窗口的位置。
		/// </summary>
		public ExtendedPropertyPublicWindowPositionType PublicWindowPosition { get; set; }

		/// <summary>
		/// 获取或设置是否启用矢量字库。
		/// </summary>
		public bool IsVectorFont { get; set; }

		/// <summary>
		/// 获取或设置是否启用矢量图库。
		/// </summary>
		public bool IsVectorGraphic { get; set; }

		/// <summary>
		/// LineStyle, GraphicsDashBoxType, ShowUserCanChange and ShowEnableCheckDash form one
		/// group: LoadCore reads the group and Save writes it only when a line style exists.
		/// </summary>
		public ExtendedGraphicsDashStyleModel LineStyle { get; set; }

		public GraphicsDashBoxType GraphicsDashBoxType { get; set; }

		public bool ShowUserCanChange { get; set; }

		public bool ShowEnableCheckDash { get; set; }

		/// <summary>
		/// Files below Version 10 load this as false; newer files keep the stored value.
		/// </summary>
		public bool IsShowValueAndLabel { get; set; }

		/// <summary>
		/// 获取或设置是否自动进行用户图片压缩。
		/// </summary>
		public bool IsUserBmpCompress { get; set; }

		/// <summary>
		/// 获取或设置是否启用试用功能。
		/// </summary>
		public bool IsTrialFun { get; set; }

		/// <summary>
		/// 获取或设置试用时间限制类型。
		/// </summary>
		public ExtendedPropertyTrialLimitType TrialLimit { get; set; }

		/// <summary>
		/// 获取或设置试用截至日期。
		/// </summary>
		public AddressModel TrialDeadline { get; set; }
            
		/// <summary>
		/// 获取或设置提醒天数。
		/// </summary>
		public int RemindDate { get; set; }

		/// <summary>
		/// 获取或设置授权方式。
		/// </summary>
		public ExtendedPropertyAuthorizedType AuthorizedWay { get; set; }

        /// <summary>
        /// Copied verbatim in both directions with no checks, so it may be null after loading.
        /// </summary>
        public string ProductID { get; set; }
            
		/// <summary>
		/// 获取或设置试用小时。
		/// </summary>
        public AddressModel TrialHours { get; set; }
        
		/// <summary>
		/// 获取或设置提醒小时。
		/// </summary>
        public int RemindHours { get; set; }

		/// <summary>
		/// 获取或设置提醒动作。
		/// </summary>
        public ExtendedPropertyActionModel RemindAction { get; set; }

		/// <summary>
		/// 获取或设置延缓动作。
		/// </summary>
        public ExtendedPropertyActionModel DeferredAction { get; set; }

		/// <summary>
		/// 获取或设置授权动作。
		/// </summary>
        public ExtendedPropertyActionModel AuthorizedAction { get; set; }

		/// <summary>
		/// 获取或设置是否默认水平滑动。
		/// </summary>
		public bool IsDefaultHorizontalSlide { get; set; }

		/// <summary>
		/// 获取或设置是否默认渐入。
		/// </summary>
		public bool IsDefaultSlowIn { get; set; }

		/// <summary>
		/// 获取或设置是否默认渐出。
		/// </summary>
		public bool IsDefaultSlowOut { get; set; }

		/// <summary>
		/// 获取或设置历史数据保存信息实例。
		/// </summary>
		public HistoryDataSaveModel HistoryDataSaveInfo { get; set; }

		/// <summary>
		/// 获取或设置是否水平微动。
		/// </summary>
		public bool IsDefaultSlidingAround { get; set; }

		/// <summary>
		/// 获取或设置组件的初始显示类型。
		/// </summary>
		public ComponentInitDisplayType InitDisplayType { get; set; }

		/// <summary>
		/// 获取或设置是否显示错误图标。
		/// </summary>
		public bool IsShowErrorIcon { get; set; }

		/// <summary>
		/// 获取或设置是否默认屏幕抓拍。
		/// </summary>
		public bool IsDefaultScreenCapture { get; set; }

		/// <summary>
		/// 获取或设置是否记录用户信息。
		/// </summary>
		public bool IsRecordUserInfo { get; set; }

		/// <summary>
		/// 获取或设置显示语言。
		/// </summary>
		public int DisplayLanguage { get; set; }

		/// <summary>
		/// 获取或设置是否使用文本库。
		/// </summary>
		public bool IsUseTextLib { get; set; }

		/// <summary>
		/// 获取或设置是否记录用户级别成功信息。
		/// </summary>
		public bool IsRecordUserLevelSuccess { get; set; }

		/// <summary>
		/// 获取或设置用户级别成功文本Id。
		/// </summary>
		public Guid UserLevelSuccessTextId { get; set; }

		/// <summary>
		/// 获取或设置用户级别成功文本。
		/// </summary>
		public Dictionary<int, string> UserLevelSuccessText { get; set; }

		/// <summary>
		/// 获取或设置是否记录用户级别失败信息。
		/// </summary>
		public bool IsRecordUserLevelFailed { get; set; }

		/// <summary>
		/// 获取或设置用户级别失败文本Id。
		/// </summary>
		public Guid UserLevelFailedTextId { get; set; }

		/// <summary>
		/// 获取或设置用户级别失败文本。
		/// </summary>
		public Dictionary<int, string> UserLevelFailedText { get; set; }

		/// <summary>
		/// 获取或设置是否记录用户登录成功。
		/// </summary>
		public bool IsRecordUserLoginSuccess { get; set; }

		/// <summary>
		/// 获取或设置用户登录成功文本Id。
		/// </summary>
		public Guid UserLoginSuccessTextId { get; set; }

		/// <summary>
		/// 获取或设置用户登录成功文本。
		/// </summary>
		public Dictionary<int, string> UserLoginSuccessText { get; set; }

		/// <summary>
		/// 获取或设置是否记录用户登录失败。
		/// </summary>
		public bool IsRecordUserLoginFailed { get; set; }

		/// <summary>
		/// 获取或设置用户登录失败文本Id。
		/// </summary>
		public Guid UserLoginFailedTextId { get; set; }

		/// <summary>
		/// 获取或设置用户登录失败文本。
		/// </summary>
		public Dictionary<int, string> UserLoginFailedText { get; set; }

		/// <summary>
		/// 获取或设置是否记录退出。
		/// </summary>
		public bool IsRecordLogout { get; set; }

		/// <summary>
		/// 获取或设置退出文本Id。
		/// </summary>
		public Guid UserLogoutTextId { get; set; }

		/// <summary>
		/// 获取或设置退出文本。
		/// </summary>
		public Dictionary<int, string> UserLogoutText { get; set; }

		/// <summary>
		/// 获取或设置是否使用标志位地址。
		/// </summary>
		public bool IsUseSignAddress { get; set; }

		/// <summary>
		/// 获取或设置标志位地址。
		/// </summary>
		public CharAddressModel SignAddress { get; set; }

		/// <summary>
		/// 获取或设置是否开启保存介质类别。
		/// </summary>
		public bool IsUseSaveMedium { get; set; }

		/// <summary>
		/// 获取或设置历史数据保存的目标。
		/// </summary>
		public HistoryDataSaveTarget SaveTarget { get; set; }

		/// <summary>
		/// For files below Version 13, LoadCore derives this flag and IsDisplayFirstStatus from the
		/// stored InitDisplayType rather than reading them directly.
		/// </summary>
		public bool IsNeverDisplay { get; set; }

		public bool IsDisplayFirstStatus { get; set; }

		/// <summary>
		/// Has no version-based default and is copied straight from the DTO in both directions.
		/// </summary>
		public bool IsDisplayZero { get; set; }

		/// <summary>
		/// 获取或设置是否每天保存一次db文件。
		/// </summary>
		public bool IsDbSavedEveryDay { get; set; }

		/// <summary>
		/// Copied straight from the DTO on load and written back on save, with no version-based
		/// default.
		/// </summary>
		public bool IsOperationRecordDisable { get; set; }

		#endregion

		#region Load Methods

		/// <summary>
		/// 加载附加属性子模型。
		/// </summary>
		/// <param name="fileName">配置文件的全路径文件名。</param>
		/// <returns>附加属性子模型。</returns>
		[NotNull]
		public static ExtendedPropertyModel Load([NotNull] FileName fileName)
		{
			// Rejects null before the serializer helper is asked to read anything.
			if (fileName == null) throw new ArgumentNullException("fileName");
			// Deserializes the file into a DTO and hands it to the DTO overload, so both entry
			// points share the same upgrade logic.
			return Load(DataContractSerializerHelper.LoadDto<ExtendedPropertyInfoDto>(fileName));
		}

		/// <summary>
		/// 加载附加属性子模型。
		/// </summary>
		/// <param name="globalConfigInfoDto">附加属性子模型Dto实例。</param>
		/// <returns>附加属性子模型。</returns>
		[NotNull]
		public static ExtendedPropertyModel Load(ExtendedPropertyInfoDto globalConfigInfoDto)
		{
			// The DTO is required: LoadCore reads it and also writes default values into it.
			if (globalConfigInfoDto == null) throw new ArgumentNullException("globalConfigInfoDto");
			// Each call builds a new model; properties the DTO does not supply keep their type
			// defaults (null, false, 0 or Guid.Empty).
			var model = new ExtendedPropertyModel();
			model.LoadCore(globalConfigInfoDto);
			return model;
		}

		/// <summary>
		/// 加载附加属性模型实例的内部实现方法。
		/// </summary>
		/// <param name="extendedPropertyInfoDto">附加属性模型Dto实例。</param>
		private void LoadCore(ExtendedPropertyInfoDto extendedPropertyInfoDto)
		{
			// When the local device configuration reports IsGimped as true, the DTO's SaveTarget
			// is forced to HMI before anything else is read. The null-conditional chain skips the
			// override when there is no current project, device or configuration. This writes into
			// the caller's DTO.
			if (HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetLocalDevice()
				?.TryGetConfiguration()?.IsGimped == true)
				extendedPropertyInfoDto.SaveTarget = HistoryDataSaveTargetDto.HMI;
			PublicWindowPosition = extendedPropertyInfoDto.PublicWindowPosition.FromDto();
			IsVectorFont = extendedPropertyInfoDto.IsVectorFont;
			IsVectorGraphic = extendedPropertyInfoDto.IsVectorGraphic;
			IsUserBmpCompress = extendedPropertyInfoDto.IsUserBmpCompress;
			IsTrialFun = extendedPropertyInfoDto.IsTrialFun;
			TrialLimit = extendedPropertyInfoDto.TrialLimit.FromDto();
			// The nested address is loaded only when present; otherwise TrialDeadline stays null
			// and Save omits it.
			if (extendedPropertyInfoDto.TrialDeadline != null)
			{
				TrialDeadline = AddressModel.Load(extendedPropertyInfoDto.TrialDeadline);
			}
			RemindDate = extendedPropertyInfoDto.RemindDate;
			AuthorizedWay = extendedPropertyInfoDto.AuthorizedWay.FromDto();
			ProductID = extendedPropertyInfoDto.ProductID;
			if (extendedPropertyInfoDto.TrialHours != null)
			{
				TrialHours = AddressModel.Load(extendedPropertyInfoDto.TrialHours);
			}
			RemindHours = extendedPropertyInfoDto.RemindHours;
			// Each of the three actions is loaded independently, so any of them may remain null.
			if (extendedPropertyInfoDto.RemindAction != null)
			{
				RemindAction = ExtendedPropertyActionModel.Load(extendedPropertyInfoDto.RemindAction);
			}
			if (extendedPropertyInfoDto.DeferredAction != null)
			{
				DeferredAction = ExtendedPropertyActionModel.Load(extendedPropertyInfoDto.DeferredAction);
			}
			if (extendedPropertyInfoDto.AuthorizedAction != null)
			{
				AuthorizedAction = ExtendedPropertyActionModel.Load(extendedPropertyInfoDto.AuthorizedAction);
			}
			IsDefaultHorizontalSlide = extendedPropertyInfoDto.IsDefaultHorizontalSlide;
			IsDefaultSlowIn = extendedPropertyInfoDto.IsDefaultSlowIn;
			IsDefaultSlowOut = extendedPropertyInfoDto.IsDefaultSlowOut;
			// The Version 4 block below may reset the DTO value, so the second assignment after
			// that block decides the final IsShowErrorIcon.
			IsShowErrorIcon = extendedPropertyInfoDto.IsShowErrorIcon;
			// 兼容老的配置文件。
			if (extendedPropertyInfoDto.Version < 2)
			{
				// Files below Version 2 get a built default in place of any stored history
				// section: HMI target, bit-address clean and warning registers, and a limit of
				// 1000 items with automatic deletion.
				var historyDataSaveInfoDto = new HistoryDataSaveInfoDto()
											 {
												 Target = HistoryDataSaveTargetDto.HMI,
												 CleanRegister = AddressInfoDto.GetBitAddress(),
												 WarningRegister = AddressInfoDto.GetBitAddress()
											 };
				HistoryDataSaveInfo = HistoryDataSaveModel.Load(historyDataSaveInfoDto);
				HistoryDataSaveInfo.HistoryDataSaveLimitType = HistoryDataSaveLimitType.Items;
				HistoryDataSaveInfo.MaxItems = 1000;
				HistoryDataSaveInfo.IsAutoDelete = true;
			}
			else if (extendedPropertyInfoDto.HistoryDataSaveInfo != null)
			{
				// From Version 2 on, the stored section is loaded when present; when it is
				// missing, HistoryDataSaveInfo stays null and Save writes none.
				HistoryDataSaveInfo = HistoryDataSaveModel.Load(extendedPropertyInfoDto.HistoryDataSaveInfo);
				if (extendedPropertyInfoDto.Version < 8)
				{
					// Files below Version 8 that limit by Days are switched to the item limit. For
					// example, a Version 7 file with Days ends up as Items with MaxItems 1000 and
					// auto-delete, while a Version 7 file already using Items is left unchanged.
					if (HistoryDataSaveInfo.HistoryDataSaveLimitType == HistoryDataSaveLimitType.Days)
					{
						HistoryDataSaveInfo.HistoryDataSaveLimitType = HistoryDataSaveLimitType.Items;
						HistoryDataSaveInfo.MaxItems = 1000;
						HistoryDataSaveInfo.IsAutoDelete = true;
					}
				}
			}
			// The version blocks from here on write defaults into the DTO before the matching
			// fields are copied, so each copy must stay after its block or it would read the stale
			// stored value.
			if (extendedPropertyInfoDto.Version < 3)
			{
				extendedPropertyInfoDto.IsDefaultSlidingAround = false;
			}
			if (extendedPropertyInfoDto.Version < 4)
			{
				// Files below Version 4 get NeverDisplay, which the Version 13 block below then
				// turns into IsNeverDisplay = true.
				extendedPropertyInfoDto.InitDisplayType = ComponentInitDisplayTypeDto.NeverDisplay;
				extendedPropertyInfoDto.IsShowErrorIcon = false;
			}
			IsDefaultSlidingAround = extendedPropertyInfoDto.IsDefaultSlidingAround;
			InitDisplayType = extendedPropertyInfoDto.InitDisplayType.FromDto();
			IsShowErrorIcon = extendedPropertyInfoDto.IsShowErrorIcon;
			if (extendedPropertyInfoDto.Version < 5)
			{
				extendedPropertyInfoDto.IsDefaultScreenCapture = false;
			}
			IsDefaultScreenCapture = extendedPropertyInfoDto.IsDefaultScreenCapture;
			if (extendedPropertyInfoDto.Version < 6)
			{
				// Each missing text dictionary gets one entry keyed 1 with an empty string,
				// matching DisplayLanguage 1. For example, a Version 5 file with no UserLogoutText
				// ends up with {1: ""}.
				extendedPropertyInfoDto.DisplayLanguage = 1; // 显示第一种语言。
				if (extendedPropertyInfoDto.UserLevelSuccessText == null)
					extendedPropertyInfoDto.UserLevelSuccessText = new Dictionary<int, string> { { 1, string.Empty } };
				if (extendedPropertyInfoDto.UserLevelFailedText == null)
					extendedPropertyInfoDto.UserLevelFailedText = new Dictionary<int, string> { { 1, string.Empty } };
				if (extendedPropertyInfoDto.UserLoginSuccessText == null)
					extendedPropertyInfoDto.UserLoginSuccessText = new Dictionary<int, string> { { 1, string.Empty } };
				if (extendedPropertyInfoDto.UserLoginFailedText == null)
					extendedPropertyInfoDto.UserLoginFailedText = new Dictionary<int, string> { { 1, string.Empty } };
				if (extendedPropertyInfoDto.UserLogoutText == null)
					extendedPropertyInfoDto.UserLogoutText = new Dictionary<int, string> { { 1, string.Empty } };
			}
			// Below Version 9 the group defaults are set on the model directly: dash check on,
			// user change off and the ForLine box type. A default line style (unused, black,
			// solid, width 1) is built only when the DTO carries none.
			if (extendedPropertyInfoDto.Version < 9)
			{//线的图库设置.属性黑白、关闭动画启用
				ShowEnableCheckDash = true;
				ShowUserCanChange = false;
				GraphicsDashBoxType = GraphicsDashBoxType.ForLine;
				if (extendedPropertyInfoDto.LineStyle == null)
				{
					ExtendedGraphicsDashStyleDto extendedGraphicsDashStyleDto = new ExtendedGraphicsDashStyleDto();
					extendedGraphicsDashStyleDto.IsLineUsed = false;
					extendedGraphicsDashStyleDto.LineColor = "Black";
					extendedGraphicsDashStyleDto.LineDashStyle=  DashStyleType.Solid.ToDto();
					extendedGraphicsDashStyleDto.LineWidth = 1;
					ExtendedGraphicsDashStyleModel extendedStyle = ExtendedGraphicsDashStyleModel.Load(extendedGraphicsDashStyleDto);
					LineStyle = extendedStyle;
				}
			}
			else
			{
				// From Version 9 on, the four group values are read only together with an existing
				// LineStyle; without one, all four keep their type defaults, matching Save, which
				// writes them only when a line style exists.
				if (extendedPropertyInfoDto.LineStyle != null)
				{
					ShowEnableCheckDash = extendedPropertyInfoDto.ShowEnableCheckDash;
					ShowUserCanChange = extendedPropertyInfoDto.ShowUserCanChange;
					GraphicsDashBoxType = extendedPropertyInfoDto.GraphicsDashBoxType;
					LineStyle = ExtendedGraphicsDashStyleModel.Load(extendedPropertyInfoDto.LineStyle);
				}
			}

			//是否显示输入输出框中的标签和键盘类型
			if (extendedPropertyInfoDto.Version < 10)
			{
				extendedPropertyInfoDto.IsShowValueAndLabel = false;
			}
			//标志位、使用标志位位地址配置
			if (extendedPropertyInfoDto.Version < 11)
			{
				// Files below Version 11 get a default sign address with the feature disabled.
				extendedPropertyInfoDto.SignAddress = CharAddressInfoDto.Default();
				extendedPropertyInfoDto.IsUseSignAddress = false;
			}
			if (extendedPropertyInfoDto.Version < 12)
			{
				// Files below Version 12 have the saving medium off and the target set to HMI,
				// regardless of the IsGimped check above.
				extendedPropertyInfoDto.IsUseSaveMedium = false;
				extendedPropertyInfoDto.SaveTarget = HistoryDataSaveTargetDto.HMI;
			}
			// For example, a Version 12 file with InitDisplayType DisplayFirstStatus sets
			// IsDisplayFirstStatus to true. Any other type sets IsNeverDisplay to true, including
			// files below Version 4, which were set to NeverDisplay earlier.
			if (extendedPropertyInfoDto.Version < 13)
			{
				if (extendedPropertyInfoDto.InitDisplayType == ComponentInitDisplayTypeDto.DisplayFirstStatus)
				{
					extendedPropertyInfoDto.IsDisplayFirstStatus = true;
				}
				else
				{
					extendedPropertyInfoDto.IsNeverDisplay = true;
				}
			}
			// Files below Version 14 do not save the database file daily.
			if (extendedPropertyInfoDto.Version < 14)
			{
				extendedPropertyInfoDto.IsDbSavedEveryDay = false;
			}
			IsRecordUserInfo = extendedPropertyInfoDto.IsRecordUserInfo;
			DisplayLanguage = extendedPropertyInfoDto.DisplayLanguage;
			IsUseTextLib = extendedPropertyInfoDto.IsUseTextLib;
			IsRecordUserLevelSuccess = extendedPropertyInfoDto.IsRecordUserLevelSuccess;
			// The dictionary is assigned by reference, so the model and the DTO share one instance
			// after loading; Save, by contrast, copies it.
			if (extendedPropertyInfoDto.UserLevelSuccessText != null)
			{
				UserLevelSuccessText = extendedPropertyInfoDto.UserLevelSuccessText;
			}
			UserLevelSuccessTextId = extendedPropertyInfoDto.UserLevelSuccessTextId;
			IsRecordUserLevelFailed = extendedPropertyInfoDto.IsRecordUserLevelFailed;
			if (extendedPropertyInfoDto.UserLevelFailedText != null)
			{
				UserLevelFailedText = extendedPropertyInfoDto.UserLevelFailedText;
			}
			UserLevelFailedTextId = extendedPropertyInfoDto.UserLevelFailedTextId;
			IsRecordUserLoginSuccess = extendedPropertyInfoDto.IsRecordUserLoginSuccess;
			if (extendedPropertyInfoDto.UserLoginSuccessText != null)
			{
				UserLoginSuccessText = extendedPropertyInfoDto.UserLoginSuccessText;
			}
			UserLoginSuccessTextId = extendedPropertyInfoDto.UserLoginSuccessTextId;
			IsRecordUserLoginFailed = extendedPropertyInfoDto.IsRecordUserLoginFailed;
			if (extendedPropertyInfoDto.UserLoginFailedText != null)
			{
				UserLoginFailedText = extendedPropertyInfoDto.UserLoginFailedText;
			}
			UserLoginFailedTextId = extendedPropertyInfoDto.UserLoginFailedTextId;
			IsRecordLogout = extendedPropertyInfoDto.IsRecordLogout;
			if (extendedPropertyInfoDto.UserLogoutText != null)
			{
				UserLogoutText = extendedPropertyInfoDto.UserLogoutText;
			}
			UserLogoutTextId = extendedPropertyInfoDto.UserLogoutTextId;
			IsShowValueAndLabel = extendedPropertyInfoDto.IsShowValueAndLabel;

		    // Loaded only when present; every file below Version 11 has a default address by now.
		    if (extendedPropertyInfoDto.SignAddress != null)
		    {
		        SignAddress = CharAddressModel.Load(extendedPropertyInfoDto.SignAddress);
		    }
            IsUseSignAddress = extendedPropertyInfoDto.IsUseSignAddress;
		    IsUseSaveMedium = extendedPropertyInfoDto.IsUseSaveMedium;
		    // Read after the IsGimped and Version 12 overrides, so those forced values are the
		    // ones that take effect.
		    SaveTarget = extendedPropertyInfoDto.SaveTarget.FromDto();
			IsNeverDisplay = extendedPropertyInfoDto.IsNeverDisplay;
			IsDisplayFirstStatus = extendedPropertyInfoDto.IsDisplayFirstStatus;
			IsDisplayZero = extendedPropertyInfoDto.IsDisplayZero;
			IsDbSavedEveryDay = extendedPropertyInfoDto.IsDbSavedEveryDay;
			IsOperationRecordDisable = extendedPropertyInfoDto.IsOperationRecordDisable;
		}

		/// <summary>
		/// These explicit interface members expose the nested models through interface types, while
		/// the public properties keep the concrete model types.
		/// </summary>
		IHistoryDataSaveModel IExtendedPropertyModel.HistoryDataSaveInfo => HistoryDataSaveInfo;
		ICharAddressModel IExtendedPropertyModel.SignAddress => SignAddress;

		#endregion

		#region Save Method

		/// <summary>
		/// 保存附加属性子模型。
		/// </summary>
		/// <returns>附加属性子模型Dto实例。</returns>
		[NotNull]
		public ExtendedPropertyInfoDto Save()
		{
			// Starts from a new DTO each call, so nothing from a previously loaded DTO is reused;
			// the plain values are set in the initializer.
			var globalConfigDto = new ExtendedPropertyInfoDto
								  {
									  PublicWindowPosition = PublicWindowPosition.ToDto(),
									  IsVectorFont = IsVectorFont,
									  IsVectorGraphic = IsVectorGraphic,
									  IsUserBmpCompress = IsUserBmpCompress,
									  IsTrialFun = IsTrialFun,
									  TrialLimit = TrialLimit.ToDto(),
									  IsDefaultHorizontalSlide = IsDefaultHorizontalSlide,
									  IsDefaultSlidingAround = IsDefaultSlidingAround,
									  IsDefaultSlowIn = IsDefaultSlowIn,
									  IsDefaultSlowOut = IsDefaultSlowOut,
									  InitDisplayType = InitDisplayType.ToDto(),
									  IsShowErrorIcon = IsShowErrorIcon,
									  IsDefaultScreenCapture = IsDefaultScreenCapture,
                                      IsUseSaveMedium = IsUseSaveMedium,
                                      SaveTarget = SaveTarget.ToDto(),

									  IsNeverDisplay = IsNeverDisplay,
									  IsDisplayZero = IsDisplayZero,
									  IsDisplayFirstStatus = IsDisplayFirstStatus,

									  IsDbSavedEveryDay = IsDbSavedEveryDay
								  };

			// A nested DTO is created only when the constructor left it null; the model then
			// writes its values into that DTO.
			if (TrialDeadline != null)
			{
				if (globalConfigDto.TrialDeadline == null) globalConfigDto.TrialDeadline = new AddressInfoDto();
				TrialDeadline.Save(globalConfigDto.TrialDeadline);
			}
			globalConfigDto.RemindDate = RemindDate;
			globalConfigDto.AuthorizedWay = AuthorizedWay.ToDto();
			globalConfigDto.ProductID = ProductID;
			if (TrialHours != null)
			{
				if (globalConfigDto.TrialHours == null) globalConfigDto.TrialHours = new AddressInfoDto();
				TrialHours.Save(globalConfigDto.TrialHours);
			}
			globalConfigDto.RemindHours = RemindHours;
			if (RemindAction != null)
			{
				if (globalConfigDto.RemindAction == null) globalConfigDto.RemindAction = new ExtendedPropertyActionDto();
				RemindAction.Save(globalConfigDto.RemindAction);
			}
			if (DeferredAction != null)
			{
				if (globalConfigDto.DeferredAction == null) globalConfigDto.DeferredAction = new ExtendedPropertyActionDto();
				DeferredAction.Save(globalConfigDto.DeferredAction);
			}
			if (AuthorizedAction != null)
			{
				if (globalConfigDto.AuthorizedAction == null) globalConfigDto.AuthorizedAction = new ExtendedPropertyActionDto();
				AuthorizedAction.Save(globalConfigDto.AuthorizedAction);
			}
			if (HistoryDataSaveInfo != null)
			{
				if (globalConfigDto.HistoryDataSaveInfo == null) globalConfigDto.HistoryDataSaveInfo = new HistoryDataSaveInfoDto();
				HistoryDataSaveInfo.Save(globalConfigDto.HistoryDataSaveInfo);
			}

			globalConfigDto.IsRecordUserInfo = IsRecordUserInfo;
			globalConfigDto.DisplayLanguage = DisplayLanguage;
			globalConfigDto.IsUseTextLib = IsUseTextLib;
			globalConfigDto.IsRecordUserLevelSuccess = IsRecordUserLevelSuccess;
			globalConfigDto.UserLevelSuccessTextId = UserLevelSuccessTextId;
			// Each text dictionary is copied, so later edits to the model do not change the
			// returned DTO and the reverse also holds.
			if (UserLevelSuccessText != null)
			{
				globalConfigDto.UserLevelSuccessText = new Dictionary<int, string>(UserLevelSuccessText);
			}
			globalConfigDto.IsRecordUserLevelFailed = IsRecordUserLevelFailed;
			globalConfigDto.UserLevelFailedTextId = UserLevelFailedTextId;
			if (UserLevelFailedText != null)
			{
				globalConfigDto.UserLevelFailedText = new Dictionary<int, string>(UserLevelFailedText);
			}
			globalConfigDto.IsRecordUserLoginSuccess = IsRecordUserLoginSuccess;
			globalConfigDto.UserLoginSuccessTextId = UserLoginSuccessTextId;
			if (UserLoginSuccessText != null)
			{
				globalConfigDto.UserLoginSuccessText = new Dictionary<int, string>(UserLoginSuccessText);
			}
			globalConfigDto.IsRecordUserLoginFailed = IsRecordUserLoginFailed;
			globalConfigDto.UserLoginFailedTextId = UserLoginFailedTextId;
			if (UserLoginFailedText != null)
			{
				globalConfigDto.UserLoginFailedText = new Dictionary<int, string>(UserLoginFailedText);
			}
			globalConfigDto.IsRecordLogout = IsRecordLogout;
			globalConfigDto.UserLogoutTextId = UserLogoutTextId;
			if (UserLogoutText != null)
			{
				globalConfigDto.UserLogoutText = new Dictionary<int, string>(UserLogoutText);
			}
			// Without a line style, none of the four group values is written, and they keep the
			// DTO's defaults.
			if (LineStyle != null)
			{
				globalConfigDto.ShowEnableCheckDash = ShowEnableCheckDash;
				globalConfigDto.ShowUserCanChange = ShowUserCanChange;
				globalConfigDto.GraphicsDashBoxType = GraphicsDashBoxType;
				if (globalConfigDto.LineStyle == null) globalConfigDto.LineStyle = new ExtendedGraphicsDashStyleDto();
				LineStyle.Save(globalConfigDto.LineStyle);
			}//线的图库设置.属性黑白、关闭动画启用
			globalConfigDto.IsShowValueAndLabel = IsShowValueAndLabel;

		    if (SignAddress != null)
		    {
                // A default sign-address DTO is created as the target and then overwritten by the
                // model's own values.
                if (globalConfigDto.SignAddress == null)
		            globalConfigDto.SignAddress = CharAddressInfoDto.Default();
                SignAddress.Save(globalConfigDto.SignAddress);
            }
            globalConfigDto.IsUseSignAddress = IsUseSignAddress;

			globalConfigDto.IsOperationRecordDisable = IsOperationRecordDisable;

			// Every save is stamped with Version 14, the highest threshold LoadCore checks, so
			// reloading a saved DTO skips every upgrade block.
			globalConfigDto.Version = 14;
			return globalConfigDto;
		}

		/// <summary>
		/// 将附加属性子模型保存到指定的文件中。
		/// </summary>
		/// <param name="fileName">要保存到的文件的全路径文件名。</param>
		public void Save(string fileName)
		{
			// Builds the DTO from the current state and passes it with the given path straight to
			// the serializer helper.
			DataContractSerializerHelper.SaveDto(Save(), fileName);
		}

		#endregion
	}
}
