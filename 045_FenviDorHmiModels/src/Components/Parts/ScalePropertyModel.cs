/*
 * Holds the scale display settings of a part (axis and scale lengths, main and sub tick counts and
 * lengths, digit counts, font, reversed display) and copies them to and from a
 * ScalePropertyInfoDto. Load builds a fresh model and fills it through LoadCore, while Save writes
 * the model back into a dto the caller already owns. The nested LineStyle and FontInfo values are
 * converted only when present. On save, a missing nested dto is created first, and a null model
 * value leaves the dto's nested value as it was.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components.Parts
{
	[Serializable]
	public class ScalePropertyModel
		: ModelBaseModel
	{
		public double AxisLength { get; set; }

		public double ScaleMaxLength { get; set; }

		public bool DisplayScale { get; set; }

		/// <summary>
		/// 目盛表示位置
		/// </summary>
		public ScalePositionType ScalePositionType { get; set; }

		/// <summary>
		/// 目盛の線の種類
		/// </summary>
		public ScaleGraphicsDashStyleModel LineStyle { get; set; }

		/// <summary>
		/// 主目盛/補助目盛
		/// </summary>
		public int MainScaleParts { get; set; }

		public int MainScaleLength { get; set; }

		/// <summary>
		/// 副目盛を表示
		/// </summary>
		public bool IsUseSubScale { get; set; }

		/// <summary>
		/// 主目盛間の副目盛数
		/// </summary>
		public int SubScaleParts { get; set; }

		public int SubScaleLength { get; set; }

		/// <summary>
		/// 軸を表示
		/// </summary>
		public bool IsUseAxis { get; set; }

		/// <summary>
		/// 旗を表示
		/// </summary>
		public bool IsUseFlag { get; set; }

		#region 文字コード設定(桁数指定)
		/// <summary>
		/// 整数部
		/// </summary>
		public int Interge { get; set; }

		/// <summary>
		/// 小数部
		/// </summary>
		public int Decimal { get; set; }

		/// <summary>
		/// 表示フォント
		/// </summary>
		public FontModel FontInfo { get; set; }
		#endregion

		/// <summary>
		/// 反転表示
		/// </summary>
		public bool IsReverse { get; set; }

		/// <summary>
		/// Throws ArgumentNullException for a null dto; otherwise it returns a new instance each
		/// call, so the caller never shares a model with another Load.
		/// </summary>
		[NotNull]
		public static ScalePropertyModel Load([NotNull] ScalePropertyInfoDto scalePropertyInfoDto)
		{
			if (scalePropertyInfoDto == null) throw new ArgumentNullException("scalePropertyInfoDto");
			ScalePropertyModel model = new ScalePropertyModel();
			model.LoadCore(scalePropertyInfoDto);
			return model;
		}

		private void LoadCore(ScalePropertyInfoDto scalePropertyInfoDto)
		{
			AxisLength = scalePropertyInfoDto.AxisLength;
			ScaleMaxLength = scalePropertyInfoDto.ScaleMaxLength;
			DisplayScale = scalePropertyInfoDto.DisplayScale;
			// The enum is mapped from its dto form by the FromDto extension, the counterpart of
			// ToDto in Save.
			ScalePositionType = scalePropertyInfoDto.ScalePositionType.FromDto();
			// A dto without a line style leaves LineStyle null, because LoadCore only runs on a
			// freshly created model.
			if (scalePropertyInfoDto.LineStyle != null)
				LineStyle = ScaleGraphicsDashStyleModel.Load(scalePropertyInfoDto.LineStyle);

			MainScaleParts = scalePropertyInfoDto.MainScaleParts;
			MainScaleLength = scalePropertyInfoDto.MainScaleLength;
			IsUseSubScale = scalePropertyInfoDto.IsUseSubScale;
			SubScaleParts = scalePropertyInfoDto.SubScaleParts;
			SubScaleLength = scalePropertyInfoDto.SubScaleLength;

			IsUseAxis = scalePropertyInfoDto.IsUseAxis;
			IsUseFlag = scalePropertyInfoDto.IsUseFlag;

			Interge = scalePropertyInfoDto.Interge;
			Decimal = scalePropertyInfoDto.Decimal;
			// Same rule as LineStyle: with no font in the dto, FontInfo stays null.
			if (scalePropertyInfoDto.FontInfo != null)
				FontInfo = FontModel.Load(scalePropertyInfoDto.FontInfo);

			IsReverse = scalePropertyInfoDto.IsReverse;
		}

		/// <summary>
		/// Overwrites every scalar value of the given dto and updates its nested dtos in place
		/// rather than replacing them.
		/// </summary>
		public void Save([NotNull] ScalePropertyInfoDto scalePropertyInfoDto)
		{
			if (scalePropertyInfoDto == null) throw new ArgumentNullException("scalePropertyInfoDto");

			scalePropertyInfoDto.AxisLength = AxisLength;
			scalePropertyInfoDto.ScaleMaxLength = ScaleMaxLength;
			scalePropertyInfoDto.DisplayScale = DisplayScale;
			scalePropertyInfoDto.ScalePositionType = ScalePositionType.ToDto();
			if (LineStyle != null)
			{
				// Creates an empty dto only when none exists, so LineStyle.Save always has a
				// target to fill.
				if (scalePropertyInfoDto.LineStyle == null)
					scalePropertyInfoDto.LineStyle = new ScaleGraphicsDashStyleDto();
				LineStyle.Save(scalePropertyInfoDto.LineStyle);
			}
			scalePropertyInfoDto.MainScaleParts = MainScaleParts;
			scalePropertyInfoDto.MainScaleLength = MainScaleLength;
			scalePropertyInfoDto.IsUseSubScale = IsUseSubScale;
			scalePropertyInfoDto.SubScaleParts = SubScaleParts;
			scalePropertyInfoDto.SubScaleLength = SubScaleLength;
			scalePropertyInfoDto.IsUseAxis = IsUseAxis;
			scalePropertyInfoDto.IsUseFlag = IsUseFlag;
			scalePropertyInfoDto.Interge = Interge;
			scalePropertyInfoDto.Decimal = Decimal;
			if (FontInfo != null)
			{
				// As with LineStyle, the font dto is created on demand and then filled by
				// FontModel.Save.
				if (scalePropertyInfoDto.FontInfo == null)
					scalePropertyInfoDto.FontInfo = new FenviDor.Models.HMI.FontInfoDto();
				FontInfo.Save(scalePropertyInfoDto.FontInfo);
			}
			scalePropertyInfoDto.IsReverse = IsReverse;
		}
	}
}
