/*
 * Holds the operate-log query settings: whether searching is used, the query type, three
 * addresses, and the CSV and PDF export settings. These are loaded from and saved to
 * OperateLogQueryInfoDto. Loading first upgrades DTOs below version 1 by adding default PDF export
 * settings when they are missing, then copies the flags and loads each present part. Saving writes
 * the flags, saves each present part into an existing or new DTO part, and stamps version 1. The
 * address provider, checker and location manager read the model through IOperateLogQueryModel.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query
{
    [Serializable]
    public class OperateLogQueryModel : ModelBaseModel, IOperateLogQueryModel
    {
        #region Public Properties

        /// <summary>
        /// Register preset
        /// </summary>
        public AddressModel RegisterControlAddress { get; set; }

        /// <summary>
        /// Trigger bit
        /// </summary>
        public AddressModel TriggerBitAddress { get; set; }

        /// <summary>
        /// Search register
        /// </summary>
        public AddressModel SearchRegisterAddress { get; set; }

        /// <summary>
        /// Export CSV
        /// </summary>
        public ExportCSVModel ExportCSVInfo { get; set; }

        /// <summary>
        /// Export PDF
        /// </summary>
        public ExportPDFModel ExportPDFInfo { get; set; }

        /// <summary>
        /// Using query function or not
        /// </summary>
        public bool UseSearchFunction { get; set; }

        /// <summary>
        /// Query type
        /// </summary>
        public OperateLogQueryType QueryType { get; set; }

        /// <summary>
        /// The address properties are exposed to IOperateLogQueryModel as IWritableAddress through
        /// explicit members, so the concrete AddressModel type is visible only on the class.
        /// </summary>
        IWritableAddress IOperateLogQueryModel.RegisterControlAddress
            => RegisterControlAddress;

        IWritableAddress IOperateLogQueryModel.TriggerBitAddress
            => TriggerBitAddress;

        IWritableAddress IOperateLogQueryModel.SearchRegisterAddress
            => SearchRegisterAddress;

        /// <summary>
        /// ExportCsvInfo and ExportPdfInfo are the interface-typed, read-only views of
        /// ExportCSVInfo and ExportPDFInfo. Setting the upper-case properties changes what these
        /// return.
        /// </summary>
        public IExportCSVModel ExportCsvInfo
            => ExportCSVInfo;

        public IExportPDFModel ExportPdfInfo
            => ExportPDFInfo;

        #endregion

        [NotNull]
        public static OperateLogQueryModel Load(OperateLogQueryInfoDto operateLogQueryInfoDto)
        {
            // Null is rejected here because LoadCore reads and changes the DTO without a check.
            if (operateLogQueryInfoDto == null)
            {
                throw new ArgumentNullException("operateLogQueryInfoDto");
            }

            var model = new OperateLogQueryModel();
            model.LoadCore(operateLogQueryInfoDto);
            return model;
        }

        private void LoadCore(OperateLogQueryInfoDto operateLogQueryInfoDto)
        {
            // Save stamps Version 1, so this branch runs only for DTOs whose Version is below
            // that, such as ones not written by Save. For those, a missing PDF export part is
            // filled with defaults, so such DTOs still load an ExportPDFInfo.
            if (operateLogQueryInfoDto.Version < 1)
            {
                if (operateLogQueryInfoDto.ExportPDFInfo == null)
                {
                    // The defaults are written into the caller's DTO object, which therefore holds
                    // the PDF part after loading. The custom file name address is a string address
                    // of 16 words with its data type hidden.
                    operateLogQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto
                    {
                        TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
                        RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
                        SubDirectoryPDF = "PDF_EVENT",
                        CustomFileNameAddressPDF = new AddressInfoDto
                        {
                            DataType = DataTypeDto.String,
                            DataTypeIsVisible = false,
                            WordCount = 16
                        },
                        ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
                        SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress()
                    };
                    // GetWordAddress supplies the sub-directory address, and its WordCount is then
                    // set to 16, matching the file name address.
                    operateLogQueryInfoDto.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
                }
            }

            // The flag and the query type are copied for every version. QueryType goes through the
            // FromDto conversion.
            UseSearchFunction = operateLogQueryInfoDto.UseSearchFunction;
            QueryType = operateLogQueryInfoDto.QueryType.FromDto();

            // Each address or export part is loaded only when the DTO has it; otherwise the
            // property keeps its default of null.
            if (operateLogQueryInfoDto.RegisterControlAddress != null)
            {
                RegisterControlAddress = AddressModel.Load(operateLogQueryInfoDto.RegisterControlAddress);
            }

            if (operateLogQueryInfoDto.TriggerBitAddress != null)
            {
                TriggerBitAddress = AddressModel.Load(operateLogQueryInfoDto.TriggerBitAddress);
            }

            if (operateLogQueryInfoDto.SearchRegisterAddress != null)
            {
                SearchRegisterAddress = AddressModel.Load(operateLogQueryInfoDto.SearchRegisterAddress);
            }

            if (operateLogQueryInfoDto.ExportCSVInfo != null)
            {
                ExportCSVInfo = ExportCSVModel.Load(operateLogQueryInfoDto.ExportCSVInfo);
            }

            if (operateLogQueryInfoDto.ExportPDFInfo != null)
            {
                ExportPDFInfo = ExportPDFModel.Load(operateLogQueryInfoDto.ExportPDFInfo);
            }
        }

        /// <summary>
        /// Writes into the caller's DTO. The flag and query type are always overwritten, while a
        /// null part leaves the DTO's existing part untouched.
        /// </summary>
        public void Save(OperateLogQueryInfoDto operateLogQueryInfoDto)
        {
            if (operateLogQueryInfoDto == null)
            {
                throw new ArgumentNullException("operateLogQueryInfoDto");
            }

            operateLogQueryInfoDto.UseSearchFunction = UseSearchFunction;
            operateLogQueryInfoDto.QueryType = QueryType.ToDto();

            // An existing DTO part is reused and saved into; a missing one is created empty first.
            if (RegisterControlAddress != null)
            {
                if (operateLogQueryInfoDto.RegisterControlAddress == null)
                {
                    operateLogQueryInfoDto.RegisterControlAddress = new AddressInfoDto();
                }
                RegisterControlAddress.Save(operateLogQueryInfoDto.RegisterControlAddress);
            }

            if (TriggerBitAddress != null)
            {
                if (operateLogQueryInfoDto.TriggerBitAddress == null)
                {
                    operateLogQueryInfoDto.TriggerBitAddress = new AddressInfoDto();
                }
                TriggerBitAddress.Save(operateLogQueryInfoDto.TriggerBitAddress);
            }

            if (SearchRegisterAddress != null)
            {
                if (operateLogQueryInfoDto.SearchRegisterAddress == null)
                {
                    operateLogQueryInfoDto.SearchRegisterAddress = new AddressInfoDto();
                }
                SearchRegisterAddress.Save(operateLogQueryInfoDto.SearchRegisterAddress);
            }

            if (ExportCSVInfo != null)
            {
                if (operateLogQueryInfoDto.ExportCSVInfo == null)
                {
                    operateLogQueryInfoDto.ExportCSVInfo = new ExportCSVInfoDto();
                }
                ExportCSVInfo.Save(operateLogQueryInfoDto.ExportCSVInfo);
            }

            if (ExportPDFInfo != null)
            {
                if (operateLogQueryInfoDto.ExportPDFInfo == null)
                {
                    operateLogQueryInfoDto.ExportPDFInfo = new ExportPDFInfoDto();
                }
                ExportPDFInfo.Save(operateLogQueryInfoDto.ExportPDFInfo);
            }

            // Stamping version 1 last means a DTO saved here skips the PDF default upgrade in
            // LoadCore when it is loaded again.
            operateLogQueryInfoDto.Version = 1;
        }
    }
}
