/*
 * Ordered list of label texts, each keyed by an integer display language and holding a string
 * value, loaded from and saved to DTOs through CSLA's child data portal. Lookups scan linearly by
 * Key: GetItemByKey returns the first match or null, GetLanguageIndex returns its position or -1,
 * and ExsitDefault reports whether any match exists. Items can be appended, inserted at a position
 * or removed by key. Fetched lists are sorted by Key, while saving keeps the current list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class LableTextCollection : XmlModelList<LableTextCollection, LableTextInfo>
    {
        /// <summary>
        /// With a private constructor, instances come only through CreateAsChild or FetchAsChild.
        /// </summary>
        private LableTextCollection()
        {
        }

        public static LableTextCollection CreateAsChild()
        {
            return DataPortal.CreateChild<LableTextCollection>();
        }

        public LableTextInfo GetItemByKey(int key)
        {
            return this.FirstOrDefault(t => t.Key == key);
        }

        public void AddDefault(int displayLanguage, string defaultValue)
        {
            var info = LableTextInfo.CreateAsChild();
            info.Key = displayLanguage;
            info.Value = defaultValue;
            this.Add(info);
        }

        /// <summary>
        /// InsertItem shifts the item at index and those after it one place up. A key already in
        /// the list is not rejected, so later lookups find whichever copy comes first.
        /// </summary>
        public void AddAt(int index, int displayLanguage, string currentValue)
        {
            var info = LableTextInfo.CreateAsChild();
            info.Key = displayLanguage;
            info.Value = currentValue;
            InsertItem(index, info);
        }

        /// <summary>
        /// Every item with the key is removed. The index-- steps back after RemoveAt so the item
        /// that slides into the freed slot is checked as well. With keys [1,1,2] and key 1: index 0
        /// is removed, the loop returns to 0, removes the second 1, and keeps 2.
        /// </summary>
        public void RemoveDefault(int displayLanguage)
        {
            for (var index = 0; index < Count; index++)
            {
                if (this[index].Key == displayLanguage)
                {
                    this.RemoveAt(index);
                    index--;
                }
            }
        }

        public int GetLanguageIndex(int displayLanguage)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Key == displayLanguage)
                {
                    return i;
                }
            }
            return -1;
        }

        public bool ExsitDefault(int displayLanguage)
        {
            return this.Any(nameValue => nameValue.Key == displayLanguage);
        }

        public static LableTextCollection FetchAsChild(IEnumerable<LableTextInfoDto> lableTextInfoDtoList)
        {
            return DataPortal.FetchChild<LableTextCollection>(lableTextInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<LableTextInfoDto> lableTextInfoDtoList)
        {
            if (lableTextInfoDtoList == null)
            {
                throw new ArgumentNullException("lableTextInfoDtoList");
            }

            // OrderBy sorts ascending by Key and keeps equal keys in their input order, so a
            // fetched list can differ in order from the DTO sequence.
            foreach (var lableTextInfoDto in lableTextInfoDtoList.OrderBy(p => p.Key))
            {
                Add(LableTextInfo.FetchAsChild(lableTextInfoDto));
            }
        }

        /// <summary>
        /// DTOs are appended in the current list order, and anything already in the target
        /// collection is kept.
        /// </summary>
        public void Save(ICollection<LableTextInfoDto> lableTextInfoDtoList)
        {
            if (lableTextInfoDtoList == null)
            {
                throw new ArgumentNullException("lableTextInfoDtoList");
            }

            foreach (var item in this)
            {
                var dto = new LableTextInfoDto();
                item.Save(dto);
                lableTextInfoDtoList.Add(dto);
            }
        }
    }
}
