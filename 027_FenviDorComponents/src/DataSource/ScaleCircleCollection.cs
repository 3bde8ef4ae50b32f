/*
 * Lists where a circular scale may sit, Inside, Outside or Center, as a localized list filled
 * through the Csla data portal.
 */
using System;



using Csla;
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// Marked serializable so the data portal can serialize the object.
    /// </summary>
    [Serializable]
    public class ScaleCircleCollection : NameValueListBase<ScalePositionType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private ScaleCircleCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static ScaleCircleCollection Fetch()
        {
            return DataPortal.Fetch<ScaleCircleCollection>();
        }
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(ScalePositionType.Inside,
                StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Inside}")));
            Items.Add(new NameValuePair(ScalePositionType.Outside,
              StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Outside}")));
            // Center uses the same resource key as the horizontal and vertical scale lists, so all
            // three show the same Center label.
            Items.Add(new NameValuePair(ScalePositionType.Center,
                StringParser.Parse("${res:FenviDor.Components.Parts.ScalePropertyInfo.Center}")));
        }
    }
}
