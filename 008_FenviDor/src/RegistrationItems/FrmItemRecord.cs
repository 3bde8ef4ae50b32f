using AddressInfos;
using AddressMapping;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using RegisterModels;
using System;

namespace RegistrationItems
{
    /// <summary>
    /// 寄存器地址与公式库条目的对应记录
    /// </summary>
    [Serializable]
    internal class FrmItemRecord
    {
        /// <summary>
        /// 寄存器地址
        /// </summary>
        private RegisterDescriptor _ownerKey;

        /// <summary>
        /// 公式库条目
        /// </summary>
        private LibFrmItem<RegPrm> _frmItem;

        /// <summary>
        /// 获取寄存器地址
        /// </summary>
        public RegisterDescriptor GetOwnerKey()
        {
            // Returns the register address that was mapped once in the constructor. It can only
            // change through the private setter.
            return _ownerKey;
        }

        /// <summary>
        /// 设置寄存器地址
        /// </summary>
        /// <param name="ownerKey">寄存器地址</param>
        private void SetOwnerKey(RegisterDescriptor ownerKey)
        {
            // Kept private so the owner key is only ever the result of mapping in the constructor.
            _ownerKey = ownerKey;
        }

        /// <summary>
        /// 获取公式库条目
        /// </summary>
        public LibFrmItem<RegPrm> GetFrmItem()
        {
            return _frmItem;
        }

        /// <summary>
        /// 设置公式库条目
        /// </summary>
        /// <param name="frmItem">公式库条目</param>
        public void SetFrmItem(LibFrmItem<RegPrm> frmItem)
        {
            _frmItem = frmItem;
        }

        /// <summary>
        /// 初始化 FrmItemRecord 类的新实例
        /// </summary>
        /// <param name="addressInfo">地址信息</param>
        /// <param name="frmItem">公式库条目</param>
        public FrmItemRecord(IAddressInfo addressInfo, LibFrmItem<RegPrm> frmItem)
        {
            // The record stores the mapped register descriptor, not the raw address info. The key
            // depends on what AddressMapper returns at construction time.
            SetOwnerKey(AddressMapper.MapAddress(addressInfo));
            SetFrmItem(frmItem);
        }
    }
}
