/*
 * Resolves a location path inside a single-selector setting model back to the object stored there,
 * and defines the frames that make up such paths. GetDataCore takes the first frame from the
 * locating context and picks the matching model member. It returns false when the model's flags
 * mean that member is not in use. When no frames remain, the member itself goes to the callback;
 * otherwise the remaining frames go to an AddressLocationManager or DataLocationManager for that
 * member. SingleSelectorSettingLocationTable supplies the frames that the address provider and
 * checker attach to their results, so both sides must use the same instances.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting
{
    /// <summary>
    ///     单选设置模型 定位管理器
    /// </summary>
    /// <seealso cref="LocationManager" />
    public class SingleSelectorSettingLocationManager : LocationManager
    {
        #region fields

        private readonly ISingleSelectorSettingModel _model;

        #endregion

        #region ctor

        /// <summary>
        ///     Initializes a new instance of the <see cref="SingleSelectorSettingLocationManager" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException">model</exception>
        public SingleSelectorSettingLocationManager([NotNull] ISingleSelectorSettingModel model)
        {
            this._model = model ?? throw new ArgumentNullException("model");
        }
        #endregion

        #region methods

        /// <summary>
        /// Returns true when the path resolves, and getData receives the found object if one is
        /// given; because the callback is optional, a caller can test a path without reading it.
        /// </summary>
        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // The first frame decides the branch, and it is removed from the context before any
            // nested manager sees the rest.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == SingleSelectorSettingLocationTable.ErrorAddress)
            {
                if (this._model.IsErrorNotice == false)
                {
                    return false;
                }

                // With no frames left the path ends at the address itself; for example, parent
                // plus ErrorAddress yields the model's ErrorAddress.
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(this._model.ErrorAddress);
                    return true;
                }

                return new AddressLocationManager(this._model.ErrorAddress).TryGetData<object>(locatingContext, getData);
            }

            if (locationFrame == SingleSelectorSettingLocationTable.ControlAddress)
            {
                if (!this._model.IsUseEnableControlAddress)
                {
                    return false;
                }

                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(this._model.EnableControlAddress);
                    return true;
                }

                return new AddressLocationManager(this._model.EnableControlAddress).TryGetData<object>(locatingContext, getData);
            }

            // The text-library id is a leaf: any frames left after LableSource are not read here.
            if (locationFrame == SingleSelectorSettingLocationTable.LableSource)
            {
                if (this._model.TextSourceUsingType != SingleSelectorTextSourceType.TextLib)
                {
                    return false;
                }

                getData?.Invoke(this._model.TextLibId);
                return true;
            }

            if (locationFrame == SingleSelectorSettingLocationTable.ProjectDataInfo)
            {
                if (this._model.CurrentDataSourceRootType != DataSourceRootType.工程数据库)
                {
                    return false;
                }

                // A constant project value is reported as not found rather than resolved further.
                if (this._model.ProjectDataInfo.Type == NumberType.Constant)
                {
                    return false;
                }

                // Unlike the address branches, this branch always delegates, even when no frames
                // remain after ProjectDataInfo.
                return new DataLocationManager(this._model.ProjectDataInfo).TryGetData<object>(locatingContext, getData);
            }

            if (locationFrame == SingleSelectorSettingLocationTable.CharAddress)
            {
                if (this._model.CurrentDataSourceRootType != DataSourceRootType.工程数据库)
                {
                    return false;
                }

                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(this._model.CharAddressInfo.AddressInfo);
                    return true;
                }

                return new AddressLocationManager(this._model.CharAddressInfo.AddressInfo).TryGetData<object>(locatingContext, getData);
            }

            if (locationFrame == SingleSelectorSettingLocationTable.RefreshAddress)
            {
                if (this._model.CurrentDataSourceRootType != DataSourceRootType.工程数据库)
                {
                    return false;
                }

                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(this._model.RefreshAddress);
                    return true;
                }

                return new AddressLocationManager(this._model.RefreshAddress).TryGetData<object>(locatingContext, getData);
            }

            // A frame that matches none of the table entries is an error rather than a miss, so
            // each new table frame needs its own branch above.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }

        #endregion
    }

    /// <summary>
    ///     单选设置组件定位表
    /// </summary>
    public static class SingleSelectorSettingLocationTable
    {
        /// <summary>
        /// These fields are compared against dequeued frames in GetDataCore and appended to parent
        /// locations by the address provider and checker, so each frame must keep the same instance
        /// on both sides.
        /// </summary>
        public static IdentityLocationFrame ErrorAddress = new IdentityLocationFrame("ErrorAddress");

        public static IdentityLocationFrame ControlAddress = new IdentityLocationFrame("ControlAddress");

        public static IdentityLocationFrame LableSource = new IdentityLocationFrame("LableSource");

        public static IdentityLocationFrame ProjectDataInfo = new IdentityLocationFrame("ProjectDataInfo");

        public static IdentityLocationFrame CharAddress = new IdentityLocationFrame("CharAddress");

        public static IdentityLocationFrame RefreshAddress = new IdentityLocationFrame("RefreshAddress");
    }
}
