/*
 * Keeps cached sizes of tab items, keyed by the item type's full name, in a Properties store
 * loaded from PropertyService under this class's full name. Sizes are added in memory and are
 * written back only when Save is called. The shared Instance is created lazily on first access.
 * Items whose short type name is in the fixed exclusion list are neither cached nor preloaded.
 */
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Windows;

namespace FenviDor.View
{
    public class TabControlChildrenSizeCacheProvider : ITabControlChildrenSizeCacheProvider, ITabControlChildrenSizeCacheStrategy
    {
        private readonly Properties store;

        public TabControlChildrenSizeCacheProvider()
        {
            store = PropertyService.Get<Properties>(GetMementoId(), new Properties());
        }

        public void AddOrReplaceEntry(Type itemType, Size size)
        {
            store.Set(itemType.FullName, size);
        }

        private String GetMementoId()
        {
            return typeof(TabControlChildrenSizeCacheProvider).FullName;
        }

        public Boolean TryGetSize(Type itemType, out Size size)
        {
            // Size.Empty marks a missing entry, so an absent key gives false with size set to
            // Empty.
            var temp = store.Get(itemType.FullName, Size.Empty);
            if (temp != Size.Empty)
            {
                size = temp;
                return true;
            }

            size = Size.Empty;
            return false;
        }

        public void Save()
        {
            PropertyService.Set(GetMementoId(), store);
        }

        private static Lazy<TabControlChildrenSizeCacheProvider> instance = new Lazy<TabControlChildrenSizeCacheProvider>(() =>
        {
            return new TabControlChildrenSizeCacheProvider();
        });
        /// <summary>
        /// Compared against Type.Name, not FullName, so the namespace of the item type does not
        /// matter.
        /// </summary>
        private static readonly IList<String> uncachableTypes = new String[] { "NumericCharNumberFormatViewModel", "NumericCharSpecialEffectsViewModel", "NumericCharFontViewModel", "NumericCharCommonViewModel", "NumericCharKeySettingViewModel" };

        public static TabControlChildrenSizeCacheProvider Instance
        {
            get
            {
                return instance.Value;
            }
        }

        public Boolean UseCache(Object item)
        {
            if (item == null)
            {
                return false;
            }

            var typeName = item.GetType().Name;
            if (!uncachableTypes.Contains(typeName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same exclusion list as UseCache, so both give the same answer for any item; a
        /// null item yields false.
        /// </summary>
        public Boolean UsePreload(Object item)
        {
            if (item == null)
            {
                return false;
            }

            var typeName = item.GetType().Name;
            if (!uncachableTypes.Contains(typeName))
            {
                return true;
            }

            return false;
        }
    }
}
