/*
 * Turns a stored alert-and-event item record (AlertAndEventItemDto) into an editable model and
 * back again. Load checks that the record is there, then LoadCore brings records from older
 * versions up to date by writing default values into the record itself, and then copies every
 * field. Label texts, trigger conditions and the three actions are converted by their own Load
 * methods. Save builds a fresh record, has each nested model save into a new record of its own and
 * stamps it with version 8. The interface members hand out the same list and action objects the
 * class holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
	//警报和事件项
	[Serializable]
	public class AlertAndEventItemModel : ModelBaseModel, IAlertAndEventItemModel
	{
		/// <summary>
		/// 警报和事件列表项Id「用于动画控件获取图形设置」
		/// </summary>
		public Guid Id { get; set; }
		/// <summary>
		/// 警报和事件序号
		/// </summary>
		public int SN { get; set; }
		/// <summary>
		/// 分组据序号Id
		/// </summary>
		public int GroupSerialId { get; set; }
		/// <summary>
		/// 警报等级类型
		/// </summary>
		public UrgencyLevelType UrgencyLevelType { get; set; }
		/// <summary>
		/// 文本库/动态显示
		/// </summary>
		public TextUsingType UsingType { get; set; }
		/// <summary>
		/// 文本标签Id
		/// </summary>
		public Guid TextItemID { get; set; }
		/// <summary>
		/// 文本项状态Id
		/// </summary>
		public int TextItemStatusID { get; set; }
		/// <summary>
		/// 文本库/动态显示集合
		/// </summary>
		public List<LableTextModel> LableTextCollection { get; set; }

		public int LanguageSN { get; set; }
		/// <summary>
		/// 蜂鸣器
		/// </summary>
		public bool IsBuzzer { get; set; }
		/// <summary>
		/// 持续时间
		/// </summary>
		public int Duration { get; set; }
		/// <summary>
		/// 持续
		/// </summary>
		public bool IsSustain { get; set; }

		public bool IsSong { get; set; }
		/// <summary>
		/// 声音文件ID
		/// </summary>
		public Guid AudioFileId { get; set; }
		/// <summary>
		/// 音频路径
		/// </summary>
		public string SongPath { get; set; }
		/// <summary>
		///之前操作
		/// </summary>
		public AlertAndEventActionModel BeforeAction { get; set; }
		/// <summary>
		/// 之后操作
		/// </summary>
		public AlertAndEventActionModel AfterAction { get; set; }
		/// <summary>
		/// 还原操作
		/// </summary>
		public AlertAndEventActionModel RestoreAction { get; set; }
		/// <summary>
		/// 颜色
		/// </summary>
		public string BackgroundColor { get; set; }
		/// <summary>
		/// 启用背景
		/// </summary>
		public bool UseBackground { get; set; }
		/// <summary>
		/// 触发条件集合
		/// </summary>
		public List<GraphicsConditionSettingModel> TriggerConditionCollection { get; set; }
		/// <summary>
		/// 是否闪烁闪烁
		/// </summary>
		public bool IsLoop { get; set; }

		public bool IsLanguageIndependent { get; set; }

		public string SelectedStringTableName { get; set; }

		public VariableType StringIdType { get; set; }

		public int SelectedStringId { get; set; }

		/// <summary>
		/// LoadCore rebuilds this with AddressModel.Load, and a null address in the record stays
		/// null.
		/// </summary>
		public IWritableAddress SelectedStringIdAddress { get; set; }

		/// <summary>
		/// The List is returned as it is, not copied, so changes made through the interface view
		/// reach this model; a null list gives a null sequence.
		/// </summary>
		IEnumerable<IGraphicsConditionModel> IAlertAndEventItemModel.TriggerConditionCollection { get { return TriggerConditionCollection; } }

		IAlertAndEventActionModel IAlertAndEventItemModel.BeforeAction { get { return BeforeAction; } }

		IAlertAndEventActionModel IAlertAndEventItemModel.AfterAction { get { return AfterAction; } }

		IAlertAndEventActionModel IAlertAndEventItemModel.RestoreAction { get { return RestoreAction; } }

	    public StateConditionType StateConditionType { get; set; }

		public int BitOffset { get; set; }

		public bool IsNegativeLogic { get; set; }

		[NotNull]
		public static AlertAndEventItemModel Load(AlertAndEventItemDto alertAndEventItemDto)
		{
			// A null record is refused before any model is made, so LoadCore can assume it has
			// one.
			if (alertAndEventItemDto == null)
			{
				throw new ArgumentNullException("alertAndEventItemDto");
			}

			var result = new AlertAndEventItemModel();

			result.LoadCore(alertAndEventItemDto);

			return result;
		}

		/// <summary>
		/// The record passed in is changed in place by the version checks below, so the caller sees
		/// those defaults afterwards. The checks add up: a record of version 0 passes through all
		/// seven, while version 6 only gets the UsingType step.
		/// </summary>
		private void LoadCore(AlertAndEventItemDto alertAndEventItemDto)
		{
			// For example, a record of version 3 keeps its BackgroundColor, UseBackground and
			// UseValueReg, but gets IsLoop and IsLanguageIndependent set to false, a new Id and a
			// UsingType taken from IsUseTextLib.
			if (alertAndEventItemDto.Version < 1)
			{
				alertAndEventItemDto.BackgroundColor = "White";
			}

			if (alertAndEventItemDto.Version < 2)
			{
				alertAndEventItemDto.UseBackground = false;
			}

			if(alertAndEventItemDto.Version<3)
			{
				alertAndEventItemDto.UseValueReg = false;
			}

			if (alertAndEventItemDto.Version < 4)
			{
				alertAndEventItemDto.IsLoop = false;
			}

			if(alertAndEventItemDto.Version < 5)
			{
			    alertAndEventItemDto.IsLanguageIndependent = false;
			}

		    if(alertAndEventItemDto.Version<6)
		    {
		        // Records older than version 6 get a new Guid each time they are loaded, so their
		        // Id only stays the same once Save has written it back with version 8.
		        alertAndEventItemDto.Id=Guid.NewGuid();
		    }

            if(alertAndEventItemDto.Version < 7)
		    {
			// Before version 7 the text source was a flag: IsUseTextLib true maps to TextLib, and
			// false maps to Tag.
			alertAndEventItemDto.UsingType = alertAndEventItemDto.IsUseTextLib ? TextUsingTypeDto.TextLib : TextUsingTypeDto.Tag;
		    }


			SN = alertAndEventItemDto.SN;
			GroupSerialId = alertAndEventItemDto.GroupSerialId;
			UrgencyLevelType = UrgencyLevelTypeExtension.FromDto(alertAndEventItemDto.UrgencyLevelType);
			UsingType = alertAndEventItemDto.UsingType.FromDto();
			TextItemID = alertAndEventItemDto.TextItemID;
			TextItemStatusID = alertAndEventItemDto.TextItemStatusID;

			// If the record has no label list, LableTextCollection is not set and stays null on a
			// freshly made model; the trigger conditions below follow the same rule.
			if (alertAndEventItemDto.LableTextCollection != null)
			{
				LableTextCollection = alertAndEventItemDto.LableTextCollection.Select(LableTextModel.Load).ToList();
			}

			LanguageSN = alertAndEventItemDto.LanguageSN;
			IsBuzzer = alertAndEventItemDto.IsBuzzer;
			Duration = alertAndEventItemDto.Duration;
			IsSustain = alertAndEventItemDto.IsSustain;
			IsSong = alertAndEventItemDto.IsSong;
			AudioFileId = alertAndEventItemDto.AudioFileId;
			SongPath = alertAndEventItemDto.SongPath;

			// Each action is loaded only if the record holds one, so a missing action leaves the
			// model's property null rather than empty.
			if (alertAndEventItemDto.BeforeAction != null)
			{
				BeforeAction = AlertAndEventActionModel.Load(alertAndEventItemDto.BeforeAction);
			}

			if (alertAndEventItemDto.AfterAction != null)
			{
				AfterAction = AlertAndEventActionModel.Load(alertAndEventItemDto.AfterAction);
			}

			if(alertAndEventItemDto.RestoreAction != null)
			{
				RestoreAction = AlertAndEventActionModel.Load(alertAndEventItemDto.RestoreAction);
			}

			if(alertAndEventItemDto.TriggerConditionCollection != null)
			{
				TriggerConditionCollection =
					alertAndEventItemDto.TriggerConditionCollection
						.Select(GraphicsConditionSettingModel.Load)
						.ToList();
			}

			BackgroundColor = alertAndEventItemDto.BackgroundColor;
			UseBackground = alertAndEventItemDto.UseBackground;
			IsLoop = alertAndEventItemDto.IsLoop;
		    IsLanguageIndependent = alertAndEventItemDto.IsLanguageIndependent;
		    // The item keeps the Id the record holds. The summary on
		    // Id says animation controls use it to find graphics settings.
		    Id = alertAndEventItemDto.Id;

			SelectedStringTableName = alertAndEventItemDto.SelectedStringTableName;
			StringIdType = alertAndEventItemDto.StringIdType.FromDto();
            SelectedStringId = alertAndEventItemDto.SelectedStringId;
            StateConditionType = alertAndEventItemDto.StateConditionTypeDto.FromDto();
            BitOffset = alertAndEventItemDto.BitOffset;
            IsNegativeLogic = alertAndEventItemDto.IsNegativeLogic;
            // A null address is kept as null, so AddressModel.Load is only called when there is
            // something to load.
            SelectedStringIdAddress = alertAndEventItemDto.SelectedStringIdAddress == null
                ? null
                : AddressModel.Load(alertAndEventItemDto.SelectedStringIdAddress);
		}

		/// <summary>
		/// Builds a new record on every call, so the model never holds on to it. Null collections
		/// and actions are skipped and left as the new record has them.
		/// </summary>
		public AlertAndEventItemDto Save()
		{
			var alertAndEventItemInfoDto =
				new AlertAndEventItemDto
				{
					SN = SN,
					GroupSerialId = GroupSerialId,
					UrgencyLevelType = UrgencyLevelTypeExtension.ToDto(UrgencyLevelType),
					UsingType = UsingType.ToDto(),
					TextItemID = TextItemID,
					TextItemStatusID = TextItemStatusID
				};

			if (LableTextCollection != null)
			{
				// Each label text writes into a fresh LableTextInfoDto through its own Save, so
				// the record's list holds new objects and not the model's.
				alertAndEventItemInfoDto.LableTextCollection =
					LableTextCollection.Select(t =>
					{
						var result = new LableTextInfoDto();
						t.Save(result);
						return result;
					}).ToList();
			}

			alertAndEventItemInfoDto.LanguageSN = LanguageSN;
			alertAndEventItemInfoDto.IsBuzzer = IsBuzzer;
			alertAndEventItemInfoDto.Duration = Duration;
			alertAndEventItemInfoDto.IsSustain = IsSustain;
			alertAndEventItemInfoDto.IsSong = IsSong;
			alertAndEventItemInfoDto.AudioFileId = AudioFileId;
			alertAndEventItemInfoDto.SongPath = SongPath;

			if (BeforeAction != null)
			{
				// The new record gets an action object only if it has none yet, and the model
				// action then fills it; the same pattern is used for AfterAction and
				// RestoreAction.
				if (alertAndEventItemInfoDto.BeforeAction == null)
				{
					alertAndEventItemInfoDto.BeforeAction = new AlertAndEventActionDto();
				}
				BeforeAction.Save(alertAndEventItemInfoDto.BeforeAction);
			}

			if (AfterAction != null)
			{
				if (alertAndEventItemInfoDto.AfterAction == null)
				{
					alertAndEventItemInfoDto.AfterAction = new AlertAndEventActionDto();
				}
				AfterAction.Save(alertAndEventItemInfoDto.AfterAction);
			}

			if(RestoreAction != null)
			{
				if(alertAndEventItemInfoDto.RestoreAction == null)
				{
					alertAndEventItemInfoDto.RestoreAction = new AlertAndEventActionDto();
				}

				RestoreAction.Save(alertAndEventItemInfoDto.RestoreAction);
			}

			if(TriggerConditionCollection != null)
			{
				alertAndEventItemInfoDto.TriggerConditionCollection =
					TriggerConditionCollection.Select(t =>
					{
						// Trigger conditions are saved as GraphicsVisibilityConditionInfoDto
						// records, one new record for each condition.
						var result = new GraphicsVisibilityConditionInfoDto();
						t.Save(result);
						return result;
					}).ToList();
			}

			alertAndEventItemInfoDto.BackgroundColor = BackgroundColor;
			alertAndEventItemInfoDto.UseBackground = UseBackground;
			alertAndEventItemInfoDto.IsLoop = IsLoop;
			alertAndEventItemInfoDto.IsLanguageIndependent = IsLanguageIndependent;
			alertAndEventItemInfoDto.Id = Id;
			// Writing version 8 means a later Load skips every upgrade step in LoadCore, since
			// they only run for versions below 7. Saved Ids are therefore kept as they are.
			alertAndEventItemInfoDto.Version = 8;

			alertAndEventItemInfoDto.SelectedStringTableName = SelectedStringTableName;
			// StringIdType and StateConditionType go back through ToDto, the reverse of the
			// FromDto calls in LoadCore.
			alertAndEventItemInfoDto.StringIdType = StringIdType.ToDto();
			alertAndEventItemInfoDto.SelectedStringId = SelectedStringId;
			alertAndEventItemInfoDto.StateConditionTypeDto = StateConditionType.ToDto();
			alertAndEventItemInfoDto.BitOffset = BitOffset;
			alertAndEventItemInfoDto.IsNegativeLogic = IsNegativeLogic;	

			return alertAndEventItemInfoDto;
		}
	}
}
