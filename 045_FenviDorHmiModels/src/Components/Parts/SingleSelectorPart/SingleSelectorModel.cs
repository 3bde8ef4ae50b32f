/*
 * Models a single selector component and its sections: display settings, normal info, setting
 * info, graph property, control settings and communication settings. Load builds the model from a
 * DTO. Along the way it migrates older data: DTOs below version 1 get their position size limits
 * reset, and DTOs below version 2 get default communication settings. Save writes each non-null
 * section into the DTO, creating nested DTOs as needed, and stamps the DTO as version 2 so that
 * reloading skips both migrations. The display-name and address-name helpers derive text from the
 * normal section's addresses according to its data source root type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Models;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
	[Serializable()]
	public class SingleSelectorModel : ComponentBaseModel, ISingleSelectorModel
	{
		public override GraphicType GraphicType => GraphicTypes.SingleSelector;

		/// <summary>
		/// Reads through DisplaySettings, so it needs a model loaded from a DTO that had display
		/// settings.
		/// </summary>
		public override IGraphicPosition Position => DisplaySettings.Position;

		public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

		public SingleSelectorNormalModel NormalInfo { get; set; }

		public SingleSelectorSettingModel SettingInfo { get; set; }

		public GraphPropertyModel GraphProperty { get; set; }

		public ControlSettingsPropertyModel ControlSettingsProperty { get; set; }

		public CommunicationSettingModel CommunicationSettings { get; set; }

		IDisplaySettingsWithConditionModel ISingleSelectorModel.DisplaySettings => DisplaySettings;

		ISingleSelectorNormalModel ISingleSelectorModel.NormalInfo => NormalInfo;

		ISingleSelectorSettingModel ISingleSelectorModel.SettingInfo => SettingInfo;

		IGraphPropertyModel ISingleSelectorModel.GraphProperty => GraphProperty;

		IControlSettingsPropertyModel ISingleSelectorModel.ControlSettingsProperty => ControlSettingsProperty;

		/// <summary>
		/// Exposes the concrete CommunicationSettings property through the interface type. Both
		/// read the same instance.
		/// </summary>
		public ICommunicationSettingModel CommunicationSetting => CommunicationSettings;

		[NotNull]
		public static SingleSelectorModel Load(SingleSelectorInfoDto singleSelectorInfoDto)
		{
			if (singleSelectorInfoDto == null)
				throw new ArgumentNullException("singleSelectorInfoDto");

			var result = new SingleSelectorModel();
			result.LoadCore(singleSelectorInfoDto);
			return result;
		}

		/// <summary>
		/// Migrations run on the incoming DTO before the sections are built. Each section is loaded
		/// only when its DTO part is non-null, otherwise it stays null. The base part loads last.
		/// </summary>
		private void LoadCore(SingleSelectorInfoDto singleSelectorInfoDto)
		{
			// Any version below 2, including 0, replaces whatever communication settings the DTO
			// held with the default ones.
			if (singleSelectorInfoDto.Version < 2)
			{
				singleSelectorInfoDto.CommunicationSettings = CommunicationSettingInfoDto.Default();
			}

			if (singleSelectorInfoDto.DisplaySettings != null)
			{
				// Only DTOs below version 1 with a position get their limits reset. The minimum
				// width and height become 1 and the maximums become positive infinity, so the
				// stored limits are dropped.
				if (singleSelectorInfoDto.Version < 1)
				{
					var position = singleSelectorInfoDto.DisplaySettings.Position;
					if (position != null)
					{
						position.MinWidth = 1;
						position.MaxWidth = double.PositiveInfinity;
						position.MinHeight = 1;
						position.MaxHeight = double.PositiveInfinity;
					}
				}
				DisplaySettings = DisplaySettingsWithConditionModel.Load(singleSelectorInfoDto.DisplaySettings, false);
			}

			if (singleSelectorInfoDto.NormalInfo != null)
				NormalInfo = SingleSelectorNormalModel.Load(singleSelectorInfoDto.NormalInfo);
			if (singleSelectorInfoDto.SettingInfo != null)
				SettingInfo = SingleSelectorSettingModel.Load(singleSelectorInfoDto.SettingInfo);
			if (singleSelectorInfoDto.GraphProperty != null)
				GraphProperty = GraphPropertyModel.Load(singleSelectorInfoDto.GraphProperty);
			if (singleSelectorInfoDto.ControlSettingsProperty != null)
				ControlSettingsProperty = ControlSettingsPropertyModel.Load(singleSelectorInfoDto.ControlSettingsProperty);
			if (singleSelectorInfoDto.CommunicationSettings != null)
				CommunicationSettings = CommunicationSettingModel.Load(singleSelectorInfoDto.CommunicationSettings);

			base.LoadCore(singleSelectorInfoDto);
		}

		public SingleSelectorInfoDto Save(SingleSelectorInfoDto singleSelectorInfoDto)
		{
			if (singleSelectorInfoDto == null)
				throw new ArgumentNullException("singleSelectorInfoDto");
			// The version is set before any section is written. A DTO saved here and loaded again
			// therefore skips both migrations in LoadCore.
			singleSelectorInfoDto.Version = 2;
			// Each section follows the same pattern. A null section writes nothing, and an
			// existing nested DTO is reused rather than replaced.
			if (DisplaySettings != null)
			{
				if (singleSelectorInfoDto.DisplaySettings == null)
				{
					singleSelectorInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
				}
				DisplaySettings.Save(singleSelectorInfoDto.DisplaySettings);
			}

			if (NormalInfo != null)
			{
				if (singleSelectorInfoDto.NormalInfo == null)
				{
					singleSelectorInfoDto.NormalInfo = new SingleSelectorNormalInfoDto();
				}
				NormalInfo.Save(singleSelectorInfoDto.NormalInfo);
			}
			if (SettingInfo != null)
			{
				if (singleSelectorInfoDto.SettingInfo == null)
				{
					singleSelectorInfoDto.SettingInfo = new SingleSelectorSettingInfoDto();
				}
				SettingInfo.Save(singleSelectorInfoDto.SettingInfo);
			}
			if (GraphProperty != null)
			{
				if (singleSelectorInfoDto.GraphProperty == null)
				{
					singleSelectorInfoDto.GraphProperty = new GraphPropertyInfoDto();
				}
				GraphProperty.Save(singleSelectorInfoDto.GraphProperty);
			}
			if (ControlSettingsProperty != null)
			{
				if (singleSelectorInfoDto.ControlSettingsProperty == null)
				{
					singleSelectorInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
				}
				ControlSettingsProperty.Save(singleSelectorInfoDto.ControlSettingsProperty);
			}
			if (CommunicationSettings != null)
			{
				if (singleSelectorInfoDto.CommunicationSettings == null)
				{
					singleSelectorInfoDto.CommunicationSettings = new CommunicationSettingInfoDto();
				}
				CommunicationSettings.Save(singleSelectorInfoDto.CommunicationSettings);
			}

			base.Save(singleSelectorInfoDto);
			return singleSelectorInfoDto;
		}

		/// <summary>
		/// Builds one text adapter per state info, keyed by that state's Id. SettingInfo must be
		/// non-null here. The ToList call fixes the set of states at the time of the call.
		/// </summary>
		public IEnumerable<IWritableTextModel> GetWritableTextModels()
		{
			return SettingInfo.SingleSelectorStateInfos.Select((t) => new SingleSelectorWritableTextModelAdapter(SettingInfo, t.Id)).ToList();
		}

		public bool IsLanguageIndependent => SettingInfo.IsLanguageIndependent;

		public string GetDisplayName()
		{
			var sb = new StringBuilder();
			if (NormalInfo != null)
			{
				// With the AllNumbersBitAddress root type, a single authorized address serves for
				// both reading and writing. Any other root type reads from ReadAddress.
				var readAddress = NormalInfo.DataSourceRootType == DataSourceRootType.AllNumbersBitAddress ? NormalInfo.AuthorizedReadWriteAddress.Abbreviation : NormalInfo.ReadAddress.Abbreviation;
				// For other root types, WriteAddress is used only when read and write are flagged
				// as different. Otherwise the read address is shown for writing too.
				var writeAdress = NormalInfo.DataSourceRootType != DataSourceRootType.AllNumbersBitAddress ? NormalInfo.IsReadAndWriteAddressDifferent ? NormalInfo.WriteAddress.Abbreviation : NormalInfo.ReadAddress.Abbreviation : NormalInfo.AuthorizedReadWriteAddress.Abbreviation;
				// Placeholders 1 to 3 come before 0, so the output reads "[read,write,root
				// type]state type". For example, read D0 and write D1 give "[D0,D1,…]" followed by
				// the converted state text.
				sb.AppendFormat("[{1},{2},{3}]{0}", ResourceEnumTextConverter.Instance.Convert(NormalInfo.StateAttribType), readAddress, writeAdress, ResourceEnumTextConverter.Instance.Convert(NormalInfo.DataSourceRootType));
			}
			return sb.ToString();
		}

		public string GetAddressName()
		{
			string address = null;
			if (NormalInfo != null)
			{
				// Same selection as the write address in GetDisplayName. The result stays null
				// when NormalInfo is null.
				address = NormalInfo.DataSourceRootType != DataSourceRootType.AllNumbersBitAddress ? NormalInfo.IsReadAndWriteAddressDifferent ? NormalInfo.WriteAddress.Abbreviation : NormalInfo.ReadAddress.Abbreviation : NormalInfo.AuthorizedReadWriteAddress.Abbreviation;
			}
			return address;
		}
	}
}
