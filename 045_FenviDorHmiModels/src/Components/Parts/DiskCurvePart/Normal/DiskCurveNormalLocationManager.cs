/*
 * Resolves a location path within a normal-structure disk curve model to one of its addresses. It
 * dequeues one identity frame and matches it against the frames in DiskCurveNormalLocationTable.
 * If the feature that uses that address is switched off in the model, it returns false. If no
 * frames remain, the address itself is the target. If more frames remain, they are handed to an
 * AddressLocationManager that walks into the address. Any frame that matches nothing throws.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal
{
    /// <summary>
    /// 普通结构-磁盘曲线 位置管理。
    /// </summary>
    internal class DiskCurveNormalLocationManager : LocationManager
    {
        private readonly IDiskCurveNormalModel _model;

        /// <summary>
        /// 初始化 DiskCurveNormalLocationManager 类。
        /// </summary>
        /// <param name="model">普通结构-磁盘曲线 配置数据模型。</param>
        public DiskCurveNormalLocationManager([NotNull] IDiskCurveNormalModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        /// <summary>
        /// 获得 LocatingContext 所表示位置的数据。
        /// </summary>
        /// <param name="locatingContext">
        /// 位置上下文。
        /// </param>
        /// <param name="getData">
        /// 获得到数据时调用的操作。
        /// </param>
        /// <returns>
        /// 如果位置有效，则返回真，否则返回假。
        /// </returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<dynamic> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            // Dequeue consumes the first frame, so HasFrame below reports only what lies past this
            // level.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == DiskCurveNormalLocationTable.StarPositionAddress)
            {
                // A start position address counts as a valid target only when the start position
                // is variable. Otherwise the address exists in the model but is not in use, and
                // the position is reported as invalid.
                if (!this._model.IsStartPositionVar)
                    return false;
                // With no frames left, this address is the requested data. getData may be null
                // when the caller only wants to know whether the position is valid.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.StarPositionAddress);
                    return true;
                }
                // The remaining frames point inside the address, so they are resolved by a manager
                // built on that address. Its true or false result is passed straight back.
                return new AddressLocationManager(this._model.StarPositionAddress).TryGetData(locatingContext, getData);
            }

            if (frame == DiskCurveNormalLocationTable.TimeLengthAddress)
            {
                if (!this._model.IsTimeVar)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.TimeLengthAddress);
                    return true;
                }
                return new AddressLocationManager(this._model.TimeLengthAddress).TryGetData(locatingContext, getData);
            }
            // The pause address has no enable flag, so this frame is valid whatever the model's
            // settings.
            if (frame == DiskCurveNormalLocationTable.PauseAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.PauseAddress);
                    return true;
                }
                return new AddressLocationManager(this._model.PauseAddress).TryGetData(locatingContext, getData);
            }
            if (frame == DiskCurveNormalLocationTable.BrowserAddress)
            {
                if (!this._model.UseBrowserReg)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.BrowserAddress);
                    return true;
                }
                return new AddressLocationManager(this._model.BrowserAddress).TryGetData(locatingContext, getData);
            }
            if (frame == DiskCurveNormalLocationTable.PreAddress)
            {
                if (!this._model.UsePreReg)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.PreAddress);
                    return true;
                }
                return new AddressLocationManager(this._model.PreAddress).TryGetData(locatingContext, getData);
            }
            if (frame == DiskCurveNormalLocationTable.NexAddress)
            {
                if (!this._model.UseNexReg)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.NexAddress);
                    return true;
                }
                return new AddressLocationManager(this._model.NexAddress).TryGetData(locatingContext, getData);
            }
            // Cursor visibility and cursor data area are both gated on the single IsUseCursor
            // flag.
            if (frame == DiskCurveNormalLocationTable.CursorVisibility)
            {
                if (!this._model.IsUseCursor)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.CursorVisibility);
                    return true;
                }
                return new AddressLocationManager(this._model.CursorVisibility).TryGetData(locatingContext, getData);
            }
            if (frame == DiskCurveNormalLocationTable.CursorDataArea)
            {
                if (!this._model.IsUseCursor)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.CursorDataArea);
                    return true;
                }
                return new AddressLocationManager(this._model.CursorDataArea).TryGetData(locatingContext, getData);
            }
            if (frame == DiskCurveNormalLocationTable.TimeOriginAddress)
            {
                if (!this._model.UseTimeOrigin)
                    return false;
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(this._model.TimeOriginAddress);
                    return true;
                }
                return new AddressLocationManager(this._model.TimeOriginAddress).TryGetData(locatingContext, getData);
            }
            // Reached for any frame outside the eight handled here. RegisterControlZoom, for
            // example, has no frame in the table and lands here.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
