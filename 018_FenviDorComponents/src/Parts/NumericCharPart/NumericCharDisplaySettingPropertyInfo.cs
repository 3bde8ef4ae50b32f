/*
 * Holds a numeric/character part's display position as a GraphicsPosition child model.
 * Child_Create builds a fresh position and Child_Fetch loads one from a DTO. Save writes the
 * position back and creates the DTO's position object when it has none.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.GraphicsDesign;
using FenviDor.Model;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值文本显示设定属性
    /// </summary>
    [Serializable]
    public class NumericCharDisplaySettingPropertyInfo : XmlModelBase<NumericCharDisplaySettingPropertyInfo>
    {
        #region 属性

        /// <summary>
        /// 位置
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        /// <summary>
        /// 位置
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            // The setter is private, so Position is replaced only in Child_Create or Child_Fetch.
            private set { SetProperty(PositionProperty, value); }
        }

        #endregion

        #region 方法

        #region Child Data Access

        /// <summary>
        /// For a new instance, a fresh GraphicsPosition child is built inside BypassPropertyChecks,
        /// so no rules or notifications run. The base Child_Create is called afterwards.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Position = GraphicsPosition.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// 填充子数据
        /// </summary>
        public static NumericCharDisplaySettingPropertyInfo FetchAsChild(NumericCharDisplaySettingPropertyInfoDto numericCharDisplaySettingPropertyInfoDto)
        {
            // DataPortal.FetchChild runs the private Child_Fetch with this DTO; Child_Create is
            // not run on this path.
            return DataPortal.FetchChild<NumericCharDisplaySettingPropertyInfo>(numericCharDisplaySettingPropertyInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(NumericCharDisplaySettingPropertyInfoDto numericCharDisplaySettingPropertyInfoDto)
        {
            if (numericCharDisplaySettingPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharDisplaySettingPropertyInfoDto");

            // 加载付随数据
            using (BypassPropertyChecks)
            {
                // Position is assigned only when the DTO has one; otherwise it stays null, and
                // Save skips it.
                if (numericCharDisplaySettingPropertyInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(numericCharDisplaySettingPropertyInfoDto.Position);
                }
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="numericCharDisplaySettingPropertyInfoDto"></param>
        public void Save(NumericCharDisplaySettingPropertyInfoDto numericCharDisplaySettingPropertyInfoDto)
        {
            if (numericCharDisplaySettingPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharDisplaySettingPropertyInfoDto");

            // 保存付随数据
            if (Position != null)
            {
                // A missing DTO position is created before the child saves into it. When Position
                // is null, the DTO's position is left unchanged.
                if (numericCharDisplaySettingPropertyInfoDto.Position == null)
                {
                    numericCharDisplaySettingPropertyInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(numericCharDisplaySettingPropertyInfoDto.Position);
            }
        }

        #endregion

        #endregion
    }
}
