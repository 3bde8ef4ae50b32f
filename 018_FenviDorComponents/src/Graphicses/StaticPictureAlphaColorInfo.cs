/*
 * Holds how transparency is chosen for a static picture: whether to use the PNG alpha channel,
 * whether to use a specified color, and that color as a string. CreateAsChild and Reset both apply
 * the defaults through Init, FetchAsChild copies a StaticPictureAlphaColorInfoDto in through
 * Child_Fetch, and Save writes the values back into a DTO the caller supplies.
 */
using System;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Rules;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class StaticPictureAlphaColorInfo : XmlModelBase<StaticPictureAlphaColorInfo>
    {
        #region 属性

        public static readonly PropertyInfo<bool>
            IsUsePngAlphaChannelProperty =
                RegisterProperty<bool>(c => c.IsUsePngAlphaChannel);

        public bool IsUsePngAlphaChannel
        {
            get { return GetProperty<bool>(IsUsePngAlphaChannelProperty); }
            set { SetProperty<bool>(IsUsePngAlphaChannelProperty, value); }
        }

        public static readonly PropertyInfo<bool>
            IsUseSpecifyColorProperty =
                RegisterProperty<bool>(c => c.IsUseSpecifyColor);

        public bool IsUseSpecifyColor
        {
            get { return GetProperty<bool>(IsUseSpecifyColorProperty); }
            set { SetProperty<bool>(IsUseSpecifyColorProperty, value); }
        }

        public static readonly PropertyInfo<string>
            SpecifyColorProperty =
                RegisterProperty<string>(c => c.SpecifyColor);

        public string SpecifyColor
        {
            get { return GetProperty<string>(SpecifyColorProperty); }
            set { SetProperty<string>(SpecifyColorProperty, value); }
        }
        #endregion

        #region 工厂

        private StaticPictureAlphaColorInfo()
        { /* Require use of factory methods */
        }

        public static StaticPictureAlphaColorInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StaticPictureAlphaColorInfo>();
        }

        /// <summary>
        /// Defaults are applied with property checks bypassed; base.Child_Create then checks the
        /// rules once on the result.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Init();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Restores the creation defaults, but through the normal setters without bypassing checks,
        /// so property-change notification and rules run and any changed value marks the object
        /// dirty.
        /// </summary>
        public void Reset()
        {
            Init();
        }

        /// <summary>
        /// Both options start off, and SpecifyColor starts as "White", so a color is already
        /// present if IsUseSpecifyColor is turned on later.
        /// </summary>
        private void Init()
        {
            IsUsePngAlphaChannel = false;
            IsUseSpecifyColor = false;
            SpecifyColor = "White";
        }

        public static StaticPictureAlphaColorInfo FetchAsChild(StaticPictureAlphaColorInfoDto staticPictureAlphaColorInfoDto)
        {
            return DataPortal.FetchChild<StaticPictureAlphaColorInfo>(staticPictureAlphaColorInfoDto);
        }

        /// <summary>
        /// Map properties from StaticPictureAlphaColorInfoDto to this business 
        /// object.
        /// </summary>
        /// <param name="staticPictureAlphaColorInfoDto">staticPictureAlphaColorInfoDto</param>
        [Obfuscation]
        private void Child_Fetch(StaticPictureAlphaColorInfoDto staticPictureAlphaColorInfoDto)
        {
            // Reached through FetchAsChild; a null DTO is rejected before any property changes.
            if (staticPictureAlphaColorInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureAlphaColorInfoDto");
            }

            // The stored values are copied as they are, without running rules.
            using (BypassPropertyChecks)
            {
                IsUsePngAlphaChannel = staticPictureAlphaColorInfoDto.IsUsePngAlphaChannel;
                IsUseSpecifyColor = staticPictureAlphaColorInfoDto.IsUseSpecifyColor;
                SpecifyColor = staticPictureAlphaColorInfoDto.SpecifyColor;
            }
        }

        /// <summary>
        /// Fills an existing DTO and does not create one, so the caller must pass a non-null
        /// instance.
        /// </summary>
        public void Save(StaticPictureAlphaColorInfoDto staticPictureAlphaColorInfoDto)
        {
            if (staticPictureAlphaColorInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureAlphaColorInfoDto");
            }

            staticPictureAlphaColorInfoDto.IsUsePngAlphaChannel = IsUsePngAlphaChannel;
            staticPictureAlphaColorInfoDto.IsUseSpecifyColor = IsUseSpecifyColor;
            staticPictureAlphaColorInfoDto.SpecifyColor = SpecifyColor;
        }

        #endregion
    }
}
