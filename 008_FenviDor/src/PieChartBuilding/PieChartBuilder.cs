/*
 * Builds the device structures for a pie chart component from its editor model, and separately
 * lists the texts the chart shows. BuildPieChartStruct calls BuildGroup, which stores the bounds,
 * the display condition and the local device in static fields before it calls BuildComponents.
 * Every later helper reads those fields, so nothing else here may be called first. BuildComponents
 * adds a background (picture, gallery or filled rectangle), the chart from BuildPieChart, an
 * optional title and one colored ellipse and text row per channel, each text coming from
 * BuildText. GetLocalizedTexts is a lazy enumeration of font and text pairs that never reads the
 * static fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using BuildContexts;
using BuildIds;
using BuildResolvers;
using ConditionControlBuild;
using DynamicGraphBuild;
using FontRecords;
using GraphicImages;
using RectHelpers;
using TextBuild;
using TextRendering;
using VariableFactories;
using Rect = FenviDor.Build.Common.Structs.Rect;
// ReSharper disable InconsistentNaming

namespace PieChartBuilding
{
	/// <summary>
	/// Static extension methods that share per-build state through the static fields below, so the
	/// calls of one pie chart build must run in sequence.
	/// </summary>
	internal static class PieChartBuilder
	{
		/// <summary>
		/// Bounds of the whole component after BuildGroup applies the offset vector; the
		/// background, title, legend rows and chart rectangle are all placed relative to it.
		/// </summary>
		private static Rect s_rect;
		/// <summary>
		/// Display condition built once per chart and copied onto the group, the chart and every
		/// graph object created here.
		/// </summary>
		private static CondCtrl s_displayCondition;
		/// <summary>
		/// Device whose color bit depth ToDeviceColor uses; it is set in BuildGroup before
		/// BuildComponents produces any color.
		/// </summary>
		private static ILocalDevice s_localDevice;

		/// <summary>
		/// 生成饼图构件
		/// </summary>
        [NotNull]
        public static TCmpGroupPieChart BuildPieChartStruct([NotNull] this PieChartModel obj, [NotNull] BuildContext buildContext, Vector a)
        {
			// Public entry point; the group built by BuildGroup becomes the base of the pie chart
			// structure.
			return new TCmpGroupPieChart {
				_base = obj.BuildGroup(buildContext, a)
			};
		}

        /// <summary>
        /// Sets the shared static fields first and only then builds the child components, so that
        /// the children see this chart's bounds and condition and not those of a previous chart.
        /// </summary>
        [NotNull]
        private static TCmpGroup BuildGroup([NotNull] this PieChartModel obj, [NotNull] BuildContext buildContext, Vector a)
        {
			PerfLog.StartPerfLog("饼图", 0);
			var services = buildContext.Services;
			// The model position is shifted by the vector a, so the same model can be laid out at
			// different offsets.
			s_rect = LayoutExtensions.GetBoundsWithOffset(obj.DisplaySettings.Position, a);
			s_displayCondition = ConditionControlBuilder.BuildEffectiveCondition(
				obj.DisplaySettings.Settings,
				services.GetTempStore(),
				services.GetHmiProjectBuilder(),
				services.GetAddressLabelService(),
				services.GetOffsetTable(),
				services.GetTagLibraryUpdater());
			// Must run before the initializer below calls BuildComponents, because ToDeviceColor
			// reads s_localDevice.
			s_localDevice = services.GetHmiProjectBuilder().GetLocalDevice();
			var group = new TCmpGroup {
				_rt = s_rect,
				_cmps = obj.BuildComponents(buildContext, a),
				_dspCtrl = s_displayCondition,
			};
			// The dynamic graph is built only when the model enables it; otherwise _dyna stays
			// null. BuildComponents also checks the same flag to set bit 31 on the chart.
			group._dyna = obj.DynamicGraphInfo.UseDynamicGraph
				? DynamicGraphBuilder.BuildDynamicGraph(
					obj.DynamicGraphInfo,
					services.GetTempStore(),
					services.GetHmiProjectBuilder(),
					services.GetAddressLabelService(),
					services.GetOffsetTable(),
					services.GetTagLibraryUpdater())
				: null;
			PerfLog.EndPerfLog("饼图");
			return group;
		}

        /// <summary>
        /// Items are appended in a fixed order: background, pie chart, optional title, then one
        /// ellipse and one text per channel. The local function captures step and gap, so values
        /// set further down carry into it.
        /// </summary>
        [NotNull]
        private static TCmpLibFrm BuildComponents([NotNull] this PieChartModel obj, [NotNull] BuildContext buildContext, Vector a)
        {
			int step = 0;
			int gap = 0;
			var result = new TCmpLibFrm();
			// Lays out one legend row at vertical offset gap, then moves gap down by the row
			// height so the rows stack in collection order.
			void BuildChannelItem(IPieChartChannelItem item)
			{
				var graphProperty = obj.GraphProperty;
				var fontInfo = graphProperty.ChannelFontInfo;
				var font = new FontParameter();
				font.FontName = fontInfo.FontName;
				font.FontType = fontInfo.FontType;
				font.FontSize = fontInfo.FontSize;
				font.Alignment = fontInfo.Alignment;
				font.HorizontalScaling = fontInfo.HorizontalScaling;
				font.HorizontalScalingIsEnabled = fontInfo.HorizontalScalingIsEnabled;
				font.IsBold = fontInfo.IsBold;
				font.IsItalic = fontInfo.IsItalic;
				font.IsUnderline = fontInfo.IsUnderline;
				// Only the text under the first key is measured. With an empty dictionary the key
				// is 0 and the indexer throws KeyNotFoundException unless key 0 is present.
				var size = MeasureString(item.ChannelText[item.ChannelText.Keys.FirstOrDefault()], font);
				// The row height is the measured height, but at least 11. A height of 16.4 rounds
				// to 16; a height of 9 gives 11. This overwrites the step computed for the title.
				step = size.Height <= 10 ? 11 : Convert.ToInt32(size.Height);
				// ChannelId is used as an index into ChannelColorList, so it must lie inside that
				// list.
				var scc = CreateChannelEllipse(obj.NormalSettings.ChannelColorList[item.ChannelId]);
				// The ellipse is inset 5 on every side of a step by step square. With step 16, x
				// runs from x1+PointX+5 to x1+PointX+11, a 6 pixel circle.
				scc._graph._graph._rt = new Rect(
					(short)(s_rect._x1 + graphProperty.PointX + 5),
					(short)(s_rect._y1 + graphProperty.PointY + gap + 5),
					(short)(s_rect._x1 + graphProperty.PointX + step - 5),
					(short)(s_rect._y1 + graphProperty.PointY + gap + step - 5));
				result.Items.Add(new LibFrmItem<StructBase>(260, scc));

				var txt = BuildText(buildContext, graphProperty.IsLanguageIndependent, graphProperty.Language, graphProperty.ChannelTextUsingType, fontInfo, graphProperty.ChannelTextLibId, item.ChannelId, item.ChannelText);
				// The label starts 5 to the right of the ellipse's square and runs to the
				// component's right edge, one row high.
				txt._graph._rt = new Rect(
					(short)(s_rect._x1 + graphProperty.PointX + step + 5),
					(short)(s_rect._y1 + graphProperty.PointY + gap),
					s_rect._x2,
					(short)(s_rect._y1 + graphProperty.PointY + gap + step));
				result.Items.Add(new LibFrmItem<StructBase>(269, txt));
				gap += step;
			}

			var bg = obj.BackgroundAndBorder;
			// Image backgrounds become a picture or a gallery. Any other fill mode becomes a
			// rectangle. An image source that is neither Local nor Library adds no background
			// item.
			if (bg.BackgroundFillMode == BackgroundFillType.Image)
			{
				var sourceType = bg.ImageSourceType;
				if (sourceType == ImageSourceType.Local)
				{
					var picture = new TCmpPic {
						_graph = new TCloseGraph() {
							_graph = new TCmpGraph() {
								_rt = s_rect,
								_dsp = s_displayCondition,
							},
						},
					};
					// The picture is described by the image, no tint color, the size of the bounds
					// and the type read from the image metadata; this description is then turned
					// into a build id.
					var pictureInfo = new PictureInfo(
						bg.Image,
						default(Color?),
						s_rect._x2 - s_rect._x1,
						s_rect._y2 - s_rect._y1,
						new PictureMetadata(bg.Image).ImageType,
						false);
					// The session state must be a BuildIdProvider, otherwise the cast throws
					// InvalidCastException.
					picture._id = ((BuildIdProvider)buildContext.Services.GetSessionState()).GetBuildId(pictureInfo);
					result.Items.Add(new LibFrmItem<StructBase>(270, picture));
				}
				else if (sourceType == ImageSourceType.Library)
				{
					var gallery = new TCmpGallery {
						_graph = new TCloseGraph {
							_graph = new TCmpGraph() {
								_rt = s_rect,
								_dsp = s_displayCondition,
							},
						},
						_iState = bg.StatusId
					};
					// The gallery id comes from the library image id and the constrained size of
					// the model position, not from s_rect.
					gallery._id = ((GraphIdResolver)buildContext.Services.GetHmiSettingsService())
						.GetBuildId(bg.ImageId, LayoutExtensions.GetConstrainedSize((IReadonlyGraphicPosition)obj.DisplaySettings.Position), null);
					result.Items.Add(new LibFrmItem<StructBase>(271, gallery));
				}
			}
			else
			{
				var rectResult = bg.BuildBackgroundRect(buildContext);
				result.Items.Add(new LibFrmItem<StructBase>(258, rectResult));
			}

			var pieChart = obj.NormalSettings.BuildPieChart(buildContext);
			// Besides the group's _dyna, a dynamic graph also sets bit 31 in the chart's own flag.
			if (obj.DynamicGraphInfo.UseDynamicGraph)
			{
				BitHelper.SetBitOn(ref pieChart._flag, 31);
			}
			result.Items.Add(new LibFrmItem<StructBase>(1029, pieChart));

			var property = obj.GraphProperty;
			// Splits the height below PointY evenly among the channels, plus two extra shares when
			// a title is shown. For height 200, PointY 20, 4 channels and a title, step is 180 / 6
			// = 30. With no title, ChannelNum must be positive, or the integer division throws.
			step = (s_rect._y2 - s_rect._y1 - property.PointY) / (obj.NormalSettings.ChannelNum + (property.IsUseDisplayTitle ? 2 : 0));
			gap = 0;
			if (property.IsUseDisplayTitle)
			{
				var txt = BuildText(buildContext, property.IsLanguageIndependent, property.Language, property.TitleTextUsingType, property.TitleFontInfo, property.TitleTextLibId, 0, property.TitleText);
				// The title spans two shares of height; in the example above that is 60 pixels.
				txt._graph._rt = new Rect(
					(short)(s_rect._x1 + property.PointX),
					(short)(s_rect._y1 + property.PointY),
					s_rect._x2,
					(short)(s_rect._y1 + property.PointY + step * 2));
				// The first legend row starts below the title at an offset clamped as follows:
				// step over 60 gives 35, under 25 gives 25, otherwise step. So 80 gives 35, 10
				// gives 25, and 30 stays 30.
				gap = step > 60 ? 35 : step < 25 ? 25 : step;
				result.Items.Add(new LibFrmItem<StructBase>(269, txt));
			}
			// Each channel row then measures its own step, so this step only fixed the title
			// height and the starting gap.
			property.ChannelCollection.ForEach(BuildChannelItem);
			return result;
		}

        /// <summary>
        /// Plain text is measured by TextHelper. Text with mirrored characters is measured with WPF
        /// FormattedText, and both sides are rounded up, so 15.2 by 18.7 becomes 16 by 19.
        /// </summary>
        private static Size MeasureString(string text, FontParameter font)
        {
            if (!TextHelper.ContainsMirrorTexts(text))
            {
                return TextHelper.GetTextSize(text, font);
            }
            var formattedText = font.CreateFormattedText(text);
            return new Size(Math.Ceiling(formattedText.Width), Math.Ceiling(formattedText.Height));
        }

        /// <summary>
        /// Creates WPF formatted text with the current culture, left to right flow, and the font's
        /// family, style and weight. Font size is treated as points and converted to WPF units, so
        /// 12 becomes 16.
        /// </summary>
        public static FormattedText CreateFormattedText([NotNull] this FontParameter font, string text)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            return new FormattedText(
                text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(
                    new FontFamily(font.FontName),
                    font.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                    font.IsBold ? FontWeights.Bold : FontWeights.Normal,
                    FontStretches.Normal),
                font.FontSize * 96d / 72d,
                new SolidColorBrush(font.FontColor));
        }

        /// <summary>
        /// Builds the chart structure: its square, arc angles, read address, flag bits, border pen,
        /// and one parameter record per channel color.
        /// </summary>
        private static TCmpPieChart BuildPieChart([NotNull] this PieChartNormalModel normalModel, [NotNull] BuildContext buildContext)
        {
            var services = buildContext.Services;
            // The read address is saved to a DTO and loaded back, and the word count is multiplied
            // on the loaded model, not on ReadAddress. One word per channel with 4 channels reads
            // 4 words.
            var readData = new AddressInfoDto();
            normalModel.ReadAddress.Save(readData);
            var readModel = AddressModel.Load(readData);
            readModel.WordCount = readModel.WordCount * normalModel.ChannelNum;
            var width = s_rect._x2 - s_rect._x1;
            var height = s_rect._y2 - s_rect._y1;
            // The smaller side of the bounds is used, with 21 as the lowest value.
            var radius = width > height ? height : width;
            if (radius <= 20)
                radius = 21;
            // For bounds of 200 by 150, radius is 150 and the chart square runs from (x1+10,
            // y1+10) to (x1+130, y1+130).
            var result = new TCmpPieChart {
                _rt = new Rect((short)(s_rect._x1 + 10), (short)(s_rect._y1 + 10), (short)(s_rect._x1 + radius - 20), (short)(s_rect._y1 + radius - 20)),
                _arc = new Arc { _ang1 = (ushort)normalModel.StartAngle, _ang2 = (ushort)normalModel.EndAngle },
                _scale = normalModel.SecterWidth,
                _read = RegisterAddressBuilder.BuildVariable(readModel, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetOffsetTable(), services.GetTagLibraryUpdater()),
                _dspCtrl = s_displayCondition,
            };
            BitHelper.SetBit(ref result._flag, 0, 1u);
            // The value written at bit 4 is 4u for clockwise sectors and 5u for any other
            // direction.
            BitHelper.SetBit(ref result._flag, 4, normalModel.SectorDirection == BarSectorDirection.Clockwise ? 4u : 5u);
            if (normalModel.IsBorder)
            {
                BitHelper.SetBitOn(ref result._flag, 11);
                // A border is drawn with a pen one pixel wide in the model's border color.
                result._frm = new TPen { _flag = 1, _width = 1, _c = ToDeviceColor(normalModel.BorderColor) };
            }
            // One flag value is shared by all channels. Its low 3 bits are 2 for ReadPercentageAndCountData and 1 for
            // ReadCountDataOfPercentage. Any other data type leaves them 0.
            uint pieChnPrmFlag = 0;
            switch (normalModel.PieChartDataType)
            {
                case PieChartDataType.ReadPercentageAndCountData:
                    BitHelper.SetBits(ref pieChnPrmFlag, 0, 3, 2);
                    break;
                case PieChartDataType.ReadCountDataOfPercentage:
                    BitHelper.SetBits(ref pieChnPrmFlag, 0, 3, 1);
                    break;
            }
            // One PieChnPrm per entry of ChannelColorList, in list order. Each uses the same color
            // for pattern and background, the shared flag and the data font.
            normalModel.ChannelColorList.ForEach(delegate(string channelColor) {
                var pieChnPrm = new PieChnPrm() {
                    _flag = pieChnPrmFlag,
                    _brh = new TBrush() {
                        _flag = 1,
                        _bk = ToDeviceColor(channelColor),
                        _pat = ToDeviceColor(channelColor),
                    },
                    _ft = ReadonlyFontMapper.ToBuildFont(normalModel.DataFontInfo, buildContext),
                };
                result._chInf.References.Add(pieChnPrm);
            });
            if (normalModel.IsPieChartPresentationDisplaysData)
            {
                BitHelper.SetBitOn(ref result._flag, 8);
            }
            // Percentage write sets bit 9 and adds an output address that is scaled by ChannelNum
            // in the same way as the read address.
            if (normalModel.IsPresentationPercentageWrite)
            {
                BitHelper.SetBitOn(ref result._flag, 9);
                var writeData = new AddressInfoDto();
                normalModel.CommandOperationAddress.Save(writeData);
                var writeModel = AddressModel.Load(writeData);
                writeModel.WordCount = writeModel.WordCount * normalModel.ChannelNum;
                result._outputPercent = RegisterAddressBuilder.BuildVariable(writeModel, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetOffsetTable(), services.GetTagLibraryUpdater());
            }
            return result;
        }

        /// <summary>
        /// Encodes the fill into the brush flag ary. The low field holds 1 for solid or texture and
        /// 2 for gradient. The field at bit 8 holds the texture index plus one, or the gradient
        /// code. Fill modes not listed leave ary at 0.
        /// </summary>
        private static TCmpRect BuildBackgroundRect([NotNull] this PieChartBackgroundAndBorderModel backgroundAndBorderModel, [NotNull] BuildContext buildContext)
        {
            PerfLog.StartPerfLog("矩形", 0);
            uint ary = 0;
            bool swapColors = false;
            switch(backgroundAndBorderModel.BackgroundFillMode) {
                case BackgroundFillType.SolidColor:
                    BitHelper.SetBits(ref ary, 0, 4, 1);
                    swapColors = true;
                    break;
                case BackgroundFillType.Texture:
                    BitHelper.SetBits(ref ary, 0, 4, 1);
                    // The index is stored plus one, so the first texture is written as 1.
                    BitHelper.SetBits(ref ary, 8, 8, (uint)(TextureCollection.GetTextureIndex(backgroundAndBorderModel.Texture) + 1));
                    swapColors = true;
                    break;
                case BackgroundFillType.Gradient:
                    BitHelper.SetBits(ref ary, 0, 4, 2);
                    // For the first four orientations the code is 4 times the orientation position
                    // plus the mode position (Vertical, Horizontal, UpwardDiagonal,
                    // DownwardDiagonal). So TopToBottom with UpwardDiagonal gives 4 + 2 = 6.
                    switch(backgroundAndBorderModel.GradientOrientation) {
                        case GradientOrientationType.LeftToRight:
                            switch(backgroundAndBorderModel.GradientMode) {
                                case GradientType.Vertical:
                                    BitHelper.SetBits(ref ary, 8, 8, 0);
                                    break;
                                case GradientType.Horizontal:
                                    BitHelper.SetBits(ref ary, 8, 8, 1);
                                    break;
                                case GradientType.UpwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 2);
                                    break;
                                case GradientType.DownwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 3);
                                    break;
                            }
                            break;
                        case GradientOrientationType.TopToBottom:
                            switch(backgroundAndBorderModel.GradientMode) {
                                case GradientType.Vertical:
                                    BitHelper.SetBits(ref ary, 8, 8, 4);
                                    break;
                                case GradientType.Horizontal:
                                    BitHelper.SetBits(ref ary, 8, 8, 5);
                                    break;
                                case GradientType.UpwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 6);
                                    break;
                                case GradientType.DownwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 7);
                                    break;
                            }
                            break;
                        case GradientOrientationType.RightToLeft:
                            switch(backgroundAndBorderModel.GradientMode) {
                                case GradientType.Vertical:
                                    BitHelper.SetBits(ref ary, 8, 8, 8);
                                    break;
                                case GradientType.Horizontal:
                                    BitHelper.SetBits(ref ary, 8, 8, 9);
                                    break;
                                case GradientType.UpwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 10);
                                    break;
                                case GradientType.DownwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 11);
                                    break;
                            }
                            break;
                        case GradientOrientationType.BottomToTop:
                            switch(backgroundAndBorderModel.GradientMode) {
                                case GradientType.Vertical:
                                    BitHelper.SetBits(ref ary, 8, 8, 12);
                                    break;
                                case GradientType.Horizontal:
                                    BitHelper.SetBits(ref ary, 8, 8, 13);
                                    break;
                                case GradientType.UpwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 14);
                                    break;
                                case GradientType.DownwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 15);
                                    break;
                            }
                            break;
                        // This orientation accepts only the center modes, codes 16 to 19; the
                        // other modes leave the code field at 0.
                        case GradientOrientationType.TopLeftToBottomRight:
                            switch(backgroundAndBorderModel.GradientMode) {
                                case GradientType.CenterVertical:
                                    BitHelper.SetBits(ref ary, 8, 8, 16);
                                    break;
                                case GradientType.CenterHorizontal:
                                    BitHelper.SetBits(ref ary, 8, 8, 17);
                                    break;
                                case GradientType.CenterUpwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 18);
                                    break;
                                case GradientType.CenterDownwardDiagonal:
                                    BitHelper.SetBits(ref ary, 8, 8, 19);
                                    break;
                            }
                            break;
                        // Only Vertical (20) and Horizontal (21) are mapped here; other modes
                        // leave the code at 0.
                        case GradientOrientationType.BottomRightToTopLeft:
                            switch(backgroundAndBorderModel.GradientMode) {
                                case GradientType.Horizontal:
                                    BitHelper.SetBits(ref ary, 8, 8, 21);
                                    break;
                                case GradientType.Vertical:
                                    BitHelper.SetBits(ref ary, 8, 8, 20);
                                    break;
                            }
                            break;
                    }
                    break;
            }

            var rectResult = new TCmpRect();
            rectResult._graph = new TCloseGraph() {
                _graph = new TCmpGraph() {
                    _rt = s_rect,
                    _pen = new TPen {
                        _flag = 1,
                        _width = (ushort)backgroundAndBorderModel.BorderThickness,
                        _c = ToDeviceColor(backgroundAndBorderModel.BorderColor),
                    },
                    _dsp = s_displayCondition,
                },
                _brh = new TBrush() {
                    _flag = ary,
                    _pat = ToDeviceColor(swapColors ? backgroundAndBorderModel.BackgroundColor : backgroundAndBorderModel.ForegroundColor),
                    _bk = ToDeviceColor(swapColors ? backgroundAndBorderModel.ForegroundColor : backgroundAndBorderModel.BackgroundColor),
                },
            };
            PerfLog.EndPerfLog("矩形");
            return rectResult;
        }

        /// <summary>
        /// Language independent text resolves to one effective text. Otherwise the text gets one
        /// font and one parameter entry per configured language, and the string is taken from the
        /// text library (Direct) or from the per-language dictionary (Id).
        /// </summary>
        private static TCmpText BuildText([NotNull] BuildContext buildContext, bool isLanguageIndependent, int language, TextUsingType textUsingType, FontModel font, Guid textLibId, int channelId, Dictionary<int, string> texts)
        {
            var result = new TCmpText {
                _graph = new TCmpGraph() {
                    _dsp = s_displayCondition,
                },
            };
            if (isLanguageIndependent)
            {
                var text = CreateReadonlyText(textUsingType, font, textLibId, channelId, texts,
                    buildContext.Services.GetLanguageServiceInstance(),
                    buildContext.Services.GetTextLibService());
                result._txt = TextBuildHelper.BuildText(text, buildContext, null);
            }
            else
            {
                result._txt = new Text();
                var libItm = new TxtLibItm() {
                    _lang = new TLangStrOffsTab(),
                };
                foreach (var item in buildContext.Services.GetLanguageServiceInstance().Languages)
                {
                    result._txt.Fonts.Add(ReadonlyFontMapper.ToBuildFont(font, buildContext));
                    result._txt.TxtPrms.Add(new TxtPrm());
                    // A language with no entry in texts still gets an empty string, so the
                    // language string list stays aligned with the language list.
                    if (textUsingType == TextUsingType.Id)
                    {
                        var txt = texts.ContainsKey(item.Id) ? texts[item.Id] : String.Empty;
                        libItm._lang.References.Add(TextBuildHelper.ToLangString(txt, buildContext.Services.GetTextLibraryData()));
                    }
                }
                if (textUsingType == TextUsingType.Direct)
                {
                    // Direct text is looked up in the library by lib id and channelId; the title
                    // passes 0 as channelId.
                    result._txt._str = buildContext.Services.GetTextLibService().GetTStr(textLibId, channelId, false);
                }
                else if (textUsingType == TextUsingType.Id)
                {
                    // Any text using type other than Direct or Id leaves _str unset.
                    result._txt._str = buildContext.Services.GetTextLibService().GetTStr(libItm);
                }
            }
            return result;
        }

		/// <summary>
		/// The ellipse gets no rectangle here; BuildChannelItem sets it afterwards. Its pattern and
		/// background share the channel color.
		/// </summary>
		private static TCmpEllipse CreateChannelEllipse(string color)
		{
			return new TCmpEllipse {
				_graph = new TCloseGraph() {
					_graph = new TCmpGraph() {
						_dsp = s_displayCondition,
					},
					_brh = new TBrush() {
						_flag = 1,
						_pat = ToDeviceColor(color),
						_bk = ToDeviceColor(color)
					},
				}
			};
		}

		/// <summary>
		/// Converts a color string using the local device's color bit depth and the current model's
		/// BGR setting, so s_localDevice must already be set.
		/// </summary>
		private static uint ToDeviceColor(string color)
		{
			return ColorHelper.ToColor(color, s_localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
		}

		/// <summary>
		/// 生成饼图数据属性集合
		/// </summary>
        public static IEnumerable<FontText> GetLocalizedTexts(this PieChartGraphPropertyModel info, BuildContext buildContext)
        {
            // Returns a lazy iterator; the text library and language service are queried only
            // while the result is being enumerated.
            if (!info.IsLanguageIndependent)
            {
                return GetLanguageDependentTexts(info, buildContext);
            }
            return GetLanguageIndependentTexts(info, buildContext);
        }

        /// <summary>
        /// Yields the title when it is shown, then one text per channel, each from the same
        /// effective text resolution that BuildText uses.
        /// </summary>
        private static IEnumerable<FontText> GetLanguageIndependentTexts(PieChartGraphPropertyModel info, BuildContext buildContext)
        {
            if (info.IsUseDisplayTitle)
            {
                var title = CreateReadonlyText(info.TitleTextUsingType, info.TitleFontInfo, info.TitleTextLibId, 0, info.TitleText,
                    buildContext.Services.GetLanguageServiceInstance(),
                    buildContext.Services.GetTextLibService());
                yield return new FontText(title.Font, title.Text);
            }
            foreach (var item in info.ChannelCollection)
            {
                var text = CreateReadonlyText(info.ChannelTextUsingType, info.ChannelFontInfo, info.ChannelTextLibId, item.ChannelId, item.ChannelText,
                    buildContext.Services.GetLanguageServiceInstance(),
                    buildContext.Services.GetTextLibService());
                yield return new FontText(text.Font, text.Text);
            }
        }

        /// <summary>
        /// Pairs each text with the title or channel font. Direct texts are read from the library
        /// for every language, and null or empty results are skipped. Id texts yield every
        /// dictionary value, empty ones included.
        /// </summary>
        private static IEnumerable<FontText> GetLanguageDependentTexts(PieChartGraphPropertyModel info, BuildContext buildContext)
        {
            if (info.IsUseDisplayTitle)
            {
                if (info.TitleTextUsingType == TextUsingType.Direct)
                {
                    foreach (var language in buildContext.Services.GetLanguageServiceInstance().Languages)
                    {
                        var text = buildContext.Services.GetTextLibService().TryGetText(info.TitleTextLibId, 0, language.Id);
                        if (!string.IsNullOrEmpty(text))
                        {
                            yield return new FontText(info.TitleFontInfo, text);
                        }
                    }
                }
                else if (info.TitleTextUsingType == TextUsingType.Id)
                {
                    foreach (var text in info.TitleText.Values)
                    {
                        yield return new FontText(info.TitleFontInfo, text);
                    }
                }
            }
            if (info.ChannelTextUsingType == TextUsingType.Direct)
            {
                // Languages form the outer loop, so the output is grouped by language and not by
                // channel.
                foreach (var language in buildContext.Services.GetLanguageServiceInstance().Languages)
                {
                    foreach (var item in info.ChannelCollection)
                    {
                        var text = buildContext.Services.GetTextLibService().TryGetText(info.ChannelTextLibId, item.ChannelId, language.Id);
                        if (!string.IsNullOrEmpty(text))
                        {
                            yield return new FontText(info.ChannelFontInfo, text);
                        }
                    }
                }
            }
            else if (info.ChannelTextUsingType == TextUsingType.Id)
            {
                foreach (var item in info.ChannelCollection)
                {
                    foreach (var text in item.ChannelText.Values)
                    {
                        yield return new FontText(info.ChannelFontInfo, text);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the loose text settings in an adapter so EffectiveTextManager can resolve them;
        /// the title path passes 0 as channelId.
        /// </summary>
        [NotNull]
        private static IReadonlyText CreateReadonlyText(TextUsingType channelTextType, FontModel channelFontInfo, Guid textLibId, int channelId, Dictionary<int, string> textCollection, [NotNull]IReadonlyLanguageConfigService languageConfigurationService, [NotNull]IReadonlyTextLibraryService textLibraryService)
        {
            return EffectiveTextManager.GetReadonlyText(new PieChartWritableTextModelAdapter(channelTextType, channelFontInfo, textLibId, channelId, textCollection), 1, languageConfigurationService, textLibraryService);
        }
    }
}
