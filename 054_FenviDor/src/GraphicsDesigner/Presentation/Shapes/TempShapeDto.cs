using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.DeviceTag;
using FenviDor.Font;
using FenviDor.Models.HMI;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes {

/// <summary>
/// Factory of HistoryDataTableTypesDto
/// </summary>
public static class HistoryDataTableTypesExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="historyDataTableTypes">runtime object</param>
    /// <returns>dto</returns>
    public static HistoryDataTableTypesDto ToDto(this HistoryDataTableTypes historyDataTableTypes) {
        // Each arm maps by member name, not by numeric value, so the two enums may order or number
        // their members differently. A value outside the named members, such as one cast from an
        // int, reaches the discard arm and throws InvalidCastException instead of being passed
        // through. Adding a member to HistoryDataTableTypes needs a matching arm here and in
        // FromDto, or saving that value throws.
        return historyDataTableTypes switch {
            HistoryDataTableTypes.RowNo => HistoryDataTableTypesDto.RowNo,
            HistoryDataTableTypes.Series => HistoryDataTableTypesDto.Series,
            HistoryDataTableTypes.Date => HistoryDataTableTypesDto.Date,
            HistoryDataTableTypes.Time => HistoryDataTableTypesDto.Time,
            HistoryDataTableTypes.Channel => HistoryDataTableTypesDto.Channel,
            _ => throw new System.InvalidCastException("unknown type:" + historyDataTableTypes.GetType()?.ToString() + "." + historyDataTableTypes.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="historyDataTableTypesDto">dto</param>
    /// <returns>runtime object</returns>
    public static HistoryDataTableTypes FromDto(this HistoryDataTableTypesDto historyDataTableTypesDto) {
        // The arms list Series first and RowNo last, unlike ToDto. Order does not matter here
        // because every pattern is a distinct constant. A stored number with no named
        // HistoryDataTableTypesDto member, for example from a newer file, throws rather than
        // loading as a default.
        return historyDataTableTypesDto switch {
            HistoryDataTableTypesDto.Series => HistoryDataTableTypes.Series,
            HistoryDataTableTypesDto.Date => HistoryDataTableTypes.Date,
            HistoryDataTableTypesDto.Time => HistoryDataTableTypes.Time,
            HistoryDataTableTypesDto.Channel => HistoryDataTableTypes.Channel,
            HistoryDataTableTypesDto.RowNo => HistoryDataTableTypes.RowNo,
            _ => throw new System.InvalidCastException("unknown type:" + historyDataTableTypesDto.GetType()?.ToString() + "." + historyDataTableTypesDto.ToString())
        };
    }
}

/// <summary>
/// Factory of HistoryDataTimeFormatDto
/// </summary>
public static class HistoryDataTimeFormatExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="historyDataTimeFormat">runtime object</param>
    /// <returns>dto</returns>
    public static HistoryDataTimeFormatDto ToDto(this HistoryDataTimeFormat historyDataTimeFormat) {
        // The mapping is one-to-one by name over three members. Any other numeric value throws
        // InvalidCastException. The message names the enum type and the value as ToString gives
        // it, which is the bare number for an unnamed value.
        return historyDataTimeFormat switch {
            HistoryDataTimeFormat.Hour_Min_Second => HistoryDataTimeFormatDto.Hour_Min_Second,
            HistoryDataTimeFormat.Hour_Min => HistoryDataTimeFormatDto.Hour_Min,
            HistoryDataTimeFormat.Hour_Min_Sec_MicSec => HistoryDataTimeFormatDto.Hour_Min_Sec_MicSec,
            _ => throw new System.InvalidCastException("unknown type:" + historyDataTimeFormat.GetType()?.ToString() + "." + historyDataTimeFormat.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="historyDataTimeFormatDto">dto</param>
    /// <returns>runtime object</returns>
    public static HistoryDataTimeFormat FromDto(this HistoryDataTimeFormatDto historyDataTimeFormatDto) {
        // This is the inverse of HistoryDataTimeFormatExtension.ToDto. A round trip returns the
        // same named member. A value absent from this list fails the load with
        // InvalidCastException.
        return historyDataTimeFormatDto switch {
            HistoryDataTimeFormatDto.Hour_Min_Second => HistoryDataTimeFormat.Hour_Min_Second,
            HistoryDataTimeFormatDto.Hour_Min => HistoryDataTimeFormat.Hour_Min,
            HistoryDataTimeFormatDto.Hour_Min_Sec_MicSec => HistoryDataTimeFormat.Hour_Min_Sec_MicSec,
            _ => throw new System.InvalidCastException("unknown type:" + historyDataTimeFormatDto.GetType()?.ToString() + "." + historyDataTimeFormatDto.ToString())
        };
    }
}

/// <summary>
/// Factory of PointTypeDto
/// </summary>
public static class PointTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="pointType">runtime object</param>
    /// <returns>dto</returns>
    public static PointTypeDto ToDto(this PointType pointType) {
        // All point shapes are matched by name, so members can be renumbered in either
        // enum without changing the result. A shape added to PointType and not listed here makes
        // ToDto throw whenever an element using that shape is saved.
        return pointType switch {
            PointType.SolidRound => PointTypeDto.SolidRound,
            PointType.SolidRectangle => PointTypeDto.SolidRectangle,
            PointType.SolidTriangle => PointTypeDto.SolidTriangle,
            PointType.Round => PointTypeDto.Round,
            PointType.Rectangle => PointTypeDto.Rectangle,
            PointType.Triangle => PointTypeDto.Triangle,
            PointType.CrossLine => PointTypeDto.CrossLine,
            PointType.OneHorizontal => PointTypeDto.OneHorizontal,
            PointType.TwoHorizontal => PointTypeDto.TwoHorizontal,
            PointType.ThreeHorizontal => PointTypeDto.ThreeHorizontal,
            PointType.OneVertical => PointTypeDto.OneVertical,
            PointType.UpArrow => PointTypeDto.UpArrow,
            PointType.DownArrow => PointTypeDto.DownArrow,
            PointType.空心五边形 => PointTypeDto.空心五边形,
            PointType.空心星形 => PointTypeDto.空心星形,
            PointType.空心六边形 => PointTypeDto.空心六边形,
            PointType.实心醒目三角形 => PointTypeDto.实心醒目三角形,
            PointType.实心醒目圆形 => PointTypeDto.实心醒目圆形,
            PointType.实心醒目星形 => PointTypeDto.实心醒目星形,
            PointType.实心醒目五边 => PointTypeDto.实心醒目五边,
            PointType.实心时钟指针 => PointTypeDto.实心时钟指针,
            PointType.实心醒目六边 => PointTypeDto.实心醒目六边,
            _ => throw new System.InvalidCastException("unknown type:" + pointType.GetType()?.ToString() + "." + pointType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="pointTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static PointType FromDto(this PointTypeDto pointTypeDto) {
        // This must list the same names as ToDto so that every stored shape converts
        // back. A numeric value with no PointTypeDto name throws InvalidCastException. It does not
        // fall back to a default shape.
        return pointTypeDto switch {
            PointTypeDto.SolidRound => PointType.SolidRound,
            PointTypeDto.SolidRectangle => PointType.SolidRectangle,
            PointTypeDto.SolidTriangle => PointType.SolidTriangle,
            PointTypeDto.Round => PointType.Round,
            PointTypeDto.Rectangle => PointType.Rectangle,
            PointTypeDto.Triangle => PointType.Triangle,
            PointTypeDto.CrossLine => PointType.CrossLine,
            PointTypeDto.OneHorizontal => PointType.OneHorizontal,
            PointTypeDto.TwoHorizontal => PointType.TwoHorizontal,
            PointTypeDto.ThreeHorizontal => PointType.ThreeHorizontal,
            PointTypeDto.OneVertical => PointType.OneVertical,
            PointTypeDto.UpArrow => PointType.UpArrow,
            PointTypeDto.DownArrow => PointType.DownArrow,
            PointTypeDto.空心五边形 => PointType.空心五边形,
            PointTypeDto.空心星形 => PointType.空心星形,
            PointTypeDto.空心六边形 => PointType.空心六边形,
            PointTypeDto.实心醒目三角形 => PointType.实心醒目三角形,
            PointTypeDto.实心醒目圆形 => PointType.实心醒目圆形,
            PointTypeDto.实心醒目星形 => PointType.实心醒目星形,
            PointTypeDto.实心醒目五边 => PointType.实心醒目五边,
            PointTypeDto.实心时钟指针 => PointType.实心时钟指针,
            PointTypeDto.实心醒目六边 => PointType.实心醒目六边,
            _ => throw new System.InvalidCastException("unknown type:" + pointTypeDto.GetType()?.ToString() + "." + pointTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of PopupTypeDto
/// </summary>
public static class PopupTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="popupType">runtime object</param>
    /// <returns>dto</returns>
    public static PopupTypeDto ToDto(this PopupType popupType) {
        // Only Down and Up are accepted. Any other value, including a default(PopupType) that is
        // not one of them, throws InvalidCastException.
        return popupType switch {
            PopupType.Down => PopupTypeDto.Down,
            PopupType.Up => PopupTypeDto.Up,
            _ => throw new System.InvalidCastException("unknown type:" + popupType.GetType()?.ToString() + "." + popupType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="popupTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static PopupType FromDto(this PopupTypeDto popupTypeDto) {
        // This is the inverse of PopupTypeExtension.ToDto. A stored value other than Down or Up
        // stops the conversion with InvalidCastException.
        return popupTypeDto switch {
            PopupTypeDto.Down => PopupType.Down,
            PopupTypeDto.Up => PopupType.Up,
            _ => throw new System.InvalidCastException("unknown type:" + popupTypeDto.GetType()?.ToString() + "." + popupTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of ScalePositionTypeDto
/// </summary>
public static class ScalePositionTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="scalePositionType">runtime object</param>
    /// <returns>dto</returns>
    public static ScalePositionTypeDto ToDto(this ScalePositionType scalePositionType) {
        // Seven positions are mapped by name. The set mixes linear sides (Up, Down, Left, Right)
        // with radial ones (Inside, Outside, Center), and all of them are carried across unchanged
        // whatever the scale type is.
        return scalePositionType switch {
            ScalePositionType.Up => ScalePositionTypeDto.Up,
            ScalePositionType.Down => ScalePositionTypeDto.Down,
            ScalePositionType.Left => ScalePositionTypeDto.Left,
            ScalePositionType.Right => ScalePositionTypeDto.Right,
            ScalePositionType.Inside => ScalePositionTypeDto.Inside,
            ScalePositionType.Outside => ScalePositionTypeDto.Outside,
            ScalePositionType.Center => ScalePositionTypeDto.Center,
            ScalePositionType.InwardInside => ScalePositionTypeDto.InwardInside,
            ScalePositionType.OutsideIn => ScalePositionTypeDto.OutsideIn,
            ScalePositionType.InwardOutside => ScalePositionTypeDto.InwardOutside,
            ScalePositionType.OutsideOut => ScalePositionTypeDto.OutsideOut,
            ScalePositionType.InAndOut => ScalePositionTypeDto.InAndOut,
            ScalePositionType.OuterCircle => ScalePositionTypeDto.OuterCircle,
            ScalePositionType.ThreeDimension => ScalePositionTypeDto.ThreeDimension,
            ScalePositionType.BottomLeft => ScalePositionTypeDto.BottomLeft,
            ScalePositionType.BottomRight => ScalePositionTypeDto.BottomRight,
            ScalePositionType.TopRight => ScalePositionTypeDto.TopRight,
            ScalePositionType.TopLeft => ScalePositionTypeDto.TopLeft,
            ScalePositionType.All => ScalePositionTypeDto.All,
            _ => throw new System.InvalidCastException("unknown type:" + scalePositionType.GetType()?.ToString() + "." + scalePositionType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="scalePositionTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static ScalePositionType FromDto(this ScalePositionTypeDto scalePositionTypeDto) {
        // This is the inverse of ScalePositionTypeExtension.ToDto over the same seven names. An
        // unnamed value throws InvalidCastException.
        return scalePositionTypeDto switch {
            ScalePositionTypeDto.Up => ScalePositionType.Up,
            ScalePositionTypeDto.Down => ScalePositionType.Down,
            ScalePositionTypeDto.Left => ScalePositionType.Left,
            ScalePositionTypeDto.Right => ScalePositionType.Right,
            ScalePositionTypeDto.Inside => ScalePositionType.Inside,
            ScalePositionTypeDto.Outside => ScalePositionType.Outside,
            ScalePositionTypeDto.Center => ScalePositionType.Center,
            ScalePositionTypeDto.InwardInside => ScalePositionType.InwardInside,
            ScalePositionTypeDto.OutsideIn => ScalePositionType.OutsideIn,
            ScalePositionTypeDto.InwardOutside => ScalePositionType.InwardOutside,
            ScalePositionTypeDto.OutsideOut => ScalePositionType.OutsideOut,
            ScalePositionTypeDto.InAndOut => ScalePositionType.InAndOut,
            ScalePositionTypeDto.OuterCircle => ScalePositionType.OuterCircle,
            ScalePositionTypeDto.ThreeDimension => ScalePositionType.ThreeDimension,
            ScalePositionTypeDto.BottomLeft => ScalePositionType.BottomLeft,
            ScalePositionTypeDto.BottomRight => ScalePositionType.BottomRight,
            ScalePositionTypeDto.TopRight => ScalePositionType.TopRight,
            ScalePositionTypeDto.TopLeft => ScalePositionType.TopLeft,
            ScalePositionTypeDto.All => ScalePositionType.All,
            _ => throw new System.InvalidCastException("unknown type:" + scalePositionTypeDto.GetType()?.ToString() + "." + scalePositionTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of ScaleTypeDto
/// </summary>
public static class ScaleTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="scaleType">runtime object</param>
    /// <returns>dto</returns>
    public static ScaleTypeDto ToDto(this ScaleType scaleType) {
        // Four scale shapes are mapped by name. An unlisted value throws, so a new ScaleType
        // member needs arms here and in FromDto before such a scale can be saved.
        return scaleType switch {
            ScaleType.Horizontal => ScaleTypeDto.Horizontal,
            ScaleType.Vertical => ScaleTypeDto.Vertical,
            ScaleType.Arc => ScaleTypeDto.Arc,
            ScaleType.Circle => ScaleTypeDto.Circle,
            ScaleType.LeftUp => ScaleTypeDto.LeftUp,
            ScaleType.RightDown => ScaleTypeDto.RightDown,
            ScaleType.Semicircle => ScaleTypeDto.Semicircle,
            ScaleType.FastenDownRight => ScaleTypeDto.FastenDownRight,
            ScaleType.Time => ScaleTypeDto.Time,
            ScaleType.Logarithmic => ScaleTypeDto.Logarithmic,
            ScaleType.Linear => ScaleTypeDto.Linear,
            ScaleType.Free => ScaleTypeDto.Free,
            ScaleType.WithinPolygon => ScaleTypeDto.WithinPolygon,
            _ => throw new System.InvalidCastException("unknown type:" + scaleType.GetType()?.ToString() + "." + scaleType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="scaleTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static ScaleType FromDto(this ScaleTypeDto scaleTypeDto) {
        // This is the inverse of ScaleTypeExtension.ToDto. A stored number that is not one of the
        // four named members throws InvalidCastException.
        return scaleTypeDto switch {
            ScaleTypeDto.Horizontal => ScaleType.Horizontal,
            ScaleTypeDto.Vertical => ScaleType.Vertical,
            ScaleTypeDto.Arc => ScaleType.Arc,
            ScaleTypeDto.Circle => ScaleType.Circle,
            ScaleTypeDto.LeftUp => ScaleType.LeftUp,
            ScaleTypeDto.RightDown => ScaleType.RightDown,
            ScaleTypeDto.Semicircle => ScaleType.Semicircle,
            ScaleTypeDto.FastenDownRight => ScaleType.FastenDownRight,
            ScaleTypeDto.Time => ScaleType.Time,
            ScaleTypeDto.Logarithmic => ScaleType.Logarithmic,
            ScaleTypeDto.Linear => ScaleType.Linear,
            ScaleTypeDto.Free => ScaleType.Free,
            ScaleTypeDto.WithinPolygon => ScaleType.WithinPolygon,
            _ => throw new System.InvalidCastException("unknown type:" + scaleTypeDto.GetType()?.ToString() + "." + scaleTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of ScaleValueTypeDto
/// </summary>
public static class ScaleValueTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="scaleValueType">runtime object</param>
    /// <returns>dto</returns>
    public static ScaleValueTypeDto ToDto(this ScaleValueType scaleValueType) {
        // Constant and Variables map one-to-one. Any other value throws InvalidCastException.
        return scaleValueType switch {
            ScaleValueType.Constant => ScaleValueTypeDto.Constant,
            ScaleValueType.Variables => ScaleValueTypeDto.Variables,
            _ => throw new System.InvalidCastException("unknown type:" + scaleValueType.GetType()?.ToString() + "." + scaleValueType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="scaleValueTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static ScaleValueType FromDto(this ScaleValueTypeDto scaleValueTypeDto) {
        // This is the inverse of ScaleValueTypeExtension.ToDto. Unnamed stored values throw
        // instead of loading as Constant.
        return scaleValueTypeDto switch {
            ScaleValueTypeDto.Constant => ScaleValueType.Constant,
            ScaleValueTypeDto.Variables => ScaleValueType.Variables,
            _ => throw new System.InvalidCastException("unknown type:" + scaleValueTypeDto.GetType()?.ToString() + "." + scaleValueTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of SingleSelectorTextSourceTypeDto
/// </summary>
public static class SingleSelectorTextSourceTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="singleSelectorTextSourceType">runtime object</param>
    /// <returns>dto</returns>
    public static SingleSelectorTextSourceTypeDto ToDto(this SingleSelectorTextSourceType singleSelectorTextSourceType) {
        // Only TextLib and Tag are accepted. Any other value throws InvalidCastException.
        return singleSelectorTextSourceType switch {
            SingleSelectorTextSourceType.TextLib => SingleSelectorTextSourceTypeDto.TextLib,
            SingleSelectorTextSourceType.Tag => SingleSelectorTextSourceTypeDto.Tag,
            _ => throw new System.InvalidCastException("unknown type:" + singleSelectorTextSourceType.GetType()?.ToString() + "." + singleSelectorTextSourceType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="singleSelectorTextSourceTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static SingleSelectorTextSourceType FromDto(this SingleSelectorTextSourceTypeDto singleSelectorTextSourceTypeDto) {
        // This is the inverse of SingleSelectorTextSourceTypeExtension.ToDto. Unnamed stored
        // values throw InvalidCastException.
        return singleSelectorTextSourceTypeDto switch {
            SingleSelectorTextSourceTypeDto.TextLib => SingleSelectorTextSourceType.TextLib,
            SingleSelectorTextSourceTypeDto.Tag => SingleSelectorTextSourceType.Tag,
            _ => throw new System.InvalidCastException("unknown type:" + singleSelectorTextSourceTypeDto.GetType()?.ToString() + "." + singleSelectorTextSourceTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of SlidingShuttleDirectionDto
/// </summary>
public static class SlidingShuttleDirectionExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="slidingShuttleDirection">runtime object</param>
    /// <returns>dto</returns>
    public static SlidingShuttleDirectionDto ToDto(this SlidingShuttleDirection slidingShuttleDirection) {
        // Clockwise and Anticlockwise map by name. Any other value throws InvalidCastException.
        return slidingShuttleDirection switch {
            SlidingShuttleDirection.Clockwise => SlidingShuttleDirectionDto.Clockwise,
            SlidingShuttleDirection.Anticlockwise => SlidingShuttleDirectionDto.Anticlockwise,
            _ => throw new System.InvalidCastException("unknown type:" + slidingShuttleDirection.GetType()?.ToString() + "." + slidingShuttleDirection.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="slidingShuttleDirectionDto">dto</param>
    /// <returns>runtime object</returns>
    public static SlidingShuttleDirection FromDto(this SlidingShuttleDirectionDto slidingShuttleDirectionDto) {
        // This is the inverse of SlidingShuttleDirectionExtension.ToDto. Unnamed stored values
        // throw InvalidCastException.
        return slidingShuttleDirectionDto switch {
            SlidingShuttleDirectionDto.Clockwise => SlidingShuttleDirection.Clockwise,
            SlidingShuttleDirectionDto.Anticlockwise => SlidingShuttleDirection.Anticlockwise,
            _ => throw new System.InvalidCastException("unknown type:" + slidingShuttleDirectionDto.GetType()?.ToString() + "." + slidingShuttleDirectionDto.ToString())
        };
    }
}

/// <summary>
/// Factory of SlidingSlidingDirectionDto
/// </summary>
public static class SlidingSlidingDirectionExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="slidingSlidingDirection">runtime object</param>
    /// <returns>dto</returns>
    public static SlidingSlidingDirectionDto ToDto(this SlidingSlidingDirection slidingSlidingDirection) {
        // The four edges map by name. Any other value throws InvalidCastException.
        return slidingSlidingDirection switch {
            SlidingSlidingDirection.Top => SlidingSlidingDirectionDto.Top,
            SlidingSlidingDirection.Bottom => SlidingSlidingDirectionDto.Bottom,
            SlidingSlidingDirection.Left => SlidingSlidingDirectionDto.Left,
            SlidingSlidingDirection.Right => SlidingSlidingDirectionDto.Right,
            _ => throw new System.InvalidCastException("unknown type:" + slidingSlidingDirection.GetType()?.ToString() + "." + slidingSlidingDirection.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="slidingSlidingDirectionDto">dto</param>
    /// <returns>runtime object</returns>
    public static SlidingSlidingDirection FromDto(this SlidingSlidingDirectionDto slidingSlidingDirectionDto) {
        // This is the inverse of SlidingSlidingDirectionExtension.ToDto over the same four edges.
        // Unnamed stored values throw InvalidCastException.
        return slidingSlidingDirectionDto switch {
            SlidingSlidingDirectionDto.Top => SlidingSlidingDirection.Top,
            SlidingSlidingDirectionDto.Bottom => SlidingSlidingDirection.Bottom,
            SlidingSlidingDirectionDto.Left => SlidingSlidingDirection.Left,
            SlidingSlidingDirectionDto.Right => SlidingSlidingDirection.Right,
            _ => throw new System.InvalidCastException("unknown type:" + slidingSlidingDirectionDto.GetType()?.ToString() + "." + slidingSlidingDirectionDto.ToString())
        };
    }
}

/// <summary>
/// Factory of SlidingTypeDto
/// </summary>
public static class SlidingTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="slidingType">runtime object</param>
    /// <returns>dto</returns>
    public static SlidingTypeDto ToDto(this SlidingType slidingType) {
        // Sliding and Shuttle map by name. Any other value throws InvalidCastException.
        return slidingType switch {
            SlidingType.Sliding => SlidingTypeDto.Sliding,
            SlidingType.Shuttle => SlidingTypeDto.Shuttle,
            _ => throw new System.InvalidCastException("unknown type:" + slidingType.GetType()?.ToString() + "." + slidingType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="slidingTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static SlidingType FromDto(this SlidingTypeDto slidingTypeDto) {
        // This is the inverse of SlidingTypeExtension.ToDto. Unnamed stored values throw
        // InvalidCastException.
        return slidingTypeDto switch {
            SlidingTypeDto.Sliding => SlidingType.Sliding,
            SlidingTypeDto.Shuttle => SlidingType.Shuttle,
            _ => throw new System.InvalidCastException("unknown type:" + slidingTypeDto.GetType()?.ToString() + "." + slidingTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of StateAttribTypeDto
/// </summary>
public static class StateAttribTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="stateAttribType">runtime object</param>
    /// <returns>dto</returns>
    public static StateAttribTypeDto ToDto(this StateAttribType stateAttribType) {
        // ListingAndCheckBox and DropDownListing map by name. Any other value throws
        // InvalidCastException.
        return stateAttribType switch {
            StateAttribType.ListingAndCheckBox => StateAttribTypeDto.ListingAndCheckBox,
            StateAttribType.DropDownListing => StateAttribTypeDto.DropDownListing,
            StateAttribType.Text => StateAttribTypeDto.Text,
            StateAttribType.Graphics => StateAttribTypeDto.Graphics,
            StateAttribType.Bit => StateAttribTypeDto.Bit,
            _ => throw new System.InvalidCastException("unknown type:" + stateAttribType.GetType()?.ToString() + "." + stateAttribType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="stateAttribTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static StateAttribType FromDto(this StateAttribTypeDto stateAttribTypeDto) {
        // This is the inverse of StateAttribTypeExtension.ToDto. Unnamed stored values throw
        // InvalidCastException.
        return stateAttribTypeDto switch {
            StateAttribTypeDto.ListingAndCheckBox => StateAttribType.ListingAndCheckBox,
            StateAttribTypeDto.DropDownListing => StateAttribType.DropDownListing,
            StateAttribTypeDto.Text => StateAttribType.Text,
            StateAttribTypeDto.Graphics => StateAttribType.Graphics,
            StateAttribTypeDto.Bit => StateAttribType.Bit,
            _ => throw new System.InvalidCastException("unknown type:" + stateAttribTypeDto.GetType()?.ToString() + "." + stateAttribTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of TableSelectedTypeDto
/// </summary>
public static class TableSelectedTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="tableSelectedType">runtime object</param>
    /// <returns>dto</returns>
    public static TableSelectedTypeDto ToDto(this TableSelectedType tableSelectedType) {
        // Row, column and unit selection map by name. Any other value throws InvalidCastException.
        return tableSelectedType switch {
            TableSelectedType.SelectedRow => TableSelectedTypeDto.SelectedRow,
            TableSelectedType.SelectedColumn => TableSelectedTypeDto.SelectedColumn,
            TableSelectedType.SelectedUnit => TableSelectedTypeDto.SelectedUnit,
            TableSelectedType.Grid => TableSelectedTypeDto.Grid,
            TableSelectedType.Tab => TableSelectedTypeDto.Tab,
            TableSelectedType.All => TableSelectedTypeDto.All,
            TableSelectedType.None => TableSelectedTypeDto.None,
            TableSelectedType.Single => TableSelectedTypeDto.Single,
            _ => throw new System.InvalidCastException("unknown type:" + tableSelectedType.GetType()?.ToString() + "." + tableSelectedType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="tableSelectedTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static TableSelectedType FromDto(this TableSelectedTypeDto tableSelectedTypeDto) {
        // This is the inverse of TableSelectedTypeExtension.ToDto over the same three members.
        // Unnamed stored values throw InvalidCastException.
        return tableSelectedTypeDto switch {
            TableSelectedTypeDto.SelectedRow => TableSelectedType.SelectedRow,
            TableSelectedTypeDto.SelectedColumn => TableSelectedType.SelectedColumn,
            TableSelectedTypeDto.SelectedUnit => TableSelectedType.SelectedUnit,
            TableSelectedTypeDto.Grid => TableSelectedType.Grid,
            TableSelectedTypeDto.Tab => TableSelectedType.Tab,
            TableSelectedTypeDto.All => TableSelectedType.All,
            TableSelectedTypeDto.None => TableSelectedType.None,
            TableSelectedTypeDto.Single => TableSelectedType.Single,
            _ => throw new System.InvalidCastException("unknown type:" + tableSelectedTypeDto.GetType()?.ToString() + "." + tableSelectedTypeDto.ToString())
        };
    }
}

/// <summary>
/// Factory of TimeFormatDto
/// </summary>
public static class TimeFormatExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="timeFormat">runtime object</param>
    /// <returns>dto</returns>
    public static TimeFormatDto ToDto(this TimeFormat timeFormat) {
        // Three formats map by name. Any other value throws InvalidCastException. This enum is
        // separate from HistoryDataTimeFormat and is converted on its own.
        return timeFormat switch {
            TimeFormat.HHMMSS => TimeFormatDto.HHMMSS,
            TimeFormat.HHMM => TimeFormatDto.HHMM,
            TimeFormat.HHMMSSMS => TimeFormatDto.HHMMSSMS,
            _ => throw new System.InvalidCastException("unknown type:" + timeFormat.GetType()?.ToString() + "." + timeFormat.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="timeFormatDto">dto</param>
    /// <returns>runtime object</returns>
    public static TimeFormat FromDto(this TimeFormatDto timeFormatDto) {
        // This is the inverse of TimeFormatExtension.ToDto. Unnamed stored values throw
        // InvalidCastException.
        return timeFormatDto switch {
            TimeFormatDto.HHMMSS => TimeFormat.HHMMSS,
            TimeFormatDto.HHMM => TimeFormat.HHMM,
            TimeFormatDto.HHMMSSMS => TimeFormat.HHMMSSMS,
            _ => throw new System.InvalidCastException("unknown type:" + timeFormatDto.GetType()?.ToString() + "." + timeFormatDto.ToString())
        };
    }
}

/// <summary>
/// Factory of ValuesTypeDto
/// </summary>
public static class ValuesTypeExtension {
    /// <summary>
    /// Convert runtime object to dto.
    /// </summary>
    /// <param name="valuesType">runtime object</param>
    /// <returns>dto</returns>
    public static ValuesTypeDto ToDto(this ValuesType valuesType) {
        // Constant and Variables map by name. This is a separate enum from ScaleValueType even
        // though the member names are the same. Any other value throws InvalidCastException.
        return valuesType switch {
            ValuesType.Constant => ValuesTypeDto.Constant,
            ValuesType.Variables => ValuesTypeDto.Variables,
            _ => throw new System.InvalidCastException("unknown type:" + valuesType.GetType()?.ToString() + "." + valuesType.ToString())
        };
    }

    /// <summary>
    /// Convert dto to runtime object.
    /// </summary>
    /// <param name="valuesTypeDto">dto</param>
    /// <returns>runtime object</returns>
    public static ValuesType FromDto(this ValuesTypeDto valuesTypeDto) {
        // This is the inverse of ValuesTypeExtension.ToDto. Unnamed stored values throw
        // InvalidCastException.
        return valuesTypeDto switch {
            ValuesTypeDto.Constant => ValuesType.Constant,
            ValuesTypeDto.Variables => ValuesType.Variables,
            _ => throw new System.InvalidCastException("unknown type:" + valuesTypeDto.GetType()?.ToString() + "." + valuesTypeDto.ToString())
        };
    }
}

}

namespace FenviDor.DeviceTag {

/// <summary>
/// DataTypeCategoryData is a data type category item.
/// Contain with many data type item.
/// </summary>
[DataContract(Name = "DataTypeCategoryData", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class DataTypeCategoryDataDto {
    /// <summary>
    /// The name of tag.
    /// </summary>
    [DataMember(Name = "Name", EmitDefaultValue = false)]
    public string Name { get; set; }

    /// <summary>
    /// The child items of the data type.
    /// </summary>
    [DataMember(Name = "DataTypes", EmitDefaultValue = false)]
    public List<DataTypeDataDto> DataTypes { get; set; }
}

/// <summary>
/// DataTypeData is a data type item.
/// </summary>
[DataContract(Name = "DataTypeData", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class DataTypeDataDto {
    /// <summary>
    /// The name of tag.
    /// </summary>
    [DataMember(Name = "Name", EmitDefaultValue = false)]
    public string Name { get; set; }

    /// <summary>
    /// The description of data type.
    /// </summary>
    [DataMember(Name = "Description", EmitDefaultValue = false)]
    public string Description { get; set; }

    /// <summary>
    /// The data type members of data type.
    /// </summary>
    [DataMember(Name = "Members", EmitDefaultValue = false)]
    public List<DataTypeMemberDataDto> Members { get; set; }
}

/// <summary>
/// DataTypeMemberData is a data type member item.
/// </summary>
[DataContract(Name = "DataTypeMemberData", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class DataTypeMemberDataDto {
    /// <summary>
    /// The name of tag.
    /// </summary>
    [DataMember(Name = "Name", EmitDefaultValue = false)]
    public string Name { get; set; }

    /// <summary>
    /// The description of data type member.
    /// </summary>
    [DataMember(Name = "Description", EmitDefaultValue = false)]
    public string Description { get; set; }

    /// <summary>
    /// The data type of data type member.
    /// </summary>
    [DataMember(Name = "DataType", EmitDefaultValue = false)]
    public string DataType { get; set; }
}

/// <summary>
/// DeviceTagData is a tag category item.
/// Contain with many data type item.
/// </summary>
[DataContract(Name = "DeviceTagData", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class DeviceTagDataDto {
    /// <summary>
    /// The device id which this tag category contained.
    /// </summary>
    [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
    public int DeviceId { get; set; }

    /// <summary>
    /// The device tag items of tag category.
    /// </summary>
    [DataMember(Name = "TagItems", EmitDefaultValue = false)]
    public List<DeviceTagItemDataDto> TagItems { get; set; }

    /// <summary>
    /// The child items of the tag category.
    /// </summary>
    [DataMember(Name = "Children", EmitDefaultValue = false)]
    public List<DataTypeCategoryDataDto> Children { get; set; }
}

/// <summary>
/// DeviceTagItemData is a device tag item.
/// </summary>
[DataContract(Name = "DeviceTagData", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class DeviceTagItemDataDto {
    /// <summary>
    /// The name of device tag.
    /// </summary>
    [DataMember(Name = "Name", EmitDefaultValue = false)]
    public string Name { get; set; }

    /// <summary>
    /// The type of device tag.
    /// </summary>
    [DataMember(Name = "Type", EmitDefaultValue = false)]
    public string Type { get; set; }

    /// <summary>
    /// The station number of device tag.
    /// </summary>
    [DataMember(Name = "StationNo", EmitDefaultValue = false, Order = 1)]
    public int StationNo { get; set; }

    /// <summary>
    /// The version of tag item;
    /// </summary>
    [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
    public int Version { get; set; }
}

/// <summary>
/// DeviceTagLibraryCategoryDto is the category of device tag library.
/// </summary>
[DataContract(Name = "DeviceTagLibraryCategory", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class DeviceTagLibraryCategoryDto {
    /// <summary>
    /// The device type of device tag library category.
    /// </summary>
    [DataMember(Name = "DeviceType", EmitDefaultValue = false)]
    public HmiDeviceTypeDto DeviceType { get; set; }

    /// <summary>
    /// The tags of device tag library category.
    /// </summary>
    [DataMember(Name = "Tags", EmitDefaultValue = false)]
    public List<DeviceTagDataDto> Tags { get; set; }
}

/// <summary>
/// DeviceTagLibraryDto is the device tag library.
/// </summary>
[DataContract(Name = "DeviceTagLibrary", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class DeviceTagLibraryDto {
    /// <summary>
    /// The device tag library categorys.
    /// </summary>
    [DataMember(Name = "Categorys", EmitDefaultValue = false)]
    public List<DeviceTagLibraryCategoryDto> Categorys { get; set; }
}

}

namespace FenviDor.Font {

/// <summary>
/// NewFontAdvancedSettingsDto contains the settings for advanced font options.
/// </summary>
[DataContract(Name = "AdvancedSettings", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class NewFontAdvancedSettingsDto {
    /// <summary>
    /// Gets or sets a value indicating whether horizontal scailing is used.
    /// </summary>
    [DataMember(Name = "UseHorizontalScaling", EmitDefaultValue = false)]
    public bool UseHorizontalScaling { get; set; }

    /// <summary>
    /// Gets or sets the horizontal scaling factor.
    /// </summary>
    [DataMember(Name = "HorizontalScaling", EmitDefaultValue = false)]
    public int HorizontalScaling { get; set; }

    /// <summary>
    /// Gets or sets the line space.
    /// </summary>
    [DataMember(Name = "LineSpace", EmitDefaultValue = false)]
    public int LineSpace { get; set; }

    /// <summary>
    /// Gets or sets the word space.
    /// </summary>
    [DataMember(Name = "WordSpace", EmitDefaultValue = false)]
    public int WordSpace { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether shadow effect is used.
    /// </summary>
    [DataMember(Name = "UseShadow", EmitDefaultValue = false)]
    public bool UseShadow { get; set; }

    /// <summary>
    /// Gets or sets the shadow font settings.
    /// </summary>
    [DataMember(Name = "Shadow", EmitDefaultValue = false)]
    public NewFontShadowSettingsDto Shadow { get; set; }
}

/// <summary>
/// NewFontPostionDto contains the settings for font positioning.
/// </summary>
[DataContract(Name = "NewFontPostion", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class NewFontPostionDto {

    /// <summary>
    /// Gets or sets the horizontal alignment settings.
    /// </summary>
    [DataMember(Name = "HorizontalAlignmentType", EmitDefaultValue = false)]
    public NumericCharHorizontalAlignmentTypeDto HorizontalAlignmentType { get; set; }

    /// <summary>
    /// Gets or sets the horizontal margin.
    /// </summary>
    [DataMember(Name = "HorizontalMargin", EmitDefaultValue = false)]
    public int HorizontalMargin { get; set; }

    /// <summary>
    /// Gets or sets the vertical alignment settings.
    /// </summary>
    [DataMember(Name = "VerticalAlignmentType", EmitDefaultValue = false)]
    public NumericCharVerticalAlignmentTypeDto VerticalAlignmentType { get; set; }

    /// <summary>
    /// Gets or sets the vertical margin.
    /// </summary>
    [DataMember(Name = "VerticalMargin", EmitDefaultValue = false)]
    public int VerticalMargin { get; set; }
}

/// <summary>
/// NewFontWithFontStyleDto contains the settings for font styling.
/// </summary>
[DataContract(Name = "NewFontWithFontStyle", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class NewFontWithFontStyleDto {
        
    /// <summary>
    /// Gets or sets a value indicating whether the font style is used.
    /// </summary>
    [DataMember(Name = "UseFontStyle", EmitDefaultValue = false)]
    public bool UseFontStyle { get; set; }

    /// <summary>
    /// Gets or sets the font style name.
    /// </summary>
    [DataMember(Name = "FontStyleName", EmitDefaultValue = false)]
    public string FontStyleName { get; set; }

    /// <summary>
    /// Gets or sets the font settings.
    /// </summary>
    [DataMember(Name = "Font", EmitDefaultValue = false)]
    public NewFontDto Font { get; set; }
}

/// <summary>
/// NewFontDto contains the settings for a font.
/// </summary>
[DataContract(Name = "NewFont", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class NewFontDto {
        
    /// <summary>
    /// Gets or sets the font type.
    /// </summary>
    [DataMember(Name = "FontType", EmitDefaultValue = false)]
    public FontTypeDto FontType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the font is monospaced.
    /// </summary>
    [DataMember(Name = "IsMonospaced", EmitDefaultValue = false)]
    public bool IsMonospaced { get; set; }

    /// <summary>
    /// Gets or sets the font name.
    /// </summary>
    [DataMember(Name = "FontName", EmitDefaultValue = false)]
    public string FontName { get; set; }

    /// <summary>
    /// Gets or sets the font size.
    /// </summary>
    [DataMember(Name = "FontSize", EmitDefaultValue = false)]
    public double FontSize { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the font is bold.
    /// </summary>
    [DataMember(Name = "IsBold", EmitDefaultValue = false)]
    public bool IsBold { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the font is italic.
    /// </summary>
    [DataMember(Name = "IsItalic", EmitDefaultValue = false)]
    public bool IsItalic { get; set; }

    /// <summary>
    /// Gets or sets the font color.
    /// </summary>
    [DataMember(Name = "FontColor", EmitDefaultValue = false)]
    public string FontColor { get; set; }

    /// <summary>
    /// Gets or sets the font alignment settings.
    /// </summary>
    [DataMember(Name = "Alignment", EmitDefaultValue = false)]
    public FontAlignmentDto Alignment { get; set; }

    /// <summary>
    /// Gets or sets the advanced font settings.
    /// </summary>
    [DataMember(Name = "Advanced", EmitDefaultValue = false)]
    public NewFontAdvancedSettingsDto Advanced { get; set; }

    /// <summary>
    /// Gets or sets the version number.
    /// </summary>
    [DataMember(Name = "Version", EmitDefaultValue = false)]
    public int Version { get; set; }

    /// <summary>
    /// Returns the default font settings for 2.0.
    /// </summary>
    /// <returns>New Font Dto</returns>
    public static NewFontDto Default() {
        // Each call builds a new object graph, so a caller can change the result without affecting
        // other callers. Members left out here keep their CLR defaults: false flags, zero spacing
        // and offsets, a null Shadow-less style. Because every member uses EmitDefaultValue =
        // false, those defaults are left out when the object is written. A reader therefore gets
        // the same zero and false values back. HorizontalScaling is set to 100 and Version to 1
        // because their zero values would be dropped from storage. A Shadow object is created even
        // though UseShadow stays false, so code that reads Shadow.ShadowColor finds a value.
        return new NewFontDto {
            FontName = "Alibaba PuHuiTi",
            FontType = FontTypeDto.Graphic,
            FontSize = 16,
            FontColor = "#FF000000",
            Alignment = FontAlignmentDto.Center,
            Advanced = new NewFontAdvancedSettingsDto {
                HorizontalScaling = 100,
                Shadow = new NewFontShadowSettingsDto {
                    ShadowColor = "#FF000000"
                }
            },
            Version = 1
        };
    }
}

/// <summary>
/// NewFontShadowSettingsDto contains the settings for font shadow effect.
/// </summary>
[DataContract(Name = "ShadowSettings", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class NewFontShadowSettingsDto {
    /// <summary>
    /// Gets or sets the shadow color.
    /// </summary>
    [DataMember(Name = "ShadowColor", EmitDefaultValue = false)]
    public string ShadowColor { get; set; }

    /// <summary>
    /// Gets or sets the shadow offset X coordinate.
    /// </summary>
    [DataMember(Name = "ShadowOffsetX", EmitDefaultValue = false)]
    public int ShadowOffsetX { get; set; }

    /// <summary>
    /// Gets or sets the shadow offset Y coordinate.
    /// </summary>
    [DataMember(Name = "ShadowOffsetY", EmitDefaultValue = false)]
    public int ShadowOffsetY { get; set; }
}

/// <summary>
/// NewFontWithPostionDto contains the settings for styled positioned font.
/// </summary>
[DataContract(Name = "NewFontWithPostion", Namespace = "http://schemas.torvoto.com/fs/model/1")]
public class NewFontWithPostionDto {
        
    /// <summary>
    /// Gets or sets the styled font settings.
    /// </summary>
    [DataMember(Name = "FontWithStyle", EmitDefaultValue = false)]
    public NewFontWithFontStyleDto FontWithStyle { get; set; }

    /// <summary>
    /// Gets or sets the font positioning settings.
    /// </summary>
    [DataMember(Name = "FontPostion", EmitDefaultValue = false)]
    public NewFontPostionDto FontPostion { get; set; }

    /// <summary>
    /// Returns the default styled positioned font settings for Font 2.0.
    /// </summary>
    /// <returns>New Font With Postion</returns>
    public static NewFontWithPostionDto Default() {
        // The nested font comes from NewFontDto.Default(), so each result has its own font
        // instance with the defaults listed there. UseFontStyle stays false and FontStyleName
        // stays null. Only the alignments are set to Center. Both margins stay 0, so with
        // EmitDefaultValue = false they are not written.
        return new NewFontWithPostionDto {
            FontWithStyle = new NewFontWithFontStyleDto {
                Font = NewFontDto.Default()
            },
            FontPostion = new NewFontPostionDto {
                HorizontalAlignmentType = NumericCharHorizontalAlignmentTypeDto.Center,
                VerticalAlignmentType = NumericCharVerticalAlignmentTypeDto.Center
            }
        };
    }
}

}
