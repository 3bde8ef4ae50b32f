/*
 * Turns the ChannelSettingInfos list of an XYChartChannelModel into one of two containers.
 * CollectChannelSettings converts each item through knvmDEXWbr into a PairRecord.
 * CollectChannelEntries converts each item through yEQmbmTi0S into a v6hBcGfWrksGxdUOoNI. Both
 * keep the list order, so the nth element of either result comes from the nth channel setting.
 */
namespace Hmi.ChannelSettingBuilders {
    using System.Runtime.CompilerServices;
    
    
    internal static class ChannelSettingExtensions {
        
        /// <summary>
        /// An empty ChannelSettingInfos gives a new, empty container rather than null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static oj6v6KfZWRHxvvWkdKs.KLMX43fJMGf4QSJgKQv 
 CollectChannelSettings(this object model, object context) {
            oj6v6KfZWRHxvvWkdKs.KLMX43fJMGf4QSJgKQv settings;
            settings = new oj6v6KfZWRHxvvWkdKs.KLMX43fJMGf4QSJgKQv();
            foreach (FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting.ChannelSettingModel item in ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelModel)(model)).ChannelSettingInfos) {
                // If the converter returns a type other than PairRecord, this cast throws
                // InvalidCastException and stops the whole collection.
                settings.G55MD1llEB().Add((App.Serialization.Pairs.PairRecord)(ConvertSettingItem(item, context)));
            }
            return settings;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static f38GAGf43fmKcv3gkUk.WfvjygfOpYutTVTZoND 
 CollectChannelEntries(this object model, object context) {
            f38GAGf43fmKcv3gkUk.WfvjygfOpYutTVTZoND entries;
            entries = new f38GAGf43fmKcv3gkUk.WfvjygfOpYutTVTZoND();
            foreach (FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting.ChannelSettingModel item in ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelModel)(model)).ChannelSettingInfos) {
                // The same rule applies here: a result that is not v6hBcGfWrksGxdUOoNI makes the
                // cast throw.
                entries.G55MD1llEB().Add((ptgMaofp2pZhXCjYpRm.v6hBcGfWrksGxdUOoNI)(ConvertSettingEntry(item, context)));
            }
            return entries;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertSettingItem(object item, object context) {
            return ti53lx8t5Hr41TCJegD.pbsykT8jQG5kxJ8Ur11.knvmDEXWbr(item, context);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertSettingEntry(object item, object context) {
            return ti53lx8t5Hr41TCJegD.pbsykT8jQG5kxJ8Ur11.yEQmbmTi0S(item, context);
        }
    }
}
