/*
 * Supplies CSLA child factories for DataInfo: CreateAsChild hides any inherited static factory
 * with `new`, and FetchAsChild hands a DataInfoDto to the data portal, which fills the child from
 * it.
 */
using System;
using Csla;

namespace FenviDor.Models.HMI
{
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Model;
using System.Xml.Serialization;




    [Serializable]
    public class DataInfo : DataInfoBase<DataInfo>
    {
 

        [NotNull]
        public new static DataInfo CreateAsChild()
        {
            return DataPortal.CreateChild<DataInfo>();
        }
        [NotNull]
        public static DataInfo FetchAsChild(DataInfoDto dataInfoDto)
        {
            return DataPortal.FetchChild<DataInfo>(dataInfoDto);
        }
        public DataInfo()
        {
        }
    }
}
