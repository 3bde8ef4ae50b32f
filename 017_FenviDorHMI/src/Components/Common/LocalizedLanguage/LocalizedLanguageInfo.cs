/*
 * Holds one language's entry of a localized text, a language id and the text shown for it. Load
 * keeps the given LocalizedLanguageData record as Data and copies both values into the CSLA
 * properties inside BypassPropertyChecks, so no business rules run while filling. It returns the
 * same instance, so a caller can resolve, load and add it in one expression.
 */
using System;
using System.Security.Permissions;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.LocalizedLanguage
{
    /// <summary>
    /// 本地化单语言条目。包括语言Id，和具体的文本。
    /// </summary>
    [Serializable]
    public class LocalizedLanguageInfo : DataModelBase<LocalizedLanguageInfo,LocalizedLanguageData>
    {
        #region Properties
        /// <summary>
        /// 属性：语言ID
        /// </summary>
        public static readonly PropertyInfo<int> LanguageIdProperty = RegisterProperty<int>(c=>c.LanguageId);
        public int LanguageId
        {
            get { return GetProperty(LanguageIdProperty); }
            set { SetProperty(LanguageIdProperty, value); }
        }
        /// <summary>
        /// 属性：语言对应的文本
        /// </summary>
        public static readonly PropertyInfo<string> TextProperty = RegisterProperty<string>(c=>c.Text);

        public string Text
        {
            get { return GetProperty(TextProperty); }
            set { SetProperty(TextProperty, value); }
        }
        #endregion


        public LocalizedLanguageInfo Load([NotNull] LocalizedLanguageData data)
        {
            // Null data throws ArgumentNullException before Data or any property is assigned.
            Data = data ?? throw new ArgumentNullException("data");
            using (BypassPropertyChecks)
            {
                LanguageId = data.LanguageId;
                Text = data.Text;
            }
            return this;
        }
    }
}
