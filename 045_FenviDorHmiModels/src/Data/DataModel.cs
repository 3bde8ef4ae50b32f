/*
 * A concrete data binding model whose only addition is a factory that builds an instance from a
 * DataInfoDto through the base class's LoadCore.
 */
using System;

using System.Windows;


using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;


namespace FenviDor.Hmi.Models.Data
{
    ///<summary>
    ///数据绑定模型。
    ///</summary>
    [Serializable]
	public class DataModel:DataInfoBaseModel
    {
        #region 方法

        ///<summary>
        /// 从dto加载
        ///</summary>
        ///<param name="dataInfoDto"></param>
        [NotNull]
        public static DataModel Load(DataInfoDto dataInfoDto)
        {
            // A null dto throws here. Every field mapping, including a missing variable, is
            // handled by LoadCore.
            if (dataInfoDto == null)
            {
                throw new ArgumentNullException("dataInfoDto");
            }
            DataModel dataModel = new DataModel();
            dataModel.LoadCore(dataInfoDto);
            return dataModel;
        }

        #endregion
    }

}
