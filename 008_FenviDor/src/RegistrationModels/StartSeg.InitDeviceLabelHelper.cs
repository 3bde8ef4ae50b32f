/*
 * Pairs a register entry with a re-indexed RegPrm library item for device-label initialization.
 * The constructor derives the register entry from an address through BuildLog and stores the given
 * item. Because SetSegment is private, the segment is fixed once constructed, while the RegPrm
 * item can still be replaced later.
 */
using System;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using Models;
using ItemSources;
using Converters3;

namespace RegistrationModels
{
    /// <summary>
    /// 开始段_子结构Init,用来初始化DeviceLabelList
    /// </summary>
    [Serializable]
    internal class RegPrmEntry
    {
        RegisterEntry segment;

        LibFrmItem<RegPrm> loaclIndex;


        #region 其它成员

        /// <summary>
        /// 寄存器单元
        /// </summary>
        public RegisterEntry GetSegment()
        {
            return segment;
        }

        private void SetSegment(RegisterEntry value)
        {
            segment = value;
        }

        /// <summary>
        /// 根据设备标签重新配置的索引单元
        /// </summary>
        public LibFrmItem<RegPrm> GetRegPrmItem()
        {
            return loaclIndex;
        }

        /// <summary>
        /// Accepts any value, including null, with no check.
        /// </summary>
        public void SetRegPrmItem(LibFrmItem<RegPrm> value)
        {
            loaclIndex = value;
        }

        #endregion


        public RegPrmEntry(AddressHandle address, LibFrmItem<RegPrm> index)
        {
            SetSegment(BuildLog.iqwhlsrQcW(address));
            SetRegPrmItem(index);
        }
    }
}
