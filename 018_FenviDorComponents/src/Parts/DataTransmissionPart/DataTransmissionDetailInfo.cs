/*
 * Holds two child objects, timer trigger-and-break settings and one data transmission item, and
 * moves them between the object graph and a DTO of matching shape. New instances get both children
 * from Child_Create. Loaded instances go through FetchAsChild, which the data portal routes to
 * Child_Fetch. Save writes the current children back into a DTO that the caller supplies. Fetch
 * and Save both skip any child that is absent on their input side, so a null section stays null
 * through a load-and-save round trip.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Model;

namespace FenviDor.Components.Parts.DataTransmissionPart {
    [Serializable]
    public class DataTransmissionDetailInfo : XmlModelBase<DataTransmissionDetailInfo> {
        /// <summary>
        /// Registered as a child relationship, so the framework treats the object as part of this
        /// one's graph rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<TimerTriggerAndBreakInfo> TimerTriggerAndBreakInfoProperty =
                RegisterProperty<TimerTriggerAndBreakInfo>(c => c.TimerTriggerAndBreakInfo, RelationshipTypes.Child);

        public TimerTriggerAndBreakInfo TimerTriggerAndBreakInfo {
            get { return GetProperty(TimerTriggerAndBreakInfoProperty); }
            private set { SetProperty(TimerTriggerAndBreakInfoProperty, value); }
        }

        public static readonly PropertyInfo<DataTransmissionItemInfo> DataTransmissionItemInfoProperty =
                RegisterProperty<DataTransmissionItemInfo>(c => c.DataTransmissionItemInfo, RelationshipTypes.Child);

        public DataTransmissionItemInfo DataTransmissionItemInfo {
            get { return GetProperty(DataTransmissionItemInfoProperty); }
            private set { SetProperty(DataTransmissionItemInfoProperty, value); }
        }

        /// <summary>
        /// Property checks are bypassed while the defaults are assigned; the base call comes last
        /// so it sees both children already in place.
        /// </summary>
        protected override void Child_Create() {
            using (BypassPropertyChecks) {
                TimerTriggerAndBreakInfo = TimerTriggerAndBreakInfo.CreateAsChild();
                DataTransmissionItemInfo = DataTransmissionItemInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        /// <summary>
        /// The data portal finds the private Child_Fetch below by its parameter type, so changing
        /// that signature breaks this factory.
        /// </summary>
        public static DataTransmissionDetailInfo FetchAsChild(DataTransmissionDetailInfoDto dataTransmissionDetailInfoDto) {
            return DataPortal.FetchChild<DataTransmissionDetailInfo>(dataTransmissionDetailInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(DataTransmissionDetailInfoDto dataTransmissionDetailInfoDto) {
            if (dataTransmissionDetailInfoDto == null) {
                throw new ArgumentNullException("dataTransmissionDetailInfoDto");
            }

            using (BypassPropertyChecks) {
                // Child_Create does not run on this path, so a section missing from the DTO leaves
                // its property null.
                if (dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo != null) {
                    TimerTriggerAndBreakInfo = TimerTriggerAndBreakInfo.FetchAsChild(dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo);
                }

                if (dataTransmissionDetailInfoDto.DataTransmissionItemInfo != null) {
                    DataTransmissionItemInfo = DataTransmissionItemInfo.FetchAsChild(dataTransmissionDetailInfoDto.DataTransmissionItemInfo);
                }
            }
        }

        /// <summary>
        /// Fills the given DTO in place: an existing nested DTO is reused and overwritten, and a
        /// missing one is created first.
        /// </summary>
        public void Save(DataTransmissionDetailInfoDto dataTransmissionDetailInfoDto) {
            if (dataTransmissionDetailInfoDto == null) {
                throw new ArgumentNullException("dataTransmissionDetailInfoDto");
            }

            if (TimerTriggerAndBreakInfo != null) {
                if (dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo == null) {
                    dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo = new TimerTriggerAndBreakInfoDto();
                }

                TimerTriggerAndBreakInfo.Save(dataTransmissionDetailInfoDto.TimerTriggerAndBreakInfo);
            }

            if (DataTransmissionItemInfo != null) {
                if (dataTransmissionDetailInfoDto.DataTransmissionItemInfo == null) {
                    dataTransmissionDetailInfoDto.DataTransmissionItemInfo = new DataTransmissionItemInfoDto();
                }

                DataTransmissionItemInfo.Save(dataTransmissionDetailInfoDto.DataTransmissionItemInfo);
            }
        }
    }
}
