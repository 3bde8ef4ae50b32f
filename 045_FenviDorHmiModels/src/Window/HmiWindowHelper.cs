/*
 * Static helpers for HMI windows in the designer model: they turn a window type and number into
 * short ids, display names and build numbers, collect the writable addresses a window or its
 * graphics refer to, and write a per-window feature summary into the build cache tables.
 * SaveBuildCacheWindowInfo is the main consumer of GetAddressProvider: it checks each graphic's
 * own settings for features, then inspects the addresses GetAddressProvider gathers for labels,
 * tags and formulas. GetIdWithType feeds GetFullName and GetLocationFrame, and GetBuildId supplies
 * the number shown in custom descriptions. The two sync methods walk graphics and group members in
 * parallel, either pushing control comments to the operation record store or rewriting bit control
 * addresses of shape animations to word addresses in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Components.Graphicses.Line;
using FenviDor.Hmi.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Components.Graphicses.Sector;
using FenviDor.Hmi.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.Recipe;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Models.Components.Parts.MovePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.Window;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// Holds no instance state. Apart from the public static flag below, every member is a static
    /// method. Their results come from their arguments, from database calls made through the DAL
    /// classes, and from resource lookups done by a string parser.
    /// </summary>
    public static class HmiWindowHelper
    {
        public static bool isBuildTask;

        /// <summary>
        /// Builds the short id of a window as type letter, underscore, number. Example: Keyboard
        /// window 7 gives "K_7" and Basic window 12 gives "B_12". The number is the window's own
        /// id, not the offset number from GetBuildId. Windows of different types can therefore
        /// share a number and differ only by their letter.
        /// </summary>
        public static string GetIdWithType(WindowType windowType, int windowId)
        {
            // The letter comes from GetTypeCode, so an enum value outside its switch yields an id
            // that starts with the underscore, for example "_7".
            return string.Format("{0}_{1}", GetTypeCode(windowType), windowId);
        }

        /// <summary>
        /// Maps a window type to its one-letter prefix; Public windows use C. GetBuildId and
        /// GetDefaultWindowName throw for an enum value they do not list. This mapping instead
        /// returns the empty string for such a value.
        /// </summary>
        static string GetTypeCode(WindowType type)
        {
            // Starts as the empty string, so an unmatched type gives an empty prefix rather than
            // null, and string.Format in GetIdWithType still succeeds.
            string typeCode = string.Empty;
            switch (type)
            {
                case WindowType.Basic:
                    typeCode = "B";
                    break;
                case WindowType.Public:
                    typeCode = "C";
                    break;
                case WindowType.DropDown:
                    typeCode = "D";
                    break;
                case WindowType.Keyboard:
                    typeCode = "K";
                    break;
                case WindowType.System:
                    typeCode = "S";
                    break;
                case WindowType.RightDown:
                    typeCode = "R";
                    break;
            }
            return typeCode;
        }

        /// <summary>
        /// Produces the label shown for a window. Public, DropDown and RightDown windows each get
        /// one fixed localized text, with name and id ignored. Every other type gets "&lt;type
        /// id&gt;:&lt;name&gt;", optionally followed by the build id in parentheses. Example:
        /// Keyboard window 3 named "Keys" with useCustomDescription true gives "K_3:Keys(30003)".
        /// The same call for Basic window 3 gives "K" replaced by "B" and "(3)".
        /// </summary>
        public static string GetFullName(WindowType windowType, string name, bool useCustomDescription, int windowId, [NotNull]IStringParser stringParser)
        {
            // The parser is checked before the type tests because the fixed-label branches also
            // need it to resolve their resource keys.
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            // These three types return before the name is used, so neither name, windowId nor
            // useCustomDescription has any effect on their label.
            if (windowType == WindowType.Public)
            {
                // Public windows use a component resource key here, not the Public key from
                // GetDefaultWindowName, so the two texts can differ. DropDown and RightDown use
                // the same keys in both methods.
                return stringParser.Parse("${res:FenviDor.Components.PublicHMIWindowNode.Name}");
            }
            if (windowType == WindowType.DropDown)
            {
                return stringParser.Parse("${res:GlobalConfigInfo.View.DropDownWindowSetting}");
            }
            if (windowType == WindowType.RightDown)
            {
                return stringParser.Parse("${res:GlobalConfigInfo.View.RightDownWindowSetting}");
            }
            // The name is concatenated as given, and C# string concatenation treats a null name as
            // empty, so a null name gives "B_3:" rather than an exception.
            string ret = GetIdWithType(windowType, windowId) + ":" + name;
            if (useCustomDescription)
            {
                // The invariant culture keeps the number free of culture-specific formatting.
                // GetBuildId throws InvalidEnumArgumentException for a type outside its switch.
                // Such a type can therefore only fail here, when useCustomDescription is true;
                // with false it returns a label such as "_3:name".
                ret += "(" + GetBuildId(windowType, windowId).ToString(CultureInfo.InvariantCulture) + ")";
            }
            return ret;
        }

        #region funckey

        /// <summary>
        /// Extension form for window settings. It validates both arguments and forwards the
        /// settings' type, name, custom-description flag and id to the core overload, so its output
        /// matches the static call with the same values.
        /// </summary>
        public static string GetFullName([NotNull]this IWindowSettings window, [NotNull]IStringParser stringParser)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            return GetFullName(window.Type, window.Name, window.UseCustomDescription, window.Id, stringParser);
        }

        /// <summary>
        /// Same forwarding for the window model. A null window still throws ArgumentNullException
        /// because the check is written out, just as in the settings overload.
        /// </summary>
        public static string GetFullName(this IHmiWindowModel window, [NotNull]IStringParser stringParser)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            return GetFullName(window.Type, window.Name, window.UseCustomDescription, window.Id, stringParser);
        }
        #endregion

        /// <summary>
        /// Moves a per-type window number into one shared number range by adding a fixed offset per
        /// type. Basic windows keep their id; the other five types are shifted. Example: System
        /// window 2 becomes 40002 and DropDown window 1 becomes 50101. Results stay distinct across
        /// types only while each id is below the gap to the next offset, for instance Basic ids
        /// under 30000 and Public ids under 100.
        /// </summary>
        public static int GetBuildId(WindowType windowType, int windowId)
        {
            switch (windowType)
            {
                case WindowType.Basic:
                    // Basic windows map to themselves, so their build ids equal their window ids.
                    return windowId;
                case WindowType.Keyboard:
                    return windowId + 30000;
                case WindowType.System:
                    return windowId + 40000;
                case WindowType.Public:
                    return windowId + 50000;
                case WindowType.DropDown:
                    return windowId + 50100;
                case WindowType.RightDown:
                    return windowId + 50200;
                // An enum value outside the six cases is rejected here, not mapped to a default.
                // GetFullName therefore throws for such a type when it appends a custom
                // description.
                default:
                    throw new InvalidEnumArgumentException("Get build id failed because of wrong window type.", (int)windowType, typeof(WindowType));
            }
        }

        /// <summary>
        /// Packages a window model into a location frame built from its unique id, its type and the
        /// "&lt;letter&gt;_&lt;id&gt;" string from GetIdWithType. It either returns a new frame or
        /// throws for a null model, as the NotNull attribute on the return states.
        /// </summary>
        [NotNull]
        public static WindowLocationFrame GetLocationFrame([NotNull]this IHmiWindowModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // The frame gets the short type id, not the build id, so a Keyboard window 3 is
            // located as "K_3" rather than 30003.
            return new WindowLocationFrame(
                model.UniqueId,
                model.Type,
                GetIdWithType(model.Type, model.Id));
        }

        /// <summary>
        /// Returns the localized default name of a window type. It goes through the static
        /// StringParser rather than a parser passed in, so callers supply only the type.
        /// </summary>
        public static string GetDefaultWindowName(WindowType windowType)
        {
            switch (windowType)
            {
                case WindowType.Basic:
                    return StringParser.Parse("${res:GlobalConfigInfo.View.BaseWindowSetting}");
                case WindowType.Keyboard:
                    return StringParser.Parse("${res:GlobalConfigInfo.View.KeyWindowSetting}");
                case WindowType.Public:
                    return StringParser.Parse("${res:GlobalConfigInfo.View.PublicWindowSetting}");
                case WindowType.DropDown:
                    return StringParser.Parse("${res:GlobalConfigInfo.View.DropDownWindowSetting}");
                case WindowType.RightDown:
                    return StringParser.Parse("${res:GlobalConfigInfo.View.RightDownWindowSetting}");
                case WindowType.System:
                    return StringParser.Parse("${res:GlobalConfigInfo.View.SystemWindowSetting}");
                default:
                    // Unknown types throw InvalidEnumArgumentException naming the parameter.
                    // GetDefaultDescription, which calls this first, then throws the same
                    // exception.
                    throw new InvalidEnumArgumentException("windowType", (int)windowType, typeof(WindowType));
            }
        }

        /// <summary>
        /// Appends the raw window id in parentheses to the default type name. Example: Keyboard
        /// window 5 gives the keyboard default name followed by "(5)". GetFullName with a custom
        /// description would show 30005 for the same window.
        /// </summary>
        public static string GetDefaultDescription(WindowType type, int id)
        {
            var windowName = GetDefaultWindowName(type);
            // The int is formatted by string concatenation, so it is written as plain digits with
            // no padding.
            return windowName + "(" + id + ")";
        }

        /// <summary>
        /// 将窗口的相关信息保存到编译缓冲信息表任务开启后每个窗口只保存一次
        /// 为了减少数据库的IO操作,将多个窗口组成List进行批量持久化，
        /// </summary>
        /// <param name="windowId"></param>
        /// <param name="Graphicses"></param>
        public static void SaveBuildCacheWindowInfo(string windowId, List<IGraphicModel> Graphicses)
        {
            // One flag per feature that the build cache records for the window. Each starts false
            // and, once set, stays true, so a feature found in any graphic marks the whole window.
            // Most checks are guarded by their own flag, so graphics after the first match skip
            // that check.
            bool hasDataSample = false, hasPicture = false, hasTextLib = false, hasStringTable = false, hasAddressLabel = false, hasAudio = false, hasTagDevice = false, hasVariableTagDevice = false, hasMacro = false, hasFomular = false, hasFontStyle = false;
            // Existing detail rows and sample-usage rows for this window are deleted before
            // anything is written, so saving the same window again replaces its entries rather
            // than adding to them. The deletes must come before the loop, which inserts rows for
            // the same window id.
            BuildCacheDAL.DeleteBuildCacheWindowDetailInfo(windowId);
            DataSampleInfoDAL.DeleteDataSampleUsedInfoByWindowId(windowId);
            // Device ids already written as detail rows during this call, so a device is not
            // written twice for this window. An id is added only after the insert reports success,
            // so a failed insert leaves that device open for a later address.
            List<Guid> insertedStructTagDeviceList = new List<Guid>();
            // Visits the graphics in list order, top level only. The feature checks below read the
            // graphic's own type and settings, while the address scan through GetAddressProvider
            // also descends into group members. Label, tag and formula flags can therefore come
            // from group members; the other flags come from top-level graphics only.
            Graphicses.ForEach(g =>
            {
                try
                {
                    // Sampled data counts as used when a single selector reads from sampling
                    // history, or always for disk curve, trend chart and history data graphics.
                    if (!hasDataSample)
                    {
                        if (g.GraphicType == GraphicTypes.SingleSelector)
                        {
                            // A graphic may report SingleSelector without implementing the
                            // interface; then the cast yields null and the flag stays as it is
                            // instead of throwing. The same pattern guards every cast in this
                            // loop.
                            var singleSelector = g as ISingleSelectorModel;
                            if (singleSelector != null)
                            {
                                // The flag is assigned the comparison result, so a selector with
                                // another data source sets it to false. This branch only runs
                                // while the flag is still false, so an earlier true is never lost.
                                hasDataSample = singleSelector.NormalInfo.DataSourceRootType == DataSourceRootType.SamplingHistory;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.DiskCurve ||
                                  g.GraphicType == GraphicTypes.TrendChart ||
                                  g.GraphicType == GraphicTypes.HistoryData)
                        {
                            // These three chart types always use sampling data, so their type
                            // alone sets the flag.
                            hasDataSample = true;
                        }
                    }
                    // A picture is recorded only when it comes from a file. That covers static
                    // pictures with a file origin, image-capable controls whose graph property is
                    // turned on, and pie charts with a file image as background.
                    if (!hasPicture)
                    {
                        if (g.GraphicType == GraphicTypes.StaticPicture)
                        {
                            var staticPicture = g as StaticPictureModel;
                            // A static picture whose origin is not a file leaves the flag false.
                            if (staticPicture != null && staticPicture.StaticPictureNormal.PictureOrigin == PictureOriginType.File)
                            {
                                hasPicture = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.SingleSelector
                            || g.GraphicType == GraphicTypes.Switch
                            || g.GraphicType == GraphicTypes.SwitchChange
                            || g.GraphicType == GraphicTypes.NumericChar
                            || g.GraphicType == GraphicTypes.CalendarAndTime
                            || g.GraphicType == GraphicTypes.Pipeline
                            || g.GraphicType == GraphicTypes.Sliding
                            || g.GraphicType == GraphicTypes.Move
                            )
                        {
                            // Fully qualified so the variable resolves to the switch-part graph
                            // property interface. The cascade below tries each control interface
                            // in turn and takes the first match. Switches and switch-change
                            // controls must have UseGraph on before their property is taken. The
                            // other controls hand over their property unconditionally and rely on
                            // the UseGraph test after the cascade.
                            FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty.IGraphPropertyModel graphProperty = null;
                            var data = g as ISingleSelectorModel;
                            if (data != null)
                            {
                                // The selector's property is taken whether or not UseGraph is on;
                                // the test after the cascade decides.
                                graphProperty = data.GraphProperty;
                            }
                            else
                            {
                                var singleLamp = g as ISwitchModel;
                                // A switch with UseGraph off does not stop the cascade. It falls
                                // to the switch-change cast and the later casts, and ends with
                                // graphProperty null unless it also implements one of them.
                                if (singleLamp != null && singleLamp.GraphProperty.UseGraph)
                                {
                                    graphProperty = singleLamp.GraphProperty;
                                }
                                else
                                {
                                    var multipleLamp = g as FenviDor.Hmi.Components.Parts.SwitchChangePart.ISwitchChangeModel;

                                    // The switch-change property is likewise taken only with
                                    // UseGraph on; otherwise the numeric, calendar, pipeline,
                                    // slider and move casts are tried.
                                    if (multipleLamp != null && multipleLamp.GraphProperty.UseGraph)
                                    {
                                        graphProperty = multipleLamp.GraphProperty;
                                    }
                                    else
                                    {
                                        var numeric = g as INumericCharModel;
                                        if (numeric != null)
                                        {
                                            // Numeric controls expose their graph property as
                                            // Graph. Pipelines use GraphicsesProperty and sliders
                                            // SliderGraph, all of the same interface type.
                                            graphProperty = numeric.Graph;
                                        }
                                        else
                                        {
                                            var calendar = g as ICalendarAndTimeModel;
                                            if (calendar != null)
                                            {
                                                graphProperty = calendar.GraphProperty;
                                            }
                                            else
                                            {
                                                var pipeline = g as IPipelineModel;
                                                if (pipeline != null)
                                                {
                                                    graphProperty = pipeline.GraphicsesProperty;
                                                }
                                                else
                                                {
                                                    var slider = g as ISlidingModel;
                                                    if (slider != null)
                                                    {
                                                        graphProperty = slider.SliderGraph;
                                                    }
                                                    else
                                                    {
                                                        var move = g as IMoveModel;
                                                        if (move != null)
                                                        {
                                                            graphProperty = move.GraphProperty;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Final gate for the whole cascade. A property found with UseGraph
                            // off, or no property at all, leaves hasPicture false for this
                            // graphic.
                            if (graphProperty != null && graphProperty.UseGraph)
                            {
                                hasPicture = true;
                            }
                        }
                        //饼图的背景支持设置图片
                        else if (g is IPieChartModel)
                        {
                            var pieChart = g as IPieChartModel;
                            // This branch tests the interface, not GraphicType, and is reached
                            // only when no earlier GraphicType test in this chain matched. Both
                            // conditions must hold: an image fill whose source is not a file does
                            // not set the flag.
                            if (pieChart != null && pieChart.BackgroundAndBorder.BackgroundFillMode == BackgroundFillType.Image
                                && pieChart.BackgroundAndBorder.ImageSourceType == ImageSourceType.File)//存在本地图片才需要记录
                            {
                                hasPicture = true;
                            }
                        }
                    }
                    // Text-library use is detected per control type. Static text, selectors,
                    // switches, switch-change controls, move parts and pie charts need an explicit
                    // TextLib setting. User-rights browsers, operate logs, history data and alarm
                    // views count when their label option is off.
                    if (!hasTextLib)
                    {
                        if (g.GraphicType == GraphicTypes.StaticText)
                        {
                            var staticText = g as IStaticTextModel;
                            // Static text counts only when its using type is TextLib; the
                            // string-table choice is recorded separately further down.
                            if (staticText != null && staticText.NormalInfo.UsingType == StaticTextUsingType.TextLib)
                            {
                                hasTextLib = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.SingleSelector)
                        {
                            var singleSelector = g as ISingleSelectorModel;
                            // Selectors are judged by the text source in their setting info, not
                            // by their data source.
                            if (singleSelector != null && singleSelector.SettingInfo.TextSourceUsingType == SingleSelectorTextSourceType.TextLib)
                            {
                                hasTextLib = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.Switch)
                        {
                            var switchModel = g as ISwitchModel;
                            // Switches read the using type of their tag text, the same property
                            // later scanned for font styles.
                            if (switchModel != null && switchModel.NewTag.UsingType == TextUsingType.TextLib)
                            {
                                hasTextLib = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.SwitchChange)
                        {
                            var multipleLamp = g as ISwitchChangeModel;
                            if (multipleLamp != null)
                            {
                                // Switch-change controls keep separate bit and word text settings.
                                // Only the one matching the control's SwitchChangeType is read;
                                // any other type leaves the flag unchanged.
                                if (multipleLamp.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
                                {
                                    if (multipleLamp.SwitchChangeBitInfo.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
                                    {
                                        hasTextLib = true;
                                    }
                                }
                                else if (multipleLamp.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word)
                                {
                                    if (multipleLamp.SwitchChangeWordInfo.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
                                    {
                                        hasTextLib = true;
                                    }
                                }
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.UserRightsBrowser)
                        {
                            var userRightsView = g as IUserRightsBrowserModel;
                            // A user-rights browser without labels counts as text-library use;
                            // with UseLabel on it contributes nothing here.
                            if (userRightsView != null && !userRightsView.UserRightsNormalPropertyInfo.UseLabel)
                            {
                                hasTextLib = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.Move)
                        {
                            var move = g as IMoveModel;
                            if (move != null)
                            {
                                // Move parts are judged like switches, by the using type of their
                                // tag text.
                                if (move.NewTag.UsingType == TextUsingType.TextLib)
                                {
                                    hasTextLib = true;
                                }
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.OperateLog)
                        {
                            var operateLog = g as IOperateLogModel;
                            // Operate logs, history data and alarm views below follow the same
                            // inverted rule: the text library counts as used whenever the label
                            // option is off.
                            if (operateLog != null && !operateLog.OperateLogNormalInfo.IsUseLable)
                            {
                                hasTextLib = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.HistoryData)
                        {
                            var historyData = g as IHistoryDataModel;
                            if (historyData != null && !historyData.NormalModel.IsUseLable)
                            {
                                hasTextLib = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.AlertAndEvent)
                        {
                            var alertAndEvent = g as IAlertAndEventModel;
                            if (alertAndEvent != null && !alertAndEvent.NormalInfo.UseLabel)
                            {
                                hasTextLib = true;
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.PieChart)
                        {
                            var pieChart = g as IPieChartModel;
                            if (pieChart != null)
                            {
                                // Either the channel text or the title text drawing from the text
                                // library is enough to set the flag.
                                if (pieChart.GraphProperty.ChannelTextUsingType == TextUsingType.TextLib
                                    || pieChart.GraphProperty.TitleTextUsingType == TextUsingType.TextLib)
                                {
                                    hasTextLib = true;
                                }
                            }
                        }
                    }

                    // String tables are recognised only on static text; no other control type sets
                    // this flag.
                    if (!hasStringTable)
                    {
                        if (g.GraphicType == GraphicTypes.StaticText)
                        {
                            var staticText = g as IStaticTextModel;
                            if (staticText != null)
                            {
                                if (staticText.NormalInfo.UsingType == StaticTextUsingType.StringTable)
                                {
                                    hasStringTable = true;
                                }
                            }
                        }
                    }
                    // A fresh list for each graphic. GetAddressProvider appends into it, and for a
                    // group it appends every member's addresses into this same list recursively.
                    var addresses = new List<IWritableAddress>();
                    GetAddressProvider(g, addresses);

                    if (addresses != null)
                    {
                        foreach (var addr in addresses)
                        {
                            // Entries can be null, because some branches of GetAddressProvider add
                            // model addresses directly without checking them; nulls are skipped
                            // here.
                            if (addr != null)
                            {
                                // Label, tag and formula flags are decided from the collected
                                // addresses, so unlike the type-based checks above they also
                                // reflect members of groups.
                                if (!hasAddressLabel && addr.IsLabelAddress)
                                {
                                    hasAddressLabel = true;
                                }
                                // Any address with a non-empty tag name marks the window as using
                                // tag devices, whatever its device id.
                                if (!hasTagDevice && !string.IsNullOrEmpty(addr.TagName))
                                {
                                    hasTagDevice = true;
                                }
                                if (!hasVariableTagDevice && !string.IsNullOrEmpty(addr.TagName))//不能以DeviceId来判定，用户可能不选这个变量设备
                                {
                                    // At most one device row per device and call. The insert's
                                    // second argument is 2 for these device rows and 1 for the
                                    // macro rows written further down.
                                    if (!insertedStructTagDeviceList.Contains(addr.DeviceId))
                                    {
                                        if (BuildCacheDAL.InsertBuildCacheWindowDetailInfo(windowId, 2, addr.DeviceId.ToString()))
                                        {
                                            // The device is remembered only after a successful
                                            // insert, so a false return lets a later address retry
                                            // the same device.
                                            insertedStructTagDeviceList.Add(addr.DeviceId);
                                        }
                                    }
                                    if (!hasVariableTagDevice)
                                    {
                                        hasVariableTagDevice = true;
                                    }
                                }

                                if (!hasFomular)
                                {
                                    // A formula counts as used when the address's formula register
                                    // id is non-empty.
                                    var formula = addr.FormulaRegisterId;
                                    if (!formula.Id.IsEmpty())
                                    {
                                        hasFomular = true;
                                    }
                                }
                            }
                        }
                    }
                    // Control settings exist on selectors, switch-change controls, switches and
                    // sliders. This block is not guarded by a flag and runs for every such
                    // graphic, because macro rows are written per control, not once per window.
                    if (g.GraphicType == GraphicTypes.SingleSelector || g.GraphicType == GraphicTypes.Switch || g.GraphicType == GraphicTypes.SwitchChange || g.GraphicType == GraphicTypes.Sliding)
                    {
                        IControlSettingsPropertyModel controlSettingsProperty = null;
                        var singleSelector = g as ISingleSelectorModel;
                        if (singleSelector != null)
                        {
                            controlSettingsProperty = singleSelector.ControlSettingsProperty;
                        }
                        else
                        {
                            // Switch-change is tried before switch. A switch counts only when
                            // UseSwitch is on. With UseSwitch off the slider cast is tried
                            // instead, so a plain switch then leaves controlSettingsProperty null
                            // and contributes no audio or trigger macros.
                            var multipleLamp = g as ISwitchChangeModel;
                            if (multipleLamp != null)
                            {
                                controlSettingsProperty = multipleLamp.ControlSettingsProperty;
                            }
                            else
                            {
                                var switchModel = g as ISwitchModel;
                                if (switchModel != null && switchModel.SwitchSettings.UseSwitch)
                                {
                                    controlSettingsProperty = switchModel.ControlSettingsProperty;
                                    // 处理宏按键
                                    if (switchModel.SwitchSettings.ActionList != null)
                                    {
                                        foreach (var action in switchModel.SwitchSettings.ActionList)
                                        {
                                            // Only actions whose function is Macro and whose
                                            // object is a FunctionKeySwitchActionData write a row.
                                            // Each such action writes its own kind-1 row carrying
                                            // its macro value, and null actions are skipped.
                                            if (action != null && action.Function == SwitchFunctionType.Macro)
                                            {
                                                var keyData = action as FunctionKeySwitchActionData;
                                                if (keyData != null)
                                                {
                                                    // The row is written before the flag is set, so
                                                    // every qualifying action adds a row even after
                                                    // hasMacro is already true.
                                                    BuildCacheDAL.InsertBuildCacheWindowDetailInfo(windowId, 1, keyData.MacroFunc.Macro.ToString());
                                                    if (!hasMacro)
                                                    {
                                                        hasMacro = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    var slider = g as ISlidingModel;
                                    if (slider != null)
                                    {
                                        // Sliders keep their control settings under
                                        // ControlSettings rather than ControlSettingsProperty.
                                        controlSettingsProperty = slider.ControlSettings;
                                    }
                                }
                            }
                        }

                        if (controlSettingsProperty != null)
                        {
                            // Audio is recorded when any of these controls has PlaySound set.
                            if (!hasAudio && controlSettingsProperty.PlaySound)
                            {
                                hasAudio = true;
                            }

                            //处理前后触发宏按键
                            if (controlSettingsProperty.IsTriggerMacroBefore)
                            {
                                // The before-trigger test comes first and the else makes the two
                                // exclusive: the after-trigger macro is written only when the
                                // before trigger is off.
                                BuildCacheDAL.InsertBuildCacheWindowDetailInfo(windowId, 1, controlSettingsProperty.TriggerMacroBefore.ToString());
                                if (!hasMacro)
                                {
                                    hasMacro = true;
                                }

                            }
                            else if (controlSettingsProperty.IsTriggerMacroAfter)
                            {
                                BuildCacheDAL.InsertBuildCacheWindowDetailInfo(windowId, 1, controlSettingsProperty.TriggerMacroAfter.ToString());
                                if (!hasMacro)
                                {
                                    hasMacro = true;

                                }

                            }
                        }
                    }
                    //检测FontStyleSetting
                    if (!hasFontStyle)
                    {
                        // Font styles are detected on the content entries of static text and on
                        // the status items of switch and move tags; other types never set this
                        // flag.
                        if (g.GraphicType == GraphicTypes.StaticText)
                        {
                            IStaticTextModel data = g as IStaticTextModel;
                            if (data != null && data.NormalInfo.StaticTextContentInfos != null)
                            {
                                foreach (var info in data.NormalInfo.StaticTextContentInfos)
                                {
                                    if (info.FontStyleInfo.UseFontStyle)
                                    {
                                        hasFontStyle = true;
                                        // Ends the scan of this text's entries as soon as one uses
                                        // a style.
                                        break;
                                    }
                                }
                            }
                        }
                        else if (g.GraphicType == GraphicTypes.Switch || g.GraphicType == GraphicTypes.Move)
                        {
                            // Switch and move parts share the tag data interface, so one loop
                            // below serves both.
                            ITagData newInfo = null;
                            var switchV = g as ISwitchModel;
                            if (switchV != null)
                            {
                                newInfo = switchV.NewTag;
                            }
                            else
                            {
                                var move = g as IMoveModel;
                                if (move != null)
                                {
                                    newInfo = move.NewTag;
                                }
                            }
                            if (newInfo != null)
                            {
                                foreach (var newInfoState in newInfo.Statuses)
                                {
                                    foreach (var newInfoItem in newInfoState.Items)
                                    {
                                        if (newInfoItem.FontStyleInfo.UseFontStyle)
                                        {
                                            hasFontStyle = true;
                                            // This break leaves only the item loop; the outer loop
                                            // over statuses continues, and the flag is already
                                            // true.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Sample-usage rows link this window to each data sample it reads. Unlike the
                    // flags, these run for every matching graphic, so several charts on one window
                    // each insert a row.
                    if (g.GraphicType == GraphicTypes.SingleSelector)
                    {
                        var singleSelector = g as ISingleSelectorModel;
                        if (singleSelector != null)
                        {
                            // A selector is linked only when it reads sampling history and has a
                            // sample id.
                            if (singleSelector.NormalInfo.DataSourceRootType == DataSourceRootType.SamplingHistory && singleSelector.NormalInfo.SampleId != null)
                            {
                                DataSampleInfoDAL.InsertDataSampleUsed(singleSelector.NormalInfo.SampleId.ToString(), windowId);
                            }
                        }
                    }
                    else if (g.GraphicType == GraphicTypes.DiskCurve)
                    {
                        var diskCurve = g as IDiskCurveModel;
                        if (diskCurve != null)
                        {
                            if (diskCurve.SamplingChannel.SampleId != null)
                            {
                                // Disk curves and trend charts are linked through the sample id of
                                // their sampling channel, skipped when that id is null.
                                DataSampleInfoDAL.InsertDataSampleUsed(diskCurve.SamplingChannel.SampleId.ToString(), windowId);
                            }
                        }
                    }
                    else if (g.GraphicType == GraphicTypes.TrendChart)
                    {
                        var trendChart = g as ITrendChartModel;
                        if (trendChart != null)
                        {
                            if (trendChart.SamplingChannel.SampleId != null)
                            {
                                DataSampleInfoDAL.InsertDataSampleUsed(trendChart.SamplingChannel.SampleId.ToString(), windowId);
                            }
                        }
                    }
                    else if (g.GraphicType == GraphicTypes.HistoryData)
                    {
                        var historyData = g as IHistoryDataModel;
                        if (historyData != null)
                        {
                            // History data links its data source id with no further condition, so
                            // every history data graphic inserts a row.
                            DataSampleInfoDAL.InsertDataSampleUsed(historyData.NormalModel.DataSourceId.ToString(), windowId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            });
            // Written once after all graphics are scanned, so the summary row reflects the whole
            // window. The sixth flag is always passed as false by this method.
            BuildCacheDAL.InsertBuildCacheWindowInfo(windowId, hasDataSample, hasPicture, hasTextLib, hasAddressLabel, hasAudio, false, hasTagDevice, hasVariableTagDevice, hasMacro, hasFomular, hasStringTable, hasFontStyle);
        }

        /// <summary>
        /// Collects the addresses used by window-level settings rather than by graphics: window
        /// actions, timers and data transmission. A null model, or one without these lists, yields
        /// an empty list, never null.
        /// </summary>
        public static List<IWritableAddress> GetWinPropertyAddressProvider(HmiWindowModel srcHmiInfo)
        {
            List<IWritableAddress> addresses = new List<IWritableAddress>();
            //窗口动作 
            if (srcHmiInfo?.Actions != null && srcHmiInfo.Actions.Count > 0)
            {

                // Each action gets its own provider, and its addresses are appended in action
                // order without null filtering.
                foreach (var info in srcHmiInfo.Actions)
                {
                    var infoProvider = new HMIWindowActionAddressProvider(info);
                    foreach (var addr in infoProvider.GetAddresses())
                    {
                        addresses.Add(addr);
                    }
                }
            }
            //定时器
            if (srcHmiInfo?.TimerList != null)
            {
                // Timer addresses are filtered for null, unlike action and transmission addresses.
                foreach (var timer in new TimerListAddressProvider(srcHmiInfo.TimerList).GetAddresses())
                {
                    if (timer != null)
                    {
                        addresses.Add(timer);
                    }
                }
            }
            //数据传送
            if (srcHmiInfo?.DataTransmissionListInfo != null)
            {
                // Notice addresses of each transmission entry are added first; an entry without
                // notice info adds nothing in this pass.
                if (srcHmiInfo.DataTransmissionListInfo.DataTransmission != null && srcHmiInfo.DataTransmissionListInfo.DataTransmission.Count > 0)
                {
                    foreach (var dataTransInfo in srcHmiInfo.DataTransmissionListInfo.DataTransmission)
                    {
                        if (dataTransInfo.DataTransmissionNoticeInfo != null)
                        {
                            foreach (var addr in new DataTransmissionNoticeAddressProvider(dataTransInfo.DataTransmissionNoticeInfo).GetAddresses())
                            {
                                addresses.Add(addr);
                            }
                        }
                    }
                }
                // The list-level provider then adds its own addresses, even when the transmission
                // list is empty or null.
                var dataTransProvider = new DataTransmissionListAddressProvider(srcHmiInfo.DataTransmissionListInfo);
                foreach (var addr in dataTransProvider.GetAddresses())
                {
                    addresses.Add(addr);
                }
            }
            return addresses;
        }

        #region WindowId addressProvider
        /// <summary>
        /// Appends every writable address the graphic refers to, choosing providers by GraphicType.
        /// A group recurses into its members, so the list grows depth first. When the cast for the
        /// reported type fails, or the type has no branch, nothing is added and the method ends.
        /// The list is never cleared, so callers wanting one graphic's addresses pass a new list.
        /// </summary>
        public static void GetAddressProvider(IGraphicModel graphic, List<IWritableAddress> addresses)
        {

            if (graphic.GraphicType == GraphicTypes.Group)
            {
                // Members are visited in the order the group stores them, and nested groups
                // recurse again.
                var graphics = graphic as IGroupGraphicModel;
                if (graphics != null)
                {
                    foreach (var item in graphics.Graphics)
                    {
                        GetAddressProvider(item, addresses);
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.StaticText)
            {
                var staticText = graphic as IStaticTextModel;
                if (staticText != null)
                {
                    addresses.AddRange(new StaticTextAddressProvider(staticText).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Line)
            {
                var line = graphic as ILineModel;
                if (line != null)
                {
                    // Lines and polylines add dynamic-graph addresses only when the dynamic graph
                    // is on. Rectangles, polygons, ellipses, arcs and sectors below ask their
                    // dynamic-graph provider unconditionally.
                    if (line.DynamicGraph.UseDynamicGraph)
                    {
                        addresses.AddRange(new DynamicGraphAddressProvider(line.DynamicGraph).GetAddresses());
                    }
                    // Open shapes (lines, polylines, arcs) use the provider for unclosed lamps;
                    // rectangles, polygons, ellipses, sectors and sector rings use the closed one.
                    addresses.AddRange(new LampForUnClosedAddressProvider(line.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(line.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.PolyLine)
            {
                var polyLine = graphic as IPolyLineModel;
                if (polyLine != null)
                {
                    if (polyLine.DynamicGraph.UseDynamicGraph)
                    {
                        addresses.AddRange(new DynamicGraphAddressProvider(polyLine.DynamicGraph).GetAddresses());
                    }
                    addresses.AddRange(new LampForUnClosedAddressProvider(polyLine.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(polyLine.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Rectangle)
            {
                var rectangle = graphic as IRectangleModel;
                if (rectangle != null)
                {

                    // Closed shapes follow the same three-provider order: dynamic graph, lamp,
                    // display setting.
                    addresses.AddRange(new DynamicGraphAddressProvider(rectangle.DynamicGraph).GetAddresses());
                    addresses.AddRange(new LampForClosedAddressProvider(rectangle.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(rectangle.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Polygon)
            {
                var polygon = graphic as IPolygonModel;
                if (polygon != null)
                {

                    addresses.AddRange(new DynamicGraphAddressProvider(polygon.DynamicGraph).GetAddresses());
                    addresses.AddRange(new LampForClosedAddressProvider(polygon.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(polygon.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Ellipse)
            {
                var ellipse = graphic as IEllipseModel;
                if (ellipse != null)
                {
                    addresses.AddRange(new DynamicGraphAddressProvider(ellipse.DynamicGraph).GetAddresses());
                    addresses.AddRange(new LampForClosedAddressProvider(ellipse.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(ellipse.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Arc)
            {
                var arc = graphic as IArcModel;
                if (arc != null)
                {

                    addresses.AddRange(new DynamicGraphAddressProvider(arc.DynamicGraph).GetAddresses());
                    addresses.AddRange(new LampForUnClosedAddressProvider(arc.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(arc.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Sector)
            {
                var sector = graphic as ISectorModel;
                if (sector != null)
                {

                    addresses.AddRange(new DynamicGraphAddressProvider(sector.DynamicGraph).GetAddresses());
                    addresses.AddRange(new LampForClosedAddressProvider(sector.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(sector.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.SectorRing)
            {
                var sectorRing = graphic as ISectorRingModel;
                if (sectorRing != null)
                {

                    addresses.AddRange(new DynamicGraphAddressProvider(sectorRing.DynamicGraph).GetAddresses());
                    addresses.AddRange(new LampForClosedAddressProvider(sectorRing.Lamp).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(sectorRing.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.SingleSelector)
            {
                var singleSelector = graphic as ISingleSelectorModel;
                if (singleSelector != null)
                {
                    // Selectors gather display-condition, normal, setting, control and
                    // communication addresses, in this order.
                    addresses.AddRange(new DisplayConditionAddressProvider(singleSelector.DisplaySettings).GetAddresses());
                    addresses.AddRange(new SingleSelectorNormalAddressProvider(singleSelector.NormalInfo).GetAddresses());
                    addresses.AddRange(new SingleSelectorSettingAddressProvider(singleSelector.SettingInfo, true).GetAddresses());
                    addresses.AddRange(new ControlSettingAddressProvider(singleSelector.ControlSettingsProperty).GetAddresses());
                    addresses.AddRange(new CommunicationSettingAddressProvider(singleSelector.CommunicationSetting).GetAddresses());
                    var model = singleSelector.NormalInfo as SingleSelectorNormalModel;
                    //输入地址
                    // The provider above already lists it for the sample-column type.
                    if (model != null && model.IsEnterAddress && model.DataSourceRootType != DataSourceRootType.ObtainSampleColumn)
                    {
                        var addr = model.DataSourceAddress;
                        addresses.Add(addr);
                    }
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.StaticPicture)
            {
                var picture = graphic as IStaticPictureModel;
                if (picture != null)
                {
                    addresses.AddRange(new DynamicGraphAddressProvider(picture.DynamicGraph).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(picture.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Switch)
            {
                var singleLamp = graphic as ISwitchModel;
                if (singleLamp != null)
                {
                    // Action and control-setting addresses count only when the switch function is
                    // on. Indicator, dynamic-graph and display-condition addresses are collected
                    // for every switch.
                    if (singleLamp.SwitchSettings.UseSwitch)
                    {
                        // Each action is matched against the four action interfaces in order and
                        // handled by the first match. An action matching none, or a null entry,
                        // adds no addresses.
                        foreach (var actionData in singleLamp.SwitchSettings.ActionList)
                        {
                            var BitactionData = actionData as IBitSwitchActionData;
                            if (BitactionData != null)
                            {
                                addresses.AddRange(new BitSwitchActionAddressProvider(BitactionData).GetAddresses());
                                continue;
                            }
                            var WordactionData = actionData as IWordSwitchActionData;
                            if (WordactionData != null)
                            {
                                addresses.AddRange(new WordSwitchActionAddressProvider(WordactionData).GetAddresses());
                                continue;
                            }
                            var dataTransfer = actionData as IDataTransferSwitchActionData;
                            if (dataTransfer != null)
                            {
                                addresses.AddRange(new DataTransferSwitchActionAddressProvider(dataTransfer).GetAddresses());
                                continue;
                            }
                            var recipeTransfer = actionData as IRecipeTransferSwitchActionData;
                            if (recipeTransfer != null)
                            {
                                addresses.AddRange(new RecipeTransferSwitchActionAddressProvider(recipeTransfer).GetAddresses());
                                continue;
                            }
                        }
                        addresses.AddRange(new ControlSettingAddressProvider(singleLamp.ControlSettingsProperty).GetAddresses());

                    }
                    addresses.AddRange(new IndicatorAddressProvider(singleLamp.NewIndicator).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(singleLamp.DynamicGraphInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(singleLamp.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.SwitchChange)
            {
                var multipleLamp = graphic as ISwitchChangeModel;
                if (multipleLamp != null)
                {
                    // The normal provider runs for every switch-change control, bit or word.
                    addresses.AddRange(new NormalAddressPriovider(multipleLamp.SwitchChangeNormalInfo).GetAddresses());
                    // Word-mode controls also add their word settings; bit mode relies on the
                    // normal provider alone.
                    if (multipleLamp.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word)
                    {
                        addresses.AddRange(new SwitchChangeWordProvider(multipleLamp.SwitchChangeWordInfo).GetAddresses());
                    }
                    addresses.AddRange(new DynamicGraphAddressProvider(multipleLamp.DynamicGraphInfo).GetAddresses());
                    addresses.AddRange(new ControlSettingAddressProvider(multipleLamp.ControlSettingsProperty).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(multipleLamp.DisplaySettings).GetAddresses());
                    addresses.AddRange(new CommunicationSettingAddressProvider(multipleLamp.CommunicationSetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.NumericChar)
            {
                var numeric = graphic as INumericCharModel;
                if (numeric != null)
                {
                    // Which groups are collected depends on the operation attribute. In password
                    // mode, numeric-set addresses are left out for NumericDisplay and NumericInput.
                    switch (numeric.NumericCharNormalData.OperationAttrib)
                    {
                        case OperationAttrib.NumericDisplay://输入
                            if (!numeric.NumericCharNormalData.IsPassWord)
                                addresses.AddRange(new NumericCharNumericSetAddressProvider(numeric.NumericCharNumericSetData).GetAddresses());
                            break;
                        case OperationAttrib.NumericInput://输入输出
                            // Input modes add control-setting and keyboard addresses; pure display
                            // mode does not.
                            addresses.AddRange(new ControlSettingsDataAddressProvider(numeric.ControlSettingsData).GetAddresses());
                            addresses.AddRange(new NumericCharKeyBoardAddressProvider(numeric.KeyBoardData).GetAddresses());
                            if (!numeric.NumericCharNormalData.IsPassWord)
                                addresses.AddRange(new NumericCharNumericSetAddressProvider(numeric.NumericCharNumericSetData).GetAddresses());
                            break;
                        case OperationAttrib.CharInput://输出
                            addresses.AddRange(new ControlSettingsDataAddressProvider(numeric.ControlSettingsData).GetAddresses());
                            addresses.AddRange(new NumericCharKeyBoardAddressProvider(numeric.KeyBoardData).GetAddresses());
                            break;
                    }

                    // Numeric controls use the DynamicGraphNew provider, fully qualified because
                    // the other DynamicGraphAddressProvider is imported. It runs only when their
                    // dynamic graph is on.
                    if (numeric.DynamicGraphData.UseDynamicGraph)
                    {
                        addresses.AddRange(new FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew.DynamicGraphAddressProvider(numeric.DynamicGraphData).GetAddresses());
                    }

                    addresses.AddRange(new NumericCharNormalAddressProvider(numeric.NumericCharNormalData).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(numeric.DisplaySettings).GetAddresses());
                    // The newer communication settings are likewise reached by their full provider
                    // name.
                    addresses.AddRange(new FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew.CommunicationSettingAddressProvider(numeric.CommunicationSettingNew).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.CanvasComponent)
            {
                var Canvas = graphic as ICanvasComponentModel;
                if (Canvas != null)
                {
                    // Canvas components and QR codes below share the normal, display-condition and
                    // dynamic-graph pattern.
                    addresses.AddRange(new CanvasNormalInfoAddressProvider(Canvas.NormalInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(Canvas.DisplaySettings).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(Canvas.DynamicGraphInfo).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.QRCode)
            {
                var qRCodeModel = graphic as IQRCodeModel;
                if (qRCodeModel != null)
                {
                    addresses.AddRange(new QRCodeNormalAddressProvider(qRCodeModel.NormalInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(qRCodeModel.DisplaySettings).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(qRCodeModel.DynamicGraphInfo).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.CalendarAndTime)
            {
                var calendarAndTime = graphic as ICalendarAndTimeModel;
                if (calendarAndTime != null)
                {
                    addresses.AddRange(new DisplayConditionAddressProvider(calendarAndTime.DisplaySettings).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(calendarAndTime.DynamicGraphInfo).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.TouchSource)
            {
                var touchSource = graphic as ITouchSourceModel;
                if (touchSource != null)
                {
                    // Exactly one branch of this chain runs: the first whose test holds. Bit and
                    // word triggers add their trigger address. Otherwise the simulation mode
                    // decides, SingleTouch adding both word parameters and Swipe only the second.
                    // The condition list is reached only when the trigger is Condition and the
                    // mode is neither SingleTouch nor Swipe. Example: Condition with SingleTouch
                    // adds WordParam1 and WordParam2 and no condition addresses.
                    if (touchSource.GenericSettings.TriggerCondition == TriggerCondition.BitStatus)
                    {
                        addresses.Add(touchSource.GenericSettings.TriggerBitAddress);
                    }
                    else if (touchSource.GenericSettings.TriggerCondition == TriggerCondition.WordValue)
                    {
                        addresses.Add(touchSource.GenericSettings.TriggerWordAddress);
                    }
                    else if (touchSource.GenericSettings.TouchSimulationMode == TouchSimulationModes.SingleTouch)
                    {
                        addresses.Add(touchSource.GenericSettings.WordParam1);
                        addresses.Add(touchSource.GenericSettings.WordParam2);
                    }
                    else if (touchSource.GenericSettings.TouchSimulationMode == TouchSimulationModes.Swipe)
                    {
                        addresses.Add(touchSource.GenericSettings.WordParam2);
                    }
                    else if (touchSource.GenericSettings.TriggerCondition == TriggerCondition.Condition)
                    {
                        foreach (var condition in touchSource.GenericSettings.TriggerConditions)
                        {
                            addresses.AddRange(new GraphicsConditionAddressProvider(condition).GetAddresses());
                        }
                    }
                    // Dynamic-graph addresses are added for every touch source, whichever branch
                    // above ran.
                    addresses.AddRange(new DynamicGraphAddressProvider(touchSource.DynamicGraphInfo).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.FileBrowser)
            {
                var fileBrowser = graphic as IFileBrowserModel;
                if (fileBrowser != null)
                {
                    addresses.AddRange(new DisplayConditionAddressProvider(fileBrowser.DisplaySettings).GetAddresses());
                    addresses.AddRange(new FileBrowserNoramlAddressProvider(fileBrowser.NormalInfo).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.UserRightsBrowser)
            {
                var userRightsView = graphic as IUserRightsBrowserModel;
                if (userRightsView != null)
                {
                    addresses.AddRange(new UserRightQueryPropertyAddressProvider(userRightsView.UserRightQueryPropertyInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(userRightsView.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Pipeline)
            {
                var pipelineModel = graphic as IPipelineModel;
                if (pipelineModel != null)
                {
                    // The flow-block provider takes three settings objects at once. Display
                    // settings go to it and also to the display-condition provider below.
                    addresses.AddRange(new FlowBlockNormalAddressProvider(pipelineModel.FlowBlockSettings, pipelineModel.PipelineSettings, pipelineModel.DisplaySettings).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(pipelineModel.DynamicGraphInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(pipelineModel.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.ElbowComponent)
            {
                var meterModel = graphic as IElbowComponentModel;
                if (meterModel != null)
                {
                    // Elbow components add only display-condition and dynamic-graph addresses.
                    addresses.AddRange(new DisplayConditionAddressProvider(meterModel.DisplaySettings).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(meterModel.DynamicGraphInfo).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Bar)
            {
                var barModel = graphic as IBarModel;
                if (barModel != null)
                {
                    // Bars add generic, extensional, dynamic-graph and display-condition
                    // addresses.
                    addresses.AddRange(new BarGenericAddressProvider(barModel.Generic).GetAddresses());
                    addresses.AddRange(new BarExtensionalAddressProvider(barModel.BarExtebsuonal).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(barModel.DynamicGraphInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(barModel.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Meter)
            {
                var meterModel = graphic as IMeterModel;
                if (meterModel != null)
                {
                    addresses.AddRange(new MeterNormalAddressProvider(meterModel.MeterNormalInfo).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(meterModel.DynamicGraphInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(meterModel.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Sliding)
            {
                var slidingmodel = graphic as ISlidingModel;
                if (slidingmodel != null)
                {
                    // Sliders add their control settings here too, matching the control settings
                    // read for audio and macros in SaveBuildCacheWindowInfo.
                    addresses.AddRange(new SlidingGeneraAddressProvider(slidingmodel.SlidingGenera).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(slidingmodel.DynamicGraphInfo).GetAddresses());
                    addresses.AddRange(new ControlSettingAddressProvider(slidingmodel.ControlSettings).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(slidingmodel.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Move)
            {
                var movemodel = graphic as IMoveModel;
                if (movemodel != null)
                {
                    addresses.AddRange(new MovePartNormalAddressProvider(movemodel.MovePartNormalInfo).GetAddresses());
                    addresses.AddRange(new IndicatorAddressProvider(movemodel.NewIndicator).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(movemodel.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.DiskCurve)
            {
                var diskCurvemodel = graphic as IDiskCurveModel;
                if (diskCurvemodel != null)
                {
                    // Disk curves and trend charts combine normal, sampling-channel, history-query
                    // and display-condition addresses. The history-query provider gets false in
                    // both, and in the history data branch too.
                    addresses.AddRange(new DiskCurveNormalAddressProvider(diskCurvemodel.NormalInfo).GetAddresses());
                    addresses.AddRange(new SamplingChannelAddressProvider(diskCurvemodel.SamplingChannel).GetAddresses());
                    addresses.AddRange(new HistoryDataQueryAddressProvider(diskCurvemodel.HistoryDataQueryInfo, false).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(diskCurvemodel.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.OperateLog)
            {
                var operateLogmodel = graphic as IOperateLogModel;
                if (operateLogmodel != null)
                {
                    addresses.AddRange(new OperateLogNormalAddressProvider(operateLogmodel.OperateLogNormalInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(operateLogmodel.DisplaySettings).GetAddresses());
                    addresses.AddRange(new OperateLogQueryAddressProvider(operateLogmodel.OperateLogQuery).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.TrendChart)
            {
                var trendChart = graphic as ITrendChartModel;
                if (trendChart != null)
                {
                    addresses.AddRange(new TrendChartNormalAddressProvider(trendChart.TrendChartNormalInfo).GetAddresses());
                    addresses.AddRange(new SamplingChannelAddressProvider(trendChart.SamplingChannel).GetAddresses());
                    addresses.AddRange(new HistoryDataQueryAddressProvider(trendChart.HistoryDataQueryInfo, false).GetAddresses());
                    addresses.AddRange(new TrendChartScaleAddressProvider(trendChart.TrendChartScaleInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(trendChart.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.XYChart)
            {
                var xyChart = graphic as IXYChartModel;
                if (xyChart != null)
                {
                    // XY charts add normal, channel, scale and display-condition addresses.
                    addresses.AddRange(new XYChartNormalAddressProvider(xyChart.NormalInfo).GetAddresses());
                    addresses.AddRange(new XYChartChannelAddressProvider(xyChart.ChannelInfo).GetAddresses());
                    addresses.AddRange(new XYChartScaleAddressProvider(xyChart.ScaleInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(xyChart.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.HistoryData)
            {
                var historyData = graphic as IHistoryDataModel;
                if (historyData != null)
                {
                    // History data adds normal, query, display-condition and printing addresses,
                    // then one group per channel.
                    addresses.AddRange(new HistoryDataNormalAddressProvider(historyData.NormalModel).GetAddresses());
                    addresses.AddRange(new HistoryDataQueryAddressProvider(historyData.DataQueryModel, false).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(historyData.DisplaySettings).GetAddresses());
                    addresses.AddRange(new PrinttingSettingAddressProvider(historyData.TableDrawingInfo.PrinttingSettingInfo).GetAddresses());
                    // Each simple channel contributes its own addresses, appended in channel order
                    // after the printing settings.
                    foreach (var simpleHistoryDataChannel in historyData.HistoryDataChannelDisplayInfo.SimpleHistoryDataChannels)
                    {
                        addresses.AddRange(new SimpleHistoryDataChannelModellAddressProvider(simpleHistoryDataChannel).GetAddresses());
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Scale)
            {
                var scaleGraphic = graphic as IScaleModel;
                if (scaleGraphic != null)
                {
                    addresses.AddRange(new ScaleNormalAddressProvider(scaleGraphic.NormalInfo).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(scaleGraphic.DisplaySetting).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Table)
            {
                var table = graphic as ITableModel;
                if (table != null)
                {
                    addresses.AddRange(new TableNormalAddressProvider(table.NormalInfo).GetAddresses());
                    addresses.AddRange(new ControlSettingAddressProvider(table.ControlSettingInfo).GetAddresses());
                    addresses.AddRange(new DisplaySettingAddressProvider(table.DisplaySettingInfo).GetAddresses());
                    return;
                }
            }
            //警报与事件
            else if (graphic.GraphicType == GraphicTypes.AlertAndEvent)
            {
                var alertandevent = graphic as IAlertAndEventModel;
                if (alertandevent != null)
                {
                    // Normal alarm addresses are always added.
                    addresses.AddRange(new AlertAndEventNormalAddressProvider(alertandevent.NormalInfo).GetAddresses());

                    // Query addresses are added only when an alarm category is chosen.
                    if (alertandevent.NormalInfo.AlarmCategory != AlarmCategory.None)
                    {
                        addresses.AddRange(new AlertAndEventQueryAddressProvider(alertandevent.QueryInfo).GetAddresses());
                    }

                    addresses.AddRange(new DisplayConditionAddressProvider(alertandevent.DisplaySettings).GetAddresses());
                    // Alarm views and history data both collect printing addresses from their
                    // table drawing settings.
                    addresses.AddRange(new PrinttingSettingAddressProvider(alertandevent.TableDrawing.PrinttingSettingInfo).GetAddresses());
                    return;
                }
            }
                //弹出窗口
            else if (graphic.GraphicType == GraphicTypes.PopupWindow)
            {
                var popupWindow = graphic as FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.IPopupWindowModel;
                if (popupWindow != null)
                {
                    // Popup windows add common and display-condition addresses only.
                    addresses.AddRange(new PopupWindowCommonAddressProvider(popupWindow.CommonInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(popupWindow.DisplaySettings).GetAddresses());
                    return;
                }

            }
            //PDF
            else if (graphic.GraphicType == GraphicTypes.PDF)
            {
                var pdfInfo = graphic as IPDFModel;
                if (pdfInfo != null)
                {

                    addresses.AddRange(new PDFNormalInfoAddressProvider(pdfInfo.NormalInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(pdfInfo.DisplaySettings).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(pdfInfo.DynamicGraphInfo).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.RecipeDisplay)
            {
                var recipeGraphic = graphic as IRecipeDisplayModel;
                if (recipeGraphic != null)
                {
                    // Recipe displays gather normal, setting, query, control and display-condition
                    // addresses.
                    addresses.AddRange(new RecipeNormalAddressProvider(recipeGraphic.RecipeNormalSetting).GetAddresses());
                    addresses.AddRange(new RecipeSettingAddressProvider(recipeGraphic.RecipeSetting).GetAddresses());
                    addresses.AddRange(new RecipeQueryAddressProvider(recipeGraphic.RecipeQuery).GetAddresses());
                    addresses.AddRange(new ControlSettingAddressProvider(recipeGraphic.ControlSettings).GetAddresses());

                    addresses.AddRange(new DisplayConditionAddressProvider(recipeGraphic.DisplaySettings).GetAddresses());
                    addresses.AddRange(new ControlSettingAddressProvider(recipeGraphic.ControlSettings).GetAddresses());
                    addresses.AddRange(new ControlSettingAddressProvider(recipeGraphic.ControlSettings).GetAddresses());

                    var model = recipeGraphic.RecipeNormalSetting as RecipeNormalData;
                    if (model != null && model.IsEnterAddress)
                    {
                        // DataSourceAddress is wrapped in an adapter so it fits the
                        // IWritableAddress list. It is added only when the normal data is
                        // RecipeNormalData with IsEnterAddress set.
                        IWritableAddress eddress = new NewAddressToWriteableAddressAdapter(model.DataSourceAddress);
                        addresses.Add(eddress);
                    }
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.MediaPlayer)
            {
                var mediaPlayer = graphic as IMediaPlayerModel;
                if (mediaPlayer != null)
                {
                    addresses.AddRange(new MediaPlayerNormalAddressProvider(mediaPlayer.NormalSettings).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(mediaPlayer.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.PieChart)
            {
                var pieChart = graphic as IPieChartModel;
                if (pieChart != null)
                {
                    addresses.AddRange(new PieChartNormalAddressProvider(pieChart.NormalSettings).GetAddresses());
                    addresses.AddRange(new DynamicGraphAddressProvider(pieChart.DynamicGraphInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(pieChart.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.GCodeEditor)
            {
                var gCodeEditor = graphic as IGCodeEditorModels;
                if (gCodeEditor != null)
                {
                    // The G-code editor reuses the numeric control's keyboard provider.
                    addresses.AddRange(new NumericCharKeyBoardAddressProvider(gCodeEditor.KeyBoardData).GetAddresses());
                    addresses.AddRange(new GCodeEditorNormalAddressProvider(gCodeEditor.NormalInfo).GetAddresses());
                    addresses.AddRange(new DisplayConditionAddressProvider(gCodeEditor.DisplaySettings).GetAddresses());
                    return;
                }
            }
            else if (graphic.GraphicType == GraphicTypes.WebCamera)
            {
                var webCameraModel = graphic as IWebCameraModel;
                if (webCameraModel != null)
                {
                    // Web cameras add only their normal-settings addresses.
                    addresses.AddRange(new WebCameraNormalAddressProvider(webCameraModel.WebCameraNormalModel).GetAddresses());
                }
            }
        }
        #endregion

        /// <summary>
        /// Converts an address DTO into an address-info DTO, recursing for the station, index and
        /// new sub-index addresses. Each call draws a new random Id, so converting the same address
        /// twice gives two infos with different ids.
        /// </summary>
        public static AddressInfoDto AddressToAddressInfoDto(AddressDto address)
        {
            var info = new AddressInfoDto();
            info.Id = Guid.NewGuid();
            info.AddressType = address.AddressType;
            info.IsLabelAddress = address.IsLabelAddress;
            // A missing label id or device id is replaced by a fresh random GUID rather than
            // Guid.Empty, so two conversions of such an address disagree on these ids too.
            info.AddressLabelId = address.AddressLabelId.HasValue ? address.AddressLabelId.Value : Guid.NewGuid();
            info.DeviceId = address.Raw.DeviceId.HasValue ? address.Raw.DeviceId.Value : Guid.NewGuid();
            info.StationNO = address.Raw.StationNo;
            info.UseStationReference = address.Raw.UseStationAddress;
            // The station address is converted with this same method, so a chain of references
            // becomes a chain of infos; a null station gives null.
            info.StationAddress = address.Raw.StationAddress != null ? AddressToAddressInfoDto(address.Raw.StationAddress) : null;
            info.UseByteReference = address.Raw.UseWordRegisterAsBit;
            // A missing register id becomes the default value of its type.
            info.RegisterId = address.Raw.RegisterId.GetValueOrDefault();
            info.SubAddressIndex = address.Raw.SubAddressIndex;
            info.MainAddress = address.Raw.MainAddress;
            info.SubAddress = address.Raw.SubAddress;
            // Only one of the two counts is filled, chosen by address type, and an OccupiedWord of
            // 0 is treated as 1. Example: a bit address with OccupiedWord 0 gets BitCount 1. A
            // word address with OccupiedWord 4 gets WordCount 4 and leaves BitCount at its
            // default.
            if (info.AddressType == AddressTypeDto.Bit)
            {
                info.BitCount = address.OccupiedWord == 0 ? 1 : address.OccupiedWord;
            }
            else
            {
                info.WordCount = address.OccupiedWord == 0 ? 1 : address.OccupiedWord;
            }
            // A missing speed takes the enum's default value. A missing data type becomes UInt16
            // instead.
            info.Speed = address.Speed.HasValue ? address.Speed.Value : default(SpeedTypeDto);
            info.DataType = address.DataType.HasValue ? address.DataType.Value : DataTypeDto.UInt16;
            // All visibility switches are turned on, whatever the address type.
            info.UseAddressReferenceIsVisible = true;
            info.AddressLabelIsVisible = true;
            info.UseStationReferenceIsVisible = true;
            info.WordCountIsVisible = true;
            info.SpeedIsVisible = true;
            info.DataTypeIsVisible = true;
            info.SysRegIsVisible = true;
            // The index address is converted recursively when present, and UseIndex is copied
            // separately, so a reference can exist while its use flag is off.
            info.AddressReference = address.IndexAddress != null ? AddressToAddressInfoDto(address.IndexAddress) : null;
            info.UseAddressReference = address.UseIndex;
            // A missing formula id becomes Guid.Empty, and a missing formula register type takes
            // its enum default.
            info.FomulaId = address.Raw.FomulaId.HasValue ? address.Raw.FomulaId.Value : Guid.Empty;
            info.FormulaRegisterType = address.Raw.FormulaRegisterType.HasValue ? address.Raw.FormulaRegisterType.Value : default(FormulaRegisterTypeDto);
            info.Version = 4;
            info.TagName = address.Raw.TagName;
            info.UseOffset = address.UseOffset;
            info.Offset = address.Offset;
            info.NewSubAddressIndexType = address.Raw.NewSubAddressIndexType;
            info.NewSubAddressIndex = address.Raw.NewSubAddressIndex == null ? null : AddressToAddressInfoDto(address.Raw.NewSubAddressIndex);
            return info;
        }

        /// <summary>
        /// 操作记录 自动刷新 接口实现
        /// 菜单树 更新操作日志配方控件自定义注释
        /// 操作日志控件 自定义注释在此处更新
        /// </summary>
        /// <param name="SN">与站号SN 对应的 rowGuid 方式配合菜单树更新数据</param>
        /// <param name="windows">窗口Code</param>
        /// <param name="graphicModels"></param>
        public static void OperationlogDataSync(int SN, string windows, IEnumerable<IGraphicModel> graphicModels)
        {
            // Processes graphics with Parallel.ForEach, so database updates for different graphics
            // may run at the same time and in any order. The call returns only after all of them,
            // nested groups included, have finished.
            Parallel.ForEach(graphicModels, graphicModel =>
            {
                var groupGraphic = graphicModel as GroupGraphicModel;
                if (groupGraphic != null)//组元素
                {
                    OperationlogDataSync(SN, windows, groupGraphic.Graphics.OrderBy(z => z.ZIndex));//入栈次序
                    return;
                }
                // Each type branch fills these three values when its control has a non-empty
                // comment; otherwise they stay empty and nothing is written.
                bool isComment = false;
                string comment = string.Empty;
                Guid id = Guid.Empty;
                if (graphicModel.GraphicType == GraphicTypes.Switch)
                {
                    // The casts target concrete model classes, not interfaces, so another
                    // implementation of the same graphic type yields null and is skipped by the
                    // null-conditional test.
                    var graph = graphicModel as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel;
                    if (graph?.Comment != null && !string.IsNullOrEmpty(graph.Comment.ToString()))
                    {
                        isComment = true;
                        comment = graph.Comment.ToString();
                        id = graph.UniqueId;
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.NumericChar)
                {
                    var graph = graphicModel as FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel;
                    if (graph != null)
                    {
                        // A numeric control's comment is synced only when it has an output side,
                        // meaning NumericInput or CharInput.
                        if ((graph.NormalData.OperationAttrib == OperationAttrib.NumericInput || graph.NormalData.OperationAttrib == OperationAttrib.CharInput) && !string.IsNullOrEmpty(graph.Comment))
                        {
                            // Only the numeric branch tests the comment with IsNullOrEmpty
                            // directly; the others convert it with ToString first.
                            isComment = true;
                            comment = graph.Comment.ToString();
                            id = graph.UniqueId;
                        }
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.SwitchChange)
                {
                    var graph = graphicModel as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel;
                    if (graph?.Comment != null && !string.IsNullOrEmpty(graph.Comment.ToString()))
                    {
                        isComment = true;
                        comment = graph.Comment.ToString();
                        id = graph.UniqueId;
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.Sliding)
                {
                    var graph = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.SliderModel;
                    if (graph?.Comment != null && !string.IsNullOrEmpty(graph.Comment.ToString()))
                    {
                        isComment = true;
                        comment = graph.Comment.ToString();
                        id = graph.UniqueId;
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.RecipeDisplay)
                {
                    var graph = graphicModel as FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel;
                    if (graph?.Comment != null && !string.IsNullOrEmpty(graph.Comment.ToString()))
                    {
                        isComment = true;
                        comment = graph.Comment.ToString();
                        id = graph.UniqueId;
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.SingleSelector)
                {
                    var graph = graphicModel as FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel;
                    if (graph?.Comment != null && !string.IsNullOrEmpty(graph.Comment.ToString()))
                    {
                        isComment = true;
                        comment = graph.Comment.ToString();
                        id = graph.UniqueId;
                    }
                }
                // Only graphics with a comment reach the database. The record is identified by the
                // control's unique id together with SN.
                if (isComment && !string.IsNullOrEmpty(comment))
                {
                    OperationRecordDAL.UpdateOperationRecordTextLib(id.ToString(), SN, comment);
                }
            }
                );
        }

        /// <summary>
        /// 使用数据和变量混合模式时 发布动画版本首次打开变量为空
        /// 矢量图 地址类型同步 设置到 数据   非动画版本不需要
        /// </summary>
        /// <param name="windows">窗口code</param>
        /// <param name="graphicModels">图元组</param>
        public static void VectorgraphDataSync(string windows, IOrderedEnumerable<GraphicBaseModel> graphicModels)
        {
            // Rewrites, in place, the control address type of enabled dynamic graphs from Bit to
            // Word, for lines, polylines, rectangles, ellipses, arcs, sectors and sector rings.
            // Graphics run in parallel, and each iteration touches only its own model.
            Parallel.ForEach(graphicModels, graphicModel =>
            {
                var groupGraphic = graphicModel as GroupGraphicModel;
                if (groupGraphic != null)//组元素
                {
                    VectorgraphDataSync(windows, groupGraphic.Graphics.OrderBy(z => z.ZIndex));//入栈次序
                    return;   // 由于业务需求 组合图元因下面的处理 出现地址类型机型转化失败 跳过处理并返回
                }
                if (graphicModel.GraphicType == GraphicTypes.Line)
                {
                    var line = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.Line.LineModel;
                    if (line != null)
                    {
                        // All three conditions must hold: a dynamic graph exists, it is turned on,
                        // and its control address is currently Bit. Word addresses and disabled
                        // graphs are left unchanged.
                        if (line.DynamicGraphInfo != null && line.DynamicGraphInfo.UseDynamicGraph && line.DynamicGraphInfo.ControlAddress.AddressType ==
                            AddressType.Bit)
                        {
                            line.DynamicGraphInfo.ControlAddress.AddressType = AddressType.Word;
                        }
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.PolyLine)
                {
                    var polyline = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.PolyLine.PolyLineModel;
                    if (polyline != null)
                    {
                        if (polyline.DynamicGraphInfo != null && polyline.DynamicGraphInfo.UseDynamicGraph && polyline.DynamicGraphInfo.ControlAddress.AddressType == AddressType.Bit)
                        {
                            polyline.DynamicGraphInfo.ControlAddress.AddressType = AddressType.Word;
                        }
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.Rectangle)
                {
                    var rectangle = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.Rectangle.RectangleModel;
                    if (rectangle != null)
                    {
                        if (rectangle.DynamicGraphInfo != null && rectangle.DynamicGraphInfo.UseDynamicGraph && rectangle.DynamicGraphInfo.ControlAddress.AddressType == AddressType.Bit)
                        {
                            rectangle.DynamicGraphInfo.ControlAddress.AddressType = AddressType.Word;
                        }
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.Ellipse)
                {
                    var ellipse = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.Ellipse.EllipseModel;
                    if (ellipse != null)
                    {
                        // Ellipses expose the animation as DynamicGraph rather than
                        // DynamicGraphInfo; the rewrite is the same.
                        if (ellipse.DynamicGraph != null && ellipse.DynamicGraph.UseDynamicGraph && ellipse.DynamicGraph.ControlAddress.AddressType == AddressType.Bit)
                        {
                            ellipse.DynamicGraph.ControlAddress.AddressType = AddressType.Word;
                        }
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.Arc)
                {
                    var arc = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcModel;
                    if (arc != null)
                    {
                        if (arc.DynamicGraphInfo != null && arc.DynamicGraphInfo.UseDynamicGraph && arc.DynamicGraphInfo.ControlAddress.AddressType == AddressType.Bit)
                        {
                            arc.DynamicGraphInfo.ControlAddress.AddressType = AddressType.Word;
                        }
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.Sector)
                {
                    var sector = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.Sector.SectorModel;
                    if (sector != null)
                    {
                        if (sector.DynamicGraphInfo != null && sector.DynamicGraphInfo.UseDynamicGraph && sector.DynamicGraphInfo.ControlAddress.AddressType == AddressType.Bit)
                        {
                            sector.DynamicGraphInfo.ControlAddress.AddressType = AddressType.Word;
                        }
                    }
                }
                else if (graphicModel.GraphicType == GraphicTypes.SectorRing)
                {
                    var sectorring = graphicModel as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel;
                    if (sectorring != null)
                    {
                        if (sectorring.DynamicGraphInfo != null && sectorring.DynamicGraphInfo.UseDynamicGraph && sectorring.DynamicGraphInfo.ControlAddress.AddressType == AddressType.Bit)
                        {
                            sectorring.DynamicGraphInfo.ControlAddress.AddressType = AddressType.Word;
                        }
                    }
                }
            }
                );
        }
    }
}
