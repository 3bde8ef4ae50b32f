/*
 * Wraps a single child ScalePropertyInfo, which holds the scale settings of a sliding graphic, and
 * moves it to and from a SlidingScaleInfoDto. Create builds an empty scale child through
 * ScalePropertyInfo.CreateAsChild. Fetch replaces the child only when the DTO carries one. Save
 * writes the child into the DTO's nested object, creating that object if needed, and does nothing
 * when the child is absent. Null DTOs are rejected with ArgumentNullException.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑动图形刻度信息
    /// </summary>
    [Serializable]
    public class SlidingScaleInfo : XmlModelBase<SlidingScaleInfo>
    {
        #region 属性

        /// <summary>
        /// 刻度属性属性
        /// </summary>
        public static readonly PropertyInfo<ScalePropertyInfo> ScalePropertyInfoProperty = RegisterProperty<ScalePropertyInfo>(c => c.ScalePropertyInfo, RelationshipTypes.Child);

        /// <summary>
        /// 刻度属性
        /// </summary>
        public ScalePropertyInfo ScalePropertyInfo
        {
            // This child may be null for an object that was neither created
            // nor fetched with a scale.
            get { return GetProperty(ScalePropertyInfoProperty); }
            set { SetProperty(ScalePropertyInfoProperty, value); }
        }

        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        private SlidingScaleInfo()
        {
        }

        #endregion
        #region 工厂方法

        /// <summary>
        /// 创建滑动图形刻度信息子对象
        /// </summary>
        /// <returns>滑动图形刻度信息</returns>
        public static SlidingScaleInfo CreateAsChild()
        {
            // The data portal constructs the object and runs Child_Create, so a created instance
            // starts with a scale child.
            return DataPortal.CreateChild<SlidingScaleInfo>();
        }

        #endregion
        #region 方法

        #region 创建

        /// <summary>
        /// 创建子对象
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // On the right-hand side, ScalePropertyInfo names the type rather than the
                // property, so this calls the type's static factory.
                ScalePropertyInfo = ScalePropertyInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        #endregion
        #region 获取

        /// <summary>
        /// 获取滑动图形刻度信息子对象
        /// </summary>
        /// <param name="slidingScaleInfoDto">滑动图形刻度信息数据传输对象</param>
        /// <returns>滑动图形刻度信息</returns>
        public static SlidingScaleInfo FetchAsChild(SlidingScaleInfoDto slidingScaleInfoDto)
        {
            // The DTO goes through the data portal to Child_Fetch below, which performs the null
            // check.
            return DataPortal.FetchChild<SlidingScaleInfo>(slidingScaleInfoDto);
        }

        /// <summary>
        /// 设置滑动图形刻度信息
        /// </summary>
        /// <param name="slidingScaleInfoDto">滑动图形刻度信息数据传输对象</param>
        [Obfuscation]
        private void Child_Fetch(SlidingScaleInfoDto slidingScaleInfoDto)
        {
            if (slidingScaleInfoDto == null)
            {
                throw new ArgumentNullException("slidingScaleInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // A DTO without a scale leaves the property as it is instead of inserting an empty
                // child.
                if (slidingScaleInfoDto.ScalePropertyInfo != null)
                {
                    ScalePropertyInfo = ScalePropertyInfo.FetchAsChild(slidingScaleInfoDto.ScalePropertyInfo);
                }
            }
        }

        #endregion
        #region 保存

        /// <summary>
        /// 保存滑动图形刻度信息
        /// </summary>
        /// <param name="slidingScaleInfoDto">滑动图形刻度信息传输对象</param>
        public void Save(SlidingScaleInfoDto slidingScaleInfoDto)
        {
            if (slidingScaleInfoDto == null)
            {
                throw new ArgumentNullException("slidingScaleInfoDto");
            }
            if (ScalePropertyInfo != null)
            {
                // An existing nested DTO is reused and overwritten, and a new one is attached only
                // when that field is null.
                if (slidingScaleInfoDto.ScalePropertyInfo == null)
                {
                    slidingScaleInfoDto.ScalePropertyInfo = new ScalePropertyInfoDto();
                }
                ScalePropertyInfo.Save(slidingScaleInfoDto.ScalePropertyInfo);
            }
        }

        #endregion

        #endregion
    }
}
