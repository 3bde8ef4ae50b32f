/*
 * Holds one file extension name of a file browser and copies it between the model and its DTO.
 * Load creates a model from a DTO, and Save writes the name back into a DTO supplied by the
 * caller.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Components.Parts.FileBrowserPart;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// ファイル拡張子名情報アイテムのModelクラス
    /// </summary>
    [Serializable]
    public class FileExtensionNameItemModel : ModelBaseModel
    {
        /// <summary>
        /// 拡張子名を取得/設定します。
        /// </summary>
        public string? ExtensionName { get; set; }

        #region I/O

        /// <summary>
        /// Dtoから設定値を読み込みます。
        /// </summary>
        /// <param name="fileExtensionNameItemDto">ファイル拡張子名情報アイテムのDto絵の情報。</param>
        /// <returns>設定値を読み込んだファイル拡張子名情報アイテムのモデル。</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="fileExtensionNameItemDto"/>が<see langword="null"/>です。
        /// </exception>
        [NotNull]
        public static FileExtensionNameItemModel Load([NotNull] FileExtensionNameItemDto fileExtensionNameItemDto)
        {
            // A null DTO is rejected before a model is created.
            if (fileExtensionNameItemDto == null)
                throw new ArgumentNullException(nameof(fileExtensionNameItemDto));

            // Loading runs the private LoadCore on a fresh instance, in the same way as the other
            // models of this part.
            var fileExtensionNameItemModel = new FileExtensionNameItemModel();

            fileExtensionNameItemModel.LoadCore(fileExtensionNameItemDto);

            return fileExtensionNameItemModel;
        }

        /// <summary>
        /// The name is copied as stored, so null or empty names pass through unchanged; no check is
        /// made here.
        /// </summary>
        private void LoadCore([NotNull] FileExtensionNameItemDto fileExtensionNameItemDto)
        {
            this.ExtensionName = fileExtensionNameItemDto.ExtensionName;
        }

        /// <summary>
        /// ファイル拡張子名情報アイテムの設定値をDto絵に保存します。
        /// </summary>
        /// <param name="fileExtensionNameItemDto">ファイル拡張子名情報アイテムの設定値を保存するDto絵の情報。</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="fileExtensionNameItemDto"/>が<see langword="null"/>です。
        /// </exception>
        public void Save([NotNull] FileExtensionNameItemDto fileExtensionNameItemDto)
        {
            if (fileExtensionNameItemDto == null)
                throw new ArgumentNullException(nameof(fileExtensionNameItemDto));

            // The name is written even when it is null, replacing any earlier value in the DTO.
            fileExtensionNameItemDto.ExtensionName = this.ExtensionName;
        }

        #endregion
    }
}
