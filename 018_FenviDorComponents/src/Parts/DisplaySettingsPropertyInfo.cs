/*
 * Holds a component's display position as a CSLA child object and copies it to and from a
 * DisplaySettingsPropertyInfoDto. A new object gets a default GraphicsPosition from Child_Create.
 * FetchAsChild goes through the data portal to Child_Fetch, which loads the position from the DTO.
 * Save writes it back, and GraphicsPosition itself does the detailed loading and saving.
 */
#region Using Directives

using System;
using System.Reflection;

using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;

using ICSharpCode.Core;

using FenviDor.Model;
using FenviDor.Hmi.Models;
using FenviDor.GraphicsDesign;


using FenviDor.Models;

#endregion

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 显示设置类型的属性信息
    /// </summary>
    [Serializable]
    public class DisplaySettingsPropertyInfo : XmlModelBase<DisplaySettingsPropertyInfo>
    {
        #region Business Properties

		/// <summary>
        /// 注册 Position 属性
        /// </summary>
		public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        /// <summary>
        /// 组件的位置
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// 创建默认
        /// </summary>
        protected override void Child_Create()
        {
            // Position is assigned without authorization and rule checks, so creating the default
            // does not validate a half-built object.
            using (BypassPropertyChecks)
            {
                Position = GraphicsPosition.CreateAsChild();
            }
            base.Child_Create();
        }


        #endregion

        #region Data Access Portal

        /// <summary>
        /// 从DTO中加载
        /// </summary>
        public static DisplaySettingsPropertyInfo FetchAsChild(DisplaySettingsPropertyInfoDto displaySettingsPropertyInfoDto)
        {
            // The data portal constructs the object as a child and calls the private Child_Fetch
            // with this DTO.
            return DataPortal.FetchChild<DisplaySettingsPropertyInfo>(displaySettingsPropertyInfoDto);
        }

        /// <summary>
        /// 从DTO加载数据
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(DisplaySettingsPropertyInfoDto displaySettingsPropertyInfoDto)
        {
            if (displaySettingsPropertyInfoDto == null)
                throw new ArgumentNullException("displaySettingsPropertyInfoDto");
            using (BypassPropertyChecks)
            {
                // When the DTO has no position, Position is left unassigned rather than given a
                // default, so a fetched object can have no position.
                if (displaySettingsPropertyInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(displaySettingsPropertyInfoDto.Position);
                }
            }
        }

        /// <summary>
        /// 保存至Dto
        /// </summary>
        public void Save(DisplaySettingsPropertyInfoDto displaySettingsPropertyInfoDto)
        {
            if (displaySettingsPropertyInfoDto == null)
                throw new ArgumentNullException("displaySettingsPropertyInfoDto");
            // A missing position is not saved and leaves the DTO's position untouched. Otherwise
            // the DTO's position is created if needed and then filled in place by
            // GraphicsPosition.Save.
            if (this.Position != null)
            {
                if (displaySettingsPropertyInfoDto.Position == null)
                    displaySettingsPropertyInfoDto.Position = new GraphicsPositionDto();
                this.Position.Save(displaySettingsPropertyInfoDto.Position);
            }
        }
        #endregion
    }
}
