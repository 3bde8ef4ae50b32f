/*
 * Describes one library component: its name, an identifying Guid kept in CategoryId, and the
 * GroupGraphicInfo holding its drawing. It is read from and written to a single file through
 * ComponentInfoDto and DataContractSerializerHelper, and GroupGraphicInfo loads and saves the
 * graphic part. Name validation compares against the components of the library the application
 * returns for "HMI.GetComponentLib", so it depends on that service.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Core;
using FenviDor.GraphicsDesign;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.ComponentLibrary
{
    [Serializable]
    public class ComponentInfo : XmlFileModelBase<ComponentInfo>
    {
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 组件图素Id
        /// </summary>
        public static readonly PropertyInfo<Guid> CategoryIdProperty = RegisterProperty<Guid>(c => c.CategoryId);

        /// <summary>
        /// Gets the value of the <see cref="Graphic"/> property.
        /// </summary>    
        public static readonly PropertyInfo<GroupGraphicInfo> GraphicsProperty = RegisterProperty<GroupGraphicInfo>(c => c.Graphic);

        private ComponentInfo()
        {
        }

        /// <summary>
        /// Create ComponentInfo as child
        /// </summary>
        /// <returns>ComponentInfo</returns>
        public static ComponentInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ComponentInfo>();
        }

        #region 属性

        /// <summary>
        /// 组件名称
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// 组件图素Id
        /// </summary>
        public Guid CategoryId
        {
            get { return GetProperty(CategoryIdProperty); }
            set { SetProperty(CategoryIdProperty, value); }
        }

        /// <summary>
        /// Gets the graphic.
        /// </summary>
        public GroupGraphicInfo Graphic
        {
            get { return GetProperty(GraphicsProperty); }
            set { SetProperty(GraphicsProperty, value); }
        }
        #endregion

        #region DataAccess

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Each new component gets a fresh Guid and an empty group graphic. The name rule
                // uses the Guid to tell this component apart from others with the same name.
                CategoryId = Guid.NewGuid();
                Graphic = GroupGraphicInfo.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        #region 业务规则

        /// <summary>
        /// Runs every registered rule on demand, so results reflect the current library even when
        /// Name itself has not changed.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Changing CategoryId reruns the Name rules, because the duplicate check compares ids.
            BusinessRules.AddRule(new Dependency(CategoryIdProperty, NameProperty));

            Lambda rule = new Lambda(NameProperty, t =>
            {
                var info = t.Target as ComponentInfo;
                if (string.IsNullOrEmpty(info.Name))
                {
                    // A null or empty name stops here with a single error. The duplicate and
                    // length checks run only for a non-empty name.
                    t.AddErrorResult(StringParser.Parse("${res:组件名不能为空！}"));
                }
                else
                {
                    var coll = AppService.Invoke<ComponentLibCategoryCollection>("HMI.GetComponentLib");
                    if (coll != null)
                    {
                        foreach (var cat in coll)
                        {
                            if (cat.Components != null)
                            {
                                foreach (var componentInfo in cat.Components)
                                {
                                    // A match counts as a duplicate only when its CategoryId
                                    // differs, so this component's own entry in the library is
                                    // skipped. The break leaves only the current category's loop,
                                    // so each further category holding the name adds another
                                    // error.
                                    if (componentInfo.Name == info.Name && componentInfo.CategoryId != info.CategoryId)
                                    {
                                        t.AddErrorResult(StringParser.Parse("${res:组件名已存在！}"));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The limit of 128 is measured with SubStringLength, not string.Length.
                    if (info.Name.SubStringLength() > 128)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:组件名不能超过128个字符！}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }
        
        #endregion

        #region File Access

        private void LoadFromDto(ComponentInfoDto componentInfoDto)
        {
            if (componentInfoDto == null)
                throw new ArgumentNullException("componentInfoDto");

            using (BypassPropertyChecks)
            {
                Name = componentInfoDto.Name;
                CategoryId = componentInfoDto.CategoryId;
                
                // Graphic is only replaced when the file holds one.
                if (componentInfoDto.Graphics != null)
                {
                    Graphic = GroupGraphicInfo.FetchAsChild(componentInfoDto.Graphics);
                }
            }
        }     

        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // The base class handles the file name first. The DTO is then read from that same file
            // and copied in with property checks bypassed.
            base.Child_Fetch(fileName);
            var componentInfoDto = DataContractSerializerHelper.LoadDto<ComponentInfoDto>(fileName);
            LoadFromDto(componentInfoDto);
        }

        protected override void Save(string fileName)
        {
            // Writes a fresh DTO built by SaveTo, so the file holds only Name, CategoryId and the
            // graphic.
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        private ComponentInfoDto SaveTo()
        {
            var componentInfoDto = new ComponentInfoDto
                                       {
                                           Name = Name,
                                           CategoryId = CategoryId
                                       };

            if (Graphic != null)
            {
                // A new DTO has no graphic slot, so one is created before the graphic fills it.
                if (componentInfoDto.Graphics == null)
                    componentInfoDto.Graphics = new GroupGraphicsInfoDto();
                Graphic.Save(componentInfoDto.Graphics);
            }
            return componentInfoDto;
        }
        #endregion
    }
}
