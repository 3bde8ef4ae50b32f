/*
 * Holds the normal settings of a file browser component: the font, the date display, the list of
 * file extension names, two optional addresses and a flag named IsSelectedHMIPath. Load builds a
 * model from a DTO and upgrades older DTO versions on the way. Save writes every setting back into
 * a caller's DTO and stamps it as version 2. Each address has a boolean that enables it. These
 * flags decide which address data is loaded and which address FileBrowserNormalLocationManager can
 * reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using DateSeparator = FenviDor.Hmi.Components.Parts.HelpToolsPart.DateSeparator;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// ファイルブラウザコンポーネントの通常情報を表すモデルです。
    /// </summary>
    /// <remarks>
    /// 検証を行う時は<see cref="FileBrowserNormalChecker"/>を使用してください。
    /// </remarks>
    [Serializable]
    public class FileBrowserNormalModel : ModelBaseModel, IFileBrowserNormalModel
    {
        /// <inheritdoc/>
        public FileBrowserFontType FontType { get; set; }

        /// <inheritdoc/>
        public int FontSize { get; set; }

        /// <inheritdoc/>
        public string? FontColor { get; set; }

        /// <inheritdoc/>
        public DateFormat DateFormat { get; set; }

        /// <inheritdoc/>
        public DateSeparator DateSeparator { get; set; }

        /// <inheritdoc/>
        public List<FileExtensionNameItemModel> ExtensionNameCollection { get; set; }

        /// <inheritdoc/>
        public bool IsOutputAddress { get; set; }

        /// <inheritdoc/>
        public AddressData OutputAddress { get; set; }

        /// <inheritdoc/>
        public bool IsFileOperationAddress { get; set; }

        /// <inheritdoc/>
        public AddressModel FileOperationAddress { get; set; }

        /// <inheritdoc/>
        public bool IsSelectedHMIPath { get; set; }

        /// <summary>
        /// The explicit interface members return the same objects as the public properties, typed
        /// as the interfaces the location manager works with.
        /// </summary>
        INewAddress IFileBrowserNormalModel.OutputAddress => this.OutputAddress;

        IWritableAddress IFileBrowserNormalModel.FileOperationAddress => this.FileOperationAddress;

        #region I/O

        /// <summary>
        /// Dto絵から設定値を読み込みます。
        /// </summary>
        /// <param name="fileBrowserNormalInfoDto">ファイルブラウザの通常情報アイテムのDto絵の情報。</param>
        /// <returns>設定値を読み込んだファイルブラウザの通常情報アイテムのモデル。</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="fileBrowserNormalInfoDto"/>が<see langword="null"/>です。
        /// </exception>
        [NotNull]
        public static FileBrowserNormalModel Load([NotNull] FileBrowserNormalInfoDto fileBrowserNormalInfoDto)
        {
            if (fileBrowserNormalInfoDto == null)
                throw new ArgumentNullException(nameof(fileBrowserNormalInfoDto));

            var fileBrowserNormalModel = new FileBrowserNormalModel();

            fileBrowserNormalModel.LoadCore(fileBrowserNormalInfoDto);

            return fileBrowserNormalModel;
        }

        private void LoadCore([NotNull] FileBrowserNormalInfoDto fileBrowserNormalInfoDto)
        {
            // The upgrade changes the DTO that was passed in. For version 0, the font type is
            // forced to bitmap font and the output address is disabled. For version 1, the stored
            // font type is used but the output address is still disabled. From version 2 on, both
            // are read from the DTO.
            if (fileBrowserNormalInfoDto.Version < 2)
                fileBrowserNormalInfoDto.IsOutputAddress = false;

            this.FontType = fileBrowserNormalInfoDto.Version < 1
                ? FileBrowserFontTypeExtension.FromDto(FileBrowserFontTypeDto.BitmapFont)
                : FileBrowserFontTypeExtension.FromDto(fileBrowserNormalInfoDto.FontType);

            // Font size and color are copied as stored, without range checks; the date format and
            // separator go through their FromDto converters.
            this.FontSize = fileBrowserNormalInfoDto.FontSize;
            this.FontColor = fileBrowserNormalInfoDto.FontColor;
            this.DateFormat = DateFormatExtension.FromDto(fileBrowserNormalInfoDto.DateFormat);
            this.DateSeparator = DateSeparatorExtension.FromDto(fileBrowserNormalInfoDto.DateSeparator);
            // Each DTO item becomes a new FileExtensionNameItemModel, in the same order.
            this.ExtensionNameCollection = fileBrowserNormalInfoDto.ExtensionNameCollection.Select(FileExtensionNameItemModel.Load).ToList();
            this.IsOutputAddress = fileBrowserNormalInfoDto.IsOutputAddress;
            // The output address is built only when it is enabled; otherwise OutputAddress is left
            // as it was, which on a fresh model is its default.
            if (fileBrowserNormalInfoDto.IsOutputAddress)
                this.OutputAddress = new AddressData(fileBrowserNormalInfoDto.OutputAddress);
            this.IsFileOperationAddress = fileBrowserNormalInfoDto.IsFileOperationAddress;
            // The file-operation address is read only when it is enabled and present in the DTO.
            // After loading, its address type is always Bit, whatever was stored.
            if (this.IsFileOperationAddress)
            {
                if (fileBrowserNormalInfoDto.FileOperationAddress != null)
                {
                    this.FileOperationAddress = AddressModel.Load(fileBrowserNormalInfoDto.FileOperationAddress);
                    this.FileOperationAddress.AddressType = Hmi.Address.AddressType.Bit;
                }
            }
            this.IsSelectedHMIPath = fileBrowserNormalInfoDto.IsSelectedHMIPath;
        }

        /// <summary>
        /// ファイルブラウザの通常情報アイテムの設定値をDto絵に保存します。
        /// </summary>
        /// <param name="fileBrowserNormalInfoDto">ファイルブラウザの通常情報アイテムの設定値を保存するDto絵の情報。</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="fileBrowserNormalInfoDto"/>が<see langword="null"/>です。
        /// </exception>
        public void Save([NotNull] FileBrowserNormalInfoDto fileBrowserNormalInfoDto)
        {
            
            // Save writes the version together with every field, so a saved DTO loads back without
            // the version-upgrade rules in LoadCore changing it.
            if (fileBrowserNormalInfoDto == null)
                throw new ArgumentNullException(nameof(fileBrowserNormalInfoDto));

            // 現在のバージョン
            fileBrowserNormalInfoDto.Version = 2;

            fileBrowserNormalInfoDto.FontType = FileBrowserFontTypeExtension.ToDto(this.FontType);
            fileBrowserNormalInfoDto.FontSize = this.FontSize;
            fileBrowserNormalInfoDto.FontColor = this.FontColor;
            fileBrowserNormalInfoDto.DateFormat = DateFormatExtension.ToDto(this.DateFormat);
            fileBrowserNormalInfoDto.DateSeparator = DateSeparatorExtension.ToDto(this.DateSeparator);
            // Unlike the file-operation address, the extension list is replaced each time by a new
            // list of new DTOs, so items in the old list are dropped.
            fileBrowserNormalInfoDto.ExtensionNameCollection = this.ExtensionNameCollection.Select(t =>
            {
                var fileExtensionNameItemDto = new FileExtensionNameItemDto();
                t.Save(fileExtensionNameItemDto);

                return fileExtensionNameItemDto;
            }).ToList();
            
            fileBrowserNormalInfoDto.IsOutputAddress = this.IsOutputAddress;
            // When the output address is disabled, the DTO's OutputAddress field is left untouched
            // and may keep an older value.
            if (this.IsOutputAddress)
                fileBrowserNormalInfoDto.OutputAddress = this.OutputAddress!.SaveTo();
            
            fileBrowserNormalInfoDto.IsFileOperationAddress = this.IsFileOperationAddress;
            // The file-operation address is saved whenever the model holds one, even when
            // IsFileOperationAddress is false. An existing DTO address is reused rather than
            // replaced.
            if (this.FileOperationAddress != null)
            {
                if (fileBrowserNormalInfoDto.FileOperationAddress == null)
                    fileBrowserNormalInfoDto.FileOperationAddress = new AddressInfoDto();
                this.FileOperationAddress.Save(fileBrowserNormalInfoDto.FileOperationAddress);
            }
            fileBrowserNormalInfoDto.IsSelectedHMIPath = this.IsSelectedHMIPath;
        }

        #endregion
    }
}
