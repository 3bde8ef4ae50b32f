/*
 * Holds the alert-and-event query settings: search and control flags, the search tag type, four
 * register addresses and the CSV and PDF export settings. Load builds a model from a DTO. On the
 * way, LoadCore upgrades an older DTO in place, so the caller's DTO is changed too. Save writes
 * the model back into a DTO, creating sub-DTOs only where they are missing, and stamps it as
 * version 3. The explicit interface properties hand out the same concrete objects, typed as
 * IWritableAddress, IExportCSVModel and IExportPDFModel, for the providers that read the model
 * through IAlertAndEventQueryModel.
 */
namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Parts.AlertAndEventPart;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
    using FenviDor.Hmi.Components.Parts.ExportCSV;
    using FenviDor.Hmi.Components.Parts.ExportPDF;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
    using FenviDor.Hmi.Models.Components.Parts.ExportPDF;

    /// <summary>
    /// 警报检索详细信息
    /// </summary>
    [Serializable]
    public class AlertAndEventQueryModel : ModelBaseModel, IAlertAndEventQueryModel
    {
        /// <summary>
        /// 获取或设置检索有效标识
        /// </summary>
        public bool UseSearchFunction { get; set; }

        /// <summary>
        /// 获取或设置检索タグ方式
        /// </summary>
        public SearchAlertAndEventQueryType SearchTagType { get; set; }

        /// <summary>
        /// 检索控制寄存器的地址
        /// </summary>
        public AddressModel SearchControlRegisterAddress { get; set; }

        /// <summary>
        /// 检索条件控制位寄存器地址
        /// </summary>
        public AddressModel RegisterBitAddress { get; set; }

        /// <summary>
        /// 检索条件控制寄存器地址
        /// </summary>
        public AddressModel SearchRegisterAddress { get; set; }

        /// <summary>
        /// 获取或设置控制有效标识
        /// </summary>
        public bool UseControlFunction { get; set; }

        /// <summary>
        /// 获取或设置控制寄存器的地址
        /// </summary>
        public AddressModel ControlRegisterAddress { get; set; }

        /// <summary>
        /// 获取或设置导出CSV信息
        /// </summary>
        public ExportCSVModel ExportCSVInfo { get; set; }

        /// <summary>
        /// 获取或设置导出PDF信息
        /// </summary>
        public ExportPDFModel ExportPDFInfo { get; set; }

        /// <summary>
        /// 检索控制寄存器的地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.SearchControlRegisterAddress
        {
            get
            {
                // Returns the stored instance itself, so through the interface this is null
                // whenever the loaded DTO had no such address.
                return this.SearchControlRegisterAddress;
            }
        }

        /// <summary>
        /// 检索条件控制位寄存器地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.RegisterBitAddress
        {
            get
            {
                // Null under the same condition, when the DTO carried no bit address.
                return this.RegisterBitAddress;
            }
        }

        /// <summary>
        /// 检索条件控制寄存器地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.SearchRegisterAddress
        {
            get
            {
                return this.SearchRegisterAddress;
            }
        }

        /// <summary>
        /// 获取或设置控制寄存器的地址
        /// </summary>
        IWritableAddress IAlertAndEventQueryModel.ControlRegisterAddress
        {
            get
            {
                return this.ControlRegisterAddress;
            }
        }

        /// <summary>
        /// 获取或设置导出CSV信息
        /// </summary>
        IExportCSVModel IAlertAndEventQueryModel.ExportCSVInfo
        {
            get
            {
                // Null if the DTO had no CSV block, because LoadCore creates no default for CSV.
                return this.ExportCSVInfo;
            }
        }

        /// <summary>
        /// 获取或设置导出PDF信息
        /// </summary>
        IExportPDFModel IAlertAndEventQueryModel.ExportPDFInfo
        {
            get
            {
                // After Load, this is null only for a DTO at version 3 or later that lacks PDF
                // info, because LoadCore fills in a default for older DTOs.
                return this.ExportPDFInfo;
            }
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="alertAndEventQueryInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回Model对象
        /// </returns>
        [NotNull]
        public static AlertAndEventQueryModel Load(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            // LoadCore dereferences the DTO without checking it, so the null guard lives here.
            if (alertAndEventQueryInfoDto == null)
            {
                throw new ArgumentNullException("alertAndEventQueryInfoDto");
            }

            // A fresh model has every address and export property null until LoadCore copies in
            // what the DTO holds.
            AlertAndEventQueryModel model = new AlertAndEventQueryModel();
            model.LoadCore(alertAndEventQueryInfoDto);
            return model;
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="alertAndEventQueryInfoDto">
        /// DTO对象
        /// </param>
        private void LoadCore(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            // Upgrade step for DTOs older than version 2: the search register's RegCount and
            // WordCount are recomputed from the tag type. The counts are written into the DTO's
            // SearchRegisterAddress, so that address must be present in such a DTO.
            if (alertAndEventQueryInfoDto.Version < 2)
            {
                this.SetDtoSearchRegWordCount(alertAndEventQueryInfoDto);
            }

            // Upgrade step for DTOs older than version 3 that have no PDF block. The default it
            // builds has a bit trigger, word addresses for location, progress and subdirectory, a
            // "PDF_EVENT" subdirectory and a 16-word string address for the custom file name. A
            // DTO at version 1 passes through both upgrade steps.
            if (alertAndEventQueryInfoDto.Version < 3 && alertAndEventQueryInfoDto.ExportPDFInfo == null)
            {
                alertAndEventQueryInfoDto.ExportPDFInfo = new FenviDor.Components.Parts.ExportPDFInfoDto
                {
                    TriggerRegisterAddressPDF = FenviDor.Models.HMI.AddressInfoDto.GetBitAddress(),
                    RegisterLocationAddressPDF = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                    SubDirectoryPDF = "PDF_EVENT",
                    CustomFileNameAddressPDF = new FenviDor.Models.HMI.AddressInfoDto
                    {
                        DataType = FenviDor.Models.HMI.DataTypeDto.String,
                        DataTypeIsVisible = false,
                        WordCount = 16
                    },
                    ExportProgressAddressPDF = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                    SubDirectoryAddressPDF = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress()
                };
                // Sets the subdirectory address to 16 words, the same length as the custom file
                // name string.
                alertAndEventQueryInfoDto.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
            }

            // Scalar fields are always copied. Each address and export block is loaded only when
            // present; otherwise the model property stays null.
            this.UseSearchFunction = alertAndEventQueryInfoDto.UseSearchFunction;
            // Converts the DTO enum to the model enum. Save applies the reverse conversion with
            // ToDto.
            this.SearchTagType = alertAndEventQueryInfoDto.SearchTagType.FromDto();
            if (alertAndEventQueryInfoDto.SearchControlRegisterAddress != null)
            {
                this.SearchControlRegisterAddress =
                    AddressModel.Load(alertAndEventQueryInfoDto.SearchControlRegisterAddress);
            }

            if (alertAndEventQueryInfoDto.RegisterBitAddress != null)
            {
                this.RegisterBitAddress = AddressModel.Load(alertAndEventQueryInfoDto.RegisterBitAddress);
            }

            if (alertAndEventQueryInfoDto.SearchRegisterAddress != null)
            {
                this.SearchRegisterAddress = AddressModel.Load(alertAndEventQueryInfoDto.SearchRegisterAddress);
            }

            this.UseControlFunction = alertAndEventQueryInfoDto.UseControlFunction;
            if (alertAndEventQueryInfoDto.ControlRegisterAddress != null)
            {
                this.ControlRegisterAddress = AddressModel.Load(alertAndEventQueryInfoDto.ControlRegisterAddress);
            }

            if (alertAndEventQueryInfoDto.ExportCSVInfo != null)
            {
                this.ExportCSVInfo = ExportCSVModel.Load(alertAndEventQueryInfoDto.ExportCSVInfo);
            }

            // Because of the upgrade above, a DTO older than version 3 always reaches this branch
            // with a PDF block.
            if (alertAndEventQueryInfoDto.ExportPDFInfo != null)
            {
                this.ExportPDFInfo = ExportPDFModel.Load(alertAndEventQueryInfoDto.ExportPDFInfo);
            }
        }

        /// <summary>
        /// 设置DTO检索条件控制寄存器长度
        /// </summary>
        /// <param name="alertAndEventQueryInfoDto">
        /// 警报和事件列表检索信息
        /// </param>
        private void SetDtoSearchRegWordCount(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            // Register count and word count are always set to the same value: 3 for NormalSearch, 12 for
            // either rolling search, and 1 for every other search type.
            switch (alertAndEventQueryInfoDto.SearchTagType)
            {
                case FenviDor.Components.Parts.AlertAndEventPart.SearchAlertAndEventQueryTypeDto.NormalSearch:
                    alertAndEventQueryInfoDto.SearchRegisterAddress.RegCount = 3;
                    alertAndEventQueryInfoDto.SearchRegisterAddress.WordCount = 3;
                    break;

                // 检索方式设为RollingNormalSearch or RollingPromoteAlarmSearch时，寄存器数=12
                case FenviDor.Components.Parts.AlertAndEventPart.SearchAlertAndEventQueryTypeDto.RollingNormalSearch:
                case FenviDor.Components.Parts.AlertAndEventPart.SearchAlertAndEventQueryTypeDto.RollingPromoteAlarmSearch:
                    alertAndEventQueryInfoDto.SearchRegisterAddress.RegCount = 12;
                    alertAndEventQueryInfoDto.SearchRegisterAddress.WordCount = 12;
                    break;
                // Every tag type not listed above, including any value added to the enum later,
                // gets a single register.
                default:
                    alertAndEventQueryInfoDto.SearchRegisterAddress.RegCount = 1;
                    alertAndEventQueryInfoDto.SearchRegisterAddress.WordCount = 1;
                    break;
            }
        }

        /// <summary>
        /// 保存DTO对象
        /// </summary>
        /// <param name="alertAndEventQueryInfoDto">
        /// 警报和事件列表检索信息
        /// </param>
        public void Save(AlertAndEventQueryInfoDto alertAndEventQueryInfoDto)
        {
            // Save writes into a DTO the caller already owns, so a null target is rejected rather
            // than replaced.
            if (alertAndEventQueryInfoDto == null)
            {
                throw new ArgumentNullException("alertAndEventQueryInfoDto");
            }

            alertAndEventQueryInfoDto.UseSearchFunction = this.UseSearchFunction;
            alertAndEventQueryInfoDto.SearchTagType = this.SearchTagType.ToDto();
            // A null model address leaves the DTO's field as it was; it is not cleared. An
            // existing sub-DTO is reused, and a new one is created only when the DTO has none.
            if (this.SearchControlRegisterAddress != null)
            {
                if (alertAndEventQueryInfoDto.SearchControlRegisterAddress == null)
                {
                    alertAndEventQueryInfoDto.SearchControlRegisterAddress =
                        new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.SearchControlRegisterAddress.Save(alertAndEventQueryInfoDto.SearchControlRegisterAddress);
            }

            if (this.RegisterBitAddress != null)
            {
                if (alertAndEventQueryInfoDto.RegisterBitAddress == null)
                {
                    alertAndEventQueryInfoDto.RegisterBitAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.RegisterBitAddress.Save(alertAndEventQueryInfoDto.RegisterBitAddress);
            }

            if (this.SearchRegisterAddress != null)
            {
                if (alertAndEventQueryInfoDto.SearchRegisterAddress == null)
                {
                    alertAndEventQueryInfoDto.SearchRegisterAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.SearchRegisterAddress.Save(alertAndEventQueryInfoDto.SearchRegisterAddress);
            }

            alertAndEventQueryInfoDto.UseControlFunction = this.UseControlFunction;
            if (this.ControlRegisterAddress != null)
            {
                if (alertAndEventQueryInfoDto.ControlRegisterAddress == null)
                {
                    alertAndEventQueryInfoDto.ControlRegisterAddress =
                        new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.ControlRegisterAddress.Save(alertAndEventQueryInfoDto.ControlRegisterAddress);
            }

            // The export blocks follow the same pattern: they are created on demand and skipped
            // entirely when the model has no export info.
            if (this.ExportCSVInfo != null)
            {
                if (alertAndEventQueryInfoDto.ExportCSVInfo == null)
                {
                    alertAndEventQueryInfoDto.ExportCSVInfo = new FenviDor.Components.Parts.ExportCSVInfoDto();
                }

                this.ExportCSVInfo.Save(alertAndEventQueryInfoDto.ExportCSVInfo);
            }

            if (this.ExportPDFInfo != null)
            {
                if (alertAndEventQueryInfoDto.ExportPDFInfo == null)
                {
                    alertAndEventQueryInfoDto.ExportPDFInfo = new FenviDor.Components.Parts.ExportPDFInfoDto();
                }

                this.ExportPDFInfo.Save(alertAndEventQueryInfoDto.ExportPDFInfo);
            }

            // Stamping version 3 means a later Load of this DTO skips both upgrade steps in
            // LoadCore. Without it, a saved DTO would have its search register counts recomputed
            // on every reload.
            alertAndEventQueryInfoDto.Version = 3;
        }
    }
}
