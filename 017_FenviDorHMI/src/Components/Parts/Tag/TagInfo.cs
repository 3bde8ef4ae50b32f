// The tag model over 045's TagData, used by 027's SwitchViewModel and MoveViewModel: IoC.Resolve<TagInfo>().Load(tag
// data, language configuration, text library).
using System;
using System.Windows;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Tag
{
    /// <summary>
    /// Tag (text label) settings of a component: text source, alignment, margin and one status per
    /// component state; each change is written back to the data by name (DataModelBase).
    /// </summary>
    public class TagInfo : DataModelBase<TagInfo, TagData>
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(c => c.IsLanguageIndependent);
        public bool IsLanguageIndependent
        {
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        public static readonly PropertyInfo<TextUsingType> UsingTypeProperty = RegisterProperty<TextUsingType>(c => c.UsingType);
        public TextUsingType UsingType
        {
            get { return GetProperty(UsingTypeProperty); }
            set { SetProperty(UsingTypeProperty, value); }
        }

        public static readonly PropertyInfo<Guid?> TextLibraryIdProperty = RegisterProperty<Guid?>(c => c.TextLibraryId);
        public Guid? TextLibraryId
        {
            get { return GetProperty(TextLibraryIdProperty); }
            set { SetProperty(TextLibraryIdProperty, value); }
        }

        public static readonly PropertyInfo<int> TextLibraryStatusIdProperty = RegisterProperty<int>(c => c.TextLibraryStatusId);
        public int TextLibraryStatusId
        {
            get { return GetProperty(TextLibraryStatusIdProperty); }
            set { SetProperty(TextLibraryStatusIdProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsDecisionTagOverflowProperty = RegisterProperty<bool>(c => c.IsDecisionTagOverflow);
        public bool IsDecisionTagOverflow
        {
            get { return GetProperty(IsDecisionTagOverflowProperty); }
            set { SetProperty(IsDecisionTagOverflowProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsAllowSettingDifferentPositionProperty = RegisterProperty<bool>(c => c.IsAllowSettingDifferentPosition);
        public bool IsAllowSettingDifferentPosition
        {
            get { return GetProperty(IsAllowSettingDifferentPositionProperty); }
            set { SetProperty(IsAllowSettingDifferentPositionProperty, value); }
        }

        public static readonly PropertyInfo<HorizontalAlignment> HorizontalAlignmentProperty = RegisterProperty<HorizontalAlignment>(c => c.HorizontalAlignment);
        public HorizontalAlignment HorizontalAlignment
        {
            get { return GetProperty(HorizontalAlignmentProperty); }
            set { SetProperty(HorizontalAlignmentProperty, value); }
        }

        public static readonly PropertyInfo<VerticalAlignment> VerticalAlignmentProperty = RegisterProperty<VerticalAlignment>(c => c.VerticalAlignment);
        public VerticalAlignment VerticalAlignment
        {
            get { return GetProperty(VerticalAlignmentProperty); }
            set { SetProperty(VerticalAlignmentProperty, value); }
        }

        public static readonly PropertyInfo<NewThicknessInfo> MarginProperty = RegisterProperty<NewThicknessInfo>(c => c.Margin, RelationshipTypes.Child);
        public NewThicknessInfo Margin
        {
            get { return GetProperty(MarginProperty); }
            set { SetProperty(MarginProperty, value); }
        }

        /// <summary>
        /// The data's own status list (the tag converters read it as it is).
        /// </summary>
        public TagStatusDataList Statuses
        {
            get { return Data.Statuses; }
        }

        public ILanguageConfigurationService LanguageConfigurationService { get; private set; }

        public ITextLibraryService TextLibraryService { get; private set; }

        public TagInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Copies the stored settings without running rules and returns this.
        /// </summary>
        [NotNull]
        public TagInfo Load([NotNull] TagData data, [NotNull] ILanguageConfigurationService languageConfigurationService, [NotNull] ITextLibraryService textLibraryService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            LanguageConfigurationService = languageConfigurationService ?? throw new ArgumentNullException(nameof(languageConfigurationService));
            TextLibraryService = textLibraryService ?? throw new ArgumentNullException(nameof(textLibraryService));
            using (BypassPropertyChecks)
            {
                IsLanguageIndependent = data.IsLanguageIndependent;
                UsingType = data.UsingType;
                TextLibraryId = data.TextLibraryId;
                TextLibraryStatusId = data.TextLibraryStatusId;
                IsDecisionTagOverflow = data.IsDecisionTagOverflow;
                IsAllowSettingDifferentPosition = data.IsAllowSettingDifferentPosition;
                HorizontalAlignment = data.HorizontalAlignment;
                VerticalAlignment = data.VerticalAlignment;
                Margin = _resolver.Resolve<NewThicknessInfo>().Load(data.Margin);
            }
            return this;
        }

        /// <summary>
        /// Grows or shrinks the statuses to the component's state count: new statuses get the next
        /// ids, and the last ones are removed first, so the first states keep their texts.
        /// </summary>
        public void SetStatusCount(int statusCount)
        {
            if (statusCount < 0) throw new ArgumentOutOfRangeException(nameof(statusCount));

            var statuses = Data.Statuses;
            while (statuses.Count < statusCount)
            {
                statuses.Add(new TagStatusData { Id = statuses.Count });
            }
            while (statuses.Count > statusCount)
            {
                statuses.RemoveAt(statuses.Count - 1);
            }
            OnPropertyChanged(nameof(Statuses));
        }
    }
}
