/*
 * Top-level model of a scale graphic, made of a normal-settings part and a display-setting part on
 * top of the common component base. Load and Save copy to and from ScaleInfoDto, handling the two
 * parts first and then passing the same DTO to the base class. The explicit IScaleModel members
 * expose the parts through their interfaces.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Models;

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale
{
	/// <summary>标尺模型</summary>
	[Serializable]
	public class ScaleModel : ComponentBaseModel, IScaleModel
	{
		#region Properties

		/// <summary>图形类型</summary>
		public override GraphicType GraphicType
		{
			// The graphic type has no setter and is the same for every instance.
			get { return GraphicTypes.Scale; }
		}

		/// <summary>位置</summary>
		public override IGraphicPosition Position
		{
			// Position is read from inside NormalInfo, so NormalInfo must be set before Position
			// is read.
			get { return this.NormalInfo.Position; }
		}

		/// <summary>常规信息</summary>
		public ScaleNormalModel NormalInfo { get; set; }

		/// <summary>显示设置</summary>
		public DisplaySettingModel DisplaySetting { get; set; }

		#endregion

		#region IScaleModel 实现
		/// <summary>常规信息</summary>
		IScaleNormalModel IScaleModel.NormalInfo
		{
			// Exposes the concrete NormalInfo through the interface; it is null when the DTO had
			// no normal info.
			get { return this.NormalInfo; }
		}

		/// <summary>显示设置</summary>
		IDisplaySettingModel IScaleModel.DisplaySetting
		{
			get { return this.DisplaySetting; }
		}
		#endregion
		#region Load and Save

		/// <summary>加载标尺模型</summary>
		[NotNull]
		public static ScaleModel Load(ScaleInfoDto scaleInfoDto)
		{
			// A null DTO is rejected before any model is created.
			if (scaleInfoDto == null)
			{
				throw new ArgumentNullException("scaleInfoDto");
			}
			// The instance is created empty and then filled by LoadCore.
			ScaleModel scaleModel = new ScaleModel();
			scaleModel.LoadCore(scaleInfoDto);
			return scaleModel;
		}

		/// <summary>加载标尺模型</summary>
		private void LoadCore(ScaleInfoDto scaleInfoDto)
		{
			// A part that is missing from the DTO stays null in the model.
			if (scaleInfoDto.NormalInfo != null)
			{
				this.NormalInfo = ScaleNormalModel.Load(scaleInfoDto.NormalInfo);
			}
			if (scaleInfoDto.DisplaySetting != null)
			{
				this.DisplaySetting = DisplaySettingModel.Load(scaleInfoDto.DisplaySetting);
			}
			// The base part is loaded after both scale parts, from the same DTO.
			base.LoadCore(scaleInfoDto);
		}

		/// <summary>保存标尺模型</summary>
		public ScaleInfoDto Save(ScaleInfoDto scaleInfoDto)
		{
			if (scaleInfoDto == null)
			{
				throw new ArgumentNullException("scaleInfoDto");
			}
			// An existing DTO part is reused and filled in place, and one is created only when
			// missing. A null model part leaves the DTO's part unchanged.
			if (this.NormalInfo != null)
			{
				if (scaleInfoDto.NormalInfo == null)
				{
					scaleInfoDto.NormalInfo = new ScaleNormalInfoDto();
				}
				this.NormalInfo.Save(scaleInfoDto.NormalInfo);
			}
			if (this.DisplaySetting != null)
			{
				if (scaleInfoDto.DisplaySetting == null)
				{
					scaleInfoDto.DisplaySetting = new DisplaySettingInfoDto();
				}
				this.DisplaySetting.Save(scaleInfoDto.DisplaySetting);
			}
			// The base part is written last, after both scale parts.
			base.Save(scaleInfoDto);
			// Returns the same DTO instance it was given.
			return scaleInfoDto;
		}

		#endregion
	}
}
