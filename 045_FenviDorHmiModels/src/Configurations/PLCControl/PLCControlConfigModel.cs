/*
 * Holds the PLC control configuration in memory and converts it to and from
 * PLCControlConfigInfoDto, which DataContractSerializerHelper reads from and writes to a file.
 * Loading goes from file to dto, then builds one PLCControlModel per dto entry through
 * PLCControlModel.Load. Saving reverses this through each entry's Save. The entry list is exposed
 * both as a settable List and, through the interface, as a read-only sequence over that same list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FenviDor.HMI;
using FenviDor.Hmi.Configurations.PLCControl;
using Torvoto.Annotations;
using Torvoto;
using FenviDor;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    ///<summary>
    ///  PLCControl配置。
    /// </summary>
    [Serializable]
    public class PLCControlConfigModel : ModelBaseModel, IPLCControlConfigModel
    {
        #region 静态属性和方法

        /// <summary>
        /// 配置文件相对路径。
        /// </summary>
        public string RelativeFileName
        {
            get
            {
                // A fixed relative path with backslash separators, the same for every instance.
                return @"HMI\System\PLCControlConfigInfo.cfg";
            }
        }

        /// <summary>
        /// 从文件加载
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        [NotNull]
        public static PLCControlConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            return Load(DataContractSerializerHelper.LoadDto<PLCControlConfigInfoDto>(fileName));
        }

        /// <summary>
        /// 从dto加载
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        [NotNull]
        public static PLCControlConfigModel Load(PLCControlConfigInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            var model = new PLCControlConfigModel();
            // Filling the model through LoadCore means a dto with a null list leaves
            // PLCControlInfos null rather than empty.
            model.LoadCore(dto);
            return model;
        }

        private void LoadCore(PLCControlConfigInfoDto pLCControlConfigInfoDto)
        {

            if (pLCControlConfigInfoDto.PLCControlInfos != null)
            {
                // Entry order is kept, so an index in a location path refers to the same entry
                // after loading.
                PLCControlInfos = (pLCControlConfigInfoDto.PLCControlInfos.Select(PLCControlModel.Load)).ToList();
            }
        }


        #endregion
        #region 属性

        // PlcController配置集合
        
		public List<PLCControlModel> PLCControlInfos { get; set; }
        IEnumerable<IPLCControlModel> IPLCControlConfigModel.PLCControlInfos
        {
            get { return PLCControlInfos; }
        }

        #endregion
        #region 方法

        /// <summary>
        /// 保存。
        /// </summary>
        [NotNull]
        public PLCControlConfigInfoDto Save()
        {
            var pLCControlConfigInfoDto = new PLCControlConfigInfoDto();
            // A null list is written as a null dto list, so loading and saving carry a missing
            // list through unchanged.
            if (PLCControlInfos != null)
            {
                pLCControlConfigInfoDto.PLCControlInfos = (PLCControlInfos.Select(t => t.Save())).ToList();
            }
            return pLCControlConfigInfoDto;
        }

        public void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(Save(), fileName);
        }
        #endregion

    }
}
