/*
 * Describes one component category: a fixed Id, a display name, an icon size choice with its pixel
 * width and height, and the child list of components. The category's own fields are stored in a
 * Category.cat file through ComponentLibCategoryInfoDto. Its components live as separate .cfg
 * files in the same folder; ComponentCollection.Load reads them, but this class does not save
 * them. Changing IconSize resets IconWidth and IconHeight through the property-changed hook. The
 * name rule checks for a duplicate name in the library the application returns for
 * "HMI.GetComponentLib".
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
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
    public class ComponentLibCategoryInfo : XmlFileModelBase<ComponentLibCategoryInfo>
    {
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 图素尺寸类型   
        /// </summary>
        public static readonly PropertyInfo<IconSizeType> IconSizeProperty = RegisterProperty<IconSizeType>(c => c.IconSize);

        /// <summary>
        /// 图素宽度   
        /// </summary>
        public static readonly PropertyInfo<double> IconWidthProperty = RegisterProperty<double>(c => c.IconWidth);

        /// <summary>
        /// 图素高度
        /// </summary>
        public static readonly PropertyInfo<double> IconHeightProperty = RegisterProperty<double>(c => c.IconHeight);

        /// <summary>
        /// 组件集合
        /// </summary>
        public static readonly PropertyInfo<ComponentCollection> ComponentsProperty = RegisterProperty<ComponentCollection>(c => c.Components, RelationshipTypes.Child);

        /// <summary>
        /// 分类全文档名称
        /// </summary>
        public const string RelativeFileName = "Category.cat";

        private ComponentLibCategoryInfo()
        {}

        /// <summary>
        /// Create ComponentLibCategoryInfo as child
        /// </summary>
        /// <returns>ComponentLibCategoryInfo</returns>
        public static ComponentLibCategoryInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ComponentLibCategoryInfo>();
        }

        #region 属性
        /// <summary>
        /// 分类ID，创建分类产生的一个唯一标识
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            // Id uses LoadProperty, so assigning it runs no rules. It is only set at creation and
            // when loading from a DTO.
            private set { LoadProperty(IdProperty, value); }
        }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public IconSizeType IconSize
        {
            get { return GetProperty(IconSizeProperty); }
            set { SetProperty(IconSizeProperty, value); }
        }

        /// <summary>
        /// 图素宽度
        /// </summary>
        public double IconWidth
        {
            get { return GetProperty(IconWidthProperty); }
            private set { SetProperty(IconWidthProperty, value); }
        }

        /// <summary>
        /// 图素高度
        /// </summary>
        public double IconHeight
        {
            get { return GetProperty(IconHeightProperty); }
            private set { SetProperty(IconHeightProperty, value); }
        }

        /// <summary>
        /// Held as a child relationship and replaced only by create or fetch.
        /// </summary>
        public ComponentCollection Components
        {
            get { return GetProperty(ComponentsProperty); }
            private set { SetProperty(ComponentsProperty, value); }
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // A new category gets a fresh Id, the middle icon size at 96 by 96, and an empty
                // component list.
                Id = Guid.NewGuid();
                IconSize = IconSizeType.Middle;
                IconWidth = 96;
                IconHeight = 96;
                Components = ComponentCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Only IconSize changes trigger the size mapping, and the base notification runs
            // first.
            if (propertyName == ComponentLibCategoryInfo.IconSizeProperty.Name)
            {
                IconSizeTypeChanged();
            }
        }

        private void IconSizeTypeChanged()
        {
            // Maps each size to a square icon: Small 64, Middle 98, Large 128. For example,
            // choosing Large sets both IconWidth and IconHeight to 128. A value outside the enum
            // throws InvalidOperationException.
            switch (IconSize)
            {
                case IconSizeType.Small:
                    IconWidth = 64;
                    IconHeight = 64;
                    break;
                case IconSizeType.Middle:
                    IconWidth = 98;
                    IconHeight = 98;
                    break;
                case IconSizeType.Large:
                    IconWidth = 128;
                    IconHeight = 128;
                    break;
                default:
                    throw new InvalidOperationException("Unknown IconSizeType");
            }
        }
        #endregion

        #region 业务规则
        /// <summary>
        /// Runs every registered rule on demand, so the duplicate name check can be redone against
        /// the current library without editing Name.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddNameRule();
        }

        /// <summary>
        /// 验证组件库名称
        /// </summary>
        private void AddNameRule()
        {
            Lambda rule = new Lambda(NameProperty, t =>
            {
                ComponentLibCategoryInfo info = t.Target as ComponentLibCategoryInfo;
                // A null or empty name gives one error and skips the duplicate search.
                if (string.IsNullOrEmpty(info.Name))
                {
                    t.AddErrorResult(StringParser.Parse("${res:组件库名称不能为空！}"));
                }
                else
                {
                    var coll = AppService.Invoke<ComponentLibCategoryCollection>("HMI.GetComponentLib");
                    if (coll != null)
                    {
                        foreach (var componentLibCategory in coll)
                        {
                            // Another category with the same name but a different Id is a
                            // duplicate; this category's own entry matches on Id and is skipped.
                            // The first hit adds one error and ends the search.
                            if (componentLibCategory.Name == info.Name && componentLibCategory.Id != info.Id)
                            {
                                t.AddErrorResult(StringParser.Parse("${res:组件库名称已存在！}"));
                                break;
                            }
                        }
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        #endregion

        #region Data Access


        private void LoadFromDto(ComponentLibCategoryInfoDto componentLibCategoryInfoDto)
        {
            if(componentLibCategoryInfoDto == null)
                throw new ArgumentNullException("componentLibCategoryInfoDto");

            using (BypassPropertyChecks)
            {
                // Fields are copied with property checks bypassed, and IconSize is converted from
                // the DTO enum with FromDto. Width and height are assigned after IconSize, so the
                // stored values are the ones kept.
                Id = componentLibCategoryInfoDto.Id;
                Name = componentLibCategoryInfoDto.Name;
                IconSize = componentLibCategoryInfoDto.IconSize.FromDto();
                IconWidth = componentLibCategoryInfoDto.IconWidth;
                IconHeight = componentLibCategoryInfoDto.IconHeight;
            }
        }     
        /// <summary>
        /// 从存储的文档中检索一个分类及其组件列表
        /// </summary>
        /// <param name="fileName">分类存储的全部文件名</param>
        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // The category's own fields are loaded first. The component list is then loaded from
            // the .cfg files in the same folder as the given category file.
            base.Child_Fetch(fileName);
            var componentLibCategoryInfoDto = DataContractSerializerHelper.LoadDto<ComponentLibCategoryInfoDto>(fileName);
            LoadFromDto(componentLibCategoryInfoDto);
            using (BypassPropertyChecks)
            {
                Components = ComponentCollection.Load(fileName);
            }
        }

        /// <summary>
        ///将ComponentLibCategoryInfo保存到指定的文档中
        /// </summary>
        /// <param name="fileName">ComponentLibCategoryInfo存储的全部文件名</param>
        protected override void Save(string fileName)
        {
            // Only the category's fields go into the file. Components are not part of the DTO and
            // are written separately by the caller, as ComponentLibInfo.DoSave does.
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        private ComponentLibCategoryInfoDto SaveTo()
        {
            return new ComponentLibCategoryInfoDto
                       {
                           Id = Id,
                           Name = Name,
                           IconSize = IconSize.ToDto(),
                           IconWidth = IconWidth,
                           IconHeight = IconHeight
                       };
        }
        #endregion
    }
}
