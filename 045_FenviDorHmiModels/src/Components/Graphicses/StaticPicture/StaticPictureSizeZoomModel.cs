/*
 * Carries the two size and zoom flags of a static picture, IsFixLatitudeScale and
 * IsUseOriginalSize, between the editable model and StaticPictureSizeZoomInfoDto. Loading and
 * saving copy both values unchanged.
 */
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using System;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
    [Serializable]
    public class StaticPictureSizeZoomModel : ModelBaseModel
    {
        public bool IsFixLatitudeScale { get; set; }
        public bool IsUseOriginalSize { get; set; }

        /// <summary>
        /// Rejects a null DTO before creating the model, so every returned model has both flags
        /// taken from the DTO.
        /// </summary>
        [NotNull]
        public static StaticPictureSizeZoomModel Load(StaticPictureSizeZoomInfoDto staticPictureSizeZoomInfoDto)
        {
            #region Contracts
            if (staticPictureSizeZoomInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureSizeZoomInfoDto");
            }
            #endregion

            var model = new StaticPictureSizeZoomModel();
            model.LoadCore(staticPictureSizeZoomInfoDto);
            return model;
        }

        private void LoadCore(StaticPictureSizeZoomInfoDto staticPictureSizeZoomInfoDto)
        {
            IsFixLatitudeScale = staticPictureSizeZoomInfoDto.IsFixLatitudeScale;
            IsUseOriginalSize = staticPictureSizeZoomInfoDto.IsUseOriginalSize;
        }

        /// <summary>
        /// Writes both flags into the caller's DTO and nothing else; a null DTO is rejected with
        /// ArgumentNullException.
        /// </summary>
        public void Save(StaticPictureSizeZoomInfoDto staticPictureSizeZoomInfoDto)
        {
            #region Contracts
            if (staticPictureSizeZoomInfoDto == null)
            {
                throw new ArgumentNullException("staticPictureSizeZoomInfoDto");
            }
            #endregion

            staticPictureSizeZoomInfoDto.IsFixLatitudeScale = IsFixLatitudeScale;
            staticPictureSizeZoomInfoDto.IsUseOriginalSize = IsUseOriginalSize;
        }
    }
}
