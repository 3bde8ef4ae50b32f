/*
 * Holds one numbered point of a locus as three integer values (serial number, X and Y) and moves
 * them between the model and its data transfer object. Instances come only from the data portal.
 * CreateAsChild runs Child_Create, which numbers the new point 1. FetchAsChild runs Child_Fetch,
 * which copies all three values in from a DTO. Save works the other way, writing the same three
 * values into a DTO the caller supplies, and both data paths reject a null DTO with
 * ArgumentNullException.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Model;

namespace FenviDor.Components.Parts.LocusPart
{
    /// <summary>
    /// 轨迹定位项信息
    /// </summary>
    [Serializable]
    public class LocusPositionItemInfo : XmlModelBase<LocusPositionItemInfo>
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        private LocusPositionItemInfo()
        {
        }

        #endregion
        #region 工厂方法

        /// <summary>
        /// 创建一个子对象
        /// </summary>
        /// <returns>轨迹定位项信息</returns>
        public static LocusPositionItemInfo CreateAsChild()
        {
            // The data portal builds the object with its private constructor and then runs
            // Child_Create, so this returns a new point that already has its default serial
            // number.
            return DataPortal.CreateChild<LocusPositionItemInfo>();
        }

        #endregion
        #region 属性

        /// <summary>
        /// 序号属性
        /// </summary>
        public static readonly PropertyInfo<int> SerialNumberProperty = RegisterProperty<int>(c => c.SerialNumber);

        /// <summary>
        /// 序号
        /// </summary>
        public int SerialNumber
        {
            get { return GetProperty(SerialNumberProperty); }
            set { SetProperty(SerialNumberProperty, value); }
        }

        /// <summary>
        /// X坐标属性
        /// </summary>
        public static readonly PropertyInfo<int> XPositionProperty = RegisterProperty<int>(c => c.XPosition);

        /// <summary>
        /// X坐标
        /// </summary>
        public int XPosition
        {
            get { return GetProperty(XPositionProperty); }
            set { SetProperty(XPositionProperty, value); }
        }

        /// <summary>
        /// Y坐标属性
        /// </summary>
        public static readonly PropertyInfo<int> YPositionProperty = RegisterProperty<int>(c => c.YPosition);

        /// <summary>
        /// Y坐标
        /// </summary>
        public int YPosition
        {
            get { return GetProperty(YPositionProperty); }
            set { SetProperty(YPositionProperty, value); }
        }

        #endregion
        #region 方法

        #region 创建

        /// <summary>
        /// 创建子对象
        /// </summary>
        protected override void Child_Create()
        {
            // The default is assigned inside BypassPropertyChecks so that no property rules or
            // checks run on the half-built object.
            using (BypassPropertyChecks)
            {
                // New points start at serial number 1, while both coordinates keep the int default
                // of 0.
                SerialNumber = 1;
            }
            base.Child_Create();
        }

        #endregion
        #region 获取

        /// <summary>
        /// 获取子对象
        /// </summary>
        /// <param name="locusPositionItemInfoDto">轨迹定位项信息数据传输对象</param>
        /// <returns>轨迹定位项信息</returns>
        public static LocusPositionItemInfo FetchAsChild(LocusPositionItemInfoDto locusPositionItemInfoDto)
        {
            // The DTO is passed through the data portal to the private Child_Fetch below, which
            // does the copying and the null check.
            return DataPortal.FetchChild<LocusPositionItemInfo>(locusPositionItemInfoDto);
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="locusPositionItemInfoDto">轨迹定位项信息数据传输对象</param>
        [Obfuscation]
        private void Child_Fetch(LocusPositionItemInfoDto locusPositionItemInfoDto)
        {
            if (locusPositionItemInfoDto == null)
            {
                throw new ArgumentNullException("locusPositionItemInfoDto");
            }
            // Stored values are loaded as they are, without rule checks, because
            // BypassPropertyChecks is active.
            using (BypassPropertyChecks)
            {
                SerialNumber = locusPositionItemInfoDto.SerialNumber;
                XPosition = locusPositionItemInfoDto.XPosition;
                YPosition = locusPositionItemInfoDto.YPosition;
            }
        }

        #endregion
        #region 保存

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="locusPositionItemInfoDto">轨迹定位项信息数据传输对象</param>
        public void Save(LocusPositionItemInfoDto locusPositionItemInfoDto)
        {
            if (locusPositionItemInfoDto == null)
            {
                throw new ArgumentNullException("locusPositionItemInfoDto");
            }
            // The three fields of the given DTO are overwritten in place, so the caller must
            // supply an existing DTO to receive them.
            locusPositionItemInfoDto.SerialNumber = SerialNumber;
            locusPositionItemInfoDto.XPosition = XPosition;
            locusPositionItemInfoDto.YPosition = YPosition;
        }

        #endregion

        #endregion
    }
}
