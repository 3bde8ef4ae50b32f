/*
 * Holds the display settings of one pie chart graph as a CSLA child object: position, where
 * channel and title text come from, the two fonts, the per-language title text and the channel
 * list. CreateAsChild fills in defaults through Child_Create, and FetchAsChild loads from a
 * PieChartGraphPropertyDto through Child_Fetch. Save writes the state back into a DTO that the
 * caller supplies, creating nested DTOs only where they are missing. Consumers read it through
 * IPieChartGraphPropertyModel, which exposes interface-typed views of the same data. When a child
 * reports a change to a FontInfo font property, IsFontChange flips so that listeners get a
 * notification on this object.
 */
using Csla;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;
using FenviDor.Model;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;

namespace FenviDor.Components.Parts.PieChartPart {
    /// <summary>
    /// CSLA copies business object graphs by serialization, so this object and every child it holds
    /// must be serializable.
    /// </summary>
    [Serializable]
    public class PieChartGraphPropertyInfo : XmlModelBase<PieChartGraphPropertyInfo>, IPieChartGraphPropertyModel {
        #region インスタンス変数の定義

        /// <summary>
        /// Each registration creates a CSLA managed property, and the getters and setters below go
        /// through GetProperty and SetProperty so that change tracking, rules and PropertyChanged
        /// all apply.
        /// </summary>
        private static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(
            p => p.IsLanguageIndependent);
        private static readonly PropertyInfo<Int32> LanguageProperty = RegisterProperty<Int32>(
            p => p.Language);
        private static readonly PropertyInfo<Int32> PointXProperty = RegisterProperty<Int32>(
            p => p.PointX);
        private static readonly PropertyInfo<Int32> PointYProperty = RegisterProperty<Int32>(
            p => p.PointY);
        private static readonly PropertyInfo<TextUsingType> ChannelTextUsingTypeProperty = RegisterProperty<TextUsingType>(
            p => p.ChannelTextUsingType);
        private static readonly PropertyInfo<FontInfo> ChannelFontInfoProperty = RegisterProperty<FontInfo>(
            p => p.ChannelFontInfo);
        private static readonly PropertyInfo<Guid> ChannelTextLibIdProperty = RegisterProperty<Guid>(
            p => p.ChannelTextLibId);
        private static readonly PropertyInfo<TextUsingType> TitleTextUsingTypeProperty = RegisterProperty<TextUsingType>(
            p => p.TitleTextUsingType);
        private static readonly PropertyInfo<FontInfo> TitleFontInfoProperty = RegisterProperty<FontInfo>(
            p => p.TitleFontInfo);
        private static readonly PropertyInfo<bool> IsUseDisplayTitleProperty = RegisterProperty<bool>(
            p => p.IsUseDisplayTitle);
        private static readonly PropertyInfo<bool> IsSameWithChannelProperty = RegisterProperty<bool>(
            p => p.IsSameWithChannel);
        /// <summary>
        /// Unlike the other registrations this one is public, so code outside the class can reach
        /// this property's metadata, such as its name.
        /// </summary>
        public static readonly PropertyInfo<Guid> TitleTextLibIdProperty = RegisterProperty<Guid>(
            p => p.TitleTextLibId);
        private static readonly PropertyInfo<LocalizedTitleDescriptionCollection> TitleTextProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(
            p => p.TitleText);
        private static readonly PropertyInfo<PieChartChannelCollection> ChannelCollectionProperty = RegisterProperty<PieChartChannelCollection>(
            p => p.ChannelCollection);
        /// <summary>
        /// IsFontChange is only flipped, never set to a meaning, so its value says nothing by
        /// itself; the change notification is what matters.
        /// </summary>
        private static readonly PropertyInfo<Boolean> IsFontChangeProperty = RegisterProperty<Boolean>(
            p => p.IsFontChange);

        public bool IsLanguageIndependent {
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        public int Language {
            get { return GetProperty(LanguageProperty); }
            set { SetProperty(LanguageProperty, value); }
        }

        public int PointX {
            get { return GetProperty(PointXProperty); }
            set { SetProperty(PointXProperty, value); }
        }

        public int PointY {
            get { return GetProperty(PointYProperty); }
            set { SetProperty(PointYProperty, value); }
        }

        public TextUsingType ChannelTextUsingType {
            get { return GetProperty(ChannelTextUsingTypeProperty); }
            set { SetProperty(ChannelTextUsingTypeProperty, value); }
        }

        public FontInfo ChannelFontInfo {
            get { return GetProperty(ChannelFontInfoProperty); }
            set { SetProperty(ChannelFontInfoProperty, value); }
        }

        public Guid ChannelTextLibId {
            get { return GetProperty(ChannelTextLibIdProperty); }
            set { SetProperty(ChannelTextLibIdProperty, value); }
        }

        public TextUsingType TitleTextUsingType {
            get { return GetProperty(TitleTextUsingTypeProperty); }
            set { SetProperty(TitleTextUsingTypeProperty, value); }
        }

        public FontInfo TitleFontInfo {
            get { return GetProperty(TitleFontInfoProperty); }
            set { SetProperty(TitleFontInfoProperty, value); }
        }

        public bool IsUseDisplayTitle {
            get { return GetProperty(IsUseDisplayTitleProperty); }
            set { SetProperty(IsUseDisplayTitleProperty, value); }
        }

        public bool IsSameWithChannel {
            get { return GetProperty(IsSameWithChannelProperty); }
            set { SetProperty(IsSameWithChannelProperty, value); }
        }

        public Guid TitleTextLibId {
            get { return GetProperty(TitleTextLibIdProperty); }
            set { SetProperty(TitleTextLibIdProperty, value); }
        }

        public LocalizedTitleDescriptionCollection TitleText {
            get { return GetProperty(TitleTextProperty); }
            set { SetProperty(TitleTextProperty, value); }
        }

        public PieChartChannelCollection ChannelCollection {
            get { return GetProperty(ChannelCollectionProperty); }
            set { SetProperty(ChannelCollectionProperty, value); }
        }

        public bool IsFontChange {
            get { return GetProperty(IsFontChangeProperty); }
            set { SetProperty(IsFontChangeProperty, value); }
        }

        #region IPieChartGraphPropertyModel members

        /// <summary>
        /// The explicit interface members return the same child objects under interface types, so
        /// interface readers see live state rather than snapshots.
        /// </summary>
        IFontModel IPieChartGraphPropertyModel.ChannelFontInfo {
            get { return ChannelFontInfo; }
        }

        IFontModel IPieChartGraphPropertyModel.TitleFontInfo {
            get { return TitleFontInfo; }
        }

        IEnumerable<IPieChartChannelItem> IPieChartGraphPropertyModel.ChannelCollection {
            get { return ChannelCollection; }
        }

        /// <summary>
        /// Builds a new dictionary on every get, so callers can change it without touching
        /// TitleText; a repeated key in TitleText would make Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        Dictionary<int, string> IPieChartGraphPropertyModel.TitleText {
            get {
                var results = new Dictionary<int, string>();

                foreach (var titleDescriptionItem in (TitleText)) {
                    results.Add(titleDescriptionItem.Key, titleDescriptionItem.Value);
                }
                return results;
            }
        }

        #endregion
        #endregion

        #region Factory Methods

        /// <summary>
        /// The data portal constructs the object and runs Child_Create, so the defaults below are
        /// in place on return.
        /// </summary>
        public static PieChartGraphPropertyInfo CreateAsChild() {
            return DataPortal.CreateChild<PieChartGraphPropertyInfo>();
        }

        /// <summary>
        /// The DTO is passed through the data portal to the private Child_Fetch, which CSLA finds
        /// by its parameter type.
        /// </summary>
        public static PieChartGraphPropertyInfo FetchAsChild(PieChartGraphPropertyDto pieChartGraphPropertyDto) {
            return DataPortal.FetchChild<PieChartGraphPropertyInfo>(pieChartGraphPropertyDto);
        }
        #endregion



        #region Data Access Members

        /// <summary>
        /// Sets the defaults for a new graph; IsLanguageIndependent and both text library ids keep
        /// their type defaults of false and Guid.Empty.
        /// </summary>
        protected override void Child_Create() {
            // BypassPropertyChecks lets SetProperty store values without authorization and rule
            // checks while the object is still being built.
            using (BypassPropertyChecks) {
                Language = 1;
                PointX = 308;
                PointY = 206;
                ChannelTextUsingType = TextUsingType.LocalizedLanguageList;
                // Each FontInfo must be assigned before its FontSize and Alignment are set, or
                // those lines would act on a null reference.
                ChannelFontInfo = FontInfo.CreateAsChild();
                ChannelFontInfo.FontSize = 10;
                ChannelFontInfo.Alignment = FontAlignment.Left;
                TitleTextUsingType = TextUsingType.LocalizedLanguageList;
                TitleFontInfo = FontInfo.CreateAsChild();
                TitleFontInfo.FontSize = 18;
                TitleFontInfo.Alignment = FontAlignment.Left;
                TitleText = LocalizedTitleDescriptionCollection.CreateAsChild();
                ChannelCollection = PieChartChannelCollection.CreateAsChild();
                // With IsSameWithChannel true, Save derives the title font from the channel font,
                // and TitleFontInfo is not written.
                IsUseDisplayTitle = true;
                IsSameWithChannel = true;
            }

            // The base call runs after the block, so it sees the finished defaults.
            base.Child_Create();
        }

        /// <summary>
        /// Loads every managed property from the DTO, delegating the nested fonts, title text and
        /// channel list to the fetch factories of their own types. IsFontChange is not read from
        /// the DTO and starts as false.
        /// </summary>
        private void Child_Fetch(PieChartGraphPropertyDto pieChartGraphPropertyDto) {
            // A null DTO is rejected here, unlike Save, which ignores one.
            if (pieChartGraphPropertyDto == null) throw new ArgumentNullException("pieChartGraphPropertyDto");

            using (BypassPropertyChecks) {
                IsLanguageIndependent = pieChartGraphPropertyDto.IsLanguageIndependent;
                Language = pieChartGraphPropertyDto.Language;
                PointX = pieChartGraphPropertyDto.PointX;
                PointY = pieChartGraphPropertyDto.PointY;
                ChannelTextUsingType = pieChartGraphPropertyDto.ChannelTextUsingType.FromDto();
                ChannelFontInfo = FontInfo.FetchAsChild(pieChartGraphPropertyDto.ChannelFontInfo);
                ChannelTextLibId = pieChartGraphPropertyDto.ChannelTextLibId;
                TitleTextUsingType = pieChartGraphPropertyDto.TitleTextUsingType.FromDto();
                TitleFontInfo = FontInfo.FetchAsChild(pieChartGraphPropertyDto.TitleFontInfo);
                IsUseDisplayTitle = pieChartGraphPropertyDto.IsUseDisplayTitle;
                IsSameWithChannel = pieChartGraphPropertyDto.IsSameWithChannel;
                TitleTextLibId = pieChartGraphPropertyDto.TitleTextLibId;
                TitleText = LocalizedTitleDescriptionCollection.FetchAsChild(pieChartGraphPropertyDto.TitleText);
                ChannelCollection = PieChartChannelCollection.FetchAsChild(pieChartGraphPropertyDto.ChannelCollection);
            }
        }

        /// <summary>
        /// Copies state into an existing DTO; a null DTO is skipped without error, and existing
        /// nested DTOs are reused and filled rather than replaced.
        /// </summary>
        public void Save(PieChartGraphPropertyDto pieChartGraphPropertyDto) {
            if (pieChartGraphPropertyDto == null) return;

            pieChartGraphPropertyDto.IsLanguageIndependent = IsLanguageIndependent;
            pieChartGraphPropertyDto.Language = Language;
            pieChartGraphPropertyDto.PointX = PointX;
            pieChartGraphPropertyDto.PointY = PointY;
            pieChartGraphPropertyDto.ChannelTextUsingType = ChannelTextUsingType.ToDto();
            // When ChannelFontInfo is null, the DTO's ChannelFontInfo is left as it was, which may
            // be null or may hold older values.
            if (ChannelFontInfo != null) {
                if (pieChartGraphPropertyDto.ChannelFontInfo == null) pieChartGraphPropertyDto.ChannelFontInfo = new Models.HMI.FontInfoDto();
                ChannelFontInfo.Save(pieChartGraphPropertyDto.ChannelFontInfo);
            }
            pieChartGraphPropertyDto.TitleTextUsingType = TitleTextUsingType.ToDto();
            // When IsSameWithChannel is true, the saved title font is a copy of the channel font
            // made 8 points larger, and TitleFontInfo is ignored. For example, a channel font of
            // size 10 saves a title font of size 18, which matches the default title size. If
            // ChannelFontInfo is null in this branch, the title DTO is left untouched.
            if (IsSameWithChannel) {
                if (ChannelFontInfo != null) {
                    if (pieChartGraphPropertyDto.TitleFontInfo == null) pieChartGraphPropertyDto.TitleFontInfo = new Models.HMI.FontInfoDto();
                    ChannelFontInfo.Save(pieChartGraphPropertyDto.TitleFontInfo);
                    // The increase must come after the Save copy, because Save would overwrite
                    // FontSize.
                    pieChartGraphPropertyDto.TitleFontInfo.FontSize += 8;
                }
            }
            else if (TitleFontInfo != null) {
                if (pieChartGraphPropertyDto.TitleFontInfo == null) pieChartGraphPropertyDto.TitleFontInfo = new Models.HMI.FontInfoDto();
                TitleFontInfo.Save(pieChartGraphPropertyDto.TitleFontInfo);
            }

            pieChartGraphPropertyDto.ChannelTextLibId = ChannelTextLibId;
            pieChartGraphPropertyDto.IsUseDisplayTitle = IsUseDisplayTitle;
            pieChartGraphPropertyDto.IsSameWithChannel = IsSameWithChannel;
            pieChartGraphPropertyDto.TitleTextLibId = TitleTextLibId;
            // Title text and the channel list are written only when they exist; a new dictionary
            // or list is created only if the DTO has none.
            if (TitleText != null) {
                if (pieChartGraphPropertyDto.TitleText == null) pieChartGraphPropertyDto.TitleText = new Dictionary<int, string>();
                TitleText.Save(pieChartGraphPropertyDto.TitleText);
            }

            if (ChannelCollection != null) {
                if (pieChartGraphPropertyDto.ChannelCollection == null) pieChartGraphPropertyDto.ChannelCollection = new List<PieChartChannelItemDto>();
                ChannelCollection.Save(pieChartGraphPropertyDto.ChannelCollection);
            }
        }
        #endregion

        /// <summary>
        /// Calls the base first so CSLA's normal child-change propagation happens before the font
        /// check.
        /// </summary>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e) {
            base.OnChildChanged(e);

            // PropertyChangedArgs is null for some child changes, such as list changes; the
            // null-conditional then yields null, which matches no name, so IsFontChange is left
            // alone. The check compares names only, so a change in any child to a property with
            // one of these seven names flips the flag.
            if (e.PropertyChangedArgs?.PropertyName == FontInfo.FontNameProperty.Name ||
                e.PropertyChangedArgs?.PropertyName == FontInfo.FontSizeProperty.Name ||
                e.PropertyChangedArgs?.PropertyName == FontInfo.FontColorProperty.Name ||
                e.PropertyChangedArgs?.PropertyName == FontInfo.IsBoldProperty.Name ||
                e.PropertyChangedArgs?.PropertyName == FontInfo.IsItalicProperty.Name ||
                e.PropertyChangedArgs?.PropertyName == FontInfo.IsUnderlineProperty.Name ||
                e.PropertyChangedArgs?.PropertyName == FontInfo.AlignmentProperty.Name) {
                // Each matching change flips the value, so two edits return it to where it
                // started, but each flip still raises a change notification on this object.
                IsFontChange = !IsFontChange;
            }
        }

        #region Methods

        /// <summary>
        /// チャンネルコレクション件数を指定件数に合わせる
        /// </summary>
        /// <param name="channelNum">チャンネル件数</param>
        public void AdjustChannelAndTitleCollection(int channelNum) {
            // When the count already equals channelNum, nothing changes.
            if (ChannelCollection.Count != channelNum) {
                // The loop runs once per item of difference. The direction check inside always
                // gives the same answer until the count reaches channelNum, so the list only
                // shrinks or only grows.
                var difference = Math.Abs(ChannelCollection.Count - channelNum);
                for (int i = 0; i < difference; i++) {
                    if (ChannelCollection.Count > channelNum) {
                        // Removal always takes the last item. For example, with a count of 5 and
                        // channelNum 3, the difference is 2 and items 4 and 3 are removed.
                        ChannelCollection.RemoveAt(ChannelCollection.Count - 1);
                    }
                    else {
                        // New items receive the current count as their argument. For example,
                        // growing from 2 to 4 adds items created with 2 and then 3, so indexes
                        // continue in sequence.
                        ChannelCollection.Add(PieChartChannelItem.CreateAsChild(ChannelCollection.Count));
                    }
                }
            }
        }

        #endregion
    }
}
