/*
 * Keeps the project's font template list in one configuration file under the project folder and
 * moves it between that file and DTOs. Loading runs Child_Fetch, which deserializes a
 * FontTemplateConfigInfoDto from the file and passes its list to
 * FontTemplateInfoCollection.FetchAsChild. Saving goes the other way: SaveTo builds a DTO, the
 * collection's Save fills its list, and the DTO is serialized back to the file. A new instance
 * starts with an empty collection instead. The collection is registered as a child property, so it
 * counts as part of this object's state.
 */
using System;
using System.Linq;
using System.Reflection;
using FenviDor.Utility;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Project;
using FenviDor.Locating;
using FenviDor.Hmi.Font;
using System.Collections.Generic;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class FontTemplateConfigInfo : XmlFileModelBase<FontTemplateConfigInfo>, ILocationDescriptor, IFontTemplateConfigModel
    {
        #region 成员属性
        public FontTemplateInfoCollection FontTemplateInfos
        {
            get { return GetProperty(FontTemplateInfosProperty); }
            private set { SetProperty(FontTemplateInfosProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the collection as part of this
        /// object, for example when working out whether it is dirty or valid.
        /// </summary>
        public static readonly PropertyInfo<FontTemplateInfoCollection> FontTemplateInfosProperty =
            RegisterProperty<FontTemplateInfoCollection>(c => c.FontTemplateInfos, RelationshipTypes.Child);
        #endregion


        protected override void Child_Create()
        {
            // BypassPropertyChecks keeps SetProperty from running rules and authorization while
            // the empty collection is assigned; base.Child_Create runs only after the property is
            // set.
            using (BypassPropertyChecks)
            {
                FontTemplateInfos = FontTemplateInfoCollection.CreateAsChild();
            }

            base.Child_Create();
        }

        /// <summary>
        /// 检查Rule
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }
        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Raises a property change with no property name, which tells bound views to re-read
            // every property.
            OnUnknownPropertyChanged();
        }

        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:字体模板}"); }
        }

        IList<IFontTemplateModel> IFontTemplateConfigModel.FontTemplateInfos
        {
            // Builds a new list on each read, so adding to or removing from the returned list
            // leaves FontTemplateInfos unchanged.
            get { return FontTemplateInfos.Cast<IFontTemplateModel>().ToList(); }
        }

        #region Load/Save methods

        /// <summary>
        /// 相对project的文件路径名
        /// </summary>
        public const string RelativeFileName = @"HMI\System\FontTemplateConfigInfo.cfg";

        private void LoadFromDto(FontTemplateConfigInfoDto fontTemplateConfigInfoDto)
        {
            if (fontTemplateConfigInfoDto == null)
            {
                throw new ArgumentNullException("fontTemplateConfigInfoDto");
            }

            using (BypassPropertyChecks)
            {

                // When the DTO has no list, FontTemplateInfos is left as it was instead of being
                // replaced with an empty collection.
                if (fontTemplateConfigInfoDto.FontTemplateInfos != null)
                {
                    FontTemplateInfos = FontTemplateInfoCollection.FetchAsChild(
                        fontTemplateConfigInfoDto.FontTemplateInfos);
                }

            }

        }

        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // The base runs first with the same file name; only then is the file read into a DTO
            // and loaded.
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<FontTemplateConfigInfoDto>(fileName));
        }

        protected override void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        private FontTemplateConfigInfoDto SaveTo()
        {
            var dto = new FontTemplateConfigInfoDto();

            if (FontTemplateInfos != null)
            {
                // The list is sized to the current item count, and the collection's Save appends
                // one DTO per item in collection order.
                if (dto.FontTemplateInfos == null)
                {
                    dto.FontTemplateInfos = new
                        List<FontTemplateInfoDto>(FontTemplateInfos.Count);
                }
                FontTemplateInfos.Save(dto.FontTemplateInfos);
            }
            return dto;
        }

        #endregion
    }
}
