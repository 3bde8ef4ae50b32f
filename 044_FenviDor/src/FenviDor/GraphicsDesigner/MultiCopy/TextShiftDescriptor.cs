/*
 * Holds the settings for copying one text component in a batch, as a CSLA child object: its
 * language, a text offset kept inside a range, a state selection and an editable label.
 * CreateAsChild goes through the data portal to Child_Create, which copies fields from a
 * MultiCloneText, marks the non-empty texts and fills TextContentList and the state list. After
 * that, OnPropertyChanged keeps the label in step with TextContentList. Choosing a state loads the
 * matching text into LabelDescription, and editing LabelDescription writes it back to that entry.
 * TextContentList must exist before any of this runs, and the constructor creates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Model;
using FenviDor.Models.HMI;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 文本组件批量复制位置描述
    /// </summary>
    [Serializable]
    public class TextShiftDescriptor : ModelBase<TextShiftDescriptor>
    {
        /// <summary>
        /// 指示是否被选择
        /// </summary>
        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);
        /// <summary>
        /// 文本粘贴说明
        /// </summary>
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        /// <summary>
        ///    语言编号
        /// </summary>
        public static readonly PropertyInfo<int> LanguageNoProperty = RegisterProperty<int>(c => c.LanguageNo);
        /// <summary>
        ///   语言名称
        /// </summary>
        public static readonly PropertyInfo<string> LanguageDescriptionProperty = RegisterProperty<string>(c => c.LanguageDescription);
        /// <summary>
        ///  标签说明
        /// </summary>
        public static readonly PropertyInfo<string> LabelDescriptionProperty = RegisterProperty<string>(c => c.LabelDescription);
        /// <summary>
        /// 标签描述控件的显示
        /// </summary>
        public static readonly PropertyInfo<bool> LabelIsEnableProperty = RegisterProperty<bool>(c => c.LabelIsEnable);
        /// <summary>
        /// 说明每行偏移量最大值
        /// </summary>
        public int OffsetMax { get; set; }

        /// <summary>
        /// Backing field for OffsetMin. Its setter only assigns the value, so changing it raises no
        /// property change through CSLA.
        /// </summary>
        private int _OffsetMin;
        /// <summary>
        /// 说明每行文本偏移量最小值
        /// </summary>
        public int OffsetMin
        {
            get { return _OffsetMin; }
            set { _OffsetMin = value; }
        }
        /// <summary>
        /// 说明文本偏移量
        /// </summary>
        public static readonly PropertyInfo<int> TextOffsetProperty = RegisterProperty<int>(c => c.TextOffset);
        /// <summary>
        /// 指示状态是否被选择
        /// </summary>
        public static readonly PropertyInfo<bool> IsStatesEnabledProperty = RegisterProperty<bool>(c => c.IsStatesEnabled);
        /// <summary>
        /// 说明文本描述内容的状态ID
        /// </summary>
        public static readonly PropertyInfo<int> SelectedStateIDProperty = RegisterProperty<int>(c => c.SelectedStateID);

        /// <summary>
        /// 指示是否被选择
        /// </summary>
        public bool IsChecked
        {
            get { return GetProperty(IsCheckedProperty); }
            set { SetProperty(IsCheckedProperty, value); }
        }

        /// <summary>
        /// 文本粘贴说明
        /// </summary>
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        /// <summary>
        ///    语言编号
        /// </summary>
        public int LanguageNo
        {
            get { return GetProperty(LanguageNoProperty); }
            set { SetProperty(LanguageNoProperty, value); }
        }

        /// <summary>
        ///   语言名称
        /// </summary>
        public string LanguageDescription
        {
            get { return GetProperty(LanguageDescriptionProperty); }
            set { SetProperty(LanguageDescriptionProperty, value); }
        }

        /// <summary>
        ///  标签说明
        /// </summary>
        public string LabelDescription
        {
            get { return GetProperty(LabelDescriptionProperty); }
            set { SetProperty(LabelDescriptionProperty, value); }
        }

        /// <summary>
        /// 标签描述控件的显示
        /// </summary>
        public bool LabelIsEnable
        {
            get { return GetProperty(LabelIsEnableProperty); }
            set { SetProperty(LabelIsEnableProperty, value); }
        }

        /// <summary>
        /// 说明文本偏移量
        /// </summary>
        public int TextOffset
        {
            get { return GetProperty(TextOffsetProperty); }
            set { SetProperty(TextOffsetProperty, value); }
        }

        /// <summary>
        /// 指示状态是否被选择
        /// </summary>
        public bool IsStatesEnabled
        {
            get { return GetProperty(IsStatesEnabledProperty); }
            set { SetProperty(IsStatesEnabledProperty, value); }
        }

        /// <summary>
        /// 说明文本描述内容的状态ID
        /// </summary>
        public int SelectedStateID
        {
            get { return GetProperty(SelectedStateIDProperty); }
            set { SetProperty(SelectedStateIDProperty, value); }
        }

        /// <summary>
        /// A public field, not a registered property, so CSLA does not track changes to it. The
        /// constructor creates it empty, Child_Create fills it, and both lookups in
        /// OnPropertyChanged read it.
        /// </summary>
        public List<TextContentInfo> TextContentList;

        //文本状态信息数组
        public static readonly PropertyInfo<TextStatesInfoCollection> TextStateListProperty = RegisterProperty<TextStatesInfoCollection>(p => p.TextStateList);
        /// <summary>
        /// 文本状态信息数组
        /// </summary>
        public TextStatesInfoCollection TextStateList
        {
            get { return GetProperty(TextStateListProperty); }
            set { SetProperty(TextStateListProperty, value); }
        }

        /// <summary>
        /// CSLA内部属性变化时运行,实现业务增加:<br/>
        /// 当禁用状态时，禁用状态描述的绑定控件。
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // The branches below set further properties, such as LabelDescription under
            // SelectedStateID. That can re-enter this method under the new name, which writes the
            // text just read back to the same entry.
            base.OnPropertyChanged(propertyName);

            // Both offset limits lead to the same clamp. Each branch returns, so no other branch
            // is tested.
            if (propertyName == "OffsetMax")
            {
                CheckOffset();
                return;
            }

            if (propertyName == "OffsetMin")
            {
                CheckOffset();
                return;
            }

            if (propertyName == "SelectedStateID")
            {
                // The label comes from the entry in TextContentList for the selected state ID. If
                // none matches, the label becomes null. When IDs
                // repeat, only the first entry is used.
                LabelDescription = (from a in TextContentList where a.StateId == SelectedStateID select a.TextShow).FirstOrDefault();
                // A null or empty label disables the label control. For example, selecting a state
                // ID that no entry in TextContentList has gives null, so LabelIsEnable becomes
                // false.
                if (string.IsNullOrEmpty(LabelDescription))
                {
                    LabelIsEnable = false;
                }
                else
                {
                    LabelIsEnable = true;
                }
                return;
            }

            // Edits go back to the first entry whose StateId equals SelectedStateID. When no entry
            // matches, nothing is written.
            if (propertyName == "LabelDescription")
            {
                var entry = (from a in TextContentList where a.StateId == SelectedStateID select a).FirstOrDefault();
                if (entry != null)
                {
                    entry.TextShow = LabelDescription;
                }
            }
        }

        /// <summary>
        /// 偏移量范围检查 
        /// </summary>
        private void CheckOffset()
        {
            // Clamps TextOffset into the range OffsetMin to OffsetMax. With the defaults 1 and
            // 99999999, an offset of 0 becomes 1 and 100000000 becomes 99999999. The upper test
            // runs first, so if OffsetMax were 5 and OffsetMin were 10, an offset of 7 would be
            // set to 5.
            if (TextOffset > OffsetMax)
            {
                TextOffset = OffsetMax;
            }
            else if (TextOffset < OffsetMin)
            {
                TextOffset = OffsetMin;
            }
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="multiCloneText"></param>
        /// <returns></returns>
        public static TextShiftDescriptor CreateAsChild(MultiCloneText multiCloneText)
        {
            // The data portal calls the private Child_Create with the same argument and returns
            // the new child object.
            return DataPortal.CreateChild<TextShiftDescriptor>(multiCloneText);
        }

        /// <summary>
        /// Marked as used because only the data portal calls it, by its name.
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(MultiCloneText multiCloneText)
        {
            using (BypassPropertyChecks)
            {
                // A null source returns here, before base.Child_Create is reached. The object
                // keeps its default values and an empty TextContentList.
                if (multiCloneText == null)
                {
                    return;
                }

                Description = multiCloneText.ComponentDescription;
                LanguageDescription = multiCloneText.LanguageName;
                LanguageNo = multiCloneText.LanguageNo;

                // New descriptors start out selected.
                IsChecked = true;
                //初始说明偏移量为1
                TextOffset = 1;
                //初始设置偏移量最大值
                OffsetMax = 99999999;
                //初始设置偏移量最小值
                OffsetMin = 1;

                // The loop variables are the same objects held in multiCloneText.TextContentArray,
                // so appending "{R}" changes them there as well. Null or empty texts are added
                // without the suffix. The first entry's text, with its suffix, becomes the
                // starting label, whatever its StateId.
                if (multiCloneText.TextContentArray.Count > 0)
                {
                    foreach (TextContentInfo a in multiCloneText.TextContentArray)
                    {
                        if (!string.IsNullOrEmpty(a.TextShow))
                        {
                            a.TextShow = a.TextShow + "{R}";
                        }
                        TextContentList.Add(a);
                    }
                    LabelDescription = TextContentList[0].TextShow;
                }

                // Evaluated after the loop because when the source array is empty the label is
                // never set here.
                LabelIsEnable = !string.IsNullOrEmpty(LabelDescription);

                // With no states, the state controls are switched off and TextStateList stays
                // unset. Otherwise the states are loaded and state ID 0 is selected first.
                if (multiCloneText.TextStateArray.Count <= 0)
                {
                    IsStatesEnabled = false;
                }
                else
                {
                    TextStateList = TextStatesInfoCollection.Fetch(multiCloneText.TextStateArray);
                    IsStatesEnabled = true;
                    SelectedStateID = 0;
                }
                // A final clamp of the starting offset of 1 against the limits just set.
                CheckOffset();
            }
            // The base child setup runs only after every field has been loaded.
            base.Child_Create();
        }
        /// <summary>
        /// The list is created here so that Child_Create and OnPropertyChanged can add to it and
        /// query it without null checks.
        /// </summary>
        public TextShiftDescriptor()
        {
            TextContentList = new List<TextContentInfo>();
        }
    }
}
