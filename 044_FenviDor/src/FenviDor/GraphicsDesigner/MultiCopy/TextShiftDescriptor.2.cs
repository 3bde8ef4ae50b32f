/*
 * Holds one multi-copy text entry as a CSLA child business object, built from a MultiCloneText
 * through CreateAsChild and Child_Create. Setup copies the component and language fields and takes
 * the source's text items into TextContentList. It also fills the state list and leaves TextOffset
 * clamped to the offset bounds. After that, OnPropertyChanged keeps LabelDescription and the
 * TextContentList entry for the selected state in step in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Model;
using FenviDor.Model.Flow;
using FenviDor.Models.HMI;
using FenviDor.Models.TextResources;
using FenviDor.GraphicsDesigner.Operations.Interfaces;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer;
using FenviDor.Hmi;
using FenviDor.HMI;
namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 文本轮换字典
    /// </summary>
    [Serializable()]
    public class TextShiftDescriptor : ModelBase<TextShiftDescriptor>
    {
        #region properties
        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);
        public bool IsChecked
        {
            get { return GetProperty(IsCheckedProperty); }
            set { SetProperty(IsCheckedProperty, value); }
        }
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }
        public static readonly PropertyInfo<int> LanguageNoProperty = RegisterProperty<int>(c => c.LanguageNo);
        public int LanguageNo
        {
            get { return GetProperty(LanguageNoProperty); }
            set { SetProperty(LanguageNoProperty, value); }
        }
        public static readonly PropertyInfo<string> LanguageDescriptionProperty = RegisterProperty<string>(c => c.LanguageDescription);
        public string LanguageDescription
        {
            get { return GetProperty(LanguageDescriptionProperty); }
            set { SetProperty(LanguageDescriptionProperty, value); }
        }
        public static readonly PropertyInfo<string> LabelDescriptionProperty = RegisterProperty<string>(c => c.LabelDescription);
        public string LabelDescription
        {
            get { return GetProperty(LabelDescriptionProperty); }
            set { SetProperty(LabelDescriptionProperty, value); }
        }
        public static readonly PropertyInfo<bool> LabelIsEnableProperty = RegisterProperty<bool>(c => c.LabelIsEnable);
        public bool LabelIsEnable
        {
            get { return GetProperty(LabelIsEnableProperty); }
            set { SetProperty(LabelIsEnableProperty, value); }
        }
        /// <summary>
        /// Holds the same TextContentInfo objects as the source TextContentArray, so edits made
        /// through LabelDescription also change the source items. Lookups by StateId take the first
        /// match if several share one.
        /// </summary>
        public List<TextContentInfo> TextContentList = new List<TextContentInfo>();
        /// <summary>
        /// OffsetMax and OffsetMin are plain fields rather than registered properties;
        /// CheckTextOffset clamps TextOffset into the range they give.
        /// </summary>
        private int _offsetMax;
        public int OffsetMax { get { return _offsetMax; } set { _offsetMax = value; } }
        private int _offsetMin;
        public int OffsetMin { get { return _offsetMin; } set { _offsetMin = value; } }
        public static readonly PropertyInfo<int> TextOffsetProperty = RegisterProperty<int>(c => c.TextOffset);
        public int TextOffset
        {
            get { return GetProperty(TextOffsetProperty); }
            set { SetProperty(TextOffsetProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsStatesEnabledProperty = RegisterProperty<bool>(c => c.IsStatesEnabled);
        public bool IsStatesEnabled
        {
            get { return GetProperty(IsStatesEnabledProperty); }
            set { SetProperty(IsStatesEnabledProperty, value); }
        }

        public static readonly PropertyInfo<int> SelectedStateIDProperty = RegisterProperty<int>(c => c.SelectedStateID);
        public int SelectedStateID
        {
            get { return GetProperty(SelectedStateIDProperty); }
            set { SetProperty(SelectedStateIDProperty, value); }
        }

        public static readonly PropertyInfo<TextStatesInfoCollection> TextStateListProperty = RegisterProperty<TextStatesInfoCollection>(c => c.TextStateList);
        public TextStatesInfoCollection TextStateList
        {
            get { return GetProperty(TextStateListProperty); }
            set { SetProperty(TextStateListProperty, value); }
        }

        #endregion
        /// <summary>
        /// Only OffsetMax, OffsetMin, SelectedStateID and LabelDescription are handled here; every
        /// other name gets only the base handling.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "OffsetMax" || propertyName == "OffsetMin")
            {
                CheckTextOffset();
                return;
            }

            // Loads the selected state's text into the label. If no entry has that StateId,
            // LabelDescription keeps its previous value, and LabelIsEnable still follows whether
            // that value is empty.
            if (propertyName == "SelectedStateID")
            {
                var entireRange = TextContentList.FirstOrDefault(a => a.StateId == SelectedStateID);
                // Setting LabelDescription here raises the LabelDescription branch below, which
                // writes the same text back into the same entry.
                if (entireRange != null)
                    LabelDescription = entireRange.TextShow;
                if (!String.IsNullOrEmpty(LabelDescription))
                    LabelIsEnable = true;
                else
                    LabelIsEnable = false;
                return;
            }

            // Writes label edits back into the entry whose StateId equals SelectedStateID; without
            // a match the edit stays only on this object.
            if (propertyName == "LabelDescription")
            {
                var selectedContent = TextContentList.FirstOrDefault(a => a.StateId == SelectedStateID);
                if (selectedContent != null)
                    selectedContent.TextShow = LabelDescription;
            }
        }

        private void CheckTextOffset()
        {
            // For example, with bounds 1..99999999 a TextOffset of 0 becomes 1. If OffsetMin
            // exceeds OffsetMax, the upper bound is tested first and wins.
            if (TextOffset > OffsetMax)
                TextOffset = OffsetMax;
            else if (TextOffset < OffsetMin)
                TextOffset = OffsetMin;
        }
        #region public methods

        /// <summary>
        /// DataPortal.CreateChild builds the object through the Child_Create method below, passing
        /// multiCloneText to it.
        /// </summary>
        public static TextShiftDescriptor CreateAsChild(MultiCloneText multiCloneText)
        {
            return Csla.DataPortal.CreateChild<TextShiftDescriptor>(multiCloneText);
        }
        #endregion
        #region Data Access
        [UsedImplicitly]
        private void Child_Create(MultiCloneText multiCloneText)
        {
            using (var progress = BypassPropertyChecks)
            {
                // A null source returns at once, leaving every property at its default and
                // skipping base.Child_Create.
                if (multiCloneText == null)
                    return;
                Description = multiCloneText.ComponentDescription;
                LanguageDescription = multiCloneText.LanguageName;
                LanguageNo = multiCloneText.LanguageNo;
                IsChecked = true;
                // TextOffset starts at 1, which equals OffsetMin, so the CheckTextOffset call at
                // the end of setup leaves it unchanged.
                TextOffset = 1;
                OffsetMax = 99999999;
                OffsetMin = 1;

                if (multiCloneText.TextContentArray.Count > 0)
                {
                    foreach (var item in multiCloneText.TextContentArray)
                    {
                        // The suffix is added only to non-empty text; for example "Pump" becomes
                        // "Pump{R}". Because item is the source object itself, the source array
                        // sees the change too.
                        if (!string.IsNullOrEmpty(item.TextShow))
                            item.TextShow = item.TextShow + "{R}";
                        TextContentList.Add(item);
                    }
                    // The first item's text, including any added suffix, becomes the initial
                    // label.
                    LabelDescription = TextContentList[0].TextShow;
                }
                // Without this line, when the source has no text items LabelDescription is never
                // set and LabelIsEnable keeps its default.
                LabelIsEnable = !String.IsNullOrEmpty(LabelDescription);
                //多状态添加关联文本字典内容
                if (multiCloneText.TextStateArray.Count > 0)
                {
                    // States are loaded only when the source has any. The selection starts at
                    // StateId 0, so any later SelectedStateID change drives the label through
                    // OnPropertyChanged.
                    TextStateList = TextStatesInfoCollection.Fetch(multiCloneText.TextStateArray);
                    IsStatesEnabled = true;
                    SelectedStateID = 0;
                }
                else
                    IsStatesEnabled = false;

                // Brings TextOffset inside [OffsetMin, OffsetMax] after both bounds have been
                // assigned.
                CheckTextOffset();
            }
            base.Child_Create();
        }
        #endregion
    }
}
