/*
 * Keeps the list of monitoring registers as a file-backed configuration object and moves it to and
 * from a DTO stored under RelativeFileName. Loading runs the base fetch, reads the DTO from that
 * file and rebuilds the child collection from the DTO's register list. Saving builds a new DTO,
 * has the collection append one DTO per register, and writes it back through
 * DataContractSerializerHelper. Child_Create gives a new instance an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Csla;
using FenviDor.Model;
using FenviDor.Utility;

namespace FenviDor.HMI
{
    [Serializable]
    public class MonitoringRegisterConfigInfo : XmlFileModelBase<MonitoringRegisterConfigInfo>
    {
        /// <summary>
        /// 属性
        /// </summary>
        public static readonly PropertyInfo<MonitoringRegisterCollection> MonitoringRegistersProperty =
            RegisterProperty<MonitoringRegisterCollection>(c => c.MonitoringRegisters, RelationshipTypes.Child);

        public MonitoringRegisterCollection MonitoringRegisters
        {
            get { return GetProperty(MonitoringRegistersProperty); }
            private set { SetProperty(MonitoringRegistersProperty, value); }
        }

        public const string RelativeFileName = @"HMI\System\MonitoringRegisterConfigInfo.cfg";

        /// <summary>
        /// A new instance gets an empty child collection before the base create runs;
        /// BypassPropertyChecks lets the private setter assign it without running property rules.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                MonitoringRegisters = MonitoringRegisterCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        #region Serialization

        private void LoadFromDto(MonitoringRegisterConfigInfoDto monitoringRegisterConfigInfoDto)
        {
            if (monitoringRegisterConfigInfoDto == null)
            {
                throw new ArgumentNullException("monitoringRegisterConfigInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // If the file has no register list, the collection keeps its current value and is
                // not replaced with null.
                if (monitoringRegisterConfigInfoDto.MonitoringRegisters != null)
                {
                    MonitoringRegisters = MonitoringRegisterCollection.FetchAsChild(monitoringRegisterConfigInfoDto.MonitoringRegisters);
                }
            }
        }

        /// <summary>
        /// The base fetch runs first, then the DTO read from the same file fills the properties.
        /// </summary>
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<MonitoringRegisterConfigInfoDto>(fileName));
        }

        protected override void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        private MonitoringRegisterConfigInfoDto SaveTo()
        {
            var monitoringRegisterConfigInfoDto = new MonitoringRegisterConfigInfoDto();

            if (MonitoringRegisters != null)
            {
                // A list is created only when the new DTO does not already carry one, with
                // capacity set to Count; Save then appends one entry per register, so three
                // registers yield a three-item list.
                if (monitoringRegisterConfigInfoDto.MonitoringRegisters == null)
                {
                    monitoringRegisterConfigInfoDto.MonitoringRegisters =
                        new List<MonitoringRegisterDto>(MonitoringRegisters.Count);
                }
                MonitoringRegisters.Save(monitoringRegisterConfigInfoDto.MonitoringRegisters);
            }
            return monitoringRegisterConfigInfoDto;
        }

        #endregion
    }
}
