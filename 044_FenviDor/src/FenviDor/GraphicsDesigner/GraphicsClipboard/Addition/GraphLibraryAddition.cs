using System;
using System.Linq;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
using FenviDor.Hmi.Graphic;

namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    /// <summary>
    /// 图形库附带
    /// </summary>
    [Serializable]
    public class GraphLibraryAddition : IGraphLibraryAddition
    {
        #region 成员变量

        /// <summary>
        /// 图形
        /// </summary>
        private readonly IVectorGraphic[] _graphs;

        #endregion

        #region 公共方法

        /// <summary>
        /// 获取图形
        /// </summary>
        /// <param name="id">标识</param>
        /// <returns>图形</returns>
        public IVectorGraphic GetGraph(Guid id)
        {
            // Returns null when no graphic in the array carries the identifier; if several share
            // it, the first one in array order wins. Callers must handle a null result.
            return _graphs.FirstOrDefault(x => x.Id == id);
        }

        #endregion
    }
}
