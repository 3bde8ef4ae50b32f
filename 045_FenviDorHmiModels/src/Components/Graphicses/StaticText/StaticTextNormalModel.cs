/*
 * Holds the editable state of a normal static text element and moves it to and from
 * StaticTextNormalInfoDto. Load builds a model through LoadCore, which upgrades older DTO versions
 * as it reads, and Save writes the fields back and stamps the current version. The per-language
 * contents live in StaticTextContentInfos. Add and Insert create at most one content per language,
 * with a font copied from that language's configuration by ToNewFontDto, and TryGetItemById looks
 * one up by language id. GetTextLibraryItemRefs reports the text library item this text points to,
 * if there is one.
 */
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Text;
using FenviDor.Hmi.Models.TextLibrary;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    [Serializable]
    public class StaticTextNormalModel : ModelBaseModel, IHasTextLibraryItemRefs, IStaticTextNormalModel
    {
        public bool IsScrollRange { get; set; }



        /// <summary>
        /// 获取或设置是否使用高级文本模式。
        /// </summary>
        public bool UseGraphicsMode { get; set; }

        /// <summary>
        /// 获取或设置是否语言无关。
        /// </summary>
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// 获取或设置静态文本的用途。
        /// </summary>
        public StaticTextUsingType UsingType { get; set; }

        /// <summary>
        /// 获取或设置正式的文本库项标识符。
        /// </summary>
        public Guid TextLibId { get; set; }

        /// <summary>
        /// 获取或设置状态字序号。
        /// <para>任何有效值为零或正整数，-1表示该值未指定。</para>
        /// <para>状态字序号是文本表中的一个账面字段，用于标识当前状态对应的元素序号，通过对实时数据库与文本表关联，可以在程序工作过程中改变文本状态。</para>
        /// </summary>
        public int TextStatusSN { get; set; }

        /// <summary>
        /// 获取或设置语言序号。
        /// </summary>
        public int LanguageSN { get; set; }

        /// <summary>
        /// 获取或设置是否判断标签溢出。
        /// </summary>
        public bool DecisionLabelOverflow { get; set; }

        /// <summary>
        /// 获取或设置是否自动换行。
        /// </summary>
        public bool AutoLineFeed { get; set; }

        /// <summary>
        /// 获取或设置是否允许设置标签位置。
        /// </summary>
        public bool AllowSetLabelPosition { get; set; }

        /// <summary>
        /// 获取或设置图形位置。
        /// </summary>
        public GraphicsPositionModel Position { get; set; }

        /// <summary>
        /// 获取或设置图形旋转。
        /// </summary>
        public GraphicsRotateModel Rotate { get; set; }

        /// <summary>
        /// 获取或设置图形动画。
        /// </summary>
        public GraphicsAnimationModel Animation { get; set; }

        /// <summary>
        /// 创建指定语言的文本内容。
        /// <para>如果已存在指定语言的文本内容对象，则不会创建新的文本内容，将返回已存在的指定语言的文本内容。</para>
        /// </summary>
        /// <param name="languageConfig">元对象，指示需求的语言。</param>
        /// <returns><see cref="IStaticTextContentModel"/>对象。</returns>
        // ReSharper disable once RedundantNameQualifier
        public IStaticTextContentModel Add(IReadonlyLanguageConfigItem languageConfig)
        {
            // Appending at Count puts the new content after all existing ones. Insert returns the
            // existing content when that language already has content.
            return Insert(StaticTextContentInfos.Count, languageConfig);
        }

        /// <summary>
        /// 在指定的位置创建指定语言的文本内容。
        /// <para>如果已存在指定语言的文本内容对象，则不会创建新的文本内容，将返回已存在的指定语言的文本内容。</para>
        /// </summary>
        /// <param name="index">文本内容已在集合中存储的位置创建新的文本内容。</param>
        /// <param name="languageConfig">元对象，指示需求的语言。</param>
        /// <returns><see cref="IStaticTextContentModel"/>对象。</returns>
        // ReSharper disable once RedundantNameQualifier
        public IStaticTextContentModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            // Checked before the duplicate lookup, so a null language fails with
            // ArgumentNullException instead of a NullReferenceException inside the lambda.
            if (languageConfig == null)
                throw new ArgumentNullException("languageConfig");

            // Content is keyed by language. A content whose LanguageSN equals languageConfig.Id is
            // returned as it is, and index is then ignored, so an out-of-range index does not
            // throw in that case.
            var existing = StaticTextContentInfos.FirstOrDefault(t => t.LanguageSN == languageConfig.Id);
            if (existing != null)
                return existing;

            // New content starts with the language's configured font, converted to a DTO and
            // wrapped in font data. Its other values are left at the content model's defaults.
            var textContentInfo = new StaticTextContentModel
            {
                LanguageSN = languageConfig.Id,
                FontStyleInfo = new NewFontWithFontStyleData { Font = new NewFontData(ToNewFontDto(languageConfig.Font)) }
            };

            // List.Insert accepts 0 through Count and throws ArgumentOutOfRangeException for any
            // other index; Add passes Count, which appends. The list must be non-null by this
            // point.
            StaticTextContentInfos.Insert(index, textContentInfo);
            return textContentInfo;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private FenviDor.Font.NewFontDto ToNewFontDto(FenviDor.Hmi.Font.IReadonlyFont font)
        {
            // Copies the read-only font field by field. Nullable spacing values become 0 when
            // unset, so a font with no LineSpace gives LineSpace 0 in the DTO.
            var newFontDto = new FenviDor.Font.NewFontDto
            {
                FontColor = font.FontColor,
                Alignment = font.Alignment.ToDto(),
                FontName = font.FontName,
                FontSize = font.FontSize,
                FontType = font.FontType.ToDto(),
                IsBold = font.IsBold,
                IsItalic = font.IsItalic,
                IsMonospaced = font.IsMonospaced,
                Advanced = new FenviDor.Font.NewFontAdvancedSettingsDto
                {
                    HorizontalScaling = font.HorizontalScaling,
                    LineSpace = font.LineSpace.GetValueOrDefault(),
                    UseHorizontalScaling = font.HorizontalScalingIsEnabled,
                    UseShadow = font.ShadowEffectIsEnabled,
                    WordSpace = font.WordSpace.GetValueOrDefault()
                }
            };

            // Shadow settings are built only when the shadow is enabled. Otherwise Shadow keeps
            // the DTO's default, and the font's shadow color and offsets are not copied.
            if (newFontDto.Advanced.UseShadow)
            {
                newFontDto.Advanced.Shadow = new FenviDor.Font.NewFontShadowSettingsDto
                {
                    ShadowColor = font.ShadowColor,
                    ShadowOffsetX = font.ShadowOffsetX.GetValueOrDefault(),
                    ShadowOffsetY = font.ShadowOffsetY.GetValueOrDefault()
                };
            }

            return newFontDto;
        }

        /// <summary>
        /// 按语言元对象与文本集合中一个文本内容进行匹配并返回该文本内容，如果没有匹配到则返回<c>null</c>。
        /// </summary>
        /// <param name="languageId">语言元对象的唯一标识符。</param>
        /// <returns> <see cref="IStaticTextContentModel"/>对象或<c>null</c>。</returns>
        // ReSharper disable once RedundantNameQualifier
        public IStaticTextContentModel TryGetItemById(int languageId)
        {
            // The id goes through LanguageIdConstraint before the list is read, so its rules apply
            // ahead of any lookup.
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            // SingleOrDefault returns null when no content has this language and throws
            // InvalidOperationException if two do. Insert never adds a second content for a
            // language, which keeps this to one match.
            return StaticTextContentInfos.SingleOrDefault(t => t.LanguageSN == languageId);
        }

        /// <summary>
        /// 获取或设置文本集合。
        /// </summary>
        // ReSharper disable once RedundantNameQualifier
        public List<StaticTextContentModel> StaticTextContentInfos { get; set; }

        // ReSharper disable once RedundantNameQualifier
        IEnumerable<IStaticTextContentModel> IStaticTextNormalModel.StaticTextContentInfos
        {
            // Exposes the same list through the interface. List<StaticTextContentModel> converts
            // to IEnumerable<IStaticTextContentModel> by covariance, so no copy is made, and a
            // null list comes back as null.
            get
            {
                return StaticTextContentInfos;
            }
        }

        /// <summary>
        /// 获取或设置有效值。
        /// </summary>
        public bool IsTextValid { get; set; }

        /// <summary>
        /// 获取或设置位置。
        /// </summary>

        // ReSharper disable once RedundantNameQualifier
        public StaticTextTagPositionModel TagPosition { get; set; }

        /// <summary>
        /// These four string-selection values have private setters. In this class they are filled
        /// only by LoadCore and written back by Save.
        /// </summary>
        public string SelectedStringTableName { get; private set; }
        public VariableType StringIdType { get; private set; }
        public int SelectedStringId { get; private set; }
        public IWritableAddress SelectedStringIdAddress { get; private set; }

        // ReSharper disable once RedundantNameQualifier
        IStaticTextTagPositionModel IStaticTextNormalModel.TagPosition
        {
            get { return TagPosition; }
        }

        /// <summary>
        /// The way in this class to build a model from a DTO. It fails fast on null and returns a
        /// new model filled by LoadCore.
        /// </summary>
        [NotNull]
        public static StaticTextNormalModel Load(StaticTextNormalInfoDto staticTextNormalInfoDto)
        {
            if (staticTextNormalInfoDto == null)
                throw new ArgumentNullException("staticTextNormalInfoDto");

            var result = new StaticTextNormalModel();
            result.LoadCore(staticTextNormalInfoDto);
            return result;
        }

        private void LoadCore(StaticTextNormalInfoDto staticTextNormalInfoDto)
        {
            // Plain values are copied first. Enum values go through FromDto, so the DTO enums and
            // the model enums stay separate types.
            UseGraphicsMode = staticTextNormalInfoDto.UseGraphicsMode;
            UsingType = staticTextNormalInfoDto.UsingType.FromDto();
            TextLibId = staticTextNormalInfoDto.TextLibId;
            TextStatusSN = staticTextNormalInfoDto.TextStatusSN;
            LanguageSN = staticTextNormalInfoDto.LanguageSN;
            DecisionLabelOverflow = staticTextNormalInfoDto.DecisionLabelOverflow;
            AutoLineFeed = staticTextNormalInfoDto.AutoLineFeed;
            AllowSetLabelPosition = staticTextNormalInfoDto.AllowSetLabelPosition;

            var positionInfoDto = staticTextNormalInfoDto.Position;
            if (positionInfoDto != null)
            {
                // For documents below version 2, the stored size limits are overwritten with a
                // minimum of 1 and an unbounded maximum before loading. This change is made on the
                // caller's DTO object itself.
                if (staticTextNormalInfoDto.Version < 2)
                {
                    positionInfoDto.MinWidth = 1;
                    positionInfoDto.MaxWidth = Double.PositiveInfinity;
                    positionInfoDto.MinHeight = 1;
                    positionInfoDto.MaxHeight = Double.PositiveInfinity;
                }

                this.Position = GraphicsPositionModel.Load(positionInfoDto);
            }

            if (staticTextNormalInfoDto.Rotate != null)
                this.Rotate = GraphicsRotateModel.Load(staticTextNormalInfoDto.Rotate);

            if (staticTextNormalInfoDto.Animation != null)
                this.Animation = GraphicsAnimationModel.Load(staticTextNormalInfoDto.Animation);

            if (staticTextNormalInfoDto.TagPosition != null)
            {
                // A tag position from a version 0 document is replaced by
                // StaticTextTagPositionInfoDto.Default(). A missing tag position leaves
                // TagPosition null at any version.
                if (staticTextNormalInfoDto.Version < 1)
                    this.TagPosition = StaticTextTagPositionModel.Load(StaticTextTagPositionInfoDto.Default());
                else
                    this.TagPosition = StaticTextTagPositionModel.Load(staticTextNormalInfoDto.TagPosition);
            }

            // Without contents in the DTO, the list stays null, and Add, Insert and TryGetItemById
            // need it to be set before they are called.
            if (staticTextNormalInfoDto.StaticTextContentInfos != null)
            {
                this.StaticTextContentInfos = staticTextNormalInfoDto.StaticTextContentInfos
                    .Select(StaticTextContentModel.Load)
                    .ToList();
            }

            this.IsLanguageIndependent = staticTextNormalInfoDto.IsLanguageIndependent;
            this.SelectedStringTableName = staticTextNormalInfoDto.SelectedStringTableName;
            this.StringIdType = staticTextNormalInfoDto.StringIdType.FromDto();
            this.SelectedStringId = staticTextNormalInfoDto.SelectedStringId;
            // A missing address loads as null rather than as an empty address model.
            this.SelectedStringIdAddress = staticTextNormalInfoDto.SelectedStringIdAddress == null ? null : AddressModel.Load(staticTextNormalInfoDto.SelectedStringIdAddress);
            this.IsScrollRange = staticTextNormalInfoDto.IsScrollRange;
        }

        public void Save(StaticTextNormalInfoDto staticTextNormalInfoDto)
        {
            if (staticTextNormalInfoDto == null)
                throw new ArgumentNullException("staticTextNormalInfoDto");

            // Save always writes version 2, so reloading a saved DTO skips both upgrade steps in
            // LoadCore.
            staticTextNormalInfoDto.Version = 2;
            staticTextNormalInfoDto.UseGraphicsMode = this.UseGraphicsMode;
            staticTextNormalInfoDto.UsingType = this.UsingType.ToDto();
            staticTextNormalInfoDto.TextLibId = this.TextLibId;
            staticTextNormalInfoDto.TextStatusSN = this.TextStatusSN;
            staticTextNormalInfoDto.LanguageSN = this.LanguageSN;
            staticTextNormalInfoDto.DecisionLabelOverflow = this.DecisionLabelOverflow;
            staticTextNormalInfoDto.AutoLineFeed = this.AutoLineFeed;
            staticTextNormalInfoDto.AllowSetLabelPosition = this.AllowSetLabelPosition;

            // Each nested part reuses the DTO's existing object when there is one and creates it
            // otherwise. A null model part leaves whatever the DTO already held for that part.
            if (this.Position != null)
            {
                if (staticTextNormalInfoDto.Position == null)
                    staticTextNormalInfoDto.Position = new GraphicsPositionDto();
                this.Position.Save(staticTextNormalInfoDto.Position);
            }

            if (this.Rotate != null)
            {
                if (staticTextNormalInfoDto.Rotate == null)
                    staticTextNormalInfoDto.Rotate = new GraphicsRotateDto();
                this.Rotate.Save(staticTextNormalInfoDto.Rotate);
            }

            // Animation is saved only when present, like its neighbours.
            if (this.Animation != null)
            {
                if (staticTextNormalInfoDto.Animation == null)
                    staticTextNormalInfoDto.Animation = new GraphicsAnimationDto();
                this.Animation.Save(staticTextNormalInfoDto.Animation);
            }

            if (this.TagPosition != null)
            {
                if (staticTextNormalInfoDto.TagPosition == null)
                    staticTextNormalInfoDto.TagPosition = new StaticTextTagPositionInfoDto();
                this.TagPosition.Save(staticTextNormalInfoDto.TagPosition);
            }

            if (this.StaticTextContentInfos != null)
            {
                // Contents are not merged. The DTO gets a fresh list with one new
                // StaticTextContentInfoDto per content, in the model's order.
                staticTextNormalInfoDto.StaticTextContentInfos = this.StaticTextContentInfos
                    .Select(
                        t =>
                        {
                            var result = new StaticTextContentInfoDto();
                            t.Save(result);
                            return result;
                        })
                    .ToList();
            }

            staticTextNormalInfoDto.IsLanguageIndependent = this.IsLanguageIndependent;
            staticTextNormalInfoDto.SelectedStringTableName = this.SelectedStringTableName;
            staticTextNormalInfoDto.StringIdType = this.StringIdType.ToDto();
            staticTextNormalInfoDto.SelectedStringId = this.SelectedStringId;
            // Only an AddressModel saves itself here. For any other IWritableAddress, the DTO
            // keeps an empty or earlier AddressInfoDto.
            if (this.SelectedStringIdAddress != null)
            {
                if (staticTextNormalInfoDto.SelectedStringIdAddress == null)
                    staticTextNormalInfoDto.SelectedStringIdAddress = new AddressInfoDto();
                (this.SelectedStringIdAddress as AddressModel)?.Save(staticTextNormalInfoDto.SelectedStringIdAddress);
            }
            staticTextNormalInfoDto.IsScrollRange = this.IsScrollRange;
        }

        /// <summary>
        /// Runs as an iterator, so UsingType and TextLibId are read when the result is enumerated,
        /// not when the method is called.
        /// </summary>
        public IEnumerable<TextLibraryItemRef> GetTextLibraryItemRefs(Location location)
        {
            // Only text from the text library with a non-empty library id counts as a reference. It yields at
            // most one item, located under the Normal text-library entry.
            if (this.UsingType == StaticTextUsingType.TextLib && !this.TextLibId.IsEmpty())
                yield return new TextLibraryItemRef(this.TextLibId, this.TextStatusSN, location.AppendNew(StaticTextLocationTable.Normal.TextLibItem));
        }
    }
}
