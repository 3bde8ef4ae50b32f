/*
 * A CSLA name-value list of storage targets with literal, non-resource display names, filled
 * through DataPortal.Fetch calling DataPortal_Fetch.
 */
using System;
using FenviDor.Hmi.Models.Mqtt;
using Csla;

namespace FenviDor.Hmi.Mqtt
{
    [Serializable]
    public class StoreTypeCollection : NameValueListBase<StoreType, string>
    {
        private StoreTypeCollection()
        { }

        public static StoreTypeCollection Fetch()
        {
            return DataPortal.Fetch<StoreTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(StoreType.None, "无"));
            Items.Add(new NameValuePair(StoreType.Sd, "SD卡"));
            Items.Add(new NameValuePair(StoreType.Usb, "U盘"));
        }
    }
}
