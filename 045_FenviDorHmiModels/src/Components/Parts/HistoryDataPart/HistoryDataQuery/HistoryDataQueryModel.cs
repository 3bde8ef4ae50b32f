/*
 * Converts stored history-data query settings between their DTO form and an editable model. Load
 * checks for null, builds a new model and runs LoadCore, which first upgrades the passed DTO in
 * place through version-gated migration steps and then copies its fields. Nested address and
 * export models are created only for DTO members that are not null. Save writes the model back
 * into an existing DTO, creates DTO sub-objects only when the model holds a value, and stamps
 * version 4, so the next load skips every migration.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery
{
    /// <summary>
    /// Marked serializable so the model can be serialized as a whole; nested address and export
    /// models are held by reference.
    /// </summary>
    [Serializable]
    public class HistoryDataQueryModel : ModelBaseModel, IHistoryDataQueryModel
    {
        #region properties

        /// <summary>
        ///scada方式からのクエリを許可します
        /// </summary>
        public bool EnableSearch { get; set; }

        /// <summary>
        ///検索方式 
        /// </summary>
        public SearchType SearchType { get; set; }

        /// <summary>
        ///レジスターアドレス
        /// </summary>
        public AddressModel RegisterAddress { get; set; }

        /// <summary>
        ///検索トリガーアドレス
        /// </summary>
        public AddressModel SearchTriggerAddress { get; set; }

        /// <summary>
        ///検索結果保存アドレス
        /// </summary>
        public AddressModel SearchRegisterAddress { get; set; }

        /// <summary>
        ///CSV関連
        /// </summary>
        public ExportCSVModel ExportCSVInfo { get; set; }

        /// <summary>
        ///PDF関連
        /// </summary>
        public ExportPDFModel ExportPDFInfo { get; set; }

        /// <summary>
        ///検索チャンネルアドレス
        /// </summary>
        public AddressModel SearchChannelAddress { get; set; }

        /// <summary>
        /// 履歴データキーワード検索使用
        /// </summary>
        public bool IsKeywordEffective { get; set; }

        /// <summary>
        /// The three statistics flags start false, and LoadCore always overwrites them from the
        /// DTO.
        /// </summary>
        public bool CalculateMax { get; set; } = false;

        public bool CalculateMin { get; set; } = false;

        public bool CalculateAvg { get; set; } = false;

        /// <summary>
        /// Explicit interface members return the same instances as the public properties, typed as
        /// IWritableAddress, so they are null whenever the DTO lacked that address.
        /// </summary>
        IWritableAddress IHistoryDataQueryModel.RegisterAddress => RegisterAddress;

        IWritableAddress IHistoryDataQueryModel.SearchTriggerAddress => SearchTriggerAddress;

        IWritableAddress IHistoryDataQueryModel.SearchRegisterAddress => SearchRegisterAddress;

        /// <summary>
        /// Exposes the CSV settings through their interface; null if the DTO had no CSV block.
        /// </summary>
        IExportCSVModel IHistoryDataQueryModel.ExportCSVInfo => ExportCSVInfo;

        IWritableAddress IHistoryDataQueryModel.SearchChannelAddress => SearchChannelAddress;
        /// <summary>
        /// Exposes the PDF settings; a DTO below version 4 gets defaults during migration, so this
        /// is only null for a version-4 DTO saved without them.
        /// </summary>
        IExportPDFModel IHistoryDataQueryModel.ExportPDFInfo => ExportPDFInfo;

        #endregion properties

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="historyDataQueryInfoDto"></param>
        /// <returns></returns>
        [NotNull]
        public static HistoryDataQueryModel Load(HistoryDataQueryInfoDto historyDataQueryInfoDto)
        {
            if (historyDataQueryInfoDto == null)
            {
                // Thrown before any work, so a null DTO never reaches the migration steps.
                throw new ArgumentNullException(nameof(historyDataQueryInfoDto));
            }

            var self = new HistoryDataQueryModel();

            // LoadCore both mutates the caller's DTO through migration and fills this instance, so
            // the DTO passed in is changed after Load returns.
            self.LoadCore(historyDataQueryInfoDto);
            return self;
        }

        private void LoadCore(HistoryDataQueryInfoDto historyDataQueryInfoDto)
        {
            #region migration

            // Migration steps are independent if-blocks, not else-if, so an old DTO passes through
            // every later step in order.
            if (historyDataQueryInfoDto.Version < 1)
            {
                // For a version 0 DTO this word address is immediately replaced by the version 2
                // step below, so the end result is still the bit address.
                historyDataQueryInfoDto.SearchChannelAddress = AddressInfoDto.GetWordAddress();
            }

            if (historyDataQueryInfoDto.Version < 2)
            {
                // Any DTO below version 2 discards its existing channel address, e.g. version 1
                // with a word address ends with a new bit address.
                historyDataQueryInfoDto.SearchChannelAddress = AddressInfoDto.GetBitAddress();
                // Both flags are set on the freshly created address, after the replacement, so
                // they are not lost.
                historyDataQueryInfoDto.SearchChannelAddress.UseByteReference = true;
                historyDataQueryInfoDto.SearchChannelAddress.IsCombinedBits = true;
            }

            if (historyDataQueryInfoDto.Version < 3)
            {
                // Resets the statistics flags for DTOs older than version 3, whatever values they
                // held.
                historyDataQueryInfoDto.CalculateMax = false;
                historyDataQueryInfoDto.CalculateMin = false;
                historyDataQueryInfoDto.CalculateAvg = false;
            }

            if (historyDataQueryInfoDto.Version < 4)
            {
                // Only fills in PDF defaults when none exist, so a pre-version-4 DTO that already
                // has PDF settings keeps them unchanged.
                if (historyDataQueryInfoDto.ExportPDFInfo == null)
                {
                    historyDataQueryInfoDto.ExportPDFInfo = new FenviDor.Components.Parts.ExportPDFInfoDto()
                    {
                        TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
                        RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
                        SubDirectoryPDF = "PDF_EVENT",
                        CustomFileNameAddressPDF = new FenviDor.Models.HMI.AddressInfoDto()
                        {
                            DataType = FenviDor.Models.HMI.DataTypeDto.ASCII,
                            DataTypeIsVisible = false,
                            WordCount = 16
                        },
                        ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
                        SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress()
                    };
                    // Sets the word count on the sub-directory address after it is created, since
                    // it comes from GetWordAddress rather than an initializer with WordCount.
                    historyDataQueryInfoDto.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
                }
            }

            #endregion migration

            EnableSearch = historyDataQueryInfoDto.EnableSearch;
            // Converts the DTO search type to the model enum through an extension method.
            SearchType = historyDataQueryInfoDto.SearchType.FromDto();

            // Each nested model is loaded only when present; a null DTO member leaves the matching
            // property null.
            if (historyDataQueryInfoDto.RegisterAddress != null)
            {
                RegisterAddress = AddressModel.Load(historyDataQueryInfoDto.RegisterAddress);
            }

            if (historyDataQueryInfoDto.SearchTriggerAddress != null)
            {
                SearchTriggerAddress = AddressModel.Load(historyDataQueryInfoDto.SearchTriggerAddress);
            }

            if (historyDataQueryInfoDto.SearchRegisterAddress != null)
            {
                SearchRegisterAddress = AddressModel.Load(historyDataQueryInfoDto.SearchRegisterAddress);
            }

            if (historyDataQueryInfoDto.ExportCSVInfo != null)
            {
                ExportCSVInfo = ExportCSVModel.Load(historyDataQueryInfoDto.ExportCSVInfo);
            }

            if (historyDataQueryInfoDto.ExportPDFInfo != null)
            {
                ExportPDFInfo = ExportPDFModel.Load(historyDataQueryInfoDto.ExportPDFInfo);
            }

            if (historyDataQueryInfoDto.SearchChannelAddress != null)
            {
                // Loaded after migration, so a pre-version-2 DTO always supplies a non-null
                // channel address here.
                SearchChannelAddress = AddressModel.Load(historyDataQueryInfoDto.SearchChannelAddress);
            }

            // Plain flags are copied directly with no migration.
            IsKeywordEffective = historyDataQueryInfoDto.IsKeywordEffective;

            //最大最小平均
            CalculateMax = historyDataQueryInfoDto.CalculateMax;
            CalculateMin = historyDataQueryInfoDto.CalculateMin;
            CalculateAvg = historyDataQueryInfoDto.CalculateAvg;
        }

        /// <summary>
        /// Save
        /// </summary>
        public void Save([NotNull] HistoryDataQueryInfoDto historyDataQueryInfoDto)
        {
            // Checked before any write, so a null argument leaves nothing half-saved.
            if (historyDataQueryInfoDto == null)
            {
                throw new ArgumentNullException(nameof(historyDataQueryInfoDto));
            }

            historyDataQueryInfoDto.EnableSearch = EnableSearch;
            // Inverse of the FromDto conversion used in LoadCore.
            historyDataQueryInfoDto.SearchType = SearchType.ToDto();

            // A null model address leaves the DTO's existing address untouched rather than
            // clearing it.
            if (RegisterAddress != null)
            {
                // Creates an empty DTO address only when one is missing, so Save fills it in
                // place.
                if (historyDataQueryInfoDto.RegisterAddress == null)
                {
                    historyDataQueryInfoDto.RegisterAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                RegisterAddress.Save(historyDataQueryInfoDto.RegisterAddress);
            }

            if (SearchTriggerAddress != null)
            {
                if (historyDataQueryInfoDto.SearchTriggerAddress == null)
                {
                    historyDataQueryInfoDto.SearchTriggerAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                SearchTriggerAddress.Save(historyDataQueryInfoDto.SearchTriggerAddress);
            }

            if (SearchRegisterAddress != null)
            {
                if (historyDataQueryInfoDto.SearchRegisterAddress == null)
                {
                    historyDataQueryInfoDto.SearchRegisterAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                SearchRegisterAddress.Save(historyDataQueryInfoDto.SearchRegisterAddress);
            }

            // The channel address follows the same create-if-missing pattern as the other
            // addresses.
            if (SearchChannelAddress != null)
            {
                if (historyDataQueryInfoDto.SearchChannelAddress == null)
                {
                    historyDataQueryInfoDto.SearchChannelAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                SearchChannelAddress.Save(historyDataQueryInfoDto.SearchChannelAddress);
            }

            // Export blocks use their own DTO types but the same null handling as the addresses.
            if (ExportCSVInfo != null)
            {
                if (historyDataQueryInfoDto.ExportCSVInfo == null)
                {
                    historyDataQueryInfoDto.ExportCSVInfo = new FenviDor.Components.Parts.ExportCSVInfoDto();
                }

                ExportCSVInfo.Save(historyDataQueryInfoDto.ExportCSVInfo);
            }

            if (ExportPDFInfo != null)
            {
                if (historyDataQueryInfoDto.ExportPDFInfo == null)
                {
                    // A new empty PDF DTO gets its values only from ExportPDFInfo.Save, not the
                    // migration defaults.
                    historyDataQueryInfoDto.ExportPDFInfo = new FenviDor.Components.Parts.ExportPDFInfoDto();
                }

                ExportPDFInfo.Save(historyDataQueryInfoDto.ExportPDFInfo);
            }

            // Keyword and statistics flags are always written, even when false.
            historyDataQueryInfoDto.IsKeywordEffective = IsKeywordEffective;

            //最大最小平均
            historyDataQueryInfoDto.CalculateMax = CalculateMax;
            historyDataQueryInfoDto.CalculateMin = CalculateMin;
            historyDataQueryInfoDto.CalculateAvg = CalculateAvg;

            // Stamped last; 4 matches the highest migration step, so reloading this DTO runs no
            // migration, and any new step needs a new number here too.
            historyDataQueryInfoDto.Version = 4;
        }
    }
}
