/*
 * Models a sliding part as a whole: background and slider graphs, scale, conditional display
 * settings, value settings, control settings and a dynamic graph, each a child model with its own
 * Load and Save. Load fills the children from a SlidingInfoDto and then the base component fields.
 * Save writes the children into the DTO, stamps Version 1 and then saves the base fields. Position
 * comes from the display settings, and GetDisplayName and GetAddressName build text from the value
 * settings' addresses. The explicit ISlidingModel members expose the children as interfaces for
 * checkers such as SlidingPartChecker.
 */
using System;
using System.Text;
using Torvoto.Annotations;
using Csla;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart
{
	[Serializable]
	public class SlidingModel : ComponentBaseModel, ISlidingModel
	{
		/// <summary>
		/// 获取类型
		/// </summary>
		public override GraphicType GraphicType
		{
			get { return GraphicTypes.Sliding; }
		}

		/// <summary>
		/// 位置
		/// </summary>
		public override IGraphicPosition Position
		{
			// Position is read through DisplaySettings, so display settings must have been loaded
			// or set first.
			get { return DisplaySettings.Position; }
		}

		/// <summary>
		/// 背景图信息
		/// </summary>
		public GraphPropertyModel BackgroundGraph { get; set; }

		/// <summary>
		/// 滑块图信息
		/// </summary>
		public GraphPropertyModel SliderGraph { get; set; }

		/// <summary>
		/// 滑动刻度
		/// </summary>
		public SlidingScaleModel SlidingScale { get; set; }

		/// <summary>
		/// 背景图信息
		/// </summary>
		IGraphPropertyModel ISlidingModel.BackgroundGraph
		{
			get { return BackgroundGraph; }
		}

		/// <summary>
		/// 滑块图信息
		/// </summary>
		IGraphPropertyModel ISlidingModel.SliderGraph
		{
			get { return SliderGraph; }
		}

		/// <summary>
		/// 显示设置
		/// </summary>
		public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

		/// <summary>
		/// 显示设置
		/// </summary>
		IDisplaySettingsWithConditionModel ISlidingModel.DisplaySettings
		{
			get { return DisplaySettings; }
		}

		/// <summary>
		/// 滑动数值
		/// </summary>
		public SlidingGeneraModel SlidingGenera { get; set; }

		/// <summary>
		/// 滑动数值
		/// </summary>
		ISlidingGeneraModel ISlidingModel.SlidingGenera
		{
			get { return SlidingGenera; }
		}

		/// <summary>
		/// 控制设置
		/// </summary>
		public ControlSettingsPropertyModel ControlSettings { get; set; }

		/// <summary>
		/// 控制设置
		/// </summary>
		IControlSettingsPropertyModel ISlidingModel.ControlSettings
		{
			get { return ControlSettings; }
		}

		/// <summary>
		/// DynamicGraphInfo
		/// </summary>
		[NotNull]
		public DynamicGraphModel DynamicGraphInfo { get; set; }

		/// <summary>
		/// DynamicGraphInfo
		/// </summary>
		IDynamicGraphModel ISlidingModel.DynamicGraphInfo
		{
			get { return DynamicGraphInfo; }
		}

		/// <summary>
		/// 加载滑动部件数据信息
		/// </summary>
		/// <param name="slidingInfoDto">滑动部件设置数据信息</param>
		/// <returns>滑动部件模型</returns>
		[NotNull]
		public static SlidingModel Load(SlidingInfoDto slidingInfoDto)
		{
			if (slidingInfoDto == null)
			{
				throw new ArgumentNullException("slidingInfoDto");
			}

			var result = new SlidingModel();
			result.LoadCore(slidingInfoDto);
			return result;
		}

		private void LoadCore(SlidingInfoDto slidingInfoDto)
		{
			// A DTO with Version below 1 gets a new dynamic graph, with a word control address and
			// the sliding component type, replacing any graph it holds. This happens before the
			// children load, and it changes the DTO that was passed in. Save stamps Version 1, so
			// this runs only for DTOs not written by that Save.
			if (slidingInfoDto.Version < 1)
			{
				slidingInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
				{
					ControlAddress = AddressInfoDto.GetWordAddress(),
					ComponentType = ComponentTypeDto.Sliding
				};
			}
			// Each child is loaded only when its DTO is present; otherwise the property keeps its
			// default null.
			if (slidingInfoDto.BackgroundGraph != null)
			{
				BackgroundGraph = GraphPropertyModel.Load(slidingInfoDto.BackgroundGraph);
			}
			if (slidingInfoDto.SliderGraph != null)
			{
				SliderGraph = GraphPropertyModel.Load(slidingInfoDto.SliderGraph);
			}
			if (slidingInfoDto.SlidingScale != null)
			{
				SlidingScale = SlidingScaleModel.Load(slidingInfoDto.SlidingScale);
			}
			if (slidingInfoDto.DisplaySettings != null)
			{
				DisplaySettings = DisplaySettingsWithConditionModel.Load(slidingInfoDto.DisplaySettings, false);
			}
			if (slidingInfoDto.SlidingGenera != null)
			{
				SlidingGenera = SlidingGeneraModel.Load(slidingInfoDto.SlidingGenera);
			}
			if (slidingInfoDto.ControlSettings != null)
			{
				ControlSettings = ControlSettingsPropertyModel.Load(slidingInfoDto.ControlSettings);
			}
			if (slidingInfoDto.DynamicGraphInfo != null)
			{
				DynamicGraphInfo = DynamicGraphModel.Load(slidingInfoDto.DynamicGraphInfo);
			}
			// Base component fields are loaded last, after the part's own children.
			base.LoadCore(slidingInfoDto);
		}

		/// <summary>
		/// 保存滑动部件数据信息
		/// </summary>
		/// <param name="slidingInfoDto">滑动部件设置数据信息</param>
		/// <returns>滑动部件设置数据信息</returns>
		public SlidingInfoDto Save(SlidingInfoDto slidingInfoDto)
		{
			if (slidingInfoDto == null)
			{
				throw new ArgumentNullException("slidingInfoDto");
			}
			// Each child follows the same pattern: it is skipped when the model child is null, its
			// DTO is created if missing, and then it is saved into in place.
			if (BackgroundGraph != null)
			{
				if (slidingInfoDto.BackgroundGraph == null)
				{
					slidingInfoDto.BackgroundGraph = new GraphPropertyInfoDto();
				}
				BackgroundGraph.Save(slidingInfoDto.BackgroundGraph);
			}
			if (SliderGraph != null)
			{
				if (slidingInfoDto.SliderGraph == null)
				{
					slidingInfoDto.SliderGraph = new GraphPropertyInfoDto();
				}
				SliderGraph.Save(slidingInfoDto.SliderGraph);
			}
			if (SlidingScale != null)
			{
				if (slidingInfoDto.SlidingScale == null)
				{
					slidingInfoDto.SlidingScale = new SlidingScaleInfoDto();
				}
				SlidingScale.Save(slidingInfoDto.SlidingScale);
			}
			if (DisplaySettings != null)
			{
				if (slidingInfoDto.DisplaySettings == null)
				{
					slidingInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
				}
				DisplaySettings.Save(slidingInfoDto.DisplaySettings);
			}
			if (SlidingGenera != null)
			{
				if (slidingInfoDto.SlidingGenera == null)
				{
					slidingInfoDto.SlidingGenera = new SlidingGeneraInfoDto();
				}
				SlidingGenera.Save(slidingInfoDto.SlidingGenera);
			}
			if (ControlSettings != null)
			{
				if (slidingInfoDto.ControlSettings == null)
				{
					slidingInfoDto.ControlSettings = new ControlSettingsPropertyInfoDto();
				}
				ControlSettings.Save(slidingInfoDto.ControlSettings);
			}
			// The dynamic graph, marked NotNull, is always saved; a missing DTO for it is created
			// first.
			if (slidingInfoDto.DynamicGraphInfo == null)
			{
				slidingInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
			}
			DynamicGraphInfo.Save(slidingInfoDto.DynamicGraphInfo);
			// Version 1 tells Load that this DTO already carries its own dynamic graph, so the
			// default graph is not put in on the next load.
			slidingInfoDto.Version = 1;
			base.Save(slidingInfoDto);

			// The same DTO instance that was passed in is returned, now filled.
			return slidingInfoDto;
		}

		/// <summary>
		/// 获取显示名称
		/// </summary>
		/// <returns>显示名称</returns>
		public string GetDisplayName()
		{
			var builder = new StringBuilder();
			if(SlidingGenera != null)
			{
				// The format places the two abbreviations in brackets before the type text. With
				// read abbreviation R, write abbreviation W and UseDiffBetweenTwo true, the result
				// is "[R,W]" followed by the converted type name; with it false, the result is
				// "[R,R]" followed by the type name.
				builder.AppendFormat("[{1},{2}]{0}", ResourceEnumTextConverter.Instance.Convert(SlidingGenera.Type),
									 SlidingGenera.ReadAddress.Abbreviation,
									 SlidingGenera.UseDiffBetweenTwo
										 ? SlidingGenera.WriteAddress.Abbreviation
										 : SlidingGenera.ReadAddress.Abbreviation);
			}
			// Without value settings, the name is an empty string.
			return builder.ToString();
		}

		/// <summary>
		/// 获取地址名称
		/// </summary>
		/// <returns>地址名称</returns>
		public string GetAddressName()
		{
			string result = null;
			if(SlidingGenera != null)
			{
				// The write address is named when two addresses are used, otherwise the read
				// address. Without value settings the result is null, whereas GetDisplayName
				// returns an empty string.
				result = SlidingGenera.UseDiffBetweenTwo
										 ? SlidingGenera.WriteAddress.Abbreviation
										 : SlidingGenera.ReadAddress.Abbreviation;
			}
			return result;
		}
	}
}
