/*
 * Holds a file browser component's two parts, its normal info and its display settings, and
 * converts them to and from the DTO form. Load creates a fresh model and fills it from a DTO,
 * while Save writes the model back into a DTO the caller supplies. In both directions the two
 * parts are handled first and the shared component-base data last. The component's position comes
 * from the display settings, and the explicit interface members expose both parts through the
 * types IFileBrowserModel declares, which is how FileBrowserChecker reads them.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Rule;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// ファイルブラウザコンポーネントを表すモデルです。
    /// </summary>
    /// <remarks>
    /// 検証を行う時は<see cref="FileBrowserChecker"/>を使用してください。
    /// </remarks>
    [Serializable]
    public class FileBrowserModel : ComponentBaseModel, IFileBrowserModel, IHasComment
    {
        /// <inheritdoc/>
        public override GraphicType GraphicType => GraphicTypes.FileBrowser;

        /// <inheritdoc/>
        public override IGraphicPosition Position => this.DisplaySettings.Position;

        /// <inheritdoc/>
        public FileBrowserNormalModel NormalInfo { get; set; }

        /// <inheritdoc/>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// Returns the same instance as the public property, typed as its interface.
        /// </summary>
        IDisplaySettingsWithConditionModel IFileBrowserModel.DisplaySettings => this.DisplaySettings;

        IFileBrowserNormalModel IFileBrowserModel.NormalInfo => this.NormalInfo;

        #region I/O

        /// <summary>
        /// Dto絵から設定値を読み込みます。
        /// </summary>
        /// <param name="fileBrowserInfoDto">ファイルブラウザのDto絵の情報。</param>
        /// <returns>設定値を読み込んだファイルブラウザコンポーネントのモデル。</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="fileBrowserInfoDto"/>が<see langword="null"/>です。
        /// </exception>
        [NotNull]
        public static FileBrowserModel Load([NotNull] FileBrowserInfoDto fileBrowserInfoDto)
        {
            // A null DTO is rejected before any model is created.
            if (fileBrowserInfoDto == null)
                throw new ArgumentNullException(nameof(fileBrowserInfoDto));

            var fileBrowserModel = new FileBrowserModel();

            fileBrowserModel.LoadCore(fileBrowserInfoDto);

            return fileBrowserModel;
        }

        private void LoadCore([NotNull] FileBrowserInfoDto fileBrowserInfoDto)
        {
            // A part that is null in the DTO is skipped, leaving the matching model property
            // unset. Save skips unset parts as well, so a missing section stays missing across a
            // load and a save.
            if (fileBrowserInfoDto.NormalInfo is not null)
                this.NormalInfo = FileBrowserNormalModel.Load(fileBrowserInfoDto.NormalInfo);

            if (fileBrowserInfoDto.DisplaySettings is not null)
                this.DisplaySettings = DisplaySettingsWithConditionModel.Load(fileBrowserInfoDto.DisplaySettings, false);

            // Component-base data is loaded after the parts, through the base class's LoadCore for
            // the same DTO.
            base.LoadCore(fileBrowserInfoDto);
        }

        /// <summary>
        /// ファイルブラウザの設定値をDto絵に保存します。
        /// </summary>
        /// <param name="fileBrowserInfoDto">ファイルブラウザの設定値を保存するDto絵の情報。</param>
        /// <returns>パラメータで渡されデータが保存されたファイルブラウザのDto絵の情報。</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="fileBrowserInfoDto"/>が<see langword="null"/>です。
        /// </exception>
        public FileBrowserInfoDto Save([NotNull] FileBrowserInfoDto fileBrowserInfoDto)
        {
            if (fileBrowserInfoDto == null)
                throw new ArgumentNullException(nameof(fileBrowserInfoDto));

            // Existing child DTOs are reused and are created only when absent. Fields that these
            // Save methods do not write keep their previous values. A part that was not loaded is
            // skipped, so no empty section is written.
            if (this.NormalInfo != null)
            {
                if (fileBrowserInfoDto.NormalInfo == null)
                    fileBrowserInfoDto.NormalInfo = new FileBrowserNormalInfoDto();
                // The child fills the DTO in place and returns nothing.
                this.NormalInfo.Save(fileBrowserInfoDto.NormalInfo);
            }

            if (this.DisplaySettings != null)
            {
                if (fileBrowserInfoDto.DisplaySettings == null)
                    fileBrowserInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                this.DisplaySettings.Save(fileBrowserInfoDto.DisplaySettings);
            }

            // Base data is written last, after both parts.
            base.Save(fileBrowserInfoDto);

            // The same DTO that was passed in is returned, now filled.
            return fileBrowserInfoDto;
        }

        #endregion
    }
}
