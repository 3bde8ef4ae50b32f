/*
 * Holds two picture sizing flags, IsFixLatitudeScale and IsUseOriginalSize, and maps them to and
 * from StaticPictureSizeZoomInfoDto. It follows the same data-portal child pattern as the other
 * info classes: FetchAsChild hands the DTO to Child_Fetch, and Save writes the flags back into a
 * DTO the caller supplies.
 */
using System;
using System.Linq;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class StaticPictureSizeZoomInfo:XmlModelBase<StaticPictureSizeZoomInfo>
    {
         public static readonly PropertyInfo<bool>
            IsFixLatitudeScaleProperty =
                RegisterProperty<bool>(c => c.IsFixLatitudeScale);

        public bool IsFixLatitudeScale
        {
            get { return GetProperty<bool>(IsFixLatitudeScaleProperty); }
            set { SetProperty<bool>(IsFixLatitudeScaleProperty, value); }
        }

        public static readonly PropertyInfo<bool>
            IsUseOriginalSizeProperty =
                RegisterProperty<bool>(c => c.IsUseOriginalSize);

        public bool IsUseOriginalSize
        {
            get { return GetProperty<bool>(IsUseOriginalSizeProperty); }
            set { SetProperty<bool>(IsUseOriginalSizeProperty, value); }
        }


        #region Factory Methods

        private StaticPictureSizeZoomInfo()
        { /* Require use of factory methods */
        }

        /// <summary>
        /// This class declares no Child_Create, so creation assigns neither flag here; both keep
        /// the bool default of false unless the base class sets them.
        /// </summary>
        public static StaticPictureSizeZoomInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StaticPictureSizeZoomInfo>();
        }


         /// <summary>
        /// 子级的通过数据传输对象的读取
        /// </summary>
        /// <param name="staticPictureSizeZoomInfoDto">staticPictureSizeZoomInfoDto</param>
        public static StaticPictureSizeZoomInfo FetchAsChild(StaticPictureSizeZoomInfoDto staticPictureSizeZoomInfoDto)
        {
            return DataPortal.FetchChild<StaticPictureSizeZoomInfo>(staticPictureSizeZoomInfoDto);
        }

        /// <summary>
        /// Map properties from StaticPictureSizeZoomInfoDto to this business 
        /// object.
        /// </summary>
        /// <param name="staticPictureSizeZoomInfoDto">staticPictureSizeZoomInfoDto</param>
        [Obfuscation]
        private void Child_Fetch(StaticPictureSizeZoomInfoDto staticPictureSizeZoomInfoDto)
        {
            // FetchAsChild passes its DTO straight to this method, so a null argument there
            // surfaces here as ArgumentNullException.
            if (staticPictureSizeZoomInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureSizeZoomInfoDto");
            }

            // Both flags are copied with rules and authorization bypassed; they are stored
            // independently, and no rule here relates one to the other.
            using (BypassPropertyChecks)
            {
                IsFixLatitudeScale = staticPictureSizeZoomInfoDto.IsFixLatitudeScale;
                IsUseOriginalSize = staticPictureSizeZoomInfoDto.IsUseOriginalSize;
            }
        }

        /// <summary>
        ///用子级通过数据传输对象保存
        /// </summary>
        /// <param name="staticPictureSizeZoomInfoDto"></param>
        public void Save(StaticPictureSizeZoomInfoDto staticPictureSizeZoomInfoDto)
        {
            // Writes into the caller's DTO; both flags are copied as they are, even when both are
            // true.
            if (staticPictureSizeZoomInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureSizeZoomInfoDto");
            }

            staticPictureSizeZoomInfoDto.IsFixLatitudeScale = IsFixLatitudeScale;
            staticPictureSizeZoomInfoDto.IsUseOriginalSize = IsUseOriginalSize;
        }


        #endregion

    }
}
