/*
 * Compiles a pie chart model into the device structure TCmpGroupPieChart and lists the font and
 * text pairs that its title and channel labels use. ToPieChartGroup calls BuildGroup, which first
 * stores the offset bounds, the effective display condition and the local device in static fields.
 * BuildComponents, BuildPieChart, BuildBackgroundRect, CreateText, CreateChannelEllipse and
 * ToDeviceColor all read those fields, so they rely on BuildGroup having set them for the chart
 * being compiled. BuildComponents adds a background item, the pie chart item, an optional title
 * and then one ellipse and one text per channel, each tagged with an item type code. GetFontItems
 * walks the same title and channel texts without building any structures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using AddressCompiler;
using BuildContexts;
using ConditionControls;
using DynaGraphs;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using FontRecords;
using FontItems;
using GraphicImages;
using GraphicsLayout;
using TextBuilding;
using Rect = FenviDor.Build.Common.Structs.Rect;
using Arc = FenviDor.Build.Common.Structs.Arc;
using Size = System.Windows.Size;

namespace PieChartBuild
{
	/// <summary>
	/// All calls share the static fields below, and each BuildGroup call replaces the values left
	/// by the call before it.
	/// </summary>
	internal static class GraphTextFactory
	{
		/// <summary>
		/// Type codes stored with each LibFrmItem added to the component list; each builder uses
		/// the code that matches the structure it adds.
		/// </summary>
		private const uint RectItemType = 258u;

		private const uint EllipseItemType = 260u;

		private const uint TextItemType = 269u;

		private const uint PictureItemType = 270u;

		private const uint GalleryItemType = 271u;

		private const uint PieChartItemType = 1029u;

		// 当前编译的饼图区域、显示条件及本地设备。
		private static Rect currentRect;

		private static CondCtrl currentDisplayCondition;

		/// <summary>
		/// Read only by ToDeviceColor, which needs its ColorBits to convert every color in the
		/// chart.
		/// </summary>
		private static ILocalDevice localDevice;

		#region 方法

		/// <summary>
		/// 转换为液晶下位机用的数据。
		/// </summary>
		/// <param name="obj">饼图模型实例。</param>
		/// <param name="buildContext">编译上下文实例。</param>
		/// <param name="offset">坐标。</param>
		/// <returns>编译的固件DSP格式的数据。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public static TCmpGroupPieChart ToPieChartGroup([NotNull]this PieChartModel obj, [NotNull]IBuildContext buildContext, Vector offset)
		{
			// The whole compiled group becomes the _base of the pie chart group; BuildGroup does
			// all the work.
			return new TCmpGroupPieChart()
				   {
					   _base = BuildGroup(obj, buildContext, offset)
				   };
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		private static TCmpGroup BuildGroup([NotNull]this PieChartModel obj, [NotNull]IBuildContext buildContext, Vector offset)
		{
			// The start and end calls use the same label so the timing covers the whole group
			// build.
			PerfLog.StartPerfLog("饼图", 0);

			var services = buildContext.Services;
			// The offset bounds are computed once here; the group, the background, the pie chart
			// and every text and ellipse position are derived from this rect, so it must be set
			// before BuildComponents runs.
			currentRect = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, offset);
			// The effective condition is built once and shared: the group gets it as _dspCtrl, and
			// every child graph, text and ellipse gets it as _dsp.
			currentDisplayCondition = ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings,
				services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
				services.DeviceTagLibraryService(), services.SessionCache());
			// Fetched before BuildComponents because ToDeviceColor reads it for every color
			// conversion inside the component build.
			localDevice = services.HmiProjectService().GetLocalDevice();

			TCmpGroup group = new TCmpGroup { _rt = currentRect, _cmps = BuildComponents(obj, buildContext, offset), _dspCtrl = currentDisplayCondition };
			// A dynamic graph is attached only when UseDynamicGraph is on; in that same case
			// BuildComponents sets bit 31 on the pie chart flag, so both reflect the one setting.
			group._dyna = obj.DynamicGraphInfo.UseDynamicGraph
				? DynaGraphBuilder.BuildDynaGraph(obj.DynamicGraphInfo, services.RegisterTableService(), services.HmiProjectService(),
					services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache())
				: null;

			PerfLog.EndPerfLog("饼图");
			return group;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		private static TCmpLibFrm BuildComponents([NotNull]this PieChartModel obj, [NotNull]IBuildContext buildContext, Vector offset)
		{
			var result = new TCmpLibFrm();
			var services = buildContext.Services;

			// Any fill mode other than Image gets a filled, bordered rectangle; an image fill
			// instead adds a picture or a gallery item, depending on where the image comes from.
			if (obj.BackgroundAndBorder.BackgroundFillMode != BackgroundFillType.Image)
			{
				TCmpRect tCmpRect = BuildBackgroundRect(obj.BackgroundAndBorder, buildContext);
				result.Items.Add(new LibFrmItem<StructBase>(RectItemType, tCmpRect));
			}
			else
			{
				switch (obj.BackgroundAndBorder.ImageSourceType)
				{
					case ImageSourceType.File:
						TCmpPic tCmpPic =
							new TCmpPic()
							{
								_graph = new TCloseGraph()
										 {
											 _graph = new TCmpGraph()
													  {
														  _rt = currentRect,
														  _dsp = currentDisplayCondition
													  }
										 }
							};
						// The picture is sized to the chart bounds; for example, bounds (10, 20,
						// 110, 80) give a 100 by 60 picture.
						PictureInfo pictureInfo = new PictureInfo(obj.BackgroundAndBorder.Image,
							default(Color?),
							currentRect._x2 - currentRect._x1,
							currentRect._y2 - currentRect._y1,
							new PictureMetadata(obj.BackgroundAndBorder.Image).ImageType,
							false);
						// The picture's id comes from the log service's GetBuildId for this
						// picture info, so the item refers to the image by that id.
						tCmpPic._id = services.LogService().GetBuildId(pictureInfo);
						result.Items.Add(new LibFrmItem<StructBase>(PictureItemType, tCmpPic));
						break;
					case ImageSourceType.GraphLib:
						TCmpGallery tCmpGallery =
							new TCmpGallery()
							{
								_graph = new TCloseGraph()
									     {
										     _graph = new TCmpGraph()
													  {
														  _rt = currentRect,
														  _dsp = currentDisplayCondition
													  }
									     },
								_iState = obj.BackgroundAndBorder.StatusId
							};
						// The gallery id comes from the macro manager using the image id and the
						// constrained size of the position, and _iState carries the chosen
						// StatusId.
						tCmpGallery._id = services.MacroManager().GetBuildId(
							obj.BackgroundAndBorder.ImageId,
							PositionExtensions.GetConstrainedSize(obj.DisplaySettings.Position),
							null);
						result.Items.Add(new LibFrmItem<StructBase>(GalleryItemType, tCmpGallery));
						break;
					// Any other image source adds no background item, so the list then starts with
					// the pie chart.
					default:
						break;
				}
			}

			TCmpPieChart pieChart = BuildPieChart(obj.NormalSettings, buildContext);
			if (obj.DynamicGraphInfo.UseDynamicGraph)
			{
				// Bit 31 marks a pie chart whose group carries a dynamic graph.
				BitHelper.SetBitOn(ref pieChart._flag, 31);
			}
			result.Items.Add(new LibFrmItem<StructBase>(PieChartItemType, pieChart));

			// Row height for the legend: the height below PointY divided among the channels, plus
			// two rows when a title is shown. For example, a height of 200, PointY 20, 4 channels
			// and a title give (200 - 20) / (4 + 2) = 30.
			int step = (currentRect._y2 - currentRect._y1 - obj.GraphProperty.PointY) /
			           (obj.NormalSettings.ChannelNum + (obj.GraphProperty.IsUseDisplayTitle ? 2 : 0));
			int gap = 0;

			if (obj.GraphProperty.IsUseDisplayTitle)
			{
				TCmpText info = CreateText(buildContext, obj.GraphProperty.IsLanguageIndependent, obj.GraphProperty.Language, obj.GraphProperty.TitleTextUsingType,
					obj.GraphProperty.TitleFontInfo, obj.GraphProperty.TitleTextLibId, 0, obj.GraphProperty.TitleText);

				// The title spans two rows from PointX and PointY to the right edge; with step 30
				// it is 60 pixels high.
				info._graph._rt = new Rect((short)(currentRect._x1 + obj.GraphProperty.PointX),
					(short)(currentRect._y1 + obj.GraphProperty.PointY),
					currentRect._x2,
					(short)(currentRect._y1 + obj.GraphProperty.PointY + step * 2));
				// The first channel row starts below the title at a gap clamped to 25 to 35 when
				// step is outside that range: step 80 gives 35, step 10 gives 25 and step 30 gives
				// 30. Without a title the gap stays 0.
				gap = step > 60 ? 35 : step < 25 ? 25 : step;
				result.Items.Add(new LibFrmItem<StructBase>(TextItemType, info));
			}

			// The lambda captures step and gap, so each channel overwrites step with its own text
			// height and advances gap; the rows are laid out in collection order.
			obj.GraphProperty.ChannelCollection.ToList().ForEach(item =>
														{
															// The channel font settings are copied field by
															// field into a FontParameter for measuring;
															// FontColor is not copied.
															var font = new FontParameter();
															font.FontName = obj.GraphProperty.ChannelFontInfo.FontName;
															font.FontType = obj.GraphProperty.ChannelFontInfo.FontType;
															font.FontSize = obj.GraphProperty.ChannelFontInfo.FontSize;
															font.Alignment = obj.GraphProperty.ChannelFontInfo.Alignment;
															font.HorizontalScaling = obj.GraphProperty.ChannelFontInfo.HorizontalScaling;
															font.HorizontalScalingIsEnabled
																= obj.GraphProperty.ChannelFontInfo.HorizontalScalingIsEnabled;
															font.IsBold = obj.GraphProperty.ChannelFontInfo.IsBold;
															font.IsItalic = obj.GraphProperty.ChannelFontInfo.IsItalic;
															font.IsUnderline = obj.GraphProperty.ChannelFontInfo.IsUnderline;
															// Only the text under the first key of ChannelText
															// is measured, and that height sets the row height
															// for every language.
															Size size = MeasureText(item.ChannelText[item.ChannelText.Keys.FirstOrDefault()],
																font);
															// Heights of 10 or less become 11; for example, a
															// measured height of 18.6 rounds to 19.
															step = size.Height <= 10
																? 11
																: Convert.ToInt32(size.Height);
															// Colors are looked up by ChannelId, so
															// ChannelColorList needs an entry at each channel id
															// used.
															TCmpEllipse tCmpEllipse =
																CreateChannelEllipse(obj.NormalSettings.ChannelColorList[item.ChannelId]);
															// The marker is a square of side step, inset by 5 on
															// each side: with step 20 it spans x + 5 to x + 15
															// and gap + 5 to gap + 15 relative to PointX and
															// PointY.
															tCmpEllipse._graph._graph._rt = new Rect((short)(currentRect._x1 + obj.GraphProperty.PointX + 5),
																(short)(currentRect._y1 + obj.GraphProperty.PointY + gap + 5),
																(short)(currentRect._x1 + obj.GraphProperty.PointX + step - 5),
																(short)(currentRect._y1 + obj.GraphProperty.PointY + gap + step - 5));
															result.Items.Add(new LibFrmItem<StructBase>(EllipseItemType, tCmpEllipse));

															TCmpText t = CreateText(buildContext,
																obj.GraphProperty.IsLanguageIndependent, obj.GraphProperty.Language,
																obj.GraphProperty.ChannelTextUsingType, obj.GraphProperty.ChannelFontInfo, obj.GraphProperty.ChannelTextLibId,
																item.ChannelId, item.ChannelText);
															// The label starts 5 pixels past the marker square
															// and runs to the right edge of the chart at the
															// same row height.
															t._graph._rt = new Rect((short)(currentRect._x1 + obj.GraphProperty.PointX + step + 5),
																(short)(currentRect._y1 + obj.GraphProperty.PointY + gap),
																currentRect._x2,
																(short)(currentRect._y1 + obj.GraphProperty.PointY + gap + step));
															result.Items.Add(new LibFrmItem<StructBase>(TextItemType, t));
															// Rows stack downward, so each channel starts where
															// the one before it ended.
															gap += step;
														});

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Size MeasureText(string text, FontParameter font)
		{
			// Text without mirror characters is measured by TextHelper; mirror text is measured
			// with WPF FormattedText and each dimension is rounded up, so a width of 42.3 becomes
			// 43.
			if (!TextHelper.ContainsMirrorTexts(text))
			{
				return TextHelper.GetTextSize(text, font);
			}
			FormattedText formatText = CreateFormattedText(font, text);
			return new Size(Math.Ceiling(formatText.Width), Math.Ceiling(formatText.Height));
		}

		/// <summary>
		/// 获取计算文字的参数。
		/// </summary>
		/// <param name="font">文字对象。</param>
		/// <param name="text">要计算的文字。</param>
		/// <returns>基于Wpf的计算公式。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FormattedText CreateFormattedText([NotNull]this FontParameter font, object text)
		{
			// The size is converted from points to pixels at 96 / 72, so a 12 point font is laid
			// out at 16 pixels. The text argument is cast to string.
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}

			// 注意：字号按点距转线宽（96/72）的关系换算
			return new FormattedText((string)text,    //要打印的文字
				CultureInfo.CurrentCulture,     //当地的语言信息
				FlowDirection.LeftToRight,      //文字流动的方向，此选择为从左到右
				new Typeface(new FontFamily(font.FontName), //使用的字体类型
				//如果选用的字体是斜体就选用“Italic”否则选用“Normal”
				font.IsItalic ? FontStyles.Italic : FontStyles.Normal,
				//如果选中的字体是黑体就选用“Bold”否则选用“Normal”
				font.IsBold ? FontWeights.Bold : FontWeights.Normal,
				FontStretches.Normal),
				font.FontSize * 96d / 72d,
				new SolidColorBrush(font.FontColor));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TCmpPieChart BuildPieChart([NotNull]this PieChartNormalModel normalModel, [NotNull]IBuildContext buildContext)
		{
			var services = buildContext.Services;

			// The read address is saved into a DTO and loaded back, and only the loaded model's
			// WordCount is scaled. For example, 1 word per channel with 4 channels reads 4 words.
			AddressInfoDto readAddressInfo = new AddressInfoDto();
			normalModel.ReadAddress.Save(readAddressInfo);
			AddressModel percentageAddress = AddressModel.Load(readAddressInfo);
			percentageAddress.WordCount = percentageAddress.WordCount * normalModel.ChannelNum;

			// The pie's side is the smaller of width and height, raised to 21 when it is 20 or
			// less.
			int width = currentRect._x2 - currentRect._x1;
			int height = currentRect._y2 - currentRect._y1;
			int minRadius = width > height ? height : width;
			if (minRadius <= 20)
			{
				minRadius = 21;
			}

			// The pie rect is inset 10 from the top left and ends at minRadius - 20; bounds of 300
			// by 200 give a 170 pixel square from x1 + 10 and y1 + 10 to x1 + 180 and y1 + 180.
			TCmpPieChart result = new TCmpPieChart
			                      {
				                      _rt = new Rect((short)(currentRect._x1 + 10),
				                                     (short)(currentRect._y1 + 10),
				                                     (short)(currentRect._x1 + minRadius - 20),
				                                     (short)(currentRect._y1 + minRadius - 20)),
				                      _arc = new Arc()
				                             {
					                             _ang1 = (ushort)normalModel.StartAngle,
					                             _ang2 = (ushort)normalModel.EndAngle
				                             },
				                      _scale = normalModel.SecterWidth,
				                      _read = RegisterCompiler.BuildAddressValue(percentageAddress, services.RegisterTableService(), services.HmiProjectService(),
					                      services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()),
				                      _dspCtrl = currentDisplayCondition
			                      };

			// Bit 0 is always set to 1 for every compiled pie chart.
			BitHelper.SetBit(ref result._flag, 0, 1u);
			// Bits 4-6 hold the direction code: 4 for clockwise and 5 otherwise.
			BitHelper.SetBits(ref result._flag, 4, 3,
				normalModel.SectorDirection == BarSectorDirection.Clockwise ? 4u : 5u);

			// A border sets bit 11 and adds a one pixel pen in the border color.
			if (normalModel.IsBorder)
			{
				BitHelper.SetBitOn(ref result._flag, 11);
				result._frm = new TPen() { _c = ToDeviceColor(normalModel.BorderColor),
					_flag = 1,
					_width = 1 };
			}

			// The low 3 bits give the data type: 0 for percentage only, 2 for percentage and
			// count, 1 for count of percentage. The same value goes to every channel.
			uint pieChnPrmFlag = 0;

			switch (normalModel.PieChartDataType)
			{
				case PieChartDataType.OnlyReadPercentageData:
					break;
				case PieChartDataType.ReadPercentageAndCountData:
					BitHelper.SetBits(ref pieChnPrmFlag, 0, 3, 2);
					break;
				case PieChartDataType.ReadCountDataOfPercentage:
					BitHelper.SetBits(ref pieChnPrmFlag, 0, 3, 1);
					break;
				default:
					break;
			}

			// One PieChnPrm is added for each color, in list order, each with a solid brush in
			// that color and the shared data font.
			normalModel.ChannelColorList.ForEach(channelColor =>
			{
				PieChnPrm pieChnPrm = new PieChnPrm()
									  {
										  _flag = pieChnPrmFlag,
										  _brh =
											  new TBrush()
											  {
												  _flag = 1u,
												  _bk = ToDeviceColor(channelColor),
												  _pat = ToDeviceColor(channelColor)
											  },
										  _ft = FontMapper.BuildTFont(normalModel.DataFontInfo, buildContext)
									  };
				result._chInf.References.Add(pieChnPrm);
			});

			// Bit 8 is set when the data is to be displayed on the chart.
			if (normalModel.IsPieChartPresentationDisplaysData)
			{
				BitHelper.SetBitOn(ref result._flag, 8);
			}

			if (normalModel.IsPresentationPercentageWrite)
			{
				// Bit 9 enables percentage output; its address is scaled by ChannelNum in the same
				// way as the read address.
				BitHelper.SetBitOn(ref result._flag, 9);
				AddressInfoDto commandAddressInfo = new AddressInfoDto();
				normalModel.CommandOperationAddress.Save(commandAddressInfo);
				AddressModel presentationPercentageAddress = AddressModel.Load(commandAddressInfo);
				presentationPercentageAddress.WordCount = presentationPercentageAddress.WordCount * normalModel.ChannelNum;
				result._outputPercent =
					RegisterCompiler.BuildAddressValue(presentationPercentageAddress, services.RegisterTableService(), services.HmiProjectService(),
						services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TCmpRect BuildBackgroundRect([NotNull]this PieChartBackgroundAndBorderModel backgroundAndBorderModel, [NotNull]IBuildContext buildContext)
		{
			PerfLog.StartPerfLog("矩形", 0);

			// The low 4 bits of brushFlag hold the fill kind (1 for solid or texture, 2 for
			// gradient), and bits 8 to 15 hold the texture or gradient code. An Image fill leaves
			// the whole flag 0.
			uint brushFlag = 0;
			bool isBackgroundPattern = false;

			switch (backgroundAndBorderModel.BackgroundFillMode)
			{
				case BackgroundFillType.SolidColor:
					BitHelper.SetBits(ref brushFlag, 0, 4, 1);
					isBackgroundPattern = true;
					break;
				case BackgroundFillType.Texture:
					BitHelper.SetBits(ref brushFlag, 0, 4, 1);
					int index = TextureCollection.GetTextureIndex(backgroundAndBorderModel.Texture);
					// The texture index is stored plus one, so texture index 0 is written as 1.
					BitHelper.SetBits(ref brushFlag, 8, 8, (uint)(index + 1));
					isBackgroundPattern = true;
					break;
				case BackgroundFillType.Image:
					break;
				case BackgroundFillType.Gradient:
					BitHelper.SetBits(ref brushFlag, 0, 4, 2);
					// Gradient codes are MediaHelper's: groups of four for Forward, Backward, Scross
					// and Horizontal, from 0 to 15; Vertical uses 16 to 19 and None 20 and 21. Any
					// pairing not listed leaves the code at 0.
					// The background page writes the window's orientations and the tile picked
					// (GradientSelIndex): each orientation is encoded as the group of as many tiles
					// (DiagonalDown's two as None's), each tile as the style of its place.
					GradientType gradientMode = ToBrushGradientStyle(backgroundAndBorderModel.GradientMode);
					// Worked example: a Horizontal orientation with the ForegroundEnds tile maps
					// to OctagonGradient, which gives code 14.
					switch (backgroundAndBorderModel.GradientOrientation)
					{
						case GradientOrientationType.Forward:
						case GradientOrientationType.DiagonalUp:
							switch (gradientMode)
							{
								case GradientType.LinearGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 1);
									break;
								case GradientType.RadialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 0);
									break;
								case GradientType.AxialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 2);
									break;
								case GradientType.OctagonGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 3);
									break;
								default:
									break;
							}
							break;
						case GradientOrientationType.Backward:
						case GradientOrientationType.CornerRadiation:
							switch (gradientMode)
							{
								case GradientType.LinearGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 5);
									break;
								case GradientType.RadialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 4);
									break;
								case GradientType.AxialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 6);
									break;
								case GradientType.OctagonGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 7);
									break;
								default:
									break;
							}
							break;
						// Within this group the codes follow their own order: octagon 8, linear 9,
						// radial 10, axial 11.
						case GradientOrientationType.Scross:
						case GradientOrientationType.CenterRadiation:
							switch (gradientMode)
							{
								case GradientType.LinearGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 9);
									break;
								case GradientType.OctagonGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 8);
									break;
								case GradientType.RadialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 10);
									break;
								case GradientType.AxialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 11);
									break;
								default:
									break;
							}
							break;
						case GradientOrientationType.Horizontal:
							switch (gradientMode)
							{
								case GradientType.LinearGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 13);
									break;
								case GradientType.RadialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 12);
									break;
								case GradientType.OctagonGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 14);
									break;
								case GradientType.AxialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 15);
									break;
								default:
									break;
							}
							break;
						case GradientOrientationType.Vertical:
							switch (gradientMode)
							{
								case GradientType.RadialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 17);
									break;
								case GradientType.OctagonGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 18);
									break;
								case GradientType.AxialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 19);
									break;
								case GradientType.LinearGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 16);
									break;
								default:
									break;
							}
							break;
						case GradientOrientationType.None:
						case GradientOrientationType.DiagonalDown:
							switch (gradientMode)
							{
								case GradientType.LinearGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 21);
									break;
								case GradientType.RadialGradient:
									BitHelper.SetBits(ref brushFlag, 8, 8, 20);
									break;
								default:
									break;
							}
							break;
						default:
							break;
					}
					break;
				default:
					break;
			}

			TCmpRect tCmpRect = new TCmpRect();
			// The rectangle uses the chart bounds with a pen of the border thickness and color.
			// Solid and texture fills put BackgroundColor in _pat and ForegroundColor in _bk;
			// gradients swap the two.
			tCmpRect._graph = new TCloseGraph()
			                  {
				                  _graph = new TCmpGraph()
				                           {
					                           _rt = currentRect,
					                           _pen = new TPen()
					                                  {
						                                  _flag = 1,
						                                  _width = (ushort)backgroundAndBorderModel.BorderThickness,
						                                  _c = ToDeviceColor(backgroundAndBorderModel.BorderColor)
					                                  },
					                           _dsp = currentDisplayCondition
				                           },
				                  _brh = new TBrush()
				                         {
					                         _flag = brushFlag,
					                         _pat = ToDeviceColor(isBackgroundPattern
						                         ? backgroundAndBorderModel.BackgroundColor
						                         : backgroundAndBorderModel.ForegroundColor),
					                         _bk = ToDeviceColor(isBackgroundPattern
						                         ? backgroundAndBorderModel.ForegroundColor
						                         : backgroundAndBorderModel.BackgroundColor)
				                         }
			                  };

			PerfLog.EndPerfLog("矩形");
			return tCmpRect;
		}

		/// <summary>
		/// The style of the background page's tile: the first to fourth tile (background to foreground,
		/// foreground to background, background ends, foreground ends; or the four corners) as the linear,
		/// radial, axial and octagon style. A style of the shapes' own is kept.
		/// </summary>
		internal static GradientType ToBrushGradientStyle(GradientType gradientMode)
		{
			// BuildBackgroundRect calls this before picking a code, so a page tile and the
			// matching shape style give the same code; for example, CornerTopRight becomes
			// RadialGradient.
			switch (gradientMode)
			{
				case GradientType.BackgroundToForeground:
				case GradientType.CornerTopLeft:
					return GradientType.LinearGradient;
				case GradientType.ForegroundToBackground:
				case GradientType.CornerTopRight:
					return GradientType.RadialGradient;
				case GradientType.BackgroundEnds:
				case GradientType.CornerBottomLeft:
					return GradientType.AxialGradient;
				case GradientType.ForegroundEnds:
				case GradientType.CornerBottomRight:
					return GradientType.OctagonGradient;
				default:
					return gradientMode;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TCmpText CreateText([NotNull]IBuildContext buildContext, bool isLanguageIndependent, int language, TextUsingType textSourceType, object font, Guid textLibId,
			int textLibItemId, Dictionary<int, string> texts)
		{
			// Only the display condition is set on the graph; callers assign _rt after the call.
			TCmpText result = new TCmpText();
			result._graph =
				new TCmpGraph()
				{
					_dsp = currentDisplayCondition
				};

			// Language independent text is resolved to a single readonly text through the same
			// adapter that GetIndependentFontItems uses.
			if (isLanguageIndependent)
			{
				IReadonlyText displayText = CreateReadonlyText(textSourceType, font, textLibId, textLibItemId, texts,
					buildContext.Services.LanguageService(), buildContext.Services.TextLibraryService());
				result._txt = TextStructBuilder.BuildText(displayText, buildContext, null);
			}
			else
			{
				// For each configured language the text gets one font and one TxtPrm, so both
				// lists have as many entries as there are languages.
				result._txt = new Text();
				TxtLibItm langStrTcmp = new TxtLibItm() { _lang = new TLangStrOffsTab() };
				foreach (IReadonlyLanguageConfigItem languageItem in buildContext.Services.LanguageService().Languages)
				{
					result._txt.Fonts.Add(FontMapper.BuildTFont(font, buildContext));
					result._txt.TxtPrms.Add(new TxtPrm());
					if (textSourceType == TextUsingType.LocalizedLanguageList)
					{
						// A language with no entry gets an empty string: with languages 0, 1 and 2
						// and texts for 0 and 2, language 1 gets an empty entry, which keeps the
						// entries in language order.
						string str = texts.ContainsKey(languageItem.Id) ? texts[languageItem.Id] : string.Empty;
						langStrTcmp._lang.References.Add(TextStructBuilder.ToLangStr(str, buildContext.Services.TextLibraryContext()));
					}
				}
				// A text library source is looked up by library id and item id, and a localized
				// list uses the table built above; any other source leaves _str unset.
				switch (textSourceType)
				{
					case TextUsingType.TextLib:
						result._txt._str = buildContext.Services.TextLibraryService().GetTStr(textLibId, textLibItemId, false);
						break;
					case TextUsingType.LocalizedLanguageList:
						result._txt._str = buildContext.Services.TextLibraryService().GetTStr(langStrTcmp);
						break;
					default:
						break;
				}
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TCmpEllipse CreateChannelEllipse(object color)
		{
			// The brush draws pattern and background in the same color with flag 1, the value
			// BuildBackgroundRect writes for a solid fill. The caller sets the rect.
			return new TCmpEllipse()
				   {
					   _graph = new TCloseGraph()
								{
									_graph = new TCmpGraph()
											 {
												 _dsp = currentDisplayCondition
											 },
									_brh =
										new TBrush()
										{
											_flag = 1u,
											_pat = ToDeviceColor(color),
											_bk = ToDeviceColor(color)
										}
								}
				   };
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static uint ToDeviceColor(object color)
		{
			// The color, held as a string, is converted to the device's color bit depth and to BGR
			// order when the current model uses it.
			return ColorHelper.ToColor((string)color, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<FontText> GetFontItems(this object graphProperty, object buildContext)
		{
			// Returns a lazy sequence; the title and channel texts are read only when the result
			// is enumerated.
			if (!((PieChartGraphPropertyModel)graphProperty).IsLanguageIndependent)
			{
				return GetLanguageFontItems((PieChartGraphPropertyModel)graphProperty, (IBuildContext)buildContext);
			}
			return GetIndependentFontItems((PieChartGraphPropertyModel)graphProperty, (IBuildContext)buildContext);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static IEnumerable<FontText> GetIndependentFontItems(PieChartGraphPropertyModel info, IBuildContext buildContext)
		{
			if (info.IsUseDisplayTitle)
			{
				// The title uses item id 0 and each channel uses its ChannelId, the same ids
				// CreateText gets in BuildComponents.
				IReadonlyText titleText = CreateReadonlyText(info.TitleTextUsingType, info.TitleFontInfo, info.TitleTextLibId, 0, info.TitleText,
					buildContext.Services.LanguageService(), buildContext.Services.TextLibraryService());
				yield return new FontText(titleText.Font, titleText.Text);
			}

			foreach (IPieChartChannelItem item in info.ChannelCollection)
			{
				IReadonlyText channelText = CreateReadonlyText(info.ChannelTextUsingType, info.ChannelFontInfo, info.ChannelTextLibId, item.ChannelId, item.ChannelText,
					buildContext.Services.LanguageService(), buildContext.Services.TextLibraryService());
				yield return new FontText(channelText.Font, channelText.Text);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		private static IReadonlyText CreateReadonlyText(TextUsingType textUsingType, object font, Guid textLibId, int textLibItemId,
			Dictionary<int, string> texts, [NotNull]IReadonlyLanguageConfigService languageConfigurationService,
			[NotNull]IReadonlyTextLibraryService textLibraryService)
		{
			// The adapter wraps the raw settings as a text model so that EffectiveTextManager can
			// resolve the text and font from the language and text library services.
			return EffectiveTextManager.GetReadonlyText(
				new PieChartWritableTextModelAdapter(textUsingType, (FontModel)font, textLibId, textLibItemId, texts),
				1, languageConfigurationService, textLibraryService);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static IEnumerable<FontText> GetLanguageFontItems(PieChartGraphPropertyModel info, IBuildContext buildContext)
		{
			if (info.IsUseDisplayTitle)
			{
				// For a text library title, each configured language is looked up and null or
				// empty results are skipped.
				if (info.TitleTextUsingType == TextUsingType.TextLib)
				{
					foreach (IReadonlyLanguageConfigItem languageItem in buildContext.Services.LanguageService().Languages)
					{
						string text = TextLibraryExtensions.TryGetText(buildContext.Services.TextLibraryService(), info.TitleTextLibId, 0, languageItem.Id);
						if (!string.IsNullOrEmpty(text))
						{
							yield return new FontText(info.TitleFontInfo, text);
						}
					}
				}
				else if (info.TitleTextUsingType == TextUsingType.LocalizedLanguageList)
				{
					// For a localized title, every stored value is returned, including empty ones.
					foreach (string text in info.TitleText.Values)
					{
						yield return new FontText(info.TitleFontInfo, text);
					}
				}
			}

			// Text library channel texts are listed language by language, and within each language
			// channel by channel.
			if (info.ChannelTextUsingType == TextUsingType.TextLib)
			{
				foreach (IReadonlyLanguageConfigItem languageItem in buildContext.Services.LanguageService().Languages)
				{
					foreach (IPieChartChannelItem item in info.ChannelCollection)
					{
						string text = TextLibraryExtensions.TryGetText(buildContext.Services.TextLibraryService(), info.ChannelTextLibId, item.ChannelId, languageItem.Id);
						if (!string.IsNullOrEmpty(text))
						{
							yield return new FontText(info.ChannelFontInfo, text);
						}
					}
				}
			}
			else if (info.ChannelTextUsingType == TextUsingType.LocalizedLanguageList)
			{
				// Localized channel texts return every stored value for each channel; any other
				// text source yields nothing for the channels.
				foreach (IPieChartChannelItem item in info.ChannelCollection)
				{
					foreach (string text in item.ChannelText.Values)
					{
						yield return new FontText(info.ChannelFontInfo, text);
					}
				}
			}
		}

		#endregion
	}
}
