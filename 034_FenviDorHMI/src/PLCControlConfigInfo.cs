/*
 * Holds the PLC control configuration as a list of child entries, read from and written to a file
 * through a PLCControlConfigInfoDto. Child_Create starts an empty list. Child_Fetch lets the base
 * class run first, then deserializes the file into a DTO, which LoadFromDto turns into the child
 * collection. Save goes the other way: SaveTo copies the collection into a new DTO, the DTO is
 * serialized to the file, and a PlcControl build item is queued on BuildQueueService.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// PLC控制配置类
    /// </summary>
    public class PLCControlConfigInfo : XmlFileModelBase<PLCControlConfigInfo>,ILocationDescriptor, INotifyPropertyChanged, IPLCControlConfigModel
   {
       public const string RelativeFileName = @"HMI\System\PLCControlConfigInfo.cfg";
        #region 属性
       /// <summary>
       /// Registered as a child relationship, so the CSLA framework treats the collection as part
       /// of this object's own state, including its dirty and validity tracking.
       /// </summary>
       public static readonly PropertyInfo<PLCControlInfoCollection> PLCControlInfosProperty =
           RegisterProperty<PLCControlInfoCollection>(c => c.PLCControlInfos, RelationshipTypes.Child);
       /// <summary>
       /// PLC控制配置列表
       /// </summary>
       public PLCControlInfoCollection PLCControlInfos
       {
           get { return GetProperty(PLCControlInfosProperty); }
           // The setter is private, so only creation and fetch replace the collection; callers
           // edit the list it holds.
           private set { SetProperty(PLCControlInfosProperty, value); }
       }
        #endregion 属性

        #region Ctor
        public PLCControlConfigInfo()
        {
        }
        #endregion Ctor

        #region 保护方法
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setter assign without running rules or
            // authorization on the set.
            using (BypassPropertyChecks)
            {
                PLCControlInfos = PLCControlInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion 保护方法

        #region ILocationDescriptor成员

        /// <summary>
        /// The location text is resolved from resources by StringParser on every read rather than
        /// cached.
        /// </summary>
        string ILocationDescriptor.Location { get { return StringParser.Parse("${res:PLC控制}"); } }

        #endregion ILocationDescriptor成员

        #region DTO数据操作
       private void LoadFromDto(PLCControlConfigInfoDto pLCControlConfigInfoDto)
       {
           if (pLCControlConfigInfoDto == null)
           {
               throw new ArgumentNullException("pLCControlConfigInfoDto");
           }
           using (BypassPropertyChecks)
           {
               // A DTO without a list leaves PLCControlInfos as it was instead of replacing it
               // with null.
               if (pLCControlConfigInfoDto.PLCControlInfos != null)
               {
                   PLCControlInfos = PLCControlInfoCollection.FetchAsChild(pLCControlConfigInfoDto.PLCControlInfos);
               }
           }
       }

       protected override void Child_Fetch(String fileName)
       {
           base.Child_Fetch(fileName);
           LoadFromDto(DataContractSerializerHelper.LoadDto<PLCControlConfigInfoDto>(fileName));
       }

       protected override void Save(String fileName)
       {
           DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
           PerfLog.AddPerfLog(@"Save PLCControlConfigInfo", LogType.Info);
           // The build item is queued only after SaveDto and the log call return, so an exception
           // while writing the file leaves nothing queued.
           BuildQueueService.AddBuildItem(BuildItemType.PlcControl);
       }

       private PLCControlConfigInfoDto SaveTo()
       {
           var pLCControlConfigInfodto = new PLCControlConfigInfoDto();
           if (PLCControlInfos != null)
           {
               if (pLCControlConfigInfodto.PLCControlInfos == null)
               {
                   // Pre-sized to the current entry count; PLCControlInfos.Save then fills it.
                   pLCControlConfigInfodto.PLCControlInfos = new System.Collections.Generic.List<PLCControlInfoDto>(PLCControlInfos.Count);
               }
               PLCControlInfos.Save(pLCControlConfigInfodto.PLCControlInfos);
           }
           return pLCControlConfigInfodto;
       }
        #endregion DTO数据操作
        #region 接口实现

        IEnumerable<IPLCControlModel> IPLCControlConfigModel.PLCControlInfos
        {
            get { return PLCControlInfos; }
        }

        #endregion
    }
}
