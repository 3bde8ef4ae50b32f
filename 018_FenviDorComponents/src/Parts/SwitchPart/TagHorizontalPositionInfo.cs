/*
 * Holds the alignment and margin that place a switch part's horizontal tag, as a CSLA child object
 * that maps to and from a TagHorizontalPositionInfoDto. CreateAsChild and FetchAsChild go through
 * the data portal, which calls Child_Create for a new object or Child_Fetch with the DTO for a
 * loaded one. Save copies the current values back into a DTO the caller supplies. The alignment
 * enum passes through FromDto and ToDto, while Margin is copied unchanged.
 */
using System;

using Csla;
using Csla.Rules;

using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Model;

// ReSharper disable once CheckNamespace

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 水平标签信息
    /// <para>
    ///    用于水平标签的位置信息
    /// </para>
    /// </summary>
    [Serializable]
    public class TagHorizontalPositionInfo : XmlModelBase<TagHorizontalPositionInfo>, ITagHorizontalPositionModel
    {
        /// <summary>
        /// 水平对齐方式
        /// </summary>
        public TagHorizontalAlignmentType TagHorizontalAlignmentType
        {
            // The value lives in CSLA's managed field store under the registered PropertyInfo, so
            // SetProperty runs rule checks and change notification unless it is called inside
            // BypassPropertyChecks.
            get { return GetProperty(TagHorizontalAlignmentTypeProperty); }
            set { SetProperty(TagHorizontalAlignmentTypeProperty, value); }
        }

        /// <summary>
        /// 边距
        /// </summary>
        public double Margin
        {
            get { return GetProperty(MarginProperty); }
            set { SetProperty(MarginProperty, value); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        TagHorizontalPositionInfo()
        {
        }

        /// <summary>
        /// 作为子对象创建
        /// </summary>
        /// <returns></returns>
        public static TagHorizontalPositionInfo CreateAsChild()
        {
            // The constructor is private, so instances come only from the data portal, which
            // builds the object and then calls Child_Create.
            return DataPortal.CreateChild<TagHorizontalPositionInfo>();
        }

        /// <summary>
        /// 创建业务对象
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks the default is stored without running property rules or
            // marking the object as changed.
            using (BypassPropertyChecks)
            {
                // New horizontal labels default to Center alignment; Margin keeps its default of
                // 0.
                TagHorizontalAlignmentType = TagHorizontalAlignmentType.Center;
            }
            // base.Child_Create runs CSLA's initial rule check, so it comes after the default has
            // been set.
            base.Child_Create();
        }

        #region 静态字段

        /// <summary>
        /// 水平对齐方式
        /// </summary>
        public static readonly PropertyInfo<TagHorizontalAlignmentType> TagHorizontalAlignmentTypeProperty =
            RegisterProperty<TagHorizontalAlignmentType>(c => c.TagHorizontalAlignmentType);

        /// <summary>
        /// 边距
        /// </summary>
        public static readonly PropertyInfo<double> MarginProperty = RegisterProperty<double>(c => c.Margin);

        #endregion

        #region 加载/保存

        /// <summary>
        /// 作为子元素加载
        /// </summary>
        /// <returns></returns>
        public static TagHorizontalPositionInfo FetchAsChild(TagHorizontalPositionInfoDto tagHorizontalPositionInfoDto)
        {
            // The DTO goes through the data portal to the private Child_Fetch, which throws
            // ArgumentNullException if it is null.
            return DataPortal.FetchChild<TagHorizontalPositionInfo>(tagHorizontalPositionInfoDto);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="tagHorizontalPositionInfoDto"></param>
        /// <exception cref="System.ArgumentNullException"></exception>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(TagHorizontalPositionInfoDto tagHorizontalPositionInfoDto)
        {
            if (tagHorizontalPositionInfoDto == null)
            {
                throw new ArgumentNullException("tagHorizontalPositionInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // Loading inside the bypass block keeps stored values from counting as user edits.
                TagHorizontalAlignmentType = tagHorizontalPositionInfoDto.TagHorizontalAlignmentType.FromDto();
                Margin = tagHorizontalPositionInfoDto.Margin;
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="tagHorizontalPositionInfoDto"></param>
        public void Save(TagHorizontalPositionInfoDto tagHorizontalPositionInfoDto)
        {
            if (tagHorizontalPositionInfoDto == null)
            {
                throw new ArgumentNullException("tagHorizontalPositionInfoDto");
            }
            // Only the given DTO is written; creating it and storing it are left to the caller, as
            // TagPropertyInfo.Save does.
            tagHorizontalPositionInfoDto.TagHorizontalAlignmentType = TagHorizontalAlignmentType.ToDto();
            tagHorizontalPositionInfoDto.Margin = this.Margin;
        }

        #endregion
    }
}
