/*
 * A base model for a data binding that is either a constant string or a variable address, chosen
 * by Type, together with an Enable flag. Subclasses fill it from a DataInfoDto through LoadCore,
 * and Save copies it back into a dto the caller supplies.
 */
using System;

using System.Windows;


using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Data
{
    ///<summary>
    ///数据绑定模型基类。
    ///</summary>
    
    [Serializable]
	public abstract class DataInfoBaseModel: ModelBaseModel, IDataModel
    {
        #region 属性。
        //数值类型
        
        public NumberType Type { get; set; }

		//常量
		
		public string Constant { get; set; }
		
		//变量
		
		public FenviDor.Hmi.Models.Address.AddressModel Variable { get; set; }
		
		
		//启用
		
		public bool Enable { get; set; }
		
		#endregion

        IWritableAddress IDataModel.Variable { get { return Variable; }  }

       
        protected void LoadCore(DataInfoDto dataInfoDto)
        {
            Type = dataInfoDto.Type.FromDto();
            Constant = dataInfoDto.Constant;
            // A dto without a variable leaves Variable untouched, which is null for a newly
            // created model.
            if (dataInfoDto.Variable != null)
            {
                Variable = FenviDor.Hmi.Models.Address.AddressModel.Load(dataInfoDto.Variable);
            }
            Enable = dataInfoDto.Enable;
        }

        /// <summary>
        /// 保存到dto
        /// </summary>
        /// <param name="dataInfoDto"></param>
        public void Save(DataInfoDto dataInfoDto)
        {
            if (dataInfoDto == null)
            {
                throw new ArgumentNullException("dataInfoDto");
            }
            dataInfoDto.Type = this.Type.ToDto();
            dataInfoDto.Constant = this.Constant;
            if (this.Variable != null)
            {
                // An existing dto address object is reused and overwritten, and one is created
                // only when it is missing. When this model has no variable, the dto's variable is
                // left as it was.
                if (dataInfoDto.Variable == null)
                {
                    dataInfoDto.Variable = new AddressInfoDto();
                }
                this.Variable.Save(dataInfoDto.Variable);
            }
            dataInfoDto.Enable = this.Enable;
        }
    }
}
