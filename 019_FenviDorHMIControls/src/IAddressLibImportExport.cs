using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.AddressLabel;

using FenviDor.Models.HMI;
namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Moves address labels between files and a project. Import discards the existing labels before
    /// loading the source, while ImportNew keeps them and adds the source, so the two must not be
    /// swapped. Import, ImportNew and ImportWithRTU take deviceId before IsMqttLabel, but
    /// LoadFromData puts IsMqttLabel first, so positional calls must follow each method's own
    /// order. A null deviceId is allowed by default.
    /// </summary>
    public interface IAddressLibImportExport
    {
        /// <summary>
        /// Exports the specified address labels.
        /// 导地址出到文件
        /// </summary>
        /// <param name="addressLabels">The address labels.</param>
        void Export(IEnumerable<AddressLabelInfo> addressLabels);
        /// <summary>
        /// Imports the specified source.导入新的文件（删除原有数据后再导入）
        /// </summary>
        /// <param name="source">The source.</param>
        IEnumerable<IAddressLabel> Import(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false);
        /// <summary>
        /// 导入新的文件不删除原有继续导入。
        /// Imports the new.
        /// </summary>
        /// <param name="source">The source.</param>
        string ImportNew(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false);
        /// <summary>
        /// Loads from data.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="source">The source.</param>
        IEnumerable<IAddressLabel> LoadFromData(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false,Guid? deviceId = null);
        /// <summary>
        /// Imports the with RTU.
        /// </summary>
        /// <param name="source">The source.</param>
        AddressLabelsWithRTUInfo ImportWithRTU(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null);
    }
}
