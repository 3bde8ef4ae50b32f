/*
 * Carries a part's CSV export settings: the export switch, the trigger, file-name, progress and
 * sub-directory addresses, the save location, target and method, and an optional password. It
 * converts them to and from ExportCSVInfoDto. Load first upgrades an older DTO in place and fills
 * in a missing progress or sub-directory address, then copies every value into a new model. Save
 * copies the values back into a caller's DTO and stamps version 2, so the version checks in
 * LoadCore and the Version written by Save must change together. The explicit interface members
 * hand the five address models out as IWritableAddress.
 */
using System;

using Torvoto.Annotations;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Address;
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.ExportCSV
{
    /// <summary>
    /// After Load, ExportProgressAddress and SubDirectoryAddress are built from DTO entries that
    /// LoadCore always supplies, while TriggerRegisterAddress, RegisterLocationAddress and
    /// CustomFileNameAddress stay null when the DTO had none.
    /// </summary>
    [Serializable]
    public class ExportCSVModel : ModelBaseModel, IExportCSVModel
    {
        #region プロパティ

        /// <summary>
        /// CSVを出力するかどうかを取得、または設定します。
        /// CSVオブジェクトとして使用するかどうかを取得、または設定します。
        /// </summary>
        public bool IsExportCSV { get; set; }

        /// <summary>
        /// CSV出力実行コマンドを実行するためのトリガーレジスタのアドレスを取得、または設定します。
        /// </summary>
        public AddressModel TriggerRegisterAddress { get; set; }

        /// <summary>
        /// CSVファイルの保存場所の設定。
        /// </summary>
        public CSVExportLocationType CSVExportLocationType { get; set; }

        /// <summary>
        /// CSVファイルの保存先を取得、または設定します。
        /// </summary>
        public CSVSaveTargetType SaveTarget { get; set; }

        /// <summary>
        /// 保存ファイル名の指定を取得、または設定します。
        /// </summary>
        public AddressModel RegisterLocationAddress { get; set; }

        /// <summary>
        /// CSVファイルの保存先サブディレクトリ名を取得、または設定します。
        /// 作成するサブディレクトリ名は、「サブディレクトリ」＋「サブディレクトリアドレス番号」です。
        /// </summary>
        public string SubDirectory { get; set; }

        /// <summary>
        /// CSVファイルの保存方法を取得、または設定します。
        /// </summary>
        public HistoryDataSaveMethod SaveMethod { get; set; }

        /// <summary>
        /// 任意指定か否かを取得、または設定します。
        /// </summary>
        public bool IsCustomFileName { get; set; }

        /// <summary>
        /// CSVファイル名のレジスタ指定先アドレスを取得、または設定します。
        /// </summary>
        public AddressModel CustomFileNameAddress { get; set; }

        /// <summary>
        /// 出力完了後にリセットのチェック
        /// </summary>
        public bool IsUseProgressReg { get; set; }

        /// <summary>
        /// コマンド出力中フラグアドレスを取得、または設定します。
        /// </summary>
        public AddressModel ExportProgressAddress { get; set; }

        /// <summary>
        /// サブディレクトリ アドレス番号を取得、または設定します。
        /// </summary>
        /// <value>
        /// サブディレクトリ アドレス番号。
        /// </value>
        public AddressModel SubDirectoryAddress { get; set; }

        /// <summary>
        /// サブアドレス ディレクトリを使用するかどうかを取得、または設定します。
        /// </summary>
        public bool IsUseSubAddressDirectory { get; set; }

        /// <summary>
        /// パスワード指定をするか否かを取得、または設定します。
        /// </summary>
        public bool UsePassword { get; set; }

        /// <summary>
        /// パスワードを取得、または設定します。
        /// </summary>
        public string Password { get; set; }


        /// <summary>
        /// Each of these returns the AddressModel held by the matching property, so a null property
        /// is also null through the interface.
        /// </summary>
        IWritableAddress IExportCSVModel.TriggerRegisterAddress { get { return TriggerRegisterAddress; } }

        IWritableAddress IExportCSVModel.RegisterLocationAddress { get { return RegisterLocationAddress; } }

        IWritableAddress IExportCSVModel.CustomFileNameAddress { get { return CustomFileNameAddress; } }

        IWritableAddress IExportCSVModel.ExportProgressAddress { get { return ExportProgressAddress; } }

        IWritableAddress IExportCSVModel.SubDirectoryAddress { get { return SubDirectoryAddress; } }


        #endregion

        #region メソッド

        /// <summary>
        /// Load rejects a null DTO, then creates an empty model and lets LoadCore fill it.
        /// </summary>
        [NotNull]
        public static ExportCSVModel Load(ExportCSVInfoDto exportCSVInfoDto)
        {
            if (exportCSVInfoDto == null)
                throw new ArgumentNullException("exportCSVInfoDto");

            ExportCSVModel result = new ExportCSVModel();
            result.LoadCore(exportCSVInfoDto);
            return result;
        }


        /// <summary>
        /// The version checks run before any value is read and write into the passed DTO, so the
        /// caller's DTO is upgraded as a side effect and later steps see only upgraded values.
        /// </summary>
        private void LoadCore(ExportCSVInfoDto exportCSVInfoDto)
        {
            // 旧で__/定義値だったかどうかのチェック
            if (exportCSVInfoDto.Version < 1)
            {
                // A DTO below version 1 has its progress and sub-directory switches forced off.
                exportCSVInfoDto.IsUseProgressReg = false;
                exportCSVInfoDto.IsUseSubAddressDirectory = false;
            }

            // 旧バージョンで__/定義値だったかどうかのチェック
            if (exportCSVInfoDto.Version < 2)
            {
                // A DTO below version 2 gets the password turned off and set to an empty string.
                // Example: a Version 0 DTO passes both blocks, a Version 1 DTO only this one, and
                // a Version 2 DTO neither.
                exportCSVInfoDto.UsePassword = false;
                exportCSVInfoDto.Password = string.Empty;
            }

            // Only a missing address is replaced; an existing one keeps its own type and word
            // count.
            if (exportCSVInfoDto.SubDirectoryAddress == null)
            {
                // A missing sub-directory address becomes a word address of 16 words, so
                // SubDirectoryAddress is never null after loading.
                exportCSVInfoDto.SubDirectoryAddress = new AddressInfoDto()
                {
                    AddressType = AddressTypeDto.Word,
                    WordCount = 16
                };
            }
            if (exportCSVInfoDto.ExportProgressAddress == null)
            {
                // A missing progress address becomes a word address, so ExportProgressAddress
                // is never null after loading.
                exportCSVInfoDto.ExportProgressAddress = new AddressInfoDto()
                {
                    AddressType = AddressTypeDto.Word
                };
            }

            this.IsExportCSV = exportCSVInfoDto.IsExportCSV;

            // These three addresses are optional: with no DTO entry the property stays null, and
            // Save then leaves the DTO field as it was.
            if (exportCSVInfoDto.TriggerRegisterAddress != null)
                this.TriggerRegisterAddress = AddressModel.Load(exportCSVInfoDto.TriggerRegisterAddress);

            this.CSVExportLocationType = ((exportCSVInfoDto.CSVExportLocationType)).FromDto();
            this.SaveTarget = ((exportCSVInfoDto.SaveTarget)).FromDto();

            if (exportCSVInfoDto.RegisterLocationAddress != null)
                this.RegisterLocationAddress = AddressModel.Load(exportCSVInfoDto.RegisterLocationAddress);

            this.SubDirectory = exportCSVInfoDto.SubDirectory;
            this.SaveMethod = ((exportCSVInfoDto.SaveMethod)).FromDto();
            this.IsCustomFileName = exportCSVInfoDto.IsCustomFileName;
            if (exportCSVInfoDto.CustomFileNameAddress != null)
                this.CustomFileNameAddress = AddressModel.Load(exportCSVInfoDto.CustomFileNameAddress);

            this.IsUseProgressReg = exportCSVInfoDto.IsUseProgressReg;
            this.IsUseSubAddressDirectory = exportCSVInfoDto.IsUseSubAddressDirectory;
            // No null check is needed for these two, because the defaults above have already
            // filled both DTO entries.
            this.ExportProgressAddress = AddressModel.Load(exportCSVInfoDto.ExportProgressAddress);
            this.SubDirectoryAddress = AddressModel.Load(exportCSVInfoDto.SubDirectoryAddress);
            this.UsePassword = exportCSVInfoDto.UsePassword;
            // For a DTO below version 2 this is the empty string set above, not the stored value.
            this.Password = exportCSVInfoDto.Password;
        }

        /// <summary>
        /// Save fills the caller's DTO in place and returns nothing.
        /// </summary>
        public void Save(ExportCSVInfoDto exportCSVInfoDto)
        {
            if (exportCSVInfoDto == null)
                throw new ArgumentNullException("exportCSVInfoDto");

            exportCSVInfoDto.IsExportCSV = this.IsExportCSV;

            // A null model address leaves the DTO's current address as it was; otherwise a missing
            // DTO address is created before AddressModel.Save fills it.
            if (this.TriggerRegisterAddress != null)
            {
                if (exportCSVInfoDto.TriggerRegisterAddress == null)
                    exportCSVInfoDto.TriggerRegisterAddress = new AddressInfoDto();
                this.TriggerRegisterAddress.Save(exportCSVInfoDto.TriggerRegisterAddress);
            }

            exportCSVInfoDto.CSVExportLocationType = ((this.CSVExportLocationType)).ToDto();
            exportCSVInfoDto.SaveTarget = ((this.SaveTarget)).ToDto();

            if (this.RegisterLocationAddress != null)
            {
                if (exportCSVInfoDto.RegisterLocationAddress == null)
                    exportCSVInfoDto.RegisterLocationAddress = new AddressInfoDto();
                this.RegisterLocationAddress.Save(exportCSVInfoDto.RegisterLocationAddress);
            }

            exportCSVInfoDto.SubDirectory = this.SubDirectory;
            exportCSVInfoDto.SaveMethod = ((this.SaveMethod)).ToDto();
            exportCSVInfoDto.IsCustomFileName = this.IsCustomFileName;
            if (this.CustomFileNameAddress != null)
            {
                if (exportCSVInfoDto.CustomFileNameAddress == null)
                    exportCSVInfoDto.CustomFileNameAddress = new AddressInfoDto();
                this.CustomFileNameAddress.Save(exportCSVInfoDto.CustomFileNameAddress);
            }

            // These two come from DTO entries that LoadCore always supplies, so after a Load they
            // go through the same create-if-missing-then-save path as the others.
            if (this.ExportProgressAddress != null)
            {
                if (exportCSVInfoDto.ExportProgressAddress == null)
                    exportCSVInfoDto.ExportProgressAddress = new AddressInfoDto();
                this.ExportProgressAddress.Save(exportCSVInfoDto.ExportProgressAddress);
            }
            if (this.SubDirectoryAddress != null)
            {
                if (exportCSVInfoDto.SubDirectoryAddress == null)
                    exportCSVInfoDto.SubDirectoryAddress = new AddressInfoDto();
                this.SubDirectoryAddress.Save(exportCSVInfoDto.SubDirectoryAddress);
            }
            // The progress and sub-directory switches and the password settings below are written
            // on every save, including for DTOs that were loaded from an older version.
            exportCSVInfoDto.IsUseSubAddressDirectory = this.IsUseSubAddressDirectory;
            exportCSVInfoDto.IsUseProgressReg = this.IsUseProgressReg;

            exportCSVInfoDto.UsePassword = this.UsePassword;
            exportCSVInfoDto.Password = this.Password;

            // Version 2 marks the DTO as carrying every field, so a reload skips both upgrade
            // blocks in LoadCore and keeps the saved switches and password.
            exportCSVInfoDto.Version = 2;
        }

        #endregion
    }
}
