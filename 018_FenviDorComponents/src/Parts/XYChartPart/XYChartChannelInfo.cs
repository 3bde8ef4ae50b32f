/*
 * Keeps an XY chart's list of channel settings as a CSLA child object and copies it to and from an
 * XYChartChannelInfoDto. CreateAsChild and FetchAsChild go through the data portal, which runs
 * Child_Create or Child_Fetch to fill ChannelSettingInfos. Save then writes that list back into
 * the DTO.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Model;

// ReSharper disable once CheckNamespace

namespace FenviDor.Components.Parts.XYChartPart
{
    [Serializable]
    public class XYChartChannelInfo : XmlModelBase<XYChartChannelInfo>, IXYChartChannelModel
    {
        /// <summary>
        /// The list is registered as a child relationship, so it is owned by this object rather
        /// than held as a plain reference.
        /// </summary>
        public static readonly PropertyInfo<ChannelSettingInfos> ChannelSettingInfosProperty =
            RegisterProperty(c => c.ChannelSettingInfos, RelationshipTypes.Child);

        public ChannelSettingInfos ChannelSettingInfos
        {
            get { return GetProperty(ChannelSettingInfosProperty); }
            private set { SetProperty(ChannelSettingInfosProperty, value); }
        }

        /// <summary>
        /// This explicit implementation returns the same list instance, typed as a sequence of
        /// IChannelSettingModel, for callers that use the interface.
        /// </summary>
        IEnumerable<IChannelSettingModel> IXYChartChannelModel.ChannelSettingInfos
        {
            get { return ChannelSettingInfos; }
        }

        #region Constructors

        /// <summary>
        /// The constructor is private, so instances are made only through the data portal factories
        /// below.
        /// </summary>
        private XYChartChannelInfo()
        {
        }

        #endregion

        #region Factory Methods

        public static XYChartChannelInfo CreateAsChild()
        {
            return DataPortal.CreateChild<XYChartChannelInfo>();
        }

        protected override void Child_Create()
        {
            // Property checks are bypassed so that the setter can be called during creation.
            using (BypassPropertyChecks)
            {
                ChannelSettingInfos = ChannelSettingInfos.CreateAsChild();
            }
            base.Child_Create();
        }

        public static XYChartChannelInfo FetchAsChild(XYChartChannelInfoDto xYChartChannelInfoDto)
        {
            return DataPortal.FetchChild<XYChartChannelInfo>(xYChartChannelInfoDto);
        }

        [Obfuscation]
// ReSharper disable once UnusedMember.Local
        private void Child_Fetch(XYChartChannelInfoDto xYChartChannelInfoDto)
        {
            if (xYChartChannelInfoDto == null)
            {
                throw new ArgumentNullException("xYChartChannelInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // If the DTO has no list, ChannelSettingInfos is left unassigned and no empty list
                // is created in its place.
                if (xYChartChannelInfoDto.ChannelSettingInfos != null)
                {
                    ChannelSettingInfos = ChannelSettingInfos.FetchAsChild(xYChartChannelInfoDto.ChannelSettingInfos);
                }
            }
        }

        public void Save(XYChartChannelInfoDto xYChartChannelInfoDto)
        {
            if (xYChartChannelInfoDto == null)
            {
                throw new ArgumentNullException("xYChartChannelInfoDto");
            }
            // If ChannelSettingInfos is null, the DTO is left untouched.
            if (ChannelSettingInfos != null)
            {
                if (xYChartChannelInfoDto.ChannelSettingInfos == null)
                {
                    // A missing DTO list is sized to the current count. A list that already exists
                    // is passed to ChannelSettingInfos.Save as it is.
                    xYChartChannelInfoDto.ChannelSettingInfos = new List<ChannelSettingInfoDto>(ChannelSettingInfos.Count);
                }
                ChannelSettingInfos.Save(xYChartChannelInfoDto.ChannelSettingInfos);
            }
        }

        #endregion
    }
}
