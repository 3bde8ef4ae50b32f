/*
 * Holds the editable settings of an image slider. The images come either from an imported
 * collection or from a directory, and the settings also cover storage type, adaptive sizing,
 * transition effect, switch type, display time and a file source. Instances come only from the
 * CSLA data portal: CreateAsChild runs Child_Create to set defaults, FetchAsChild runs Child_Fetch
 * to copy a SliderNormalInfoDto in, and Save copies the state back out into a DTO the caller
 * supplies. The validation rules require at least one image source. When the directory source is
 * chosen, ImageDir must be non-empty, free of a set of banned characters and shaped like a rooted
 * path, and Dependency rules re-run these checks whenever either source flag changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class SliderNormalInfo : XmlModelBase<SliderNormalInfo>
    {
        #region Properties

        public static readonly PropertyInfo<bool> UseImportedImageProperty = RegisterProperty<bool>(c => c.UseImportedImage);
        public bool UseImportedImage
        {
            get { return GetProperty<bool>(UseImportedImageProperty); }
            set { SetProperty<bool>(UseImportedImageProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseDirectoryImageProperty = RegisterProperty<bool>(c => c.UseDirectoryImage);
        public bool UseDirectoryImage
        {
            get { return GetProperty<bool>(UseDirectoryImageProperty); }
            set { SetProperty<bool>(UseDirectoryImageProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA counts this collection as part of this
        /// object's state, including its dirty and valid status; the private setter means only
        /// Child_Create and Child_Fetch assign it.
        /// </summary>
        public static readonly PropertyInfo<SliderImageCollection> ImportedImagesProperty = RegisterProperty<SliderImageCollection>(c => c.ImportedImages, RelationshipTypes.Child);
        public SliderImageCollection ImportedImages
        {
            get { return GetProperty<SliderImageCollection>(ImportedImagesProperty); }
            private set { SetProperty<SliderImageCollection>(ImportedImagesProperty, value); }
        }
        public static readonly PropertyInfo<StorageType> StorageTypeProperty = RegisterProperty<StorageType>(c => c.StorageType);
        public StorageType StorageType
        {
            get { return GetProperty<StorageType>(StorageTypeProperty); }
            set { SetProperty<StorageType>(StorageTypeProperty, value); }
        }

        public static readonly PropertyInfo<string> ImageDirProperty = RegisterProperty<string>(c => c.ImageDir);
        public string ImageDir
        {
            get { return GetProperty<string>(ImageDirProperty); }
            set { SetProperty<string>(ImageDirProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsAdaptiveProperty = RegisterProperty<bool>(c => c.IsAdaptive);
        public bool IsAdaptive
        {
            get { return GetProperty<bool>(IsAdaptiveProperty); }
            set { SetProperty<bool>(IsAdaptiveProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseTransitionEffectsProperty = RegisterProperty<bool>(c => c.UseTransitionEffects);
        public bool UseTransitionEffects
        {
            get { return GetProperty<bool>(UseTransitionEffectsProperty); }
            set { SetProperty<bool>(UseTransitionEffectsProperty, value); }
        }

        public static readonly PropertyInfo<TransitionEffectsType> TransactionalTypeProperty = RegisterProperty<TransitionEffectsType>(c => c.TransactionalType);
        public TransitionEffectsType TransactionalType
        {
            get { return GetProperty<TransitionEffectsType>(TransactionalTypeProperty); }
            set { SetProperty<TransitionEffectsType>(TransactionalTypeProperty, value); }
        }

        public static readonly PropertyInfo<SliderSwitchType> SwitchTypeProperty = RegisterProperty<SliderSwitchType>(c => c.SwitchType);
        public SliderSwitchType SwitchType
        {
            get { return GetProperty<SliderSwitchType>(SwitchTypeProperty); }
            set { SetProperty<SliderSwitchType>(SwitchTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> DisplayTimeProperty = RegisterProperty<int>(c => c.DisplayTime);
        public int DisplayTime
        {
            get { return GetProperty<int>(DisplayTimeProperty); }
            set { SetProperty<int>(DisplayTimeProperty, value); }
        }

        public static readonly PropertyInfo<string> SliderFileSourceProperty = RegisterProperty<string>(c => c.SliderFileSource);
        public string SliderFileSource
        {
            get { return GetProperty<string>(SliderFileSourceProperty); }
            set { SetProperty<string>(SliderFileSourceProperty, value); }
        }

        #endregion

        /// <summary>
        /// Characters rejected anywhere in ImageDir; the same string is also formatted into the
        /// error message. Because it contains '/' and '.', a directory such as "/image" or
        /// "\img.v2" fails this check before the path pattern is ever tried, so any path that
        /// reaches the pattern uses only backslashes.
        /// </summary>
        protected const string IllegalCharacters = @"/:*?""<>|.;[]{}~@#$%&()-+=";
        /// <summary>
        /// Matches a rooted path: a leading backslash or slash, then segments split by slashes,
        /// where no segment contains \ / : * ? " &lt; &gt; | or a line break and none ends in
        /// whitespace, plus an optional trailing separator. For example "\image" and "\image\a\"
        /// match, while "image" (no leading separator) and "\image " (segment ending in a space) do
        /// not. The pattern is static and compiled, so every instance shares one object.
        /// </summary>
        protected static Regex LocalPathRegex = new Regex(@"^[\\/](?:[^\\/:*?""<>|\r\n]*[^\\/:*?""<>|\s][\\/])*[^\\/:*?""<>|\r\n]*[^\\/:*?""<>|\s][\\/]?$", RegexOptions.Compiled);

        #region Business Rules

        /// <summary>
        /// Adds the base rules first, then the image-source rules; the Dependency entries link the
        /// lambdas on different properties so that they re-run together.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Validates ImageDir only while directory images are in use; with UseDirectoryImage
            // false any value, even an empty one, is accepted. The checks form an else-if chain,
            // so at most one error is reported, and the emptiness test comes first so the
            // character scan never sees null.
            BusinessRules.AddRule(new Lambda(ImageDirProperty, c =>
            {
                var s = c.Target as SliderNormalInfo;
                if (s.UseDirectoryImage)
                {
                    if (string.IsNullOrWhiteSpace(s.ImageDir))
                    {
                        // The ${res:...} key is turned into localized text by StringParser before
                        // it is added as the error.
                        c.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.SliderNormalInfo.ImageDirShouldNotEmpty}"));
                    }
                    else if (s.ImageDir.Any(x => IllegalCharacters.Contains(x)))
                    {
                        // The localized text is used as a format string, with IllegalCharacters
                        // passed as its first argument.
                        c.AddErrorResult(
                            ImageDirProperty,
                            string.Format(
                                StringParser.Parse("${res:FenviDor.Components.DirectoryCharacterRestrictions}"),
                                IllegalCharacters));
                    }
                    else if (!LocalPathRegex.IsMatch(s.ImageDir))
                    {
                        c.AddErrorResult(
                            ImageDirProperty,
                            StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonInfo.PleaseEnterAValidDirectory}"));
                    }
                }
            }));

            // When UseDirectoryImage changes, CSLA re-runs the rules on ImageDir and
            // UseImportedImage. Turning directory mode on therefore validates ImageDir at once,
            // and turning it off clears that error.
            BusinessRules.AddRule(new Dependency(UseDirectoryImageProperty, ImageDirProperty));
            BusinessRules.AddRule(new Dependency(UseDirectoryImageProperty, UseImportedImageProperty));
            // The reverse link: changing UseImportedImage re-runs the UseDirectoryImage rule.
            // Clearing both flags puts the error on both properties, and setting either flag back
            // to true clears it from both.
            BusinessRules.AddRule(new Dependency(UseImportedImageProperty, UseDirectoryImageProperty));
            // The same "choose an image type" test is attached to each flag, so a missing choice
            // is reported on both properties.
            BusinessRules.AddRule(new Lambda(UseImportedImageProperty, t =>
            {
                var s = t.Target as SliderNormalInfo;
                if (!s.UseImportedImage && !s.UseDirectoryImage)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.SliderNormalInfo.MustSelectSilderImageType}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(UseDirectoryImageProperty, t =>
            {
                var s = t.Target as SliderNormalInfo;
                if (!s.UseImportedImage && !s.UseDirectoryImage)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.SliderNormalInfo.MustSelectSilderImageType}"));
                }
            }));
        }

        #endregion

        #region Factory Methods

        private SliderNormalInfo()
        { /* Require use of factory methods */
        }

        public static SliderNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<SliderNormalInfo>();
        }

        /// <summary>
        /// 子级的初始化。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running rules or
            // authorization on each setter; base.Child_Create afterwards checks the rules once
            // against the finished defaults.
            using (BypassPropertyChecks)
            {
                // A new object always gets a freshly created image collection, so ImportedImages
                // is non-null after CreateAsChild.
                ImportedImages = SliderImageCollection.CreateAsChild();

                // Imported images are selected by default, so the image-type rule passes on a new
                // object while UseDirectoryImage stays false. ImageDir starts as "\image", which
                // already passes every directory check if the user switches to directory mode.
                UseImportedImage = true;
                ImageDir = "\\image";
                SwitchType = SliderSwitchType.Slide;
                DisplayTime = 30;
            }

            base.Child_Create();
        }

        public static SliderNormalInfo FetchAsChild(SliderNormalInfoDto sliderNormalInfoDto)
        {
            return DataPortal.FetchChild<SliderNormalInfo>(sliderNormalInfoDto);
        }

        /// <summary>
        /// Map properties from sliderNormalInfoDto to this business 
        /// object.
        /// </summary>
        /// <param name="sliderNormalInfoDto">sliderNormalInfoDto</param>
        [Obfuscation]
        private void Child_Fetch(SliderNormalInfoDto sliderNormalInfoDto)
        {
            // Reached through FetchAsChild; a null DTO is rejected here before any property is
            // touched.
            if (sliderNormalInfoDto == null)
            {
                throw new ArgumentNullException("sliderNormalInfoDto");
            }

            // Values are copied with checks bypassed and no rule check follows, so a broken rule
            // in the stored data is not reported until that rule runs again.
            using (BypassPropertyChecks)
            {
                UseImportedImage = sliderNormalInfoDto.UseImportedImage;
                UseDirectoryImage = sliderNormalInfoDto.UseDirectoryImage;
                // When the DTO carries no image list, ImportedImages is not assigned here and may
                // stay null; Save copes with that by skipping the list.
                if (sliderNormalInfoDto.ImportedImages != null)
                {
                    ImportedImages = SliderImageCollection.FetchAsChild(sliderNormalInfoDto.ImportedImages);
                }
                // Enum-typed settings are converted between DTO and model forms with FromDto here
                // and ToDto in Save.
                StorageType = sliderNormalInfoDto.StorageType.FromDto();
                ImageDir = sliderNormalInfoDto.ImageDir;
                IsAdaptive = sliderNormalInfoDto.IsAdaptive;
                UseTransitionEffects = sliderNormalInfoDto.UseTransitionEffects;
                TransactionalType = sliderNormalInfoDto.TransactionalType.FromDto();
                SwitchType = sliderNormalInfoDto.SwitchType.FromDto();
                DisplayTime = sliderNormalInfoDto.DisplayTime;
                SliderFileSource = sliderNormalInfoDto.SliderFileSource;

            }
        }

        /// <summary>
        /// Update the DTO value with the business object.
        /// </summary>
        /// <param name="sliderNormalInfoDto"></param>
        public void Save(SliderNormalInfoDto sliderNormalInfoDto)
        {
            // Writes into an existing DTO supplied by the caller rather than returning a new one;
            // a null DTO is rejected.
            if (sliderNormalInfoDto == null)
            {
                throw new ArgumentNullException("sliderNormalInfoDto");
            }

            sliderNormalInfoDto.UseImportedImage = UseImportedImage;
            sliderNormalInfoDto.UseDirectoryImage = UseDirectoryImage;
            if (ImportedImages != null)
            {
                // A missing list on the DTO is created with capacity for the current item count
                // before the collection saves itself into it; an existing list is handed over as
                // it is.
                if (sliderNormalInfoDto.ImportedImages == null)
                {
                    sliderNormalInfoDto.ImportedImages = new List<SliderImageInfoDto>(ImportedImages.Count);
                }
                ImportedImages.Save(sliderNormalInfoDto.ImportedImages);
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


        #endregion
    }
}
