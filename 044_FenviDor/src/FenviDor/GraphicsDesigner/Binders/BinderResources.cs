/*
 * Defines shared WPF resource keys for the designer's binder styles, one public static field per
 * key, all created together in the static constructor. Each key pairs this class's type with a
 * string id, so a style stored under such a key can be found by any code holding the field. WPF
 * also uses the key's type to choose the assembly whose theme dictionary it searches.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// Static, so the keys exist once per application domain and are reached only through the type
    /// name.
    /// </summary>
    public static class BinderResources
    {
        /// <summary>
        /// The runtime runs this once, before the first access to any field, so normal reads never
        /// see a null key.
        /// </summary>
        static BinderResources()
        {
            // Two ComponentResourceKey values are equal when both the type and the id match, so
            // XAML must name this class and the exact id string to resolve the same resource.
            AlertAndEventStyleKey = new ComponentResourceKey(typeof(BinderResources),"AlertAndEventStyleKey");
            HistoryDataStyleKey = new ComponentResourceKey(typeof(BinderResources),"HistoryDataStyleKey");
            StaticTextStyleKey = new ComponentResourceKey(typeof(BinderResources),"StaticTextStyleKey");
            SwitchStyleKey = new ComponentResourceKey(typeof(BinderResources),"SwitchStyleKey");
            NumericCharStyleKey = new ComponentResourceKey(typeof(BinderResources),"NumericCharStyleKey");
            SwitchChangeStyleKey = new ComponentResourceKey(typeof(BinderResources),"SwitchChangeStyleKey");
            SingleSelectorStyleKey = new ComponentResourceKey(typeof(BinderResources),"SingleSelectorStyleKey");
            TrendChartStyleKey = new ComponentResourceKey(typeof(BinderResources),"TrendChartStyleKey");
            XYChartStyleKey = new ComponentResourceKey(typeof(BinderResources),"XYChartStyleKey");
            DataBlockStyleKey = new ComponentResourceKey(typeof(BinderResources),"DataBlockStyleKey");
            BarStyleKey = new ComponentResourceKey(typeof(BinderResources),"BarStyleKey");
            // Unlike the other ids, this one has no "Style" part, so any lookup written by hand
            // must use "MeterKey" exactly.
            MeterKey = new ComponentResourceKey(typeof(BinderResources),"MeterKey");
            SlidingStyleKey = new ComponentResourceKey(typeof(BinderResources),"SlidingStyleKey");
            StaticPictureStyleKey = new ComponentResourceKey(typeof(BinderResources),"StaticPictureStyleKey");
            MoveStyleKey = new ComponentResourceKey(typeof(BinderResources),"MoveStyleKey");
            PipelineStyleKey = new ComponentResourceKey(typeof(BinderResources),"PipelineStyleKey");
            CalendarAndTimeStyleKey = new ComponentResourceKey(typeof(BinderResources),"CalendarAndTimeStyleKey");
            UserRightsBrowserStyleKey = new ComponentResourceKey(typeof(BinderResources),"UserRightsBrowserStyleKey");
            OperateLogStyleKey = new ComponentResourceKey(typeof(BinderResources),"OperateLogStyleKey");
            QRCodeStyleKey = new ComponentResourceKey(typeof(BinderResources),"QRCodeStyleKey");
            DiskCurveStyleKey = new ComponentResourceKey(typeof(BinderResources),"DiskCurveStyleKey");
            RecipeDisplayStyleKey = new ComponentResourceKey(typeof(BinderResources),"RecipeDisplayStyleKey");
            PieChartStyleKey = new ComponentResourceKey(typeof(BinderResources),"PieChartStyleKey");
        }
  
        /// <summary>
        /// These fields are not readonly, so assigning one changes the key that later lookups use.
        /// A resource already stored under the old key would then no longer be found through the
        /// field.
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
        /// <summary>
        /// Each field is set by one line in the static constructor. A new key needs both a field
        /// and its own line there, or the field stays null.
        /// </summary>
        public static ComponentResourceKey PieChartStyleKey;
    }
}
