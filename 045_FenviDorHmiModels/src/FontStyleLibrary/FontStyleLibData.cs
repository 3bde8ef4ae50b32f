/*
 * Stores the font style library as a single list of style items, loaded from and saved to a file
 * through DataContractSerializerHelper. LoadFromFile returns an empty library when the file does
 * not exist. Otherwise it loads the stored DTO and builds the items from it. Save turns the
 * current items back into a DTO and hands it to the same helper. RelativeFileName gives the
 * library file's path relative to some base folder.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.FontStyleLibrary;
using FenviDor.Hmi.Models.Common;
using System.IO;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.FontStyleLibrary
{
    /// <summary>
    /// 字体风格库类
    /// </summary>
    [Serializable]
    public class FontStyleLibData : ReversableBusinessBase<FontStyleLibData>
    {
        #region Properties                        

        /// <summary>
        /// 字体风格列表
        /// </summary>
        [NotNull]
        public FontStyleItemDataList FontStyleItems
        {
            get { return GetProperty(FontStyleItemsProperty); }
            set { SetProperty(FontStyleItemsProperty, value); }
        }
        #endregion
        
        #region Method

        /// <summary>
        /// 构造函数
        /// </summary>
        public FontStyleLibData([NotNull] FontStyleLibDto dto)
        {         
            if (dto == null) throw new ArgumentNullException("dto");
            using (BypassPropertyChecks)
            {                
                // The list constructor throws ArgumentNullException when dto.FontStyleItems is
                // null, so a loaded DTO must contain a list, even an empty one.
                FontStyleItems = new FontStyleItemDataList(dto.FontStyleItems);
            }
        }

        /// <summary>
        /// 保存到Dto对象
        /// </summary>
        public FontStyleLibDto SaveTo()
        {
            FontStyleLibDto dto = new FontStyleLibDto();
            dto.FontStyleItems = FontStyleItems.SaveTo();

            return dto;
        }

        /// <summary>
        /// 从文件里载入风格
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <returns>字体风格库</returns>
        public static FontStyleLibData LoadFromFile(string fileName)
        {
            // A missing file gives a library with zero items. The empty DTO list goes through the
            // list's DTO constructor, not its parameterless one, which would add a default item.
            if (!File.Exists(fileName))
            {
                // 给出一个空的
                FontStyleLibDto dto = new FontStyleLibDto();                
                dto.FontStyleItems = new List<FontStyleItemDto>();
                return new FontStyleLibData(dto);
            }
            else
            {
                // 序列化出其他的东西
                FontStyleLibDto dto = DataContractSerializerHelper.LoadDto<FontStyleLibDto>(fileName);
                // The stored DTO's items go through the same constructor, so each stored font is
                // also subject to NewFontData's old-version name upgrade.
                return new FontStyleLibData(dto);
            }                        
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="fileName">文件名称</param>
        public void Save(string fileName)
        {            
            // 序列化并且保存到文件
            DataContractSerializerHelper.SaveDto(this.SaveTo(), fileName);                                  
        }
        #endregion
        #region Fields
        /// <summary>
        /// 字体风格列表
        /// </summary>
        public static readonly PropertyInfo<FontStyleItemDataList> FontStyleItemsProperty =
            RegisterProperty<FontStyleItemDataList>(c => c.FontStyleItems, RelationshipTypes.LazyLoad);

        /// <summary>
        /// 字体风格库文件名称
        /// </summary>
        public const string RelativeFileName = @"Global\FontStyleLibInfo.cfg";
        #endregion     
    }
}
