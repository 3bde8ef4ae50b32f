/*
 * Loads and saves the data sample configuration file at RelativeFileName, and keeps the database's
 * data sample id tables in step with it. Child_Fetch reads a DTO from the file, and LoadFromDto
 * builds the child collection from it and then registers the ids in the database. Save turns the
 * collection back into a DTO, inserts ids the database lacks, deletes usage records for ids no
 * longer in the collection, writes the file and queues a DataSample build item. Child_Create
 * starts a new configuration with an empty collection. Through IDataSampleConfigModel, callers see
 * the same DataSampleInfos collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Model;
using Csla;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Utility;
using FenviDor.Locating;
using FenviDor.DAL;
using FenviDor.Hmi.Services;
using ICSharpCode.Core;
using System.Reflection;

namespace FenviDor.HMI
{
    /// <summary>
    /// 数据采样配置（数据采样文件）
    /// </summary>
    [Serializable]
    public class DataSampleConfigInfo : XmlFileModelBase<DataSampleConfigInfo>, ILocationDescriptor, IDataSampleConfigModel
    {
        /// <summary>
        /// 数据采样文件相对路径及文件名
        /// </summary>
        public const string RelativeFileName = @"HMI\System\DataSampleConfigInfo.cfg";

        #region 属性

        #region 数据采样表集合
        /// <summary>
        /// 数据采样表集合
        /// </summary>
        public DataSampleInfoCollection DataSampleInfos
        {
            get { return GetProperty(DataSampleInfosProperty); }
            set { SetProperty(DataSampleInfosProperty, value); }
        }
        /// <summary>
        /// Registered as a child relationship, so CSLA manages the collection as part of this
        /// object's own state.
        /// </summary>
        public static readonly PropertyInfo<DataSampleInfoCollection> DataSampleInfosProperty = RegisterProperty<DataSampleInfoCollection>(c => c.DataSampleInfos, RelationshipTypes.Child);
        #endregion

        #endregion

        #region 构造

        public DataSampleConfigInfo()
        {
            
        }
        #endregion

        #region FetchChild
        /// <summary>
        /// Gives a new configuration an empty collection rather than null; BypassPropertyChecks
        /// sets the property without running its rule and authorization checks.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                DataSampleInfos = DataSampleInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        #region ILocationDescriptor Members

        string ILocationDescriptor.Location
        {
            // The resource text is parsed again on every read.
            get { return StringParser.Parse("${res:数据采样}"); }
        }

        #endregion

        #region IDataSampleConfigModel Members

        IEnumerable<IDataSampleModel> IDataSampleConfigModel.DataSampleInfos
        {
            // Returns the same collection instance, typed as the interface's item type.
            get { return this.DataSampleInfos; }
        }

        #endregion

        #region 加载并初始化数据采元数据库表

        private void LoadFromDto(DataSampleConfigInfoDto dataSampleConfigInfoDto)
        {
            // If the DTO's list is null, DataSampleInfos is left as it was, yet the database sync
            // below still runs on it.
            if (dataSampleConfigInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleConfigInfoDto");
            }

            using (BypassPropertyChecks)
            {
                if (dataSampleConfigInfoDto.DataSampleInfos != null)
                {
                    DataSampleInfos = DataSampleInfoCollection.FetchAsChild(dataSampleConfigInfoDto.DataSampleInfos);
                }
            }

            InsertDataSampleTable(true);
        }

        /// <summary>
        /// 将需要插入到数据分析表中的数据进行插入
        /// </summary>
        /// <param name="isLoad">True时表示从文件中读取，False时表示保存到文件</param>
        private void InsertDataSampleTable(bool isLoad)
        {
            // The ids already active in the database decide the path: on load with none present, a
            // single bulk insert; otherwise, one insert per missing id. For example, if the table
            // holds {1,2} and the items are {1,2,3}, only 3 is inserted. Ids are compared as
            // Id.ToString() strings, and nothing is removed here.
            List<string> dataIdList = DataSampleInfoDAL.GetActiveDataId();

            if (isLoad && dataIdList.Count <= 0) //从文件中读取，且数据分析表中无数据
            {
                List<string> dataIdLt = new List<string>();
                foreach (DataSampleInfo dataSampleInfo in DataSampleInfos)
                {
                    dataIdLt.Add(dataSampleInfo.Id.ToString());
                }

                // Skips the bulk insert when the collection has no items.
                if (dataIdLt.Count > 0)
                {
                    DataSampleInfoDAL.BulkInsertDataSample(dataIdLt);
                }
            }
            else
            {
                foreach (DataSampleInfo dataSampleInfo in DataSampleInfos)
                {
                    if (!dataIdList.Contains(dataSampleInfo.Id.ToString()))
                    {
                        DataSampleInfoDAL.InsertDataSample(dataSampleInfo.Id.ToString());
                    }
                }
            }
        }
        #endregion

        #region Fetch & Save
        /// <summary>
        /// 加载数据采样表
        /// </summary>
        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // The base runs first; then the DTO is read from the same file name.
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<DataSampleConfigInfoDto>(fileName));
        }

        protected override void Save(string fileName)
        {
            // SaveTo() is evaluated before the file is written, so the database inserts and
            // deletions happen first, and an exception there means the file is not written.
            DataContractSerializerHelper.SaveDto<DataSampleConfigInfoDto>(SaveTo(), fileName);
            PerfLog.AddPerfLog("Save DataSampleConfigInfo", LogType.PerfLog);

            // Queued only after the file and log entry are written, so the build sees the saved
            // configuration.
            BuildQueueService.AddBuildItem(BuildItemType.DataSample, null);
        }

        private DataSampleConfigInfoDto SaveTo()
        {
            DataSampleConfigInfoDto configInfoDto = new DataSampleConfigInfoDto();
            // With a null collection, the DTO keeps its default list and the database is not
            // touched.
            if (DataSampleInfos != null)
            {
                if (configInfoDto.DataSampleInfos == null)
                {
                    // The list is created only if the DTO constructor left it null, and it is
                    // sized to the item count.
                    configInfoDto.DataSampleInfos = new List<DataSampleInfoDto>(DataSampleInfos.Count);
                }

                DataSampleInfos.Save(configInfoDto.DataSampleInfos);

                // Inserting first and then deleting usage records leaves the database matching the
                // collection being saved.
                InsertDataSampleTable(false);                                               //将修改的数据插入数据库
                UpdataDataSampleUsed();
            }

            return configInfoDto;
        }
        #endregion

        #region OwnFunction
        /// <summary>
        /// 删除已不存在的数据采样的使用记录
        /// </summary>
        private void UpdataDataSampleUsed()
        {
            // Deletes the usage records of every id the database reports that no item in the
            // collection has. For example, with {1,2,5} in the database and items {1,2}, only the
            // records of 5 are deleted.
            List<string> dataIdLt = DataSampleInfoDAL.GetActiveDataSampleId();
            List<string> dataSampleIdList = new List<string>();
            foreach (DataSampleInfo dataSampleInfo in DataSampleInfos)
            {
                dataSampleIdList.Add(dataSampleInfo.Id.ToString());
            }

            foreach (string dataId in dataIdLt)
            {
                if (!dataSampleIdList.Contains(dataId))
                {
                    DataSampleInfoDAL.DeleteDataSampleUsedInfoByDataId(dataId);
                }
            }
        }
        #endregion
    }
}
