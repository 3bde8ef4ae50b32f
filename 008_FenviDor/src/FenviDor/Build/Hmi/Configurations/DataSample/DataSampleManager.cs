/*
 * Keeps an in-memory dictionary of data-sample models keyed by Id, filled by SetInfo or
 * MergeDataSample, and answers listings, existence checks and lookups from it. The build queries
 * GetUsedDataSamples and GetBuildId first call CheckIsFrozen and then read the DAL and the project
 * config cache instead of the dictionary. GetDataSamples, Exists and GetDataSampleById read the
 * dictionary directly, so SetInfo or MergeDataSample must run first.
 */
namespace FenviDor.Build.Hmi.Configurations.DataSample
{
    #region 引用命名空间

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torvoto.Annotations;
    using FenviDor.Build.Services;
    using FenviDor.DAL;
    using FenviDor.Hmi.Configurations.DataSample;
    using FenviDor.Hmi.Models.Configurations.DataSample;
    using ConfigurationCache;
    using DataSamples;
    using GuidExtension = Torvoto.GuidExtension;
    using IdentifierConstraint = FenviDor.Hmi.IdentifierConstraint;

    #endregion 引用命名空间

    /// <summary>
    ///     主要用来建立辅助数据结构（如key,index之类）提高访问、判错性能的
    /// </summary>
    internal class DataSampleManager : FreezableService, DataSamples.IDataSampleService, IReadonlyDataSampleService
    {
        #region 字段

        /// <summary>
        /// Keyed by each model's Id; stays null until SetInfo or MergeDataSample assigns it.
        /// </summary>
        private Dictionary<Guid, DataSampleModel> _samplesDictBuffer;

        #endregion 字段

        #region 公开方法

        public void SetInfo([NotNull] DataSampleConfigModel dataSampleConfig)
        {
            if (dataSampleConfig == null)
            {
                throw new ArgumentNullException("dataSampleConfig");
            }

            // Replaces the whole buffer; ToDictionary throws if two infos share an Id.
            this._samplesDictBuffer = dataSampleConfig.DataSampleInfos.ToDictionary(t => t.Id, t => t);
        }

        public IEnumerable<DataSampleModel> GetUsedDataSamples()
        {
            this.CheckIsFrozen();

            var idList = DataSampleInfoDAL.GetActiveDataSampleId();
            // Read from the project config cache, not from the buffer.
            var dataSampleList = ProjectConfigCache.GetInstance().GetDataSampleConfig().DataSampleInfos.ToDictionary(t => t.Id, t => t);

            //强制编译的里面取出进行编译
            var forcedSampleList = dataSampleList.Where(forcedSample => forcedSample.Value.PropertyInfo.IsForceBuild);
            var samples = new List<DataSampleModel>(idList.Select(id =>
                {
                    // DAL ids are strings, so they are matched against Guid.ToString(); an id with
                    // no match gives a default pair, whose Value is null.
                    var sample = dataSampleList.FirstOrDefault(t => t.Key.ToString() == id);
                    return sample.Value;
                }));
            // A forced sample is added only when its Id is absent from the active ids, so one that
            // is both active and forced appears once.
            samples.AddRange(forcedSampleList.Where(forcedSample => idList.All(id => id != forcedSample.Key.ToString()))
                             .Select(forcedSample => forcedSample.Value));

            return samples;
        }

        public uint GetBuildId(Guid id)
        {
            this.CheckIsFrozen();

            // Convert.ToUInt32 throws if the stored value is negative or larger than uint allows.
            return Convert.ToUInt32(DataSampleInfoDAL.GetDataSampleByDataId(id.ToString()));
        }

        public IEnumerable<DataSampleModel> GetDataSamples()
        {
            return this._samplesDictBuffer.Values;
        }

        public void SetDataSamples(List<DataSampleModel> samples)
        {
            if (samples != null)
            {
                foreach (var item in samples)
                {
                    var kv = this._samplesDictBuffer.Where(sample => sample.Value.Id == item.Id).FirstOrDefault();
                    // A default pair from FirstOrDefault has Guid.Empty as its key, so items with
                    // no match are skipped.
                    if (!GuidExtension.IsEmpty(kv.Key))
                    {
                        this.GetBuildId(kv.Key);
                    }
                }
            }
        }

        public bool Exists(Guid id)
        {
            // Validates the id before the lookup.
            IdentifierConstraint.DataSample.CheckIdArgument(id, "id");

            return this._samplesDictBuffer.ContainsKey(id);
        }

        public void MergeDataSample(DataSampleConfigModel config)
        {
            // A null or empty config leaves the buffer unchanged.
            if (config == null || config.DataSampleInfos == null || config.DataSampleInfos.Count <= 0)
            {
                return;
            }

            if (this._samplesDictBuffer != null && this._samplesDictBuffer.Count > 0)
            {
                // With buffered A and B, merging B' and C overwrites B with B' and adds C.
                config.DataSampleInfos.ForEach(this.TakeOrUpdate);
            }
            else
            {
                // A null or empty buffer is rebuilt from the config; duplicate Ids throw.
                this._samplesDictBuffer = config.DataSampleInfos.ToDictionary(t => t.Id, t => t);
            }
        }

        private void TakeOrUpdate(DataSampleModel ds)
        {
            if (!this._samplesDictBuffer.ContainsKey(ds.Id))
            {
                this._samplesDictBuffer.Add(ds.Id, ds);
            }
            else
            {
                this._samplesDictBuffer[ds.Id] = ds;
            }
        }

        /// <summary>
        /// 根据Id取得数据采样
        /// </summary>
        /// <param name="id">数据采样Id</param>
        /// <returns>数据采样</returns>
        public DataSampleModel GetDataSampleById(Guid id)
        {
            // An unknown id returns null instead of throwing.
            if (!this._samplesDictBuffer.ContainsKey(id))
            {
                return null;
            }

            return this._samplesDictBuffer[id];
        }

        #endregion 公开方法
    }
}
