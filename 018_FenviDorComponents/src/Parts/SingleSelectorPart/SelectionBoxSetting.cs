/*
 * Holds the selection box settings of a single selector part as a CSLA child object: whether the
 * box is used, its type, the direction its options are arranged in, the number of lines and the
 * space per line. Each value is a registered managed property that is read and written through
 * GetProperty and SetProperty. Loading goes through FetchAsChild, which has the data portal call
 * Child_Fetch to copy a DTO into the properties. Save copies the same five values back into a DTO
 * that the caller supplies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Xml.Serialization;
using Csla;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Model;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 选择框设置。
    /// </summary>
    [Serializable]
    public class SelectionBoxSetting : XmlModelBase<SelectionBoxSetting>
    {
        /// <summary>
        /// 是否启用选择框属性名。
        /// </summary>
        public static readonly PropertyInfo<bool> IsUsedSelectionBoxProperty = RegisterProperty<bool>(
            c => c.IsUsedSelectionBox);

        public bool IsUsedSelectionBox
        {
            // The value is read from the CSLA field manager, so a property that was never set
            // returns its type's default, which is false here.
            get { return GetProperty(IsUsedSelectionBoxProperty); }
            set { SetProperty(IsUsedSelectionBoxProperty, value); }
        }

        /// <summary>
        /// 选择框类型属性名。
        /// </summary>
        public static readonly PropertyInfo<SelectionBoxType> SelectionBoxTypeProperty = RegisterProperty<SelectionBoxType>(c =>
            c.SelectionBoxType);

        public SelectionBoxType SelectionBoxType
        {
            get { return GetProperty(SelectionBoxTypeProperty); }
            set { SetProperty(SelectionBoxTypeProperty, value); }
        }

        /// <summary>
        /// 选项排列方向类型属性名。
        /// </summary>
        public static readonly PropertyInfo<ArrangeDirectionType> ArrangeDirectionTypeProperty =
            RegisterProperty<ArrangeDirectionType>(c => c.ArrangeDirectionType);

        public ArrangeDirectionType ArrangeDirectionType
        {
            get { return GetProperty(ArrangeDirectionTypeProperty); }
            set { SetProperty(ArrangeDirectionTypeProperty, value); }
        }

        /// <summary>
        /// 选项排列行数属性名。
        /// </summary>
        public static readonly PropertyInfo<int> LinesNumProperty = RegisterProperty<int>(c => c.LinesNum);

        /// <summary>
        /// A newly created child starts at 1 (see Child_Create), and a fetched one takes whatever
        /// value the DTO holds.
        /// </summary>
        public int LinesNum
        {
            get { return GetProperty(LinesNumProperty); }
            set { SetProperty(LinesNumProperty, value); }
        }

        /// <summary>
        /// 每行占图元高度，填100 % 。
        /// </summary>
        public static readonly PropertyInfo<int> LineSpaceProperty = RegisterProperty<int>(c => c.LineSpace);

        public int LineSpace
        {
            get { return GetProperty(LineSpaceProperty); }
            set { SetProperty(LineSpaceProperty, value); }
        }

        /// <summary>
        /// Runs when the data portal creates a new child. Only LinesNum gets a starting value; the
        /// other properties keep their defaults.
        /// </summary>
        protected override void Child_Create()
        {
            // Bypassing property checks lets the default be written without running authorization
            // or rule checks for each property.
            using (BypassPropertyChecks)
            {
                LinesNum = 1;
            }

            // The base call comes after the default is set, so the base creation steps see
            // LinesNum as 1.
            base.Child_Create();
        }

        /// <summary>
        /// 获取数据。
        /// </summary>
        /// <returns>从数据库中将指定对象的最新值填充到一个 BusinessBase 对象内并返回该对象。</returns>
        public static SelectionBoxSetting FetchAsChild(SelectionBoxSettingDto selectionBoxSettingDto)
        {
            // The data portal creates the instance and calls the private Child_Fetch overload that
            // takes this DTO type.
            return DataPortal.FetchChild<SelectionBoxSetting>(selectionBoxSettingDto);
        }

        /// <summary>
        /// 从数据库中获取并加载数据。
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames",
            MessageId = "selectionBoxSettingDto")]
        [Obfuscation]
        private void Child_Fetch(SelectionBoxSettingDto selectionBoxSettingDto)
        {
            // A null DTO is rejected before any property is touched, so a failed fetch leaves
            // every value unset.
            if (selectionBoxSettingDto == null)
            {
                throw new ArgumentNullException("selectionBoxSettingDto");
            }

            // Checks are bypassed so that loading stored values does not run property checks on
            // each assignment.
            using (BypassPropertyChecks)
            {
                IsUsedSelectionBox = selectionBoxSettingDto.IsUsedSelectionBox;
                // The DTO holds the two enum settings in its own types, so they are converted with
                // FromDto. Save reverses this with ToDto.
                SelectionBoxType = selectionBoxSettingDto.SelectionBoxType.FromDto();
                ArrangeDirectionType = selectionBoxSettingDto.ArrangeDirectionType.FromDto();
                LinesNum = selectionBoxSettingDto.LinesNum;
                LineSpace = selectionBoxSettingDto.LineSpace;
            }
        }

        /// <summary>
        /// 保存数据。
        /// </summary>
        public void Save(SelectionBoxSettingDto selectionBoxSettingDto)
        {
            // Save does not create the DTO. The caller owns it and must pass an instance, and its
            // fields are overwritten in place.
            if (selectionBoxSettingDto == null)
            {
                throw new ArgumentNullException("selectionBoxSettingDto");
            }

            selectionBoxSettingDto.IsUsedSelectionBox = IsUsedSelectionBox;
            selectionBoxSettingDto.SelectionBoxType = SelectionBoxType.ToDto();
            selectionBoxSettingDto.ArrangeDirectionType = ArrangeDirectionType.ToDto();
            selectionBoxSettingDto.LinesNum = LinesNum;
            selectionBoxSettingDto.LineSpace = LineSpace;
        }
    }
}
