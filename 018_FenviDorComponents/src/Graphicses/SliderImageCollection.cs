/*
 * Builds an ordered list of slider images from a sequence of SliderImageInfoDto objects and writes
 * it back to a DTO collection, one SliderImageInfo per DTO in both directions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 随个数切换的图片集合
    /// </summary>
    [Serializable]
    public class SliderImageCollection : XmlModelList<SliderImageCollection, SliderImageInfo>
    {
        private SliderImageCollection()
        {
            /* require use of factory methods */
        }

        public static SliderImageCollection CreateAsChild()
        {
            return DataPortal.CreateChild<SliderImageCollection>();
        }

        /// <summary>
        /// 从 SliderImageInfoDto 集合中加载
        /// </summary>
        public static SliderImageCollection FetchAsChild(IEnumerable<SliderImageInfoDto> sliderImageInfoDtoList)
        {
            return DataPortal.FetchChild<SliderImageCollection>(sliderImageInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<SliderImageInfoDto> sliderImageInfoDtoList)
        {
            if (sliderImageInfoDtoList == null)
            {
                throw new ArgumentNullException("sliderImageInfoDtoList");
            }

            // Items are added in the order the sequence yields them; an empty sequence gives an
            // empty list, and a null element is rejected by SliderImageInfo.Child_Fetch.
            foreach (SliderImageInfoDto sliderImageInfoDto in sliderImageInfoDtoList)
            {
                Add(SliderImageInfo.FetchAsChild(sliderImageInfoDto));
            }
        }

        public void Save(ICollection<SliderImageInfoDto> sliderImageInfoDtoList)
        {
            if (sliderImageInfoDtoList == null)
            {
                throw new ArgumentNullException("sliderImageInfoDtoList");
            }

            // Appends without clearing, so entries already in the target list stay; saving twice
            // into the same list holds each image twice. Each image writes into a fresh DTO.
            foreach (SliderImageInfo item in this)
            {
                SliderImageInfoDto dataItemDto = new SliderImageInfoDto();
                item.Save(dataItemDto);
                sliderImageInfoDtoList.Add(dataItemDto);
            }
        }
    }
}
