/*
 * Stores a tag's editable settings as CSLA-registered properties: how its text is sourced,
 * alignment, margin, overflow and position options, a list of statuses and an animation. It
 * implements ITagData, the view that TagChecker and TagLocationManager read. The dto constructor
 * and SaveTo form a round trip with TagDto. Enums are converted through FromDto and ToDto. The
 * margin, statuses and animation are handed to their own types' dto constructors and SaveTo
 * methods. Both constructors assign values inside BypassPropertyChecks, which skips CSLA's
 * authorization and rule checks during setup.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Csla;
using FenviDor.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.Animation;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Common;


namespace FenviDor.Hmi.Models.Components.Parts.Tag
{
    [Serializable]
    public class TagData : ReversableBusinessBase<TagData>, ITagData
    {
        public bool IsLanguageIndependent
        {
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(c => c.IsLanguageIndependent);

        public TextUsingType UsingType
        {
            get { return GetProperty(UsingTypeProperty); }
            set { SetProperty(UsingTypeProperty, value); }
        }
        public static readonly PropertyInfo<TextUsingType> UsingTypeProperty = RegisterProperty<TextUsingType>(c => c.UsingType);

        /// <summary>
        /// TagChecker reads this only when UsingType is TextLib. There, both null and Guid.Empty
        /// are reported as a missing library.
        /// </summary>
        public Guid? TextLibraryId
        {
            get { return GetProperty(TextLibraryIdProperty); }
            set { SetProperty(TextLibraryIdProperty, value); }
        }
        public static readonly PropertyInfo<Guid?> TextLibraryIdProperty = RegisterProperty<Guid?>(c => c.TextLibraryId);

        public int TextLibraryStatusId
        {
            get { return GetProperty(TextLibraryStatusIdProperty); }
            set { SetProperty(TextLibraryStatusIdProperty, value); }
        }
        public static readonly PropertyInfo<int> TextLibraryStatusIdProperty = RegisterProperty<int>(c => c.TextLibraryStatusId);

        public bool IsDecisionTagOverflow
        {
            get { return GetProperty(IsDecisionTagOverflowProperty); }
            set { SetProperty(IsDecisionTagOverflowProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsDecisionTagOverflowProperty = RegisterProperty<bool>(c => c.IsDecisionTagOverflow);

        public bool UsePositionSettingsOfItem
        {
            get { return GetProperty(UsePositionSettingsOfItemProperty); }
            set { SetProperty(UsePositionSettingsOfItemProperty, value); }
        }
        public static readonly PropertyInfo<bool> UsePositionSettingsOfItemProperty = RegisterProperty<bool>(c => c.UsePositionSettingsOfItem);

        public HorizontalAlignment HorizontalAlignment
        {
            get { return GetProperty(HorizontalAlignmentProperty); }
            set { SetProperty(HorizontalAlignmentProperty, value); }
        }
        public static readonly PropertyInfo<HorizontalAlignment> HorizontalAlignmentProperty = RegisterProperty<HorizontalAlignment>(c => c.HorizontalAlignment);

        public VerticalAlignment VerticalAlignment
        {
            get { return GetProperty(VerticalAlignmentProperty); }
            set { SetProperty(VerticalAlignmentProperty, value); }
        }
        public static readonly PropertyInfo<VerticalAlignment> VerticalAlignmentProperty = RegisterProperty<VerticalAlignment>(c => c.VerticalAlignment);

        public NewThicknessData Margin
        {
            get { return GetProperty(MarginProperty); }
            set { SetProperty(MarginProperty, value); }
        }
        public static readonly PropertyInfo<NewThicknessData> MarginProperty = RegisterProperty<NewThicknessData>(c => c.Margin);
        
        public TagStatusDataList Statuses
        {
            get { return GetProperty(StatusesProperty); }
            set { SetProperty(StatusesProperty, value); }
        }
        /// <summary>
        /// Registered with RelationshipTypes.Child, which marks the status list as a child object
        /// of this tag. Animation is registered the same way.
        /// </summary>
        public static readonly PropertyInfo<TagStatusDataList> StatusesProperty = RegisterProperty<TagStatusDataList>(c => c.Statuses, RelationshipTypes.Child);
        /// <summary>
        /// The explicit ITagData implementation exposes the list as
        /// IEnumerable&lt;ITagStatusData&gt;. The checker and locator walk statuses without knowing
        /// the concrete list type.
        /// </summary>
        IEnumerable<ITagStatusData> ITagData.Statuses
        {
            get { return Statuses; }
        }

        public bool IsAllowSettingDifferentPosition
        {
            get { return GetProperty(IsAllowSettingDifferentPositionProperty); }
            set { SetProperty(IsAllowSettingDifferentPositionProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsAllowSettingDifferentPositionProperty = RegisterProperty<bool>(c => c.IsAllowSettingDifferentPosition);
       public  AnimationData Animation
        {
            get { return GetProperty(AnimationProperty); }
            set { SetProperty(AnimationProperty, value); }
        }
        public static readonly PropertyInfo<AnimationData> AnimationProperty = RegisterProperty<AnimationData>(c => c.Animation, RelationshipTypes.Child);
       
        /// <summary>
        /// Defaults are: text sourced from a tag, both alignments centered, a zero margin, and an
        /// empty status list and animation. Properties not set here keep their type defaults: a
        /// null TextLibraryId, a TextLibraryStatusId of 0, and false flags.
        /// </summary>
        public TagData()
        {
            using (BypassPropertyChecks)
            {
                UsingType = TextUsingType.Tag;
                // IsDecisionTagOverflow is the only boolean turned on by default.
                // IsLanguageIndependent, UsePositionSettingsOfItem and
                // IsAllowSettingDifferentPosition start false.
                IsDecisionTagOverflow = true;
                Statuses = new TagStatusDataList();
                Animation = new AnimationData();

                HorizontalAlignment = HorizontalAlignment.Center;
                VerticalAlignment = VerticalAlignment.Center;
                Margin = new NewThicknessData();
            }
        }

        /// <summary>
        /// Rebuilds a tag from a TagDto and throws ArgumentNullException on a null dto. Nested
        /// objects are built fresh from the dto's parts instead of reusing any existing instances.
        /// </summary>
        public TagData([Torvoto.Annotations.NotNull] TagDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                IsLanguageIndependent = dto.IsLanguageIndependent;
                // Enum values pass through FromDto conversions, which SaveTo mirrors with ToDto.
                UsingType = dto.UsingType.FromDto();
                TextLibraryId = dto.TextLibraryId;
                TextLibraryStatusId = dto.TextLibraryStatusId;
                IsDecisionTagOverflow = dto.IsDecisionTagOverflow;
                UsePositionSettingsOfItem = dto.UsePositionSettingsOfItem;
                HorizontalAlignment = dto.HorizontalAlignment.FromDto();
                VerticalAlignment = dto.VerticalAlignment.FromDto();
                // dto.Margin must be non-null, because NewThicknessData's dto constructor throws
                // ArgumentNullException otherwise.
                Margin = new NewThicknessData(dto.Margin);
                Statuses = new TagStatusDataList(dto.Statuses);
                IsAllowSettingDifferentPosition = dto.IsAllowSettingDifferentPosition;
                Animation = new AnimationData(dto.Animation);
            }
        }


        /// <summary>
        /// Builds a new TagDto field for field, matching what the dto constructor reads. Each
        /// nested object produces its own dto through its SaveTo.
        /// </summary>
        [Torvoto.Annotations.NotNull]
        public TagDto SaveTo()
        {
            return new TagDto()
                {
                    IsLanguageIndependent = IsLanguageIndependent,
                    UsingType = UsingType.ToDto(),
                    TextLibraryId = TextLibraryId,
                    TextLibraryStatusId = TextLibraryStatusId,
                    IsDecisionTagOverflow = IsDecisionTagOverflow,
                    UsePositionSettingsOfItem = UsePositionSettingsOfItem,
                    HorizontalAlignment = HorizontalAlignment.ToDto(),
                    VerticalAlignment = VerticalAlignment.ToDto(),
                    Margin = Margin.SaveTo(),
                    Statuses = Statuses.SaveTo(),
                    IsAllowSettingDifferentPosition = IsAllowSettingDifferentPosition,
                    Animation = Animation.SaveTo(),
                };
        }
    }
}
