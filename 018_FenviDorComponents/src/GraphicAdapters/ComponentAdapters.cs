/*
 * Maps each concrete graphic description type to a creator that wraps an instance as an IVisual
 * for display. Group graphics get a GroupAdapter, and every other listed type gets a
 * VectorAdapter. Outline shapes pass their NormalInfo border style, and closed shapes also pass
 * the NormalInfo fill. The remaining types, from static pictures and text to the part components,
 * pass null for both. Lookups go by exact Type key, so a subclass of a listed type finds no
 * creator unless it is added itself.
 */
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.LocusPart;
using FenviDor.Components.Parts.MediaPlayerPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Graphic;
using System;
using System.Collections.Generic;

namespace FenviDor.Components.GraphicAdapters
{
    /// <summary>
    /// Holds no state besides Creators, and the table is built once, when the class is first used.
    /// </summary>
    public static class ComponentAdapters
    {
        /// <summary>
        /// The field is readonly but the dictionary is not, so any code can add or replace creators
        /// at run time. Each creator casts its argument to its key's type, so it must be called
        /// with an instance of that type or a subtype; any other IGraphic makes the cast throw
        /// InvalidCastException. The collection initializer calls Add, so listing one type twice
        /// throws ArgumentException while the class initializes, and every later use of the class
        /// then fails with TypeInitializationException.
        /// </summary>
        public static readonly Dictionary<Type, Func<IGraphic, IVisual>> Creators =
            new Dictionary<Type, Func<IGraphic, IVisual>>
            {
                {typeof(GroupGraphicInfo), g => new GroupAdapter((GroupGraphicInfo)g) },
                {
                    typeof(ArcInfo),
                    g =>
                    {
                        // The cast cannot fail when this creator is reached through the instance's
                        // own type as key.
                        var c = (ArcInfo)g;
                        // Arcs pass no fill, so only NormalInfo's border style reaches the
                        // adapter. NormalInfo is dereferenced here and must be set before the
                        // creator runs.
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, null);
                    }
                },
                {
                    typeof(EllipseInfo),
                    g =>
                    {
                        // Closed shapes such as ellipses differ from outlines in passing a second
                        // value: the fill.
                        var c = (EllipseInfo)g;
                        // Both values are read from NormalInfo at the moment the creator runs.
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, c.NormalInfo.Fill);
                    }
                },
                {
                    typeof(LineInfo),
                    g =>
                    {
                        // Lines, like arcs, are outline-only: they pass the border style from
                        // NormalInfo and a null fill.
                        var c = (LineInfo)g;
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, null);
                    }
                },
                {
                    typeof(PolygonInfo),
                    g =>
                    {
                        // Polygons are closed, so they get both border style and fill, as ellipses
                        // do.
                        var c = (PolygonInfo)g;
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, c.NormalInfo.Fill);
                    }
                },
                {
                    typeof(PolyLineInfo),
                    g =>
                    {
                        // Polylines stay open and, unlike polygons, pass null for fill.
                        var c = (PolyLineInfo)g;
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, null);
                    }
                },
                {
                    typeof(RectangleInfo),
                    g =>
                    {
                        // Rectangles take border style and fill from NormalInfo, like the other
                        // closed shapes.
                        var c = (RectangleInfo)g;
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, c.NormalInfo.Fill);
                    }
                },
                {
                    typeof(SectorInfo),
                    g =>
                    {
                        // Sectors are treated as closed shapes and pass both border style and
                        // fill.
                        var c = (SectorInfo)g;
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, c.NormalInfo.Fill);
                    }
                },
                {
                    typeof(SectorRingInfo),
                    g =>
                    {
                        // Sector rings follow the same border-and-fill pattern as sectors.
                        var c = (SectorRingInfo)g;
                        return new VectorAdapter(c, c.NormalInfo.BorderStyle, c.NormalInfo.Fill);
                    }
                },
                {typeof(StaticPictureInfo), g => new VectorAdapter((StaticPictureInfo) g, null, null)},
                {typeof(StaticTextInfo), g => new VectorAdapter((StaticTextInfo) g, null, null)},
                {typeof(BarInfo), g => new VectorAdapter((BarInfo) g, null, null)},
                {typeof(AlertAndEventInfo), g => new VectorAdapter((AlertAndEventInfo) g, null, null)},
                {typeof(DataBlockInfo), g => new VectorAdapter((DataBlockInfo) g, null, null)},
                {typeof(DataTransmissionInfo), g => new VectorAdapter((DataTransmissionInfo) g, null, null)},
                {typeof(FileBrowserInfo), g => new VectorAdapter((FileBrowserInfo) g, null, null)},
                {typeof(HistoryDataInfo), g => new VectorAdapter((HistoryDataInfo) g, null, null)},
                {typeof(MeterInfo), g => new VectorAdapter((MeterInfo) g, null, null)},
                {typeof(MoveInfo), g => new VectorAdapter((MoveInfo) g, null, null)},
                {typeof(NumericCharInfo), g => new VectorAdapter((NumericCharInfo) g, null, null)},
                {typeof(PopupWindowInfo), g => new VectorAdapter((PopupWindowInfo) g, null, null)},
                {typeof(SingleSelectorInfo), g => new VectorAdapter((SingleSelectorInfo) g, null, null)},
                {typeof(TableInfo), g => new VectorAdapter((TableInfo) g, null, null)},
                {typeof(ScaleInfo), g => new VectorAdapter((ScaleInfo) g, null, null)},
                {typeof(SlidingInfo), g => new VectorAdapter((SlidingInfo) g, null, null)},
                {typeof(LocusInfo), g => new VectorAdapter((LocusInfo) g, null, null)},
                {typeof(SwitchInfo), g => new VectorAdapter((SwitchInfo) g, null, null)},
                {typeof(SwitchChangeInfo), g => new VectorAdapter((SwitchChangeInfo) g, null, null)},
                {typeof(SliderInfo), g => new VectorAdapter((SliderInfo) g, null, null)},
                {typeof(TimerInfo), g => new VectorAdapter((TimerInfo) g, null, null)},
                {typeof(TrendChartInfo), g => new VectorAdapter((TrendChartInfo) g, null, null)},
                {typeof(XYChartInfo), g => new VectorAdapter((XYChartInfo) g, null, null)},
                {typeof(CanvasComponentInfo), g => new VectorAdapter((CanvasComponentInfo) g, null, null)},
                {typeof(TouchSourceInfo), g => new VectorAdapter((TouchSourceInfo) g, null, null)},
                {typeof(PipelineInfo), g => new VectorAdapter((PipelineInfo) g, null, null)},
                {typeof(ElbowComponentInfo), g => new VectorAdapter((ElbowComponentInfo) g, null, null)},
                {typeof(CalendarAndTimeInfo), g => new VectorAdapter((CalendarAndTimeInfo) g, null, null)},
                {typeof(DiskCurveInfo), g => new VectorAdapter((DiskCurveInfo) g, null, null)},
                {typeof(OperateLogInfo), g => new VectorAdapter((OperateLogInfo) g, null, null)},
                {typeof(UserRightsBrowserInfo), g => new VectorAdapter((UserRightsBrowserInfo) g, null, null)},
                {typeof(QRCodeInfo), g => new VectorAdapter((QRCodeInfo) g, null, null)},
                {typeof(PDFInfo), g => new VectorAdapter((PDFInfo) g, null, null)},
                {typeof(RecipeDisplayInfo), g => new VectorAdapter((RecipeDisplayInfo) g, null, null)},
                {typeof(MediaPlayerInfo), g => new VectorAdapter((MediaPlayerInfo) g, null, null)},
                {typeof(VNCClientInfo), g => new VectorAdapter((VNCClientInfo) g, null, null)},
                {typeof(PieChartInfo), g => new VectorAdapter((PieChartInfo) g, null, null)},
                {typeof(WebCameraInfo), g => new VectorAdapter((WebCameraInfo) g, null, null)},
                {typeof(GCodeEditorInfo), g => new VectorAdapter((GCodeEditorInfo) g, null, null)},
            };
    }
}
