/*
 * Holds the font style items of a library. It loads one FontStyleItemInfo per entry of a data list
 * and creates new entries with a default font.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.FontStyleLibrary;
using FenviDor.Font;
using FenviDor.Hmi.Models.FontStyleLibrary;
using FenviDor.Model;
using Csla;
using Torvoto;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public class FontStyleItemInfoList : DataModelListBase<FontStyleItemInfoList, FontStyleItemInfo, FontStyleItemDataList>
    {
        private readonly IDependencyResolver _resolver;

        public FontStyleItemInfoList([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public FontStyleItemInfo AddNew()
        {
            var data = new FontStyleItemData(new FontStyleItemDto()
            {
                Font = NewFontDto.Default()
            });
            var item = _resolver.Resolve<FontStyleItemInfo>().Load(data);
            // The name rules run before Add, so a blank new item shows its required-name error at
            // once. The duplicate check looks at the parent list, which the item joins only on the
            // next line.
            item.CheckNameProperty();
            Add(item);
            return item;
        }

        [NotNull]
        public FontStyleItemInfoList Load([NotNull] FontStyleItemDataList data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Each item wraps an entry already held in data, and the adds run inside the
            // SuppressSyncData scope.
            using (SuppressSyncData)
            {
                foreach (var t in data)
                {
                    Add(_resolver.Resolve<FontStyleItemInfo>().Load(t));
                }
            }

            return this;
        }
    }
}
