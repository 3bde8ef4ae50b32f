/*
 * Holds the DataSampleInfo children, which are built from DTO lists and written back to them, and
 * keeps each item's SeqId equal to its 1-based position. Every collection change renumbers all
 * items before the change notification is raised. Since the constructor is private, instances come
 * only from CreateAsChild or FetchAsChild through the data portal.
 */
using System;
using System.Collections.Generic;
using FenviDor.Model;
using Csla;
using System.Collections.Specialized;
using System.Reflection;

namespace FenviDor.HMI
{
    [Serializable]
    public class DataSampleInfoCollection : XmlModelList<DataSampleInfoCollection, DataSampleInfo>
    {
        #region 构造函数

        private DataSampleInfoCollection()
        {

        }

        #endregion

        #region 创建,加载
        public static DataSampleInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<DataSampleInfoCollection>();
        }

        /// <summary>
        /// After the first of three items is removed, for example, the remaining two are renumbered
        /// 1 and 2.
        /// </summary>
        private void RefreshSeqId()
        {
            for (int index = 0; index < this.Count; index++)
            {
                this[index].SeqId = index + 1;//对应每行的ID
            }
        }

        /// <summary>
        /// Renumbering runs before the base raises the event, so handlers already see the updated
        /// SeqIds; loading n items through Add renumbers n times.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            RefreshSeqId();
            base.OnCollectionChanged(e);
        }

        public static DataSampleInfoCollection FetchAsChild(IEnumerable<DataSampleInfoDto> dataSampleInfoDtoList)
        {
            return DataPortal.FetchChild<DataSampleInfoCollection>(dataSampleInfoDtoList);
        }

        /// <summary>
        /// 将dto里面的值加载到集合当中
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(IEnumerable<DataSampleInfoDto> dataSampleInfoDtoList)
        {
            // A null list throws, and an empty list yields an empty collection.
            if (dataSampleInfoDtoList == null)
            {
                throw new ArgumentNullException("dataSampleInfoDtoList");
            }

            foreach (DataSampleInfoDto dataSampleInfoDto in dataSampleInfoDtoList)
            {
                // Items are added in DTO order, so SeqId follows their order in the file.
                this.Add(DataSampleInfo.FetchAsChild(dataSampleInfoDto));
            }
        }
        #endregion

        #region 保存
        /// <summary>
        /// 将集合中的值保存到dto列表中
        /// </summary>
        public void Save(ICollection<DataSampleInfoDto> dataSampleInfoDtoList)
        {
            // Appends to the given list without clearing it, one new DTO per item in collection
            // order; SaveTo passes a freshly created list.
            if (dataSampleInfoDtoList == null)
            {
                throw new ArgumentNullException("dataSampleInfoDtoList");
            }

            foreach (DataSampleInfo dataSampleInfo in this)
            {
                DataSampleInfoDto dataSampleInfoDto = new DataSampleInfoDto();

                dataSampleInfo.Save(dataSampleInfoDto);

                dataSampleInfoDtoList.Add(dataSampleInfoDto);

            }
        }
        #endregion

    }
}
