/*
 * Resolves a location path under a data-transfer switch action to the data it points at.
 * GetDataCore takes one identity frame from the context and branches on it. The capacity branch
 * hands any remaining frames to a variable location manager. The source and target branches either
 * deliver an adapter for the address or hand the remaining frames to an address location manager.
 * A transfer-count frame ends resolution, and any other frame throws.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions
{
    /// <summary>
    /// 数据传送开关动作的位置管理器
    /// </summary>
    public class DataTransferSwitchActionLocationManager : LocationManager
    {
        private readonly IDataTransferSwitchActionData _model;

        /// <summary>
        /// 实例化一个数据传送开关动作的位置管理器
        /// </summary>
        /// <param name="model">数据传送开关动作</param>
        public DataTransferSwitchActionLocationManager([NotNull] IDataTransferSwitchActionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="getData">获取数据委托</param>
        /// <returns>获取到的数据</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the first frame, so only the rest of the path reaches the nested
            // managers; for example a path of SourceAddress alone yields the adapter, and
            // SourceAddress followed by x passes only x on.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == SwitchSettingsLocationTable.TransferCapacity)
            {
                //传送容量
                if (!locatingContext.HasFrame)
                {
                    // The path ends at the capacity itself. It counts as resolved, but getData is
                    // not called, so nothing is delivered for this frame.
                    return true;
                }

                return new VariableAddressLocationManager(_model.TransferCapacity).TryGetData(locatingContext, getData);
            }

            // The checker reports errors at this frame. It resolves without delivering data, and
            // any further frames stay in the context unread.
            if (locationFrame == SwitchSettingsLocationTable.TransferCount)
            {
                //传送数
                return true;
            }

            if (locationFrame == SwitchSettingsLocationTable.SourceAddress)
            {
                //源地址
                if (!locatingContext.HasFrame)
                {
                    // A null getData means the caller only wants to know whether the path
                    // resolves.
                    if (getData != null)
                    {
                        // A new adapter is created on each call and wraps the model's current
                        // source address.
                        getData(new NewAddressToWriteableAddressAdapter(_model.SourceAddress));
                    }

                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.SourceAddress)).TryGetData(locatingContext, getData);
            }

            if (locationFrame == SwitchSettingsLocationTable.TargetAddress)
            {
                //目标地址
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(new NewAddressToWriteableAddressAdapter(_model.TargetAddress));
                    }

                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.TargetAddress)).TryGetData(locatingContext, getData);
            }

            // An unknown frame throws instead of returning false, so a location that does not
            // belong to this action fails loudly.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
