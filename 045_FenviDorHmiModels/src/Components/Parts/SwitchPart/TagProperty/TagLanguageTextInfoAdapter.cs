/*
 * Presents one language entry of a tag state (TagStatusLanguageData) as a text model: its language
 * id, its text, the font to draw it with, and horizontal and vertical position models. Text and id
 * are read from the data directly. The font is resolved either from the current project's font
 * style library by style name or from the font stored in the entry. The position models are new
 * adapters over the same data object, so edits made through them land in this entry. The static
 * constructor maps data changes to property change notifications so that bound views refresh.
 */
using System;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    /// <summary>
    /// @brief Tag文本库配置信息模型转换器类
    /// 
    /// 内容摘要：Tag文本库配置信息模型转换器类的实现文件，
    /// 此文件实现了Tag文本库配置信息模型转换器类的类型
    /// </summary>
    public class TagLanguageTextInfoAdapter : ReactiveObject, ITagLanguageTextModel
    {
        #region 字段

        /// <summary>
        /// Backing store for TagStatusLanguage; it is shared by reference with the position
        /// adapters this class hands out.
        /// </summary>
        private TagStatusLanguageData _tagStatusLanguage;

        #endregion

        #region 属性

        /// <summary>
        ///     获取或设置 <see cref = "ITagLanguageTextModel.LanguageSN" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagLanguageTextModel.LanguageSN" /> 的值。
        /// </value>
        public int LanguageSN
        {
            // Read-only here; it changes only when the data's LanguageId changes, which the
            // cascade in the static constructor reports.
            get { return TagStatusLanguage.LanguageId; }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagLanguageTextModel.LanguageText" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagLanguageTextModel.LanguageText" /> 的值。
        /// </value>
        public string LanguageText
        {
            get { return TagStatusLanguage.Text; }
            set { TagStatusLanguage.Text = value; }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagLanguageTextModel.FontInfo" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagLanguageTextModel.FontInfo" /> 的值。
        /// </value>
        public IWritableFont FontInfo
        {
            get
            {
                NewFontData tempNewFontData;
                // When UseFontStyle is true the stored Font is ignored and the named style is
                // looked up in the current project's font style library through HmiServices, so
                // this getter needs a current project.
                if (TagStatusLanguage.FontStyleInfo.UseFontStyle)
                {
                    tempNewFontData = INewFontInfoToNewFontData.ToNewFontData(
                        HmiServices.ProjectService.CurrentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(
                            TagStatusLanguage.FontStyleInfo.FontStyleName));
                }
                else
                {
                    // Without a style, a null stored font falls back to a new default font rather
                    // than producing null.
                    tempNewFontData = TagStatusLanguage.FontStyleInfo.Font ?? new NewFontData(FenviDor.Font.NewFontDto.Default());
                }
                // Each read builds a new adapter around the resolved font data, so two reads do
                // not return the same object.
                return new NewFontInfoToEditableFontInfoAdapter(tempNewFontData);
            }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagLanguageTextModel.TagHorizontalPosition" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagLanguageTextModel.TagHorizontalPosition" /> 的值。
        /// </value>
        public ITagHorizontalPositionModel TagHorizontalPosition
        {
            // Creates a new adapter on each read over this same data object; its Margin setter
            // writes into this entry and branches on the alignment already stored there.
            get { return new TagHorizontalPositionAdapter(TagStatusLanguage); }
        }

        /// <summary>
        ///     获取或设置 <see cref = "ITagLanguageTextModel.TagVerticalPosition" /> 的值。
        /// </summary>
        /// <value>
        ///     <see cref = "ITagLanguageTextModel.TagVerticalPosition" /> 的值。
        /// </value>
        public ITagVerticalPositionModel TagVerticalPosition
        {
            // Also created on each read over the same data object, so changes made through it go
            // into this entry.
            get { return new TagVerticalPositionAdapter(TagStatusLanguage); }
        }

        /// <summary>
        /// 获取或设置 <see cref="TagStatusLanguage"/> 的值。
        /// </summary>
        /// <value><see cref="TagStatusLanguage"/> 的值。</value>
        public TagStatusLanguageData TagStatusLanguage
        {
            get { return _tagStatusLanguage; }
            set
            {
                // Assigning an object equal by == to the current one raises no notification.
                if (value == _tagStatusLanguage)
                {
                    return;
                }
                _tagStatusLanguage = value;
                OnPropertyChanged(() => TagStatusLanguage);
            }
        }

        #endregion

        #region 构造器

        /// <summary>
        /// 初始化 <see cref="TagLanguageTextInfoAdapter"/> 类的新实例。
        /// </summary>
        /// <param name="tagStatusLanguageData">TagSateData数据对象。</param>
        public TagLanguageTextInfoAdapter([NotNull]TagStatusLanguageData tagStatusLanguageData)
        {
            // Checked before assignment because the other properties dereference TagStatusLanguage
            // without a null check.
            if (tagStatusLanguageData == null)
            {
                throw new ArgumentNullException("tagStatusLanguageData");
            }
            TagStatusLanguage = tagStatusLanguageData;
        }
        #endregion

        #region 其他方法
        /// <summary>
        /// 注册属性的级联关系。
        /// </summary>
        static TagLanguageTextInfoAdapter()
        {
            // Runs once per type; each chain raises a notification for the named property whenever
            // any listed path on an instance's data changes.
            var reactiveBus = Register<TagLanguageTextInfoAdapter>();

            //级联刷新FontInfo
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.FontInfo))
                .OnChanged(t => t.TagStatusLanguage.FontStyleInfo.UseFontStyle)
                .OnChanged(t => t.TagStatusLanguage.FontStyleInfo.FontStyleName)
                .OnChanged(t => t.TagStatusLanguage.FontStyleInfo.Font);

            //级联刷新TagHorizontalPosition
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TagHorizontalPosition))
                .OnChanged(t => t.TagStatusLanguage.Margin.Left)
                .OnChanged(t => t.TagStatusLanguage.Margin.Right);

            //级联刷新TagVerticalPosition
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.TagVerticalPosition))
                .OnChanged(t => t.TagStatusLanguage.Margin.Top)
                .OnChanged(t => t.TagStatusLanguage.Margin.Bottom);

            //级联刷新LanguageText
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.LanguageText))
                .OnChanged(t => t.TagStatusLanguage.Text);

            //级联刷新LanguageSN
            reactiveBus.Call(t => t.OnPropertyChanged(() => t.LanguageSN))
                .OnChanged(t => t.TagStatusLanguage.LanguageId);
        }

        #endregion
    }
}
