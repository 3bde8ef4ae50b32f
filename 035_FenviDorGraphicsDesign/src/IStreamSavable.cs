using System.IO;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 流保存接口.
    /// </summary>
    public interface IStreamSavable
    {
        /// <summary>
        /// 保存对象到流.
        /// </summary>
        /// <param name="stream">
        /// 输出流.
        /// </param>
        void Save(Stream stream);
    }
}
