namespace FenviDor.Components.Parts
{
    using System;
    using System.Linq.Expressions;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using Csla;

    /// <summary>
    /// 字体设置信息
    /// </summary>
    [Serializable]
    public class FontSettingInfo : XmlModelBase<FontSettingInfo>
    {

        public static readonly PropertyInfo<FontInfo> FontInfoProperty = RegisterProperty<FontInfo>(c => c.FontInfo);
        /// <summary>
        /// 字体信息
        /// </summary>
        public FontInfo FontInfo
        {
            get
            {
                return GetProperty(FontInfoProperty);
            }
            set
            {
                SetProperty(FontInfoProperty, value);
            }
        }



        /// <summary>
        /// Creates the child.
        /// </summary>
        protected override void Child_Create()
        {
            // Property checks are bypassed so the default font can be set before base.Child_Create
            // marks the object as created.
            using (BypassPropertyChecks)
            {
                FontInfo = FontInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Fetches the child.
        /// </summary>
        /// <param name="fontSettingInfoDto">The font setting information dto.</param>
        public static FontSettingInfo FetchAsChild(FontSettingInfoDto fontSettingInfoDto)
        {
            return DataPortal.FetchChild<FontSettingInfo>(fontSettingInfoDto);
        }

        /// <summary>
        /// Called when [fetch_ remote].
        /// </summary>
        /// <param name="fontSettingInfoDto">The font setting information dto.</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(FontSettingInfoDto fontSettingInfoDto)
        {
            // When the dto has no FontInfo, the FontInfo property is left unset, not filled with a
            // default font.
            if (fontSettingInfoDto == null)
            {
                throw new ArgumentNullException("fontSettingInfoDto");
            }
            using (BypassPropertyChecks)
            {
                if (fontSettingInfoDto.FontInfo != null)
                {
                    FontInfo = FontInfo.FetchAsChild(fontSettingInfoDto.FontInfo);
                }
            }
        }

        /// <summary>
        /// Saves the specified font setting information dto.
        /// </summary>
        /// <param name="fontSettingInfoDto">The font setting information dto.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when parameter is null.</exception>
        public void Save(FontSettingInfoDto fontSettingInfoDto)
        {
            // The caller's FontInfo dto is reused and written in place. A new one is made only
            // when it is missing, so its other fields survive.
            if (fontSettingInfoDto == null)
            {
                throw new ArgumentNullException("fontSettingInfoDto");
            }
            // When FontInfo is null, fontSettingInfoDto.FontInfo is left untouched. It is not
            // cleared.
            if (FontInfo != null)
            {
                if (fontSettingInfoDto.FontInfo == null)
                {
                    fontSettingInfoDto.FontInfo = new FontInfoDto();
                }
                FontInfo.Save(fontSettingInfoDto.FontInfo);
            }
        }

    }
}
