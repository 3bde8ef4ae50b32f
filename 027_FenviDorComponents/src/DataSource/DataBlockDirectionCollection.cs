/*
 * Provides the two data-block directions, left-to-right and up-to-down, as a localized list built
 * through the Csla data portal.
 */
using System;



using Csla;
using Torvoto.Annotations;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
     /// <summary>
     /// Serializable lets the data portal serialize the object when it passes between the portal's
     /// client and server sides.
     /// </summary>
     [Serializable]
   public class DataBlockDirectionCollection:NameValueListBase<FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private DataBlockDirectionCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static DataBlockDirectionCollection Fetch()
        {
            return DataPortal.Fetch<DataBlockDirectionCollection>();
        }
        /// <summary>
        /// UsedImplicitly marks a method that is reached by reflection, because the data portal
        /// finds DataPortal_Fetch by its name rather than by a direct call.
        /// </summary>
        [UsedImplicitly]
        void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType.LeftToRight,
                StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.LeftToRight}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType.UpToDown,
               StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.UpToDown}")));
        }
    }
}
