/*
 * Builds one WPF ComponentResourceKey per visual style, each pairing this class's type with a
 * string id, so styles can be looked up by key across the application. The static constructor
 * fills every field before any of them is first read. A resource stored under an equal key (same
 * type, same id string) is what lookups with these fields find.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Color = System.Windows.Media.Color;

namespace FenviDor.GraphicsDesigner.Binders
{
	/// <summary>
	/// Holds only static key fields, with no instance state. The type itself is the
	/// TypeInTargetAssembly of every key, which ties the keys to the assembly holding this class.
	/// </summary>
	public static class BinderResources
	{
	    /// <summary>
	    /// The fields are not readonly, so any code that assigns one changes which resource later
	    /// lookups through that field resolve to.
	    /// </summary>
	    public static ComponentResourceKey AlertAndEventStyleKey;
	    public static ComponentResourceKey HistoryDataStyleKey;
	    public static ComponentResourceKey StaticTextStyleKey;
	    public static ComponentResourceKey SwitchStyleKey;
	    public static ComponentResourceKey NumericCharStyleKey;
	    public static ComponentResourceKey SwitchChangeStyleKey;
	    public static ComponentResourceKey SingleSelectorStyleKey;
	    public static ComponentResourceKey TrendChartStyleKey;
	    public static ComponentResourceKey XYChartStyleKey;
	    public static ComponentResourceKey DataBlockStyleKey;
	    public static ComponentResourceKey BarStyleKey;
	    public static ComponentResourceKey MeterKey;
	    public static ComponentResourceKey SlidingStyleKey;
	    public static ComponentResourceKey StaticPictureStyleKey;
	    public static ComponentResourceKey MoveStyleKey;
	    public static ComponentResourceKey PipelineStyleKey;
	    public static ComponentResourceKey CalendarAndTimeStyleKey;
	    public static ComponentResourceKey UserRightsBrowserStyleKey;
	    public static ComponentResourceKey OperateLogStyleKey;
	    public static ComponentResourceKey QRCodeStyleKey;
	    public static ComponentResourceKey DiskCurveStyleKey;
	    public static ComponentResourceKey RecipeDisplayStyleKey;
	    public static ComponentResourceKey PieChartStyleKey;

	    /// <summary>
	    /// Each assignment is independent of the others, so their order here has no effect. Every
	    /// id string equals its field's name, MeterKey included.
	    /// </summary>
	    static BinderResources()
	    {
	        // ComponentResourceKey equality compares both the type and the id, so renaming this
	        // string stops it from matching a resource declared under the old id, even if the
	        // field name stays the same.
	        SwitchStyleKey = new ComponentResourceKey(typeof (BinderResources), "SwitchStyleKey");
            HistoryDataStyleKey = new ComponentResourceKey(typeof(BinderResources), "HistoryDataStyleKey");
	        AlertAndEventStyleKey = new ComponentResourceKey(typeof(BinderResources), "AlertAndEventStyleKey");

	        SwitchChangeStyleKey = new ComponentResourceKey(typeof(BinderResources), "SwitchChangeStyleKey");
            SingleSelectorStyleKey = new ComponentResourceKey(typeof(BinderResources), "SingleSelectorStyleKey");
	        TrendChartStyleKey = new ComponentResourceKey(typeof(BinderResources), "TrendChartStyleKey");
            XYChartStyleKey = new ComponentResourceKey(typeof(BinderResources), "XYChartStyleKey");
            DataBlockStyleKey = new ComponentResourceKey(typeof(BinderResources), "DataBlockStyleKey");
            BarStyleKey = new ComponentResourceKey(typeof(BinderResources), "BarStyleKey");
            MeterKey=new ComponentResourceKey(typeof (BinderResources),"MeterKey");
	        SlidingStyleKey = new ComponentResourceKey(typeof (BinderResources), "SlidingStyleKey");
	        StaticPictureStyleKey = new ComponentResourceKey(typeof (BinderResources), "StaticPictureStyleKey");
	        StaticTextStyleKey = new ComponentResourceKey(typeof (BinderResources), "StaticTextStyleKey");
	        NumericCharStyleKey = new ComponentResourceKey(typeof (BinderResources), "NumericCharStyleKey");
	        MoveStyleKey = new ComponentResourceKey(typeof (BinderResources), "MoveStyleKey");
	        PipelineStyleKey = new ComponentResourceKey(typeof (BinderResources), "PipelineStyleKey");
            CalendarAndTimeStyleKey = new ComponentResourceKey(typeof(BinderResources), "CalendarAndTimeStyleKey");
	        UserRightsBrowserStyleKey = new ComponentResourceKey(typeof (BinderResources), "UserRightsBrowserStyleKey");
            OperateLogStyleKey = new ComponentResourceKey(typeof(BinderResources), "OperateLogStyleKey");
            QRCodeStyleKey = new ComponentResourceKey(typeof(BinderResources), "QRCodeStyleKey");
            DiskCurveStyleKey = new ComponentResourceKey(typeof (BinderResources), "DiskCurveStyleKey");
            RecipeDisplayStyleKey = new ComponentResourceKey(typeof (BinderResources), "RecipeDisplayStyleKey");
            // Adding a new key needs both a field above and an assignment here; a field left
            // unassigned stays null.
            PieChartStyleKey = new ComponentResourceKey(typeof(BinderResources), "PieChartStyleKey");

    }
	}
}
