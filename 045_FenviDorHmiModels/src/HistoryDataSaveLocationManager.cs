/*
 * Resolves locating paths inside a history data save model and defines the frames those paths use.
 * GetDataCore takes the first frame of the context. A register frame yields that register, or
 * hands the remaining frames to AddressLocationManager for it, but only when the target is not
 * UnSave and the matching flag is on. The DbOperation and HistoryDataSave frames are accepted with
 * no data, and any other frame throws NotRecognizedLocationFrameException. The static table holds
 * the four frames shared with the address provider.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models
{
    #region 定位管理器与定位表

    /// <summary>
    /// 表示损耗信息定位管理器。
    /// </summary>
    public class HistoryDataSaveLocationManager : Models.Locating.LocationManager
    {
        private readonly IHistoryDataSaveModel _model;

        /// <summary>
        /// 初始化 <see cref="HistoryDataSaveLocationManager" /> 类的新实例。
        /// </summary>
        /// <param name="model">损耗信息模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model" />为<see langword="null" />。</exception>
        public HistoryDataSaveLocationManager([NotNull] IHistoryDataSaveModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }

        /// <summary>
        /// 从定位上下文中获取数据。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="getData">获取数据的委托。</param>
        /// <returns>获取数据是否有效。</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The frame is consumed from the context, so the frames after it are left for the
            // nested AddressLocationManager.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == HistoryDataSaveLocationTable.WarningRegister)
            {
                // This is the same condition under which the address provider reports this
                // register, so the locations it produced resolve here.
                if (_model.Target != HistoryDataSaveTarget.UnSave && _model.IsLeavingsLimit)
                {
                    // No frames left means the location points at the register itself; getData is
                    // optional, and true signals that the location is valid.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.WarningRegister);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.WarningRegister).TryGetData(locatingContext, getData);
                }
                // A disabled register makes the location invalid instead of throwing.
                return false;
            }
            if (frame == HistoryDataSaveLocationTable.CleanRegister)
            {
                if (_model.Target != HistoryDataSaveTarget.UnSave && _model.IsCleanRegister)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.CleanRegister);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.CleanRegister).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (frame == HistoryDataSaveLocationTable.DbOperation)
            {
                // These frames are reported valid, but getData is not called with any value.
                return true;
            }
            if (frame == HistoryDataSaveLocationTable.HistoryDataSave)
            {
                return true;
            }
            // Unknown frames throw instead of returning false.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }

    /// <summary>
    /// 表示推送信息定位表。
    /// </summary>
    public static class HistoryDataSaveLocationTable
    {
        /// <summary>
        /// 损耗信息位置。
        /// </summary>
        public static IdentityLocationFrame WarningRegister = new IdentityLocationFrame("WarningRegister");

        /// <summary>
        /// 损耗信息位置。
        /// </summary>
        public static IdentityLocationFrame CleanRegister = new IdentityLocationFrame("CleanRegister");

        /// <summary>
        /// DB操作位置。
        /// </summary>
        public static IdentityLocationFrame DbOperation = new IdentityLocationFrame("DbOperation");

        /// <summary>
        /// 推送信息保存位置。
        /// </summary>
        public static IdentityLocationFrame HistoryDataSave = new IdentityLocationFrame("HistoryDataSave");
    }
    #endregion
}
