namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// 模型基础接口（提供基础ID）
    /// </summary>
    public interface IModuleBaseInfo
    {
        /// <summary>
        /// 项ID
        /// </summary>
        string Id { get; }
    }
}
