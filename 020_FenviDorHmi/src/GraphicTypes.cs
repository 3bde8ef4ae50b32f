/*
 * Holds one shared GraphicType instance for each of a fixed set of graphic kinds, each built from
 * a string identical to its field name. Because GraphicType compares by text, a GraphicType
 * created anywhere from "Pipe" equals GraphicTypes.Pipe. These fields therefore serve as named
 * constants for comparisons and lookups. The static readonly fields are created once when the
 * class is first used.
 */
namespace FenviDor.Hmi
{
    public static class GraphicTypes
    {
        /// <summary>
        /// The fields cannot be reassigned, and GraphicType exposes only a get-only name. These
        /// shared instances therefore stay the same for the life of the program.
        /// </summary>
        public static readonly GraphicType Window = new GraphicType("Window");
        public static readonly GraphicType StaticText = new GraphicType("StaticText");
        public static readonly GraphicType Arc = new GraphicType("Arc");
        public static readonly GraphicType Ellipse = new GraphicType("Ellipse");
        /// <summary>
        /// Line, PolyLine and Polygon are separate kinds. Matching is case-sensitive, so a
        /// GraphicType built from "Polyline" equals none of them.
        /// </summary>
        public static readonly GraphicType Line = new GraphicType("Line");
        /// <summary>
        /// Pipe and Pipeline, further down, are different strings and so never compare equal, even
        /// though one name contains the other.
        /// </summary>
        public static readonly GraphicType Pipe = new GraphicType("Pipe");
        public static readonly GraphicType Polygon = new GraphicType("Polygon");
        public static readonly GraphicType PolyLine = new GraphicType("PolyLine");
        public static readonly GraphicType Rectangle = new GraphicType("Rectangle");
        public static readonly GraphicType Scale = new GraphicType("Scale");
        public static readonly GraphicType Sector = new GraphicType("Sector");
        public static readonly GraphicType SectorRing = new GraphicType("SectorRing");
        /// <summary>
        /// Slider and Sliding likewise are distinct kinds that never match each other.
        /// </summary>
        public static readonly GraphicType Slider = new GraphicType("Slider");
        public static readonly GraphicType StaticPicture = new GraphicType("StaticPicture");
        public static readonly GraphicType Table = new GraphicType("Table");
        public static readonly GraphicType Group = new GraphicType("Group");
        public static readonly GraphicType AlertAndEvent = new GraphicType("AlertAndEvent");
        public static readonly GraphicType Bar = new GraphicType("Bar");
        public static readonly GraphicType CanvasComponent = new GraphicType("CanvasComponent");
        public static readonly GraphicType DataBlock = new GraphicType("DataBlock");
        public static readonly GraphicType DataTransmission = new GraphicType("DataTransmission");
        public static readonly GraphicType DiskCurve = new GraphicType("DiskCurve");
        public static readonly GraphicType ElbowComponent = new GraphicType("ElbowComponent");
        public static readonly GraphicType FileBrowser = new GraphicType("FileBrowser");
        public static readonly GraphicType CalendarAndTime = new GraphicType("CalendarAndTime");
        public static readonly GraphicType StopWatch = new GraphicType("StopWatch");
        public static readonly GraphicType TimePiece = new GraphicType("TimePiece");
        public static readonly GraphicType HistoryData = new GraphicType("HistoryData");
        public static readonly GraphicType Meter = new GraphicType("Meter");
        public static readonly GraphicType Locus = new GraphicType("Locus");
        public static readonly GraphicType Move = new GraphicType("Move");
        /// <summary>
        /// This name also appears as a DataType member, but a GraphicType and an enum value are
        /// unrelated types and are never compared.
        /// </summary>
        public static readonly GraphicType NumericChar = new GraphicType("NumericChar");
        public static readonly GraphicType OperateLog = new GraphicType("OperateLog");
        public static readonly GraphicType Pipeline = new GraphicType("Pipeline");
        public static readonly GraphicType PopupWindow = new GraphicType("PopupWindow");
        public static readonly GraphicType SingleSelector = new GraphicType("SingleSelector");
        public static readonly GraphicType Sliding = new GraphicType("Sliding");
        public static readonly GraphicType SwitchChange = new GraphicType("SwitchChange");
        public static readonly GraphicType Switch = new GraphicType("Switch");
        public static readonly GraphicType Timer = new GraphicType("Timer");
        public static readonly GraphicType TouchSource = new GraphicType("TouchSource");
        public static readonly GraphicType TrendChart = new GraphicType("TrendChart");
        public static readonly GraphicType UserRightsBrowser = new GraphicType("UserRightsBrowser");
        public static readonly GraphicType Camera = new GraphicType("Camera");
        public static readonly GraphicType MediaPlayer = new GraphicType("MediaPlayer");
        public static readonly GraphicType StreamingMedia = new GraphicType("StreamingMedia");
        public static readonly GraphicType WindowSelector = new GraphicType("WindowSelector");
        public static readonly GraphicType XYChart = new GraphicType("XYChart");
        public static readonly GraphicType GraphStatus = new GraphicType("GraphStatus");
        public static readonly GraphicType ComponentGraphic = new GraphicType("ComponentGraphic");
        public static readonly GraphicType QRCode = new GraphicType("QRCode");
        public static readonly GraphicType PDF = new GraphicType("PDF");
        public static readonly GraphicType RecipeDisplay = new GraphicType("RecipeDisplay");
        public static readonly GraphicType VNCClient = new GraphicType("VNCClient");
        public static readonly GraphicType PieChart = new GraphicType("PieChart");
        public static readonly GraphicType WebCamera = new GraphicType("WebCamera");
        /// <summary>
        /// A new kind needs a unique string. Two fields built from the same text would compare
        /// equal and could not be told apart by Equals, == or a dictionary lookup.
        /// </summary>
        public static readonly GraphicType GCodeEditor = new GraphicType("GCodeEditor");
    }
}
