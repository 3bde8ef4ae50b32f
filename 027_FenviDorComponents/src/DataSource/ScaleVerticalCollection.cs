/*
 * Lists the positions for a vertical scale, Up, Down or Center, as a localized list built through
 * the Csla data portal.
 */
using System;



using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// Marked serializable for transfer by the data portal.
    /// </summary>
    [Serializable]
    public class ScaleVerticalCollection : NameValueListBase<ScalePositionType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private ScaleVerticalCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static ScaleVerticalCollection Fetch()
        {
            return DataPortal.Fetch<ScaleVerticalCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Up and Down share the ScalePositionType enum with the other scale lists, so keys
            // stay comparable across them. Labels are read at fetch time.
            Items.Add(new NameValuePair(ScalePositionType.Up,
                StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Up}")));
            Items.Add(new NameValuePair(ScalePositionType.Down,
             StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Down}")));
            Items.Add(new NameValuePair(ScalePositionType.Center,
                StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Center}")));
        }
    }
}
