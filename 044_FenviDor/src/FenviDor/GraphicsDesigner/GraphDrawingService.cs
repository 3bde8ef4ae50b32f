/*
 * Switches the drawing tool of the workbench's active view in response to toolbox commands. Each
 * public or internal method asks GetToolService for the tool service of the active view content.
 * Some methods first write a setting such as a pipe, switch, bar or table option onto a static
 * singleton tool. The method then makes that tool the service's CurrentTool. Those settings live
 * on the shared Instance objects, so they persist across calls and views until a later call
 * overwrites them. When no tool host is active the call does nothing, and an FsDataErrorException
 * raised inside a method is shown as a message rather than thrown.
 */
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Tools;
using ICSharpCode.WpfDesign;
using ICSharpCode.SharpDevelop.Gui;
using System.Windows;
using Torvoto.FsDataException;
using FenviDor.Services;
using Torvoto.Core;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using TrendChartTool = FenviDor.GraphicsDesigner.Tools.TrendChartTool;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.Indicator;

namespace FenviDor.GraphicsDesigner
{
    /// <summary>
    /// Holds no state of its own, and every method looks up the active view at call time. The same
    /// command can therefore affect a different design view once the user has switched documents.
    /// </summary>
    public static class GraphDrawingService
    {
        #region 图形绘制服务

        /// <summary>
        /// 管道工具
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreatePipeline(PipeType pipeType = PipeType.Level0)
        {
            // The whole body sits inside the try, so an FsDataErrorException thrown anywhere in it
            // is reported. Exceptions of any other type still propagate to the caller.
            try
            {
                var service = GetToolService();
                // With no tool host active, the pipe type is not written either, so PipelineTool
                // keeps whatever type an earlier call left on it.
                if (service != null)
                {
                    // The type is stored before the tool becomes current, so the tool is already
                    // configured when it is activated. Because the parameter defaults to
                    // PipeType.Level0, a call without an argument resets a type chosen by an
                    // earlier call instead of reusing it.
                    PipelineTool.Instance.PipeType = pipeType;
                    service.CurrentTool = PipelineTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                // Only the exception's Message text is passed on, together with a null second
                // argument. Whatever tool was current before the failure is left untouched unless
                // the assignment had already happened.
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 选择工具
        /// </summary>
        [ServiceAttribute("Drawing.Select")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Select()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // This is the only method here whose tool is not a static singleton. The tool
                    // comes from the service itself, so selection returns to the pointer tool
                    // owned by that particular view.
                    service.CurrentTool = service.PointerTool;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 椭圆工具
        /// </summary>
        [ServiceAttribute("Drawing.DrawEllipse")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawEllipse()
        {
            try
            {
                // The service is resolved anew on every call and nothing is cached. A view that
                // has been closed or deactivated since an earlier call is therefore never touched.
                var service = GetToolService();
                if (service != null)
                {
                    // No setting is written first, so the ellipse tool becomes current in whatever
                    // state its shared instance was last left.
                    service.CurrentTool = EllipseTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 曲线柱图工具
        /// </summary>
        [ServiceAttribute("Drawing.DrawTrendChart")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTrendChart()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The using alias at the top of the file pins this name to
                    // FenviDor.GraphicsDesigner.Tools.TrendChartTool, whatever else the imported
                    // namespaces contain.
                    service.CurrentTool = TrendChartTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 数据块工具
        /// </summary>
        [ServiceAttribute("Drawing.DrawDataBlock")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawDataBlock()
        {
            try
            {
                var service = GetToolService();
                // A null service is the expected result when the active content is not a tool
                // host. The method then returns without any message, because only the catch shows
                // anything to the user.
                if (service != null)
                {
                    service.CurrentTool = DataBlockTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 日历与时间
        /// </summary>
        [ServiceAttribute("Drawing.DrawCalendarAndTime")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCalendarAndTime()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Here the tool is obtained by calling Instance() as a method through
                    // CalendarAndTimeTools instead of reading a static Instance property. Its
                    // return value is what becomes current.
                    service.CurrentTool = CalendarAndTimeTools.CalendarAndTimeTool.Instance();
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 时间件
        /// </summary>
        [ServiceAttribute("Drawing.DrawTimePiece")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTimePiece()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Assigning CurrentTool replaces whichever tool was active, including a
                    // configured one such as the pipeline tool. That tool's stored settings stay
                    // on its instance for the next time it is chosen.
                    service.CurrentTool = TimePieceTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 秒表
        /// </summary>
        [ServiceAttribute("Drawing.DrawStopWatch")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStopWatch()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Parameterless like the ellipse and time-piece commands, so two calls in a
                    // row simply assign the same instance twice.
                    service.CurrentTool = StopWatchTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 切换变量
        /// </summary>
        [ServiceAttribute("Drawing.DrawSwitchChange")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSwitchChange(SwitchChangeType switchChangeType)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The switch-change type must be written before activation. Otherwise the tool
                    // would for a moment be current while still holding the previous call's
                    // SwitchChangeType.
                    SwitchChangeTool.Instance.SwitchChangeType = switchChangeType;
                    service.CurrentTool = SwitchChangeTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 开关
        /// </summary>
        [ServiceAttribute("Drawing.DrawSwitch")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSwitch(object switchType)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {

                    // The parameter is typed object so that one entry point serves two modes. A
                    // RegisterControlType value selects indicator mode, and any other value is
                    // treated as a switch function type.
                    switch (switchType)
                    {
                        case RegisterControlType bitValue:
                            // IsIndicator is written in both branches because the instance is
                            // shared, and the previous call's mode must not leak into this one.
                            // The property of the branch not taken is not cleared, so FunctionType
                            // keeps its last value while in indicator mode.
                            SwitchTool.Instance.IsIndicator = true;
                            SwitchTool.Instance.RegisterControlType = bitValue;
                            break;
                        default:
                            SwitchTool.Instance.IsIndicator = false;
                            // This unboxing cast throws for null or for an incompatible boxed
                            // type. That exception is not an FsDataErrorException, so it escapes
                            // the catch below and reaches the caller.
                            SwitchTool.Instance.FunctionType = (Hmi.Components.Parts.SwitchPart.SwitchFunctionType)switchType;
                            break;
                    }
                    // Reached after either branch, so the tool becomes current only after both its
                    // mode and the matching type value have been stored.
                    service.CurrentTool = SwitchTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 数字字符
        /// </summary>
        [ServiceAttribute("Drawing.DrawNumericChar")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawNumericChar(Hmi.Components.Parts.NumericCharPart.OperationAttrib operationAttrib)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The operation attribute stays on the shared numeric-character tool until
                    // another DrawNumericChar call replaces it, even if other tools are chosen in
                    // between.
                    NumericCharTool.Instance.OperationAttrib = operationAttrib;
                    service.CurrentTool = NumericCharTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 直线
        /// </summary>
        [ServiceAttribute("Drawing.DrawLine")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawLine()
        {
            try
            {
                var service = GetToolService();
                // The null check before touching CurrentTool matters. Dereferencing a null service
                // would raise a NullReferenceException, which the catch below does not handle.
                if (service != null)
                {
                    service.CurrentTool = LineTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 折线
        /// </summary>
        [ServiceAttribute("Drawing.DrawPolyLine")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPolyLine()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Like DrawLine this writes no setting, and any tool-specific state the
                    // polyline instance carries from earlier use is not reset here.
                    service.CurrentTool = PolyLineTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 标尺
        /// </summary>
        [ServiceAttribute("Drawing.DrawScale")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawScale(FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType scaleType)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The scale type goes onto the shared ScaleTool before activation. A later
                    // DrawScale call with another type changes it for every view, because there is
                    // a single instance.
                    ScaleTool.Instance.ScaleType = scaleType;
                    service.CurrentTool = ScaleTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 表格
        /// </summary>
        [ServiceAttribute("Drawing.DrawTable")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTable(bool equleTable)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The flag is written on every call that finds a tool service. For example,
                    // calling with true and then with false leaves EquleTable false rather than
                    // keeping the earlier value.
                    TableTool.Instance.EquleTable = equleTable;
                    service.CurrentTool = TableTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 管道
        /// </summary>
        [ServiceAttribute("Drawing.DrawPipe")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPipe(FenviDor.Hmi.Components.Graphicses.PipeStyleType pipeStyleType)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // This configures PipeTool with a PipeStyleType, whereas CreatePipeline
                    // configures PipelineTool with a PipeType. The two singletons keep separate
                    // settings, and choosing one does not change the other.
                    PipeTool.Instance.PipeStyleType = pipeStyleType;
                    service.CurrentTool = PipeTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 图片标签
        /// </summary>
        [ServiceAttribute("Drawing.DrawStaticPicture")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStaticPicture()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // When the picture tool is already current, this assignment sets the same
                    // instance again and changes nothing else in this class.
                    service.CurrentTool = StaticPictureTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 滑块
        /// </summary>
        [ServiceAttribute("Drawing.DrawSlider")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSlider()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // A slider tool is made current without configuration. Any options it needs
                    // are not supplied by this method.
                    service.CurrentTool = SliderTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 静态文字
        /// </summary>
        [ServiceAttribute("Drawing.DrawStaticText")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStaticText()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Follows the same lookup, check and assign sequence. When GetToolService
                    // yields null, the static text tool is not activated and the previous tool
                    // stays in effect.
                    service.CurrentTool = StaticTextTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 文件浏览
        /// </summary>
        [ServiceAttribute("Drawing.DrawFileBrowser")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawFileBrowser()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Only the tool selection happens here. Whatever the file browser tool does
                    // once current is left entirely to that tool and the service.
                    service.CurrentTool = FileBrowserTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 圆弧
        /// </summary>
        [ServiceAttribute("Drawing.DrawArc")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawArc()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The arc tool replaces the current tool outright. Going back to selection
                    // requires a separate call to Select.
                    service.CurrentTool = ArcTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 多边图形
        /// </summary>
        [ServiceAttribute("Drawing.DrawPolygon")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPolygon()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Polygon and polyline use distinct singletons, so activating one does not
                    // affect the state held by the other.
                    service.CurrentTool = PolygonTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 矩形
        /// </summary>
        [ServiceAttribute("Drawing.DrawRectangle")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRectangle()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // A typical sequence is DrawRectangle followed by Select: the first makes
                    // RectangleTool current, and the second hands control back to the view's own
                    // pointer tool.
                    service.CurrentTool = RectangleTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 扇形
        /// </summary>
        [ServiceAttribute("Drawing.DrawSector")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSector()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Sector and sector ring are separate tools. This method activates only the
                    // plain sector instance.
                    service.CurrentTool = SectorTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 扇形圆环
        /// </summary>
        [ServiceAttribute("Drawing.DrawSectorRing")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSectorRing()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Activates SectorRingTool, which is independent of SectorTool, so choosing
                    // one never leaves the other configured or current.
                    service.CurrentTool = SectorRingTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 报警与事件
        /// </summary>
        [ServiceAttribute("Drawing.DrawAlertAndEvent")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawAlertAndEvent()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The alert-and-event tool takes no argument. Any FsDataErrorException during
                    // activation is caught below, and its text is shown instead.
                    service.CurrentTool = AlertAndEventTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 历史数据
        /// </summary>
        [ServiceAttribute("Drawing.DrawHistoryData")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawHistoryData()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The history data tool is made current without setting anything on it first.
                    service.CurrentTool = HistoryDataTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 操作日志
        /// </summary>
        [ServiceAttribute("Drawing.DrawOperateLog")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawOperateLog()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Follows the shared pattern. A null service silently skips activation, so the
                    // operate-log tool is chosen only when a tool host is active.
                    service.CurrentTool = OperateLogTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 用户管理浏览
        /// </summary>
        [ServiceAttribute("Drawing.DrawUserRightsBrowser")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawUserRightsBrowser()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Activates the user rights browser tool on the active view's service. Nothing
                    // is written to the tool first.
                    service.CurrentTool = UserRightsBrowserTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 画弹出窗口
        /// </summary>
        [ServiceAttribute("Drawing.DrawPopupWindow")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPopupWindow(Hmi.Components.Parts.PopupWindowPart.PopupWindowType popupWindowType)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The popup window type is stored on the shared PopupWindowTool before
                    // activation. The value stays there until the next DrawPopupWindow call
                    // overwrites it.
                    PopupWindowTool.Instance.PopupWindowType = popupWindowType;
                    service.CurrentTool = PopupWindowTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 单一选择器
        /// </summary>
        [ServiceAttribute("Drawing.DrawSingleSelector")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSingleSelector(StateAttribType stateAttribType)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // StateAttribType is written to the single selector instance first, so the
                    // tool carries the requested state attribute at the moment it becomes current.
                    SingleSelectorTool.Instance.StateAttribType = stateAttribType;
                    service.CurrentTool = SingleSelectorTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 定时器
        /// </summary>
        [ServiceAttribute("Drawing.DrawTimer")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTimer()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The timer tool becomes current directly. This method neither starts nor
                    // configures any timer.
                    service.CurrentTool = TimerTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 数据转移
        /// </summary>
        [ServiceAttribute("Drawing.DrawDataTransmission")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawDataTransmission()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Activates the data transmission tool. If no view hosts a tool service, the
                    // call has no effect.
                    service.CurrentTool = DataTransmissionTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }



        /// <summary>
        /// 画棒状图
        /// </summary>
        [ServiceAttribute("Drawing.DrawBar")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawBar(BarShape barShape)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The bar shape is written before activation. Calling DrawBar with a different
                    // shape later changes the shared instance, not a per-view copy.
                    BarTool.Instance.BarShape = barShape;
                    service.CurrentTool = BarTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 仪表
        /// </summary>
        [ServiceAttribute("Drawing.DrawMeter")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawMeter()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The meter tool is selected with its instance state unchanged.
                    service.CurrentTool = MeterTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 饼状图
        /// </summary>
        [ServiceAttribute("Drawing.DrawPieChart")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPieChart()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Only selects the pie chart tool. Whatever the tool does once current lies
                    // outside this class.
                    service.CurrentTool = PieChartTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 滑动
        /// </summary>
        [ServiceAttribute("Drawing.DrawSliding")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawSliding(SlidingType slidingType)
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // SlidingType is set on the shared SlidingTool before it is made current,
                    // following the same order as the other configured tools.
                    SlidingTool.Instance.SlidingType = slidingType;
                    service.CurrentTool = SlidingTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 移动
        /// </summary>
        [ServiceAttribute("Drawing.DrawMove")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawMove()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Makes MoveTool current. This is a separate tool from the pointer tool that
                    // Select restores.
                    service.CurrentTool = MoveTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// Activates LocusTool for the active view. It has no summary and no setting, but carries a
        /// ServiceAttribute like most commands here.
        /// </summary>
        [ServiceAttribute("Drawing.DrawLocus")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawLocus()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    service.CurrentTool = LocusTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 相机
        /// </summary>
        [ServiceAttribute("Drawing.DrawCamera")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCamera()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The camera tool is activated here, and DrawWebCamera activates
                    // WebCameraTool. The two are separate instances.
                    service.CurrentTool = CameraTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 画选择窗口
        /// </summary>
        [ServiceAttribute("Drawing.DrawWindowSelector")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawWindowSelector()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Selects the window selector tool for the active view's service.
                    service.CurrentTool = WindowSelectorTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 流媒体
        /// </summary>
        [ServiceAttribute("Drawing.DrawStreamingMedia")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawStreamingMedia()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The streaming media tool is activated without arguments, and it is distinct
                    // from MediaPlayerTool.
                    service.CurrentTool = StreamingMediaTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 媒体播放器
        /// </summary>
        [ServiceAttribute("Drawing.DrawMediaPlayer")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawMediaPlayer()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Activates MediaPlayerTool. Errors of type FsDataErrorException are shown as
                    // a message, and other errors propagate.
                    service.CurrentTool = MediaPlayerTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// xy坐标线
        /// </summary>
        [ServiceAttribute("Drawing.XYChart")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XYChart()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Unlike most methods here, this one's name does not start with Draw, although
                    // it follows the same pattern and activates XYChartTool.
                    service.CurrentTool = XYChartTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// VNC客户端
        /// </summary>
        [ServiceAttribute("Drawing.DrawVNCClient")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawVNCClient()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Makes the VNC client tool current. It is configured with nothing here.
                    service.CurrentTool = VNCClientTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 画布组件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawingCanvas()
        {
            // No ServiceAttribute is applied here, unlike most methods in this class. The body
            // nevertheless follows the same lookup and assignment pattern.
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The canvas component tool is assigned directly when a tool service exists.
                    service.CurrentTool = CanvasComponentTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// Every command calls this first. It returns the active view content's ToolService, or
        /// null when that content is null or does not implement IToolServiceHost, because the as
        /// cast yields null in both cases.
        /// </summary>
        static IToolService GetToolService()
        {
            var host = WorkbenchSingleton.Workbench.ActiveViewContent as IToolServiceHost;
            if (host != null)
            {
                // The host's ToolService is returned as it is. If it is null, every caller treats
                // that the same as having no host.
                return host.ToolService;
            }
            return null;
        }

        /// <summary>
        /// 触摸源
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawTouchSource()
        {
            // Has no ServiceAttribute. It activates TouchSourceTool on the active view's service.
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    service.CurrentTool = TouchSourceTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }
        /// <summary>
        /// 弯头工具
        /// </summary>
        [ServiceAttribute("Drawing.Elbow")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateElbow()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Makes ElbowTool current with no setting written first. This differs from the
                    // pipeline command, which stores a PipeType beforehand.
                    service.CurrentTool = ElbowTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 圆弧管道
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawDiskCurve()
        {
            // Declared internal, so it can only be called from within this assembly. It activates
            // DiskCurveTool in the usual way.
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    service.CurrentTool = DiskCurveTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 生成二维码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawQRCode()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The QR code tool is made current without configuration, and the method
                    // carries no ServiceAttribute.
                    service.CurrentTool = QRCodeTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 生成PDF
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawPDF()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Activates PDFTool. As in the other methods, only FsDataErrorException is
                    // turned into a shown message.
                    service.CurrentTool = PDFTool.Instance;
                }
            }
            catch(FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 生成配方管理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRecipe()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The method is named DrawRecipe, but the tool it activates is
                    // RecipeDisplayTool.
                    service.CurrentTool = RecipeDisplayTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// 网络摄像头
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawWebCamera()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // Internal like DrawDiskCurve. It activates WebCameraTool, which is separate
                    // from the CameraTool used by DrawCamera.
                    service.CurrentTool = WebCameraTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }

        /// <summary>
        /// GCode编辑器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawGCodeEditor()
        {
            try
            {
                var service = GetToolService();
                if (service != null)
                {
                    // The last command in the class. It is internal and activates GCodeEditorTool
                    // once a tool service has been found.
                    service.CurrentTool = GCodeEditorTool.Instance;
                }
            }
            catch (FsDataErrorException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
            }
        }
        #endregion
    }
}
