/*
 * Serialisable model of the PDF export settings that converts to and from ExportPDFInfoDto. Load
 * creates a model and fills it from a DTO; before copying, it patches version-0 DTOs and adds
 * default progress and sub-directory address DTOs when they are missing. Save writes every setting
 * back, creating any nested address DTO it needs, and stamps the DTO as version 1. The explicit
 * interface members expose the AddressModel properties as IWritableAddress to address providers
 * and location managers.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Parts.ExportPDF
{
    /// <summary>
    /// The settings are plain auto-properties with no validation; consistency between flags and
    /// addresses is left to the checkers and providers.
    /// </summary>
    [Serializable]
    public class ExportPDFModel : ModelBaseModel, IExportPDFModel
    {
        public bool IsExportPDF { get; set; }

        public AddressModel TriggerRegisterAddressPDF { get; set; }

        /// <summary>
        /// PDF export reuses the CSV location and save-target enums from the parts namespace.
        /// </summary>
        public FenviDor.Hmi.Components.Parts.CSVExportLocationType PDFExportLocationType { get; set; }

        public FenviDor.Hmi.Components.Parts.CSVSaveTargetType SaveTargetPDF { get; set; }

        public AddressModel RegisterLocationAddressPDF { get; set; }

        /// <summary>
        /// A plain directory string, separate from SubDirectoryAddressPDF, which is used when
        /// IsUseSubAddressDirectoryPDF is set.
        /// </summary>
        public string SubDirectoryPDF { get; set; }

        public FenviDor.Hmi.Components.Parts.HistoryDataSaveMethod SaveMethodPDF { get; set; }

        public bool IsCustomFileNamePDF { get; set; }

        public AddressModel CustomFileNameAddressPDF { get; set; }

        public bool IsUseProgressRegPDF { get; set; }

        public AddressModel ExportProgressAddressPDF { get; set; }

        public AddressModel SubDirectoryAddressPDF { get; set; }

        public bool IsUseSubAddressDirectoryPDF { get; set; }
        /// <summary>
        /// Stored and round-tripped as given; nothing in this class transforms the password.
        /// </summary>
        public bool UsePasswordPDF { get; set; }
        public string PasswordPDF { get; set; }

        #region Implementation of IExportPDFModel
        /// <summary>
        /// Each explicit member returns the same AddressModel instance as the public property, so
        /// writes through the interface affect this model.
        /// </summary>
        FenviDor.Hmi.Address.IWritableAddress IExportPDFModel.TriggerRegisterAddressPDF => TriggerRegisterAddressPDF;

        FenviDor.Hmi.Address.IWritableAddress IExportPDFModel.RegisterLocationAddressPDF => RegisterLocationAddressPDF;

        FenviDor.Hmi.Address.IWritableAddress IExportPDFModel.CustomFileNameAddressPDF => CustomFileNameAddressPDF;

        FenviDor.Hmi.Address.IWritableAddress IExportPDFModel.ExportProgressAddressPDF => ExportProgressAddressPDF;

        FenviDor.Hmi.Address.IWritableAddress IExportPDFModel.SubDirectoryAddressPDF => SubDirectoryAddressPDF;
        #endregion

        /// <summary>
        /// Goes through LoadCore on a new instance so the version patches are applied before any
        /// field is copied.
        /// </summary>
        [NotNull]
        public static ExportPDFModel Load(ExportPDFInfoDto exportPDFInfoDto)
        {
            if (exportPDFInfoDto == null) throw new ArgumentNullException(nameof(exportPDFInfoDto));
            var model = new ExportPDFModel();
            model.LoadCore(exportPDFInfoDto);
            return model;
        }

        /// <summary>
        /// Mutates the passed DTO in place. After this method runs, the caller's DTO carries the
        /// defaults, not just the model.
        /// </summary>
        private void LoadCore(ExportPDFInfoDto exportPDFInfoDto)
        {
            // 版本0兼容████████████████████
            if (exportPDFInfoDto.Version < 1)
            {
                // Version-0 DTOs predate these options, so the options are forced off and the
                // password is cleared instead of trusting whatever values deserialised.
                exportPDFInfoDto.IsUseProgressRegPDF = false;
                exportPDFInfoDto.IsUseSubAddressDirectoryPDF = false;
                exportPDFInfoDto.UsePasswordPDF = false;
                exportPDFInfoDto.PasswordPDF = string.Empty;
            }
            // 版本0兼容████████████████████
            if (exportPDFInfoDto.SubDirectoryAddressPDF == null)
            {
                // Applied whenever the address is missing, regardless of version, so the later
                // unconditional Load always receives a non-null DTO.
                exportPDFInfoDto.SubDirectoryAddressPDF = new FenviDor.Models.HMI.AddressInfoDto()
                {
                    AddressType = FenviDor.Models.HMI.AddressTypeDto.Word, //字符串类型,如果以后新添加类型的话，却别字符串和位
                    WordCount = 16 //路径最大为255,总共字符为16个单词
                };
            }

            // Defaulted for the same reason; it has only a Word type and no word count of its own.
            if (exportPDFInfoDto.ExportProgressAddressPDF == null)
            {
                //位地址，在Word写上0位置0，开始进度到1位置正常登记状态
                exportPDFInfoDto.ExportProgressAddressPDF = new FenviDor.Models.HMI.AddressInfoDto()
                {
                    AddressType = FenviDor.Models.HMI.AddressTypeDto.Word
                };
            }

            

            IsExportPDF = exportPDFInfoDto.IsExportPDF;

            // Trigger, register location and custom file name stay null when their DTO is absent,
            // which is why Save checks them for null.
            if (exportPDFInfoDto.TriggerRegisterAddressPDF != null)
            {
                TriggerRegisterAddressPDF = AddressModel.Load(exportPDFInfoDto.TriggerRegisterAddressPDF);
            }

            PDFExportLocationType = exportPDFInfoDto.PDFExportLocationType.FromDto();
            SaveTargetPDF = exportPDFInfoDto.SaveTargetPDF.FromDto();
            if (exportPDFInfoDto.RegisterLocationAddressPDF != null)
            {
                RegisterLocationAddressPDF = AddressModel.Load(exportPDFInfoDto.RegisterLocationAddressPDF);
            }

            SubDirectoryPDF = exportPDFInfoDto.SubDirectoryPDF;
            SaveMethodPDF = exportPDFInfoDto.SaveMethodPDF.FromDto();
            IsCustomFileNamePDF = exportPDFInfoDto.IsCustomFileNamePDF;

            if (exportPDFInfoDto.CustomFileNameAddressPDF != null)
            {
                CustomFileNameAddressPDF = AddressModel.Load(exportPDFInfoDto.CustomFileNameAddressPDF);
            }
            

            IsUseProgressRegPDF = exportPDFInfoDto.IsUseProgressRegPDF;
            IsUseSubAddressDirectoryPDF = exportPDFInfoDto.IsUseSubAddressDirectoryPDF;
            // These two are loaded without a null check; this is valid only because both DTOs were
            // defaulted earlier in this method.
            ExportProgressAddressPDF =
                AddressModel.Load(exportPDFInfoDto.ExportProgressAddressPDF);
            SubDirectoryAddressPDF =
                AddressModel.Load(exportPDFInfoDto.SubDirectoryAddressPDF);
            UsePasswordPDF = exportPDFInfoDto.UsePasswordPDF;
            PasswordPDF = exportPDFInfoDto.PasswordPDF;
        }

        /// <summary>
        /// Writes into an existing DTO rather than creating one, so any DTO fields this method does
        /// not set keep their previous values.
        /// </summary>
        public void Save(ExportPDFInfoDto exportPDFInfoDto)
        {
            if (exportPDFInfoDto == null) throw new ArgumentNullException(nameof(exportPDFInfoDto));
            exportPDFInfoDto.IsExportPDF = IsExportPDF;

            if (TriggerRegisterAddressPDF != null)
            {
                // A missing nested DTO is created before saving into it, and an existing one is
                // overwritten in place.
                if (exportPDFInfoDto.TriggerRegisterAddressPDF == null)
                {
                    exportPDFInfoDto.TriggerRegisterAddressPDF = new FenviDor.Models.HMI.AddressInfoDto();

                }
                TriggerRegisterAddressPDF.Save(exportPDFInfoDto.TriggerRegisterAddressPDF);
            }

            exportPDFInfoDto.PDFExportLocationType = PDFExportLocationType.ToDto();
            exportPDFInfoDto.SaveTargetPDF = SaveTargetPDF.ToDto();
            if (RegisterLocationAddressPDF != null)
            {
                if (exportPDFInfoDto.RegisterLocationAddressPDF == null)
                {
                    exportPDFInfoDto.RegisterLocationAddressPDF = new FenviDor.Models.HMI.AddressInfoDto();

                }
                RegisterLocationAddressPDF.Save(exportPDFInfoDto.RegisterLocationAddressPDF);
            }


            exportPDFInfoDto.SubDirectoryPDF = SubDirectoryPDF;
            exportPDFInfoDto.SaveMethodPDF = SaveMethodPDF.ToDto();
            exportPDFInfoDto.IsCustomFileNamePDF = IsCustomFileNamePDF;

            if (CustomFileNameAddressPDF != null)
            {
                if (exportPDFInfoDto.CustomFileNameAddressPDF == null)
                {
                    exportPDFInfoDto.CustomFileNameAddressPDF = new FenviDor.Models.HMI.AddressInfoDto();

                }
                CustomFileNameAddressPDF.Save(exportPDFInfoDto.CustomFileNameAddressPDF);
            }
            


            // Normally non-null after Load, but still guarded because the property has a public
            // setter.
            if (ExportProgressAddressPDF != null)
            {
                if (exportPDFInfoDto.ExportProgressAddressPDF == null)
                {
                    exportPDFInfoDto.ExportProgressAddressPDF = new FenviDor.Models.HMI.AddressInfoDto();

                }
                ExportProgressAddressPDF.Save(exportPDFInfoDto.ExportProgressAddressPDF);
            }

            if (SubDirectoryAddressPDF != null)
            {
                if (exportPDFInfoDto.SubDirectoryAddressPDF == null)
                {
                    exportPDFInfoDto.SubDirectoryAddressPDF = new FenviDor.Models.HMI.AddressInfoDto();

                }
                SubDirectoryAddressPDF.Save(exportPDFInfoDto.SubDirectoryAddressPDF);
            }

            exportPDFInfoDto.IsUseSubAddressDirectoryPDF = IsUseSubAddressDirectoryPDF;
            exportPDFInfoDto.IsUseProgressRegPDF = IsUseProgressRegPDF;
            exportPDFInfoDto.UsePasswordPDF = UsePasswordPDF;
            exportPDFInfoDto.PasswordPDF = PasswordPDF;
            // Stamping version 1 means a reload skips the version-0 patch and keeps the saved
            // progress, sub-directory and password settings.
            exportPDFInfoDto.Version = 1;
        }
    }
}
