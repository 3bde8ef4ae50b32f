using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Font;
using FenviDor.Model;

namespace FenviDor.Hmi.Font.Shadow
{
    /// <summary>
    /// Font shadow settings (colour and X/Y offset), the Shadow child of NewFontAdvancedSettingsInfo,
    /// over NewFontShadowSettingsData.
    /// </summary>
    public class NewFontShadowSettingsInfo : DataModelBase<NewFontShadowSettingsInfo, NewFontShadowSettingsData>, INewFontShadowSettingsInfo
    {
        public static readonly PropertyInfo<string> ShadowColorProperty = RegisterProperty<string>(c => c.ShadowColor);
        public string ShadowColor
        {
            get { return GetProperty(ShadowColorProperty); }
            set { SetProperty(ShadowColorProperty, value); }
        }

        public static readonly PropertyInfo<int> ShadowOffsetXProperty = RegisterProperty<int>(c => c.ShadowOffsetX);
        public int ShadowOffsetX
        {
            get { return GetProperty(ShadowOffsetXProperty); }
            set { SetProperty(ShadowOffsetXProperty, value); }
        }

        public static readonly PropertyInfo<int> ShadowOffsetYProperty = RegisterProperty<int>(c => c.ShadowOffsetY);
        public int ShadowOffsetY
        {
            get { return GetProperty(ShadowOffsetYProperty); }
            set { SetProperty(ShadowOffsetYProperty, value); }
        }

        [NotNull]
        public NewFontShadowSettingsInfo Load([NotNull] NewFontShadowSettingsData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;
            using (BypassPropertyChecks)
            {
                ShadowColor = data.ShadowColor;
                ShadowOffsetX = data.ShadowOffsetX;
                ShadowOffsetY = data.ShadowOffsetY;
            }
            return this;
        }
    }
}
