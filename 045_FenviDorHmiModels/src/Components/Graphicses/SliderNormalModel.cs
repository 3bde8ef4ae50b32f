/*
 * Holds the settings of a normal slider graphic and copies them to and from SliderNormalInfoDto.
 * Load builds a fresh model from a dto through LoadCore, and Save writes the model back into a dto
 * the caller supplies. Both copy the same fields in the same order, convert the storage,
 * transition and switch enums with FromDto and ToDto, and map each imported image through
 * SliderImageModel. A null image list is skipped in both directions rather than replaced by an
 * empty list.
 */
using FenviDor.Hmi.Components.Graphicses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Core;
using FenviDor.Hmi.Models.Components.Graphicses;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components.Graphicses
{
	[Serializable]
    public class SliderNormalModel : ModelBaseModel
    {
        public Boolean UseImportedImage { set; get; }
        public Boolean UseDirectoryImage { set; get; }
        public List<SliderImageModel> ImportedImages { set; get; }
        public StorageType StorageType { set; get; }
        public String ImageDir { set; get; }
        public Boolean IsAdaptive { set; get; }
        public Boolean UseTransitionEffects { set; get; }
        public TransitionEffectsType TransactionalType { set; get; }
        public SliderSwitchType SwitchType { set; get; }
        public Int32 DisplayTime { set; get; }

        public String SliderFileSource { set; get; }

        /// <summary>
        /// Never returns null; a null dto throws ArgumentNullException before any model is created.
        /// </summary>
        [NotNull]
		public static SliderNormalModel Load(SliderNormalInfoDto sliderNormalInfoDto)
        {
            if (sliderNormalInfoDto == null)
            {
                throw new ArgumentNullException("sliderNormalInfoDto");
            }
            var model = new SliderNormalModel();
            model.LoadCore(sliderNormalInfoDto);
            return model;
        }

        /// <summary>
        /// Expects a non-null dto, which Load guarantees. When the dto has no image list,
        /// ImportedImages keeps its current value, which for a model fresh from Load is null.
        /// </summary>
        private void LoadCore(SliderNormalInfoDto sliderNormalInfoDto)
        {
            UseImportedImage = sliderNormalInfoDto.UseImportedImage;
            UseDirectoryImage = sliderNormalInfoDto.UseDirectoryImage;
            if (sliderNormalInfoDto.ImportedImages != null)
            {
                ImportedImages = sliderNormalInfoDto.ImportedImages.Select(SliderImageModel.Load).ToList();
            }
            StorageType = sliderNormalInfoDto.StorageType.FromDto();
            ImageDir = sliderNormalInfoDto.ImageDir;
            IsAdaptive = sliderNormalInfoDto.IsAdaptive;
            UseTransitionEffects = sliderNormalInfoDto.UseTransitionEffects;
            TransactionalType = sliderNormalInfoDto.TransactionalType.FromDto();
            SwitchType = sliderNormalInfoDto.SwitchType.FromDto();
            DisplayTime = sliderNormalInfoDto.DisplayTime;
            SliderFileSource = sliderNormalInfoDto.SliderFileSource;
        }

        /// <summary>
        /// Writes into the dto the caller owns and returns nothing, so the caller decides whether
        /// the dto is new or reused.
        /// </summary>
        public void Save(SliderNormalInfoDto sliderNormalInfoDto)
        {
            if (sliderNormalInfoDto == null)
            {
                throw new ArgumentNullException("sliderNormalInfoDto");
            }
            sliderNormalInfoDto.UseImportedImage = UseImportedImage;
            sliderNormalInfoDto.UseDirectoryImage = UseDirectoryImage;
            // With ImportedImages null, the dto's list is left as it was rather than cleared, so a
            // save into a reused dto keeps the images from its earlier contents.
            if (ImportedImages != null)
            {
				// Each image model saves into its own new SliderImageInfoDto, so the dto list
				// holds fresh objects on every save.
				sliderNormalInfoDto.ImportedImages = ImportedImages.Select(t => { var dto = new SliderImageInfoDto(); t.Save(dto); return dto; }).ToList();
            }
            sliderNormalInfoDto.StorageType = StorageType.ToDto();
            sliderNormalInfoDto.ImageDir = ImageDir;
            sliderNormalInfoDto.IsAdaptive = IsAdaptive;
            sliderNormalInfoDto.UseTransitionEffects = UseTransitionEffects;
            sliderNormalInfoDto.TransactionalType = TransactionalType.ToDto();
            sliderNormalInfoDto.SwitchType = SwitchType.ToDto();
            sliderNormalInfoDto.DisplayTime = DisplayTime;
            sliderNormalInfoDto.SliderFileSource = SliderFileSource;
        }
    }
}
