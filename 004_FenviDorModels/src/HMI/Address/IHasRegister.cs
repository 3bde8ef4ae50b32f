using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.Models.HMI.Address
{
    /// <summary>
    /// 拥有寄存器
    /// </summary>
    public interface IHasRegister
    {
        /// <summary>
        /// 获得寄存器
        /// </summary>
        /// <returns>Register</returns>
        [CanBeNull]
        IRegister GetRegister();
    }
}
