/*
 * Holds the normal settings of a scale graphic and copies them to and from ScaleNormalInfoDto.
 * Load builds a fresh model from a DTO, and Save writes into an existing DTO. Both treat nested
 * objects the same way: a missing source object leaves the target untouched. The explicit
 * IScaleNormalModel members expose the two variable-value addresses as IWritableAddress. The
 * address provider, checker and location manager read these together with IsUseFlag and the value
 * types.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal
{
	/// <summary>标尺常规信息模型</summary>
	[Serializable]
	public class ScaleNormalModel : ModelBaseModel, IScaleNormalModel
	{
		#region Properties

		/// <summary>标尺类型</summary>
		public ScaleType ScaleType { get; set; }

		/// <summary>线条样式</summary>
		public ScaleGraphicsDashStyleModel LineStyle { get; set; }

		/// <summary>位置信息</summary>
		public GraphicsPositionModel Position { get; set; }

		/// <summary>图形角度</summary>
		public GraphicsAngleModel GraphicsAngle { get; set; }

		/// <summary>主标尺等分,现在标尺的等分数</summary>
		public int MainScaleBisection { get; set; }

		/// <summary>主标尺长度,单位像素</summary>
		public double MainScaleLength { get; set; }

		/// <summary>是否使用副标尺</summary>
		public bool IsUseSubScale { get; set; }

		/// <summary>副标尺等分,现在副标尺的等分数</summary>
		public int SubScaleBitsection { get; set; }

		/// <summary>副标尺长度,单位像素</summary>
		public double SubScaleLength { get; set; }

		/// <summary>标尺位置类型</summary>
		public ScalePositionType ScalePositionType { get; set; }

		/// <summary>是否使用轴标尺</summary>
		public bool IsUseAxis { get; set; }

		/// <summary>是否使用标志</summary>
		public bool IsUseFlag { get; set; }

		/// <summary>整数位</summary>
		public int Interge { get; set; }

		/// <summary>小数位</summary>
		public int Decimal { get; set; }

		/// <summary>字库信息</summary>
		public FontModel FontInfo { get; set; }

		/// <summary>最大值类型</summary>
		public ScaleValueType MaxValueType { get; set; }

		/// <summary>最大值常量值</summary>
		public int MaxConstantValue { get; set; }

		/// <summary>最大值变量值</summary>
		public AddressModel MaxVariablesValue { get; set; }

		/// <summary>最小值类型</summary>
		public ScaleValueType MinValueType { get; set; }

		/// <summary>最小值常量值</summary>
		public int MinConstantValue { get; set; }

		/// <summary>最小值变量值</summary>
		public AddressModel MinVariablesValue { get; set; }

		/// <summary>是否反转,以X轴,Y轴0为中心照着X轴,Y轴反转</summary>
		public bool IsReverse { get; set; }

		/// <summary>最大值变量值</summary>
		IWritableAddress IScaleNormalModel.MaxVariablesValue
		{
			// Returns the stored AddressModel as an IWritableAddress. It is null when the loaded
			// DTO had no max variable value.
			get { return this.MaxVariablesValue; }
		}

		/// <summary>最小值变量值</summary>
		IWritableAddress IScaleNormalModel.MinVariablesValue
		{
			// Works like the max side, for the min variable value.
			get { return this.MinVariablesValue; }
		}

		#endregion

		#region Load and Save

		/// <summary>加载标尺常规信息模型</summary>
		[NotNull]
		public static ScaleNormalModel Load(ScaleNormalInfoDto scaleNormalInfoDto)
		{
			// A null DTO is rejected before any model is created.
			if (scaleNormalInfoDto == null)
			{
				throw new ArgumentNullException("scaleNormalInfoDto");
			}
			ScaleNormalModel scaleNormalModel = new ScaleNormalModel();
			// LoadCore fills the new instance. Any property whose nested DTO is null keeps its
			// default of null.
			scaleNormalModel.LoadCore(scaleNormalInfoDto);
			return scaleNormalModel;
		}

		/// <summary>加载标尺常规信息模型</summary>
		private void LoadCore(ScaleNormalInfoDto scaleNormalInfoDto)
		{
			// Enum values pass through the FromDto converters of their extension classes instead
			// of being assigned directly.
			this.ScaleType = ScaleTypeExtension.FromDto(scaleNormalInfoDto.ScaleType);
			// Nested objects are loaded only when the DTO carries them, so a partial DTO gives a
			// model with null parts instead of an exception.
			if (scaleNormalInfoDto.LineStyle != null)
			{
				this.LineStyle = ScaleGraphicsDashStyleModel.Load(scaleNormalInfoDto.LineStyle);
			}
			if (scaleNormalInfoDto.Position != null)
			{
				this.Position = GraphicsPositionModel.Load(scaleNormalInfoDto.Position);
			}
			if (scaleNormalInfoDto.GraphicsAngle != null)
			{
				this.GraphicsAngle = GraphicsAngleModel.Load(scaleNormalInfoDto.GraphicsAngle);
			}
			// Scalar values are copied as they are, with no range check. A bisection count of 0 or
			// a negative length passes through unchanged.
			this.MainScaleBisection = scaleNormalInfoDto.MainScaleBisection;
			this.MainScaleLength = scaleNormalInfoDto.MainScaleLength;
			this.IsUseSubScale = scaleNormalInfoDto.IsUseSubScale;
			this.SubScaleBitsection = scaleNormalInfoDto.SubScaleBitsection;
			this.SubScaleLength = scaleNormalInfoDto.SubScaleLength;
			this.ScalePositionType = ScalePositionTypeExtension.FromDto(scaleNormalInfoDto.ScalePositionType);
			this.IsUseAxis = scaleNormalInfoDto.IsUseAxis;
			// IsUseFlag decides whether the other scale classes report, search and locate the
			// variable addresses below.
			this.IsUseFlag = scaleNormalInfoDto.IsUseFlag;
			this.Interge = scaleNormalInfoDto.Interge;
			this.Decimal = scaleNormalInfoDto.Decimal;
			if (scaleNormalInfoDto.FontInfo != null)
			{
				this.FontInfo = FontModel.Load(scaleNormalInfoDto.FontInfo);
			}
			this.MaxValueType = ScaleValueTypeExtension.FromDto(scaleNormalInfoDto.MaxValueType);
			this.MaxConstantValue = scaleNormalInfoDto.MaxConstantValue;
			// The max address is loaded whenever the DTO has one, even when MaxValueType is not
			// Variables. Only the type decides later whether the address is used.
			if (scaleNormalInfoDto.MaxVariablesValue != null)
			{
				this.MaxVariablesValue = AddressModel.Load(scaleNormalInfoDto.MaxVariablesValue);
			}
			// The min side mirrors the max side: type, then constant, then the optional address.
			this.MinValueType = ScaleValueTypeExtension.FromDto(scaleNormalInfoDto.MinValueType);
			this.MinConstantValue = scaleNormalInfoDto.MinConstantValue;
			if (scaleNormalInfoDto.MinVariablesValue != null)
			{
				this.MinVariablesValue = AddressModel.Load(scaleNormalInfoDto.MinVariablesValue);
			}
			this.IsReverse = scaleNormalInfoDto.IsReverse;
		}

		/// <summary>保存标尺常规信息模型</summary>
		public void Save(ScaleNormalInfoDto scaleNormalInfoDto)
		{
			// Save fills the caller's DTO in place instead of building a new one.
			if (scaleNormalInfoDto == null)
			{
				throw new ArgumentNullException("scaleNormalInfoDto");
			}
			scaleNormalInfoDto.ScaleType = ScaleTypeExtension.ToDto(this.ScaleType);
			// Each nested object reuses the DTO's existing child and creates one only when it is
			// missing. A null model part leaves the DTO's child as it was. For example, if the
			// model has no LineStyle but the DTO already holds one, that old LineStyle stays in
			// the DTO.
			if (this.LineStyle != null)
			{
				if (scaleNormalInfoDto.LineStyle == null)
				{
					scaleNormalInfoDto.LineStyle = new ScaleGraphicsDashStyleDto();
				}
				this.LineStyle.Save(scaleNormalInfoDto.LineStyle);
			}
			if (this.Position != null)
			{
				if (scaleNormalInfoDto.Position == null)
				{
					scaleNormalInfoDto.Position = new GraphicsPositionDto();
				}
				this.Position.Save(scaleNormalInfoDto.Position);
			}
			if (this.GraphicsAngle != null)
			{
				if (scaleNormalInfoDto.GraphicsAngle == null)
				{
					scaleNormalInfoDto.GraphicsAngle = new GraphicsAngleDto();
				}
				this.GraphicsAngle.Save(scaleNormalInfoDto.GraphicsAngle);
			}
			// Scalars overwrite the DTO values unconditionally.
			scaleNormalInfoDto.MainScaleBisection = this.MainScaleBisection;
			scaleNormalInfoDto.MainScaleLength = this.MainScaleLength;
			scaleNormalInfoDto.IsUseSubScale = this.IsUseSubScale;
			scaleNormalInfoDto.SubScaleBitsection = this.SubScaleBitsection;
			scaleNormalInfoDto.SubScaleLength = this.SubScaleLength;
			scaleNormalInfoDto.ScalePositionType = ScalePositionTypeExtension.ToDto(this.ScalePositionType);
			scaleNormalInfoDto.IsUseAxis = this.IsUseAxis;
			scaleNormalInfoDto.IsUseFlag = this.IsUseFlag;
			scaleNormalInfoDto.Interge = this.Interge;
			scaleNormalInfoDto.Decimal = this.Decimal;
			if (this.FontInfo != null)
			{
				if (scaleNormalInfoDto.FontInfo == null)
				{
					scaleNormalInfoDto.FontInfo = new FontInfoDto();
				}
				this.FontInfo.Save(scaleNormalInfoDto.FontInfo);
			}
			// The value type and the constant are always written, whichever kind of value is
			// active.
			scaleNormalInfoDto.MaxValueType = ScaleValueTypeExtension.ToDto(this.MaxValueType);
			scaleNormalInfoDto.MaxConstantValue = this.MaxConstantValue;
			// The address is saved only when the model has one. A null address does not clear an
			// address already stored in the DTO.
			if (this.MaxVariablesValue != null)
			{
				if (scaleNormalInfoDto.MaxVariablesValue == null)
				{
					scaleNormalInfoDto.MaxVariablesValue = new AddressInfoDto();
				}
				this.MaxVariablesValue.Save(scaleNormalInfoDto.MaxVariablesValue);
			}
			scaleNormalInfoDto.MinValueType = ScaleValueTypeExtension.ToDto(this.MinValueType);
			scaleNormalInfoDto.MinConstantValue = this.MinConstantValue;
			if (this.MinVariablesValue != null)
			{
				if (scaleNormalInfoDto.MinVariablesValue == null)
				{
					scaleNormalInfoDto.MinVariablesValue = new AddressInfoDto();
				}
				this.MinVariablesValue.Save(scaleNormalInfoDto.MinVariablesValue);
			}
			scaleNormalInfoDto.IsReverse = this.IsReverse;
		}
		#endregion
	}
}
