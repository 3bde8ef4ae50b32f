/*
 * List of DataTypeMemberInfo objects backed by a DataTypeMemberListData. Load wraps each record in
 * a member supplied by the resolver. AddNew appends one more member built from a newly constructed
 * DataTypeMemberData and returns it to the caller.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;

namespace FenviDor.Hmi.DeviceTag
{
    public class DataTypeMemberInfoList : DataModelListBase<DataTypeMemberInfoList,DataTypeMemberInfo,DataTypeMemberListData>
    {
        private readonly IDependencyResolver _resolver;

        public DataTypeMemberInfoList([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            _resolver = resolver;
        }

        [NotNull]
        public DataTypeMemberInfoList Load([NotNull] DataTypeMemberListData data)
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
                    this.Add(_resolver.Resolve<DataTypeMemberInfo>().Load(item));
                }
            }

            return this;
        }

        public DataTypeMemberInfo AddNew()
        {
            // The new member gets its own new data record. DataTypeDataViewModel.AddDataType calls
            // this method and removes the item again when its dialog is not confirmed.
            var item = _resolver.Resolve<DataTypeMemberInfo>().Load(new DataTypeMemberData());
            this.Add(item);
            return item;
        }
    }

}
