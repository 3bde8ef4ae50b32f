/*
 * Holds three lists of connection entries, one list per kind of Ethernet-attached device, and
 * converts them to and from an EthernetConnectionInfoDto. Load creates a fresh model and lets
 * LoadCore map each DTO list element by element through that element type's own Load. Save goes
 * the other way: it builds a new element DTO for each entry and has the entry fill it. Callers
 * holding IEthernetConnectionModel see the same list objects, typed only as read-only sequences.
 */
namespace FenviDor.Hmi.Models.Device.EthernetConnect
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
    using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
    using FenviDor.HMIWizard;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The three list properties are the whole state of the object, and each stays null until it is
    /// assigned or loaded from a DTO that has that list, so readers must allow for null.
    /// </summary>
    [Serializable]
    public class EthernetConnectionModel : ModelBaseModel,
        IEthernetConnectionModel
    {
        #region Properties

        public List<EthernetHMIModel> EthernetHMIInfos { get; set; }

        public List<EthernetPLCModel> EthernetPLCInfos { get; set; }

        public List<InternetPLCModel> InternetPLCInfos { get; set; }

        #endregion

        /// <summary>
        /// These explicit interface members return the concrete lists themselves, so later changes
        /// to the lists show through the interface, and a null list gives a null sequence.
        /// </summary>
        IEnumerable<IEthernetHMIModel> IEthernetConnectionModel.EthernetHMIInfos => EthernetHMIInfos;

        IEnumerable<IEthernetPLCModel> IEthernetConnectionModel.EthernetPLCInfos => EthernetPLCInfos;

        IEnumerable<IInternetPLCModel> IEthernetConnectionModel.InternetPLCInfos => InternetPLCInfos;

        #region Methods

        /// <summary>
        /// <para>从 <see cref="EthernetConnectionInfoDto"/> 加载一个 <see cref="EthernetConnectionModel"/> 。</para>
        /// </summary>
        /// <param name="ethernetConnectionInfoDto"> 数据传输对象，其中保存了网络连接信息。 </param>
        /// <returns> <see cref="EthernetConnectionInfoDto"/> 加载的以太网连接信息模型。 </returns>
        /// <exception cref="System.ArgumentNullException">入参不能为 null。</exception>
        [NotNull]
        public static EthernetConnectionModel Load([NotNull]EthernetConnectionInfoDto ethernetConnectionInfoDto)
        {
            if (ethernetConnectionInfoDto == null)
            {
                throw new ArgumentNullException(nameof(ethernetConnectionInfoDto));
            }
            var result = new EthernetConnectionModel();
            // LoadCore always runs on a brand-new instance, so any list the DTO lacks stays null
            // rather than becoming empty.
            result.LoadCore(ethernetConnectionInfoDto);
            return result;
        }

        private void LoadCore([NotNull]EthernetConnectionInfoDto ethernetConnectionInfoDto)
        {
            // Each list is converted only when present. An empty DTO list gives an empty model
            // list, and Select maps items one to one in order, so three DTO entries become three
            // models in the same order.
            if (ethernetConnectionInfoDto.EthernetHMIInfos != null  )
            {
                this.EthernetHMIInfos = ethernetConnectionInfoDto.EthernetHMIInfos.Select(EthernetHMIModel.Load).ToList();
            }

            if (ethernetConnectionInfoDto.EthernetPLCInfos != null)
            {
                this.EthernetPLCInfos = ethernetConnectionInfoDto.EthernetPLCInfos.Select(EthernetPLCModel.Load).ToList();
            }

            if (ethernetConnectionInfoDto.InternetPLCInfos != null)
            {
                this.InternetPLCInfos = ethernetConnectionInfoDto.InternetPLCInfos.Select(InternetPLCModel.Load).ToList();
            }
        }

        /// <summary>
        /// 从自身保存到 <see cref="EthernetConnectionInfoDto"/> 。
        /// </summary>
        /// <param name="ethernetConnectionInfoDto">数据传输对象，其中保存了网络连接信息。</param>
        /// <exception cref="System.ArgumentNullException">入参不能为 null。</exception>
        public void Save([NotNull]EthernetConnectionInfoDto ethernetConnectionInfoDto)
        {
            if (ethernetConnectionInfoDto == null)
            {
                throw new ArgumentNullException(nameof(ethernetConnectionInfoDto));
            }

            // A null model list leaves the matching DTO list untouched, so saving into a reused
            // DTO keeps whatever entries of that kind it already had.
            if (this.EthernetHMIInfos != null)
            {
                // Each entry fills its own new element DTO, and the result replaces the DTO's list
                // as a whole: two HMI entries yield a fresh two-item list, whatever the DTO held
                // before.
                ethernetConnectionInfoDto.EthernetHMIInfos = this.EthernetHMIInfos.Select(t =>
                {
                    EthernetHMIInfoDto temp = new EthernetHMIInfoDto();
                    t.Save(temp);
                    return temp;
                }).ToList();
            }

            if (this.EthernetPLCInfos != null)
            {
                ethernetConnectionInfoDto.EthernetPLCInfos = this.EthernetPLCInfos.Select(t =>
                 {
                     EthernetPLCInfoDto temp = new EthernetPLCInfoDto();
                     t.Save(temp);
                     return temp;
                 }).ToList();
            }

            if (this.InternetPLCInfos != null)
            {
                ethernetConnectionInfoDto.InternetPLCInfos = this.InternetPLCInfos.Select(t =>
                {
                    InternetPLCInfoDto temp = new InternetPLCInfoDto();
                    t.Save(temp);
                    return temp;
                }).ToList();
            }
        }

        #endregion
    }
}
