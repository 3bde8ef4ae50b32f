/*
 * Wraps single WPF binding operations, a CSLA parent lookup, ScaleParameter property writes and
 * CSLA property-name reads in small static methods whose parameters and results are typed as
 * object. Each method casts its arguments to the one concrete type it expects and then does a
 * single set, read, concatenation or SetBinding call. A wrong type throws InvalidCastException,
 * and a null target passes the cast but throws when its member is reached. The name getters and
 * the two concatenation methods can be combined to build a dotted binding path string. The Binding
 * setters must run before ApplyBinding, because WPF rejects changes to a Binding once it has been
 * used.
 */
namespace FenviDor.GraphicsDesigner.Binders { using System; using System.Windows; using System.Windows.Data;
public static partial class ScaleParameterBinder
{
    /// <summary>
    /// NoInlining keeps this and every helper below as its own call frame. WPF fixes Mode once the
    /// Binding has been attached through ApplyBinding, and a later call throws
    /// InvalidOperationException. If Mode is never set, the Binding keeps BindingMode.Default,
    /// which uses the target property's own default direction.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetBindingMode(object binding, global::System.Windows.Data.BindingMode mode)
    {
        ((global::System.Windows.Data.Binding)binding).Mode = mode;
    }

    /// <summary>
    /// WPF throws InvalidOperationException here if ElementName or RelativeSource is already set on
    /// the same Binding, since a Binding takes only one kind of source. Like Mode, Source cannot
    /// change after ApplyBinding has used the Binding.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetBindingSource(object binding, object source)
    {
        ((global::System.Windows.Data.Binding)binding).Source = source;
    }

    /// <summary>
    /// Returns the BindingExpressionBase that SetBinding creates, typed as object, which a caller
    /// can keep to update or clear the binding later. A null target, property or binding passes its
    /// cast and then makes SetBinding throw ArgumentNullException. After this call the Binding is
    /// sealed against the setters above.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ApplyBinding(object target, object property, object binding)
    {
        return global::System.Windows.Data.BindingOperations.SetBinding((global::System.Windows.DependencyObject)target, (global::System.Windows.DependencyProperty)property, (global::System.Windows.Data.BindingBase)binding);
    }

    /// <summary>
    /// Reads the Parent link that CSLA keeps on a child business object, and a root object gives
    /// null, so a caller walking upward must stop on null. The argument must derive from
    /// BusinessBase; an object that only implements a CSLA interface fails the cast.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetParentObject(object businessObject)
    {
        return ((global::Csla.Core.BusinessBase)businessObject).Parent;
    }

    /// <summary>
    /// Expects an IMultiValueConverter, which is a different interface from the IValueConverter
    /// taken by SetBindingConverter below, so passing one to the other's helper throws
    /// InvalidCastException. A MultiBinding with neither a converter nor a StringFormat fails when
    /// WPF applies it, so set this before ApplyBinding.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetMultiBindingConverter(object multiBinding, object converter)
    {
        ((global::System.Windows.Data.MultiBinding)multiBinding).Converter = (global::System.Windows.Data.IMultiValueConverter)converter;
    }

    /// <summary>
    /// A null converter passes the cast and leaves the Binding unconverted, so source values reach
    /// the target through WPF's default type conversion.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetBindingConverter(object binding, object converter)
    {
        ((global::System.Windows.Data.Binding)binding).Converter = (global::System.Windows.Data.IValueConverter)converter;
    }

    /// <summary>
    /// Writes straight to the ScaleParameter with no check here. An enum value outside ScaleType's
    /// declared members still reaches the setter, because a C# enum can hold any value of its
    /// underlying type.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetScaleType(object scaleParameter, global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).ScaleType = value;
    }

    /// <summary>
    /// The parameter goes unchanged to the converter's Convert and ConvertBack on every transfer.
    /// It is not itself bound, so it stays fixed for the life of the Binding.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetBindingConverterParameter(object binding, object parameter)
    {
        ((global::System.Windows.Data.Binding)binding).ConverterParameter = parameter;
    }

    /// <summary>
    /// Uses the same ScaleValueType enum as SetMinValueType, so each end of the scale gets its type
    /// from a separate call, and nothing here keeps the two consistent.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetMaxValueType(object scaleParameter, global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleValueType value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).MaxValueType = value;
    }

    /// <summary>
    /// The double is stored as given: NaN and infinities are not filtered here, and this helper
    /// enforces no ordering against a maximum.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetMinValue(object scaleParameter, double value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).MinValue = value;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetMinValueType(object scaleParameter, global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleValueType value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).MinValueType = value;
    }

    /// <summary>
    /// Only sets the flag. The label kind is written separately through SetLabelType, so a caller
    /// that needs both values must make both calls.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetIsCustomLabels(object scaleParameter, bool value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).IsCustomLabels = value;
    }

    /// <summary>
    /// Writes the position enum as given, with the same unchecked enum handling as SetScaleType.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetScalePositionType(object scaleParameter, global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).ScalePositionType = value;
    }

    /// <summary>
    /// A plain bool write; this helper neither swaps nor recomputes the minimum and maximum values.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetReverseScale(object scaleParameter, bool value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).ReverseScale = value;
    }

    /// <summary>
    /// The value is a ChartCustomLabelType, and it is stored whether or not IsCustomLabels is true.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetLabelType(object scaleParameter, global::FenviDor.GraphicsDesigner.Presentation.Shapes.ChartCustomLabelType value)
    {
        ((global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)scaleParameter).LabelType = value;
    }

    /// <summary>
    /// Returns the Name that CSLA registered for the property. The cast is to the closed type
    /// PropertyInfo&lt;ScaleNormalInfo&gt;, so a PropertyInfo over any other T throws
    /// InvalidCastException even though it also has a Name, and each property type therefore needs
    /// its own getter.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetScaleNormalInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Graphicses.ScaleNormalInfo>)propertyInfo).Name;
    }

    /// <summary>
    /// An enum and its underlying number are convertible, but PropertyInfo&lt;ScaleType&gt; and a
    /// PropertyInfo over that number are unrelated types, so only the enum-typed declaration
    /// passes.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetScaleTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType>)propertyInfo).Name;
    }

    /// <summary>
    /// Each part must be a string or null, and null parts count as empty, so ("A", null, "B") gives
    /// "AB". No separator is added: a dotted path "A.B" needs the caller to pass "A", ".", "B".
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatThreeStrings(object first, object second, object third)
    {
        return (string)first + (string)second + (string)third;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetScalePositionTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType>)propertyInfo).Name;
    }

    /// <summary>
    /// ScaleGraphicsDashStyle comes from FenviDor.Components, not from the Presentation.Media
    /// namespace used by GetDashStyleTypeName below, so the two getters are not interchangeable.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetScaleGraphicsDashStyleName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.ScaleGraphicsDashStyle>)propertyInfo).Name;
    }

    /// <summary>
    /// Fits only properties declared as PropertyInfo&lt;string&gt;; text held in any other declared
    /// type needs its own getter.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetStringPropertyName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<string>)propertyInfo).Name;
    }

    /// <summary>
    /// Joins any number of parts in order with no separator, so {"A", ".", "B", ".", "C"} gives
    /// "A.B.C". Null elements count as empty, and an empty array gives an empty string. A null
    /// array throws ArgumentNullException. An object[] that happens to hold strings fails the cast,
    /// because only an actual string[] passes.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatStringArray(object values)
    {
        return string.Concat((string[])values);
    }

    /// <summary>
    /// PropertyInfo&lt;double&gt;, PropertyInfo&lt;int&gt; and PropertyInfo&lt;bool&gt; are
    /// separate types, so a property declared as int will not pass this getter even though an int
    /// converts to double.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDoublePropertyName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<double>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDashStyleTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Media.DashStyleType>)propertyInfo).Name;
    }

    /// <summary>
    /// GraphicsAngle is taken from FenviDor.Components, and a type of the same name in another
    /// namespace would fail the cast.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetGraphicsAngleName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.GraphicsAngle>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetIntPropertyName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<int>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetBoolPropertyName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<bool>)propertyInfo).Name;
    }

    /// <summary>
    /// FontInfo, AddressInfo and NumberInfo all come from FenviDor.Models.HMI, and each one has its
    /// own getter below.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetFontInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Models.HMI.FontInfo>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetScaleValueTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleValueType>)propertyInfo).Name;
    }

    /// <summary>
    /// BarGenericInfo and BarSecterAngle belong to the BarPart namespace, while BarShape and
    /// BarClavateDirection come from Presentation.Shapes, so the bar-related getters split across
    /// two namespaces.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetBarGenericInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.BarPart.BarGenericInfo>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetBarShapeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.BarShape>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetAddressInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Models.HMI.AddressInfo>)propertyInfo).Name;
    }

    /// <summary>
    /// DataType is from FenviDor.Hmi, which is a different namespace from FenviDor.Models.HMI used
    /// by GetAddressInfoName, and the cast matches only the exact type named.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDataTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.DataType>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetBarClavateDirectionName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.BarClavateDirection>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetBarSecterAngleName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.BarPart.BarSecterAngle>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetNumberInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Models.HMI.NumberInfo>)propertyInfo).Name;
    }

    /// <summary>
    /// NumberType sits in FenviDor.Hmi next to DataType, while its companion NumberInfo sits in
    /// Models.HMI.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetNumberTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.NumberType>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetMeterNormalInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.MeterPart.MeterNormalInfo>)propertyInfo).Name;
    }

    /// <summary>
    /// ValuesType is a Presentation.Shapes enum, so a property declared with any other values enum
    /// fails this cast.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetValuesTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetSlidingGeneraInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.SlidingPart.SlidingGeneraInfo>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetSlidingTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingType>)propertyInfo).Name;
    }

    /// <summary>
    /// The cast expects SlidingSlidingDirection from Presentation.Shapes, and the getter's shorter
    /// name does not change that.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetSlidingDirectionName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetTrendChartNormalInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.TrendChartPart.TrendChartNormalInfo>)propertyInfo).Name;
    }

    /// <summary>
    /// TrendChartNormalInfo comes from FenviDor.Components.Parts, but the trend chart enums from
    /// here on come from FenviDor.Hmi.Components.Parts, and each cast names its own namespace.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetTrendChartDirectionTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartDirectionType>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetTrendChartYScaleValueTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartYScaleValueType>)propertyInfo).Name;
    }

    /// <summary>
    /// The X and Y scale value types are separate enums, so a property declared as one fails the
    /// other's getter.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetTrendChartXScaleValueTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartXScaleValueType>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetTrendChartTimeFormatName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartTimeFormat>)propertyInfo).Name;
    }

    /// <summary>
    /// DateFormatType and DateSeparatorType come from FenviDor.Hmi.Configurations rather than from
    /// a part namespace.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDateFormatTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Configurations.DateFormatType>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDateSeparatorTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Configurations.DateSeparatorType>)propertyInfo).Name;
    }

    /// <summary>
    /// ScaleSettingInfo is the XYChartPart type, while ValueSettingMode on the next getter comes
    /// from the Hmi.Components.Parts.XYChartPart namespace.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetScaleSettingInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.XYChartPart.ScaleSettingInfo>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetValueSettingModeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.XYChartPart.ValueSettingMode>)propertyInfo).Name;
    }

    /// <summary>
    /// As with the trend chart getters, the info type comes from Components.Parts and the DataBlock
    /// enums come from Hmi.Components.Parts.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDataBlockNormalInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.DataBlockPart.DataBlockNormalInfo>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDataBlockDirectionTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDataBlockScaleMinMaxTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockScaleMinMaxType>)propertyInfo).Name;
    }

    /// <summary>
    /// DiskCurveNormalInfo and DiskCurveStartPositionType follow the same two-namespace split.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDiskCurveNormalInfoName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Components.Parts.DiskCurvePart.DiskCurveNormalInfo>)propertyInfo).Name;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDiskCurveStartPositionTypeName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.DiskCurvePart.DiskCurveStartPositionType>)propertyInfo).Name;
    }

    /// <summary>
    /// Casts to the TimeFormat in the OperateLogPart namespace, not to the TrendChartTimeFormat
    /// that GetTrendChartTimeFormatName expects, so the two getters are not interchangeable.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetOperateLogTimeFormatName(object propertyInfo)
    {
        return ((global::Csla.PropertyInfo<global::FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat>)propertyInfo).Name;
    }

}
}
