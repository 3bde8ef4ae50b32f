/*
 * Lists the positions for a horizontal scale, Left, Right or Center, keyed by ScalePositionType
 * and filled through the Csla data portal.
 */
using System;



using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// Marked serializable so the data portal can serialize the object.
    /// </summary>
    [Serializable]
    public class ScaleHorizontalCollection : NameValueListBase<ScalePositionType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private ScaleHorizontalCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static ScaleHorizontalCollection Fetch()
        {
            return DataPortal.Fetch<ScaleHorizontalCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Only three ScalePositionType values are offered here; the vertical and circular
            // lists pick other subsets of the same enum.
            Items.Add(new NameValuePair(ScalePositionType.Left,
                StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Left}")));
            Items.Add(new NameValuePair(ScalePositionType.Right,
               StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Right}")));
            Items.Add(new NameValuePair(ScalePositionType.Center,
                StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Center}")));
        }
    }
}
