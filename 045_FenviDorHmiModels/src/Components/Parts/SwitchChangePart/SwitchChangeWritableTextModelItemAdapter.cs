/*
 * Wraps a single per-language text entry as an IWritableTextModelItem, passing every read and
 * write straight to the wrapped entry, so the adapter keeps nothing but that reference. Text,
 * font, alignment and margin come from the entry's own position objects, unlike the list adapter,
 * whose layout comes from the shared text model. The constructor rejects a null entry or one whose
 * LanguageSN fails the language id check, so each instance starts with a valid language id.
 */
using System;
using System.Windows;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 引用文本库列表的可写文本数据模型项适配器。
    /// </summary>
    public class SwitchChangeWritableTextModelItemAdapter : IWritableTextModelItem
    {
        private readonly ISwitchChangeLanguageTextModel _switchChangeLanguageTextModel;

        #region IWritableTextModelItem 成员

        /// <summary>
        /// 获取语言文本数据模型项所关联的语言编号。
        /// </summary>
        public int LanguageId
        {
            get { return _switchChangeLanguageTextModel.LanguageSN; }
        }

        /// <summary>
        /// 获取或设置文本。
        /// </summary>
        public string Text
        {
            get { return _switchChangeLanguageTextModel.LanguageText; }
            set { _switchChangeLanguageTextModel.LanguageText = value; }
        }

        /// <summary>
        /// The read-only interface receives the same writable font object, so both views see one
        /// font.
        /// </summary>
        IReadonlyFont IReadonlyTextModelItem.Font
        {
            get { return Font; }
        }

        /// <summary>
        /// 控件所引用的文本库的文本的字体数据模型。
        /// </summary>
        public IWritableFont Font
        {
            // FontInfo is returned by reference, so changes made through this font modify the
            // wrapped entry's font.
            get { return _switchChangeLanguageTextModel.FontInfo; }
        }

        /// <summary>
        /// 获取或设置文本水平位置。
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            // Translates between the entry's tag alignment enum and the WPF HorizontalAlignment in
            // both directions on every access.
            get { return _switchChangeLanguageTextModel.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment(); }
            set { _switchChangeLanguageTextModel.TagHorizontalPosition.TagHorizontalAlignmentType =value.GetTagHorizontalAlignmentType(); }
        }

        /// <summary>
        /// 获取或设置文本垂直位置。
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get { return _switchChangeLanguageTextModel.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment(); }
            set { _switchChangeLanguageTextModel.TagVerticalPosition.TagVerticalAlignmentType =value.GetTagVerticalAlignmentType(); }
        }

        /// <summary>
        /// 获取或设置文本边距。
        /// </summary>
        public Thickness Margin
        {
            get
            {
                // Like the list adapter, the margin is composed from both position objects, but
                // here they belong to this language entry.
                return _switchChangeLanguageTextModel.TagHorizontalPosition.GetMargin(_switchChangeLanguageTextModel.TagVerticalPosition);
            }
            set
            {
                _switchChangeLanguageTextModel.TagHorizontalPosition.SetMargin(_switchChangeLanguageTextModel.TagVerticalPosition, value);
            }
        }
        #endregion

        /// <summary>
        /// 初始化 SwitchChangeWritableTextModelItemAdapter 类的新实例。
        /// </summary>
        public SwitchChangeWritableTextModelItemAdapter(ISwitchChangeLanguageTextModel switchChangeLanguageTextModel)
        {
            if (switchChangeLanguageTextModel == null) {
                throw new ArgumentNullException("switchChangeLanguageTextModel");
            }

            // Validating LanguageSN here means LanguageId never reports an id that failed the
            // check when the adapter was built.
            LanguageIdConstraint.CheckLanguageIdArgument(switchChangeLanguageTextModel.LanguageSN, "switchChangeLanguageTextInfo.LanguageSN");

            _switchChangeLanguageTextModel = switchChangeLanguageTextModel;
        }
    }
}
