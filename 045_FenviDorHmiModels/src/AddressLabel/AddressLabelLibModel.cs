using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Models.HMI;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.AddressLabel
{
    /// <summary>
    /// 地址标签库（工程的 AddressLabel 配置文件）。
    /// </summary>
    [Serializable]
    public class AddressLabelLibModel : ModelBaseModel
    {
        public List<AddressLabelModel> AddressLabels { get; set; }

        public ImportExportType ImportExportType { get; set; }

        /// <summary>
        /// A project without the file has an empty library.
        /// </summary>
        [NotNull]
        public static AddressLabelLibModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (!File.Exists(fileName))
            {
                return new AddressLabelLibModel { AddressLabels = new List<AddressLabelModel>(), ImportExportType = ImportExportType.Csv };
            }
            return Load(DataContractSerializerHelper.LoadDto<AddressLabelLibInfoDto>(fileName));
        }

        [NotNull]
        public static AddressLabelLibModel Load([NotNull] AddressLabelLibInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            // Files older than version 1 were exported as Csv, as the library info reads them.
            return new AddressLabelLibModel
            {
                AddressLabels = (dto.AddressLabels ?? new List<AddressLabelInfoDto>()).Select(AddressLabelModel.Load).ToList(),
                ImportExportType = dto.Version < 1 ? ImportExportType.Csv : dto.ImportExportType.FromDto(),
            };
        }

        [NotNull]
        public AddressLabelLibInfoDto Save()
        {
            return new AddressLabelLibInfoDto
            {
                AddressLabels = AddressLabels?.Select(t => t.Save()).ToList(),
                ImportExportType = ImportExportType.ToDto(),
                Version = 1,
            };
        }

        /// <summary>
        /// Writes the library to its configuration file (056's PLC replace saves the remapped labels).
        /// </summary>
        public void Save([NotNull] string fileName)
        {
            DataContractSerializerHelper.SaveDto(Save(), fileName);
        }
    }
}
