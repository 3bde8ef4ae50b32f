using System;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 拥有唯一标识.
    /// </summary>
    public interface IUniqueIdentified
    {
        /// <summary>
        /// 获取实体的Guid.
        /// </summary>
        Guid UniqueId
        {
            // A Guid stays stable across copy and paste, unlike an index.
            get;
        }
    }
}
