/*
 * Chooses whether an incrementing multi-copy shifts the main or the sub address.
 */
using Torvoto.Obdetor.Commons.Windows;
namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 标识出正在进行的递增的目标是主数值还是次数值
    /// </summary>
    public enum AddressShiftTarget
    {
        /// <summary>
        /// Each member carries a resource key for its localized text.
        /// </summary>
        [ResourceKey("AddressShiftTarget.MainAddress")]
        MainAddress,

        [ResourceKey("AddressShiftTarget.SubAddress")]
        SubAddress
    }
}
