/*
 * Collection of DataTypeInfo objects backed by a DataTypeDataList. Load wraps each record in a
 * DataTypeInfo obtained from the dependency resolver, in record order, and returns the list for
 * chaining.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;

namespace FenviDor.Hmi.DeviceTag
{
    public class DataTypeInfoList : DataModelListBase<DataTypeInfoList, DataTypeInfo, DataTypeDataList>
    {
        private readonly IDependencyResolver _resolver;

        public DataTypeInfoList([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            _resolver = resolver;
        }

        [NotNull]
        public DataTypeInfoList Load([NotNull] DataTypeDataList data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;

            using (SuppressSyncData)
            {
                foreach (var item in data)
                {
                    // Each record is loaded into its own DataTypeInfo, which is then added to this
                    // list in turn.
                    this.Add(_resolver.Resolve<DataTypeInfo>().Load(item));
                }
            }

            return this;
        }
    }
}
