/*
 * Model of an XY chart component made of four parts: display settings, normal, channel and scale
 * information. It converts these to and from an XYChartInfoDto. On load, Version 0 data is first
 * upgraded by recomputing the cursor coordinate register count from the channel data types. Each
 * part present in the dto is then loaded, followed by the base component values. Save writes the
 * parts, stamps Version 1 and then saves the base values. The component's position is taken from
 * its display settings.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart
{
	[Serializable]
	public class XYChartModel
		: ComponentBaseModel,
			IDataModel, IXYChartModel
	{
		/// <summary>
		/// Always reports the XY chart graphic type.
		/// </summary>
		public override GraphicType GraphicType
		{
			get { return GraphicTypes.XYChart; }
		}

		/// <summary>
		/// Delegates to DisplaySettings, so reading Position requires DisplaySettings to be loaded.
		/// </summary>
		public override IGraphicPosition Position
		{
			get { return DisplaySettings.Position; }
		}

		public DisplaySettingsWithConditionModel DisplaySettings { get; set; }
		public XYChartNormalModel NormalInfo { get; set; }
		public XYChartChannelModel ChannelInfo { get; set; }
		public XYChartScaleModel ScaleInfo { get; set; }

		/// <summary>
		/// Explicit interface members return the same part instances as the public properties,
		/// typed as their interfaces.
		/// </summary>
		IDisplaySettingsWithConditionModel IXYChartModel.DisplaySettings { get { return DisplaySettings; } }
		IXYChartNormalModel IXYChartModel.NormalInfo { get { return NormalInfo; } }
		IXYChartChannelModel IXYChartModel.ChannelInfo { get { return ChannelInfo; } }
		IXYChartScaleModel IXYChartModel.ScaleInfo { get { return ScaleInfo; } }

		#region [Method]

		#region [Load, Save, LoadCore]

		[NotNull]
		public static XYChartModel Load([NotNull] XYChartInfoDto xYChartInfoDto)
		{
			if (xYChartInfoDto == null) throw new ArgumentNullException("xYChartInfoDto");

			XYChartModel model = new XYChartModel();
			model.LoadCore(xYChartInfoDto);
			return model;
		}

		private void LoadCore(XYChartInfoDto xYChartInfoDto)
		{
			#region version = 0 → 1 移行時
			// カーソル値参照結果レジスタ番数
			if (xYChartInfoDto.Version < 1)
			{
				// カーソル座標値は固定値
				const int FIX_COORDINATE_COUNT = 0;
				// カーソル値（参照結果テーブル）は可変
				int channelCursorCount = 0;
				// Upgrade from Version 0 rewrites the caller's dto before the parts load.
				// Binary16, BCD and Word channels add 2 registers, and DWord, BCD32, Single and
				// UInt64 add 4. For example, two Word channels and one Single give 2 + 2 + 4 = 8,
				// plus the fixed 0.
				if (xYChartInfoDto.ChannelInfo != null)
				{
					foreach (var channel in xYChartInfoDto.ChannelInfo.ChannelSettingInfos)
					{
						switch (channel.DataType)
						{
							case DataTypeDto.Binary16:
							case DataTypeDto.BCD:
							case DataTypeDto.Word:
								channelCursorCount += 2;//デフォルト計算方法に変更
								break;
							case DataTypeDto.DWord:
							case DataTypeDto.BCD32:
							case DataTypeDto.Single:
							case DataTypeDto.UInt64:
								channelCursorCount += 4;
								break;
							default:
								// Any other channel data type aborts the load with an
								// InvalidCastException carrying the type name.
								throw new InvalidCastException(channel.DataType.ToString());
						}
					}
				}
				if (xYChartInfoDto.NormalInfo != null)
				{
					// The computed count is written to the normal info's cursor coordinate
					// address, which must be non-null, before XYChartNormalModel.Load reads it.
					xYChartInfoDto.NormalInfo.CursorCoordinateAddress.RegCount = (uint)(FIX_COORDINATE_COUNT + channelCursorCount);
				}
			}
			#endregion

			// 表示条件
			if (xYChartInfoDto.DisplaySettings != null)
				DisplaySettings = DisplaySettingsWithConditionModel.Load(xYChartInfoDto.DisplaySettings, false);
			// 通常情報
			if (xYChartInfoDto.NormalInfo != null)
				NormalInfo = XYChartNormalModel.Load(xYChartInfoDto.NormalInfo);
			// チャンネル情報
			if (xYChartInfoDto.ChannelInfo != null)
				ChannelInfo = XYChartChannelModel.Load(xYChartInfoDto.ChannelInfo);
			// 目盛り情報
			if (xYChartInfoDto.ScaleInfo != null)
				ScaleInfo = XYChartScaleModel.Load(xYChartInfoDto.ScaleInfo);

			// 親の情報を読込み
			base.LoadCore(xYChartInfoDto);
		}

		/// <summary>
		/// Throws ArgumentNullException for a null dto. Each non-null part is saved into its nested
		/// dto, which is created when missing; a null part leaves the dto's part untouched.
		/// </summary>
		public XYChartInfoDto Save([NotNull] XYChartInfoDto xYChartInfoDto)
		{
			if (xYChartInfoDto == null) throw new ArgumentNullException("xYChartInfoDto");

			if (DisplaySettings != null)
			{
				if (xYChartInfoDto.DisplaySettings == null)
					xYChartInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
				DisplaySettings.Save(xYChartInfoDto.DisplaySettings);
			}
			if (NormalInfo != null)
			{
				if (xYChartInfoDto.NormalInfo == null)
					xYChartInfoDto.NormalInfo = new XYChartNormalInfoDto();
				NormalInfo.Save(xYChartInfoDto.NormalInfo);
			}
			if (ChannelInfo != null)
			{
				if (xYChartInfoDto.ChannelInfo == null)
					xYChartInfoDto.ChannelInfo = new XYChartChannelInfoDto();
				ChannelInfo.Save(xYChartInfoDto.ChannelInfo);
			}
			if (ScaleInfo != null)
			{
				if (xYChartInfoDto.ScaleInfo == null)
					xYChartInfoDto.ScaleInfo = new XYChartScaleInfoDto();
				ScaleInfo.Save(xYChartInfoDto.ScaleInfo);
			}

			#region version = 0 → 1 移行時
			// カーソル値参照結果レジスタ番数
			xYChartInfoDto.Version = 1;
			#endregion

			// 親の設定値を含めて保存
			base.Save(xYChartInfoDto);

			// Version was stamped 1 above, so reloading this dto skips the register count
			// recomputation. The same dto instance is returned to the caller.
			return xYChartInfoDto;
		}


		#endregion [Load, Save, LoadCore]

		#endregion [Method]

		public NumberType Type { get; }
		public string Constant { get; }
		public IWritableAddress Variable { get; }
	}


}
