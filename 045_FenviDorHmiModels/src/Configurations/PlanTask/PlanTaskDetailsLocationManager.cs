/*
 * Resolves a location path inside one plan task model back to the object it points at. GetDataCore
 * takes frames from the LocatingContext in order: first an identity frame naming the field. For
 * ExcuteInfos it then reads a tab frame choosing the start or end settings, followed by another
 * identity frame. A location resolves only while the model feature that owns it is switched on;
 * otherwise the method returns false. When frames remain after an address or setting value, a new
 * AddressLocationManager or DataLocationManager handles the rest; when none remain, the object
 * goes to the optional getData callback.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    /// <summary>
    /// Holds only the model. Every delegated lookup creates a new nested manager, so nothing is
    /// cached between calls.
    /// </summary>
    public class PlanTaskDetailsLocationManager : LocationManager
    {
        private readonly IPlanTaskModel _model;
        public PlanTaskDetailsLocationManager([NotNull]IPlanTaskModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Returns true when the location exists in the current model state. Example: the frames
        /// ExcuteInfos, AtEndExcuteInfo, EndByteAddress, with AtEndExcuteInfo.IsSetByte true and an
        /// empty queue, call getData with AtEndExcuteInfo.ByteAddress and return true. The same
        /// path with IsSetByte false returns false without calling getData.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // This first frame is also the one carried by the exception at the end, even when the
            // mismatch is in a later frame.
            var idLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (idLocationFrame == PlanTaskConfigLocationTable.EnableAddress)
            {
                // EnableAddress counts as present only while enable control is on.
                if (_model.IsEnableControl)
                {
                    // No further frames means the location names the address itself. A null
                    // callback still yields true, so callers can test existence alone.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.EnableAddress);
                        }

                        return true;
                    }

                    // The remaining frames point inside the address. A fresh
                    // AddressLocationManager consumes the rest of the context.
                    return new AddressLocationManager(_model.EnableAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (idLocationFrame == PlanTaskConfigLocationTable.StartAddress)
            {
                // StartAddress is resolved only when the model type is PlanTaskModelType.Address.
                // Any other type reports it missing.
                if (_model.Model == PlanTaskModelType.Address)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.StartAddress);
                        }

                        return true;
                    }

                    return new AddressLocationManager(_model.StartAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (idLocationFrame == PlanTaskConfigLocationTable.ExcuteInfos)
            {
                // Under ExcuteInfos the next frame must be a tab frame picking the start or end
                // settings, and an identity frame picking the field comes after it.
                var tabItemLocationFrame = locatingContext.Dequeue<TabItemLocationFrame>();
                if (tabItemLocationFrame == PlanTaskConfigLocationTable.AtStartExcuteInfo)
                {
                    var location = locatingContext.Dequeue<IdentityLocationFrame>();
                    if (location == PlanTaskConfigLocationTable.StartBitAddress)
                    {
                        if (_model.AtStartExcuteInfo.IsSetBit)
                        {
                            if (!locatingContext.HasFrame)
                            {
                                if (getData != null)
                                {
                                    getData(_model.AtStartExcuteInfo.BitAddress);
                                }

                                return true;
                            }

                            return new AddressLocationManager(_model.AtStartExcuteInfo.BitAddress).TryGetData(
                                locatingContext, getData);
                        }

                        return false;
                    }

                    if (location == PlanTaskConfigLocationTable.StartByteAddress)
                    {
                        if (_model.AtStartExcuteInfo.IsSetByte)
                        {
                            if (!locatingContext.HasFrame)
                            {
                                if (getData != null)
                                {
                                    getData(_model.AtStartExcuteInfo.ByteAddress);
                                }

                                return true;
                            }

                            return new AddressLocationManager(_model.AtStartExcuteInfo.ByteAddress).TryGetData(
                                locatingContext, getData);
                        }

                        return false;
                    }

                    if (location == PlanTaskConfigLocationTable.StartSettingValue)
                    {
                        // The setting value is gated on IsSetByte, like the byte address. Because
                        // && short-circuits, no DataLocationManager is built when the flag is off.
                        // Unlike the address branches, the no-frames case is left to
                        // DataLocationManager.
                        return _model.AtStartExcuteInfo.IsSetByte
                               && new DataLocationManager(_model.AtStartExcuteInfo.SettingValue).TryGetData(
                                   locatingContext, getData);
                    }

                    // Macro, window and audio ids only report whether their feature is on. getData
                    // is never called for them, and any frames after the id stay unread.
                    if (location == PlanTaskConfigLocationTable.StartMacroID)
                    {
                        return _model.AtStartExcuteInfo.IsUseMacro;
                    }

                    if (location == PlanTaskConfigLocationTable.StartWindowId)
                    {
                        return _model.AtStartExcuteInfo.IsUsePopWindow;
                    }

                    if (location == PlanTaskConfigLocationTable.StartAudioID)
                    {
                        return _model.AtStartExcuteInfo.IsUseAudio;
                    }
                }

                // The end tab mirrors the start tab, using the End* frames and AtEndExcuteInfo.
                if (tabItemLocationFrame == PlanTaskConfigLocationTable.AtEndExcuteInfo)
                {
                    var location = locatingContext.Dequeue<IdentityLocationFrame>();

                    if (location == PlanTaskConfigLocationTable.EndBitAddress)
                    {
                        if (_model.AtEndExcuteInfo.IsSetBit)
                        {
                            if (!locatingContext.HasFrame)
                            {
                                if (getData != null)
                                {
                                    getData(_model.AtEndExcuteInfo.BitAddress);
                                }

                                return true;
                            }

                            return new AddressLocationManager(_model.AtEndExcuteInfo.BitAddress).TryGetData(
                                locatingContext, getData);
                        }

                        return false;
                    }

                    if (location == PlanTaskConfigLocationTable.EndByteAddress)
                    {
                        if (_model.AtEndExcuteInfo.IsSetByte)
                        {
                            if (!locatingContext.HasFrame)
                            {
                                if (getData != null)
                                {
                                    getData(_model.AtEndExcuteInfo.ByteAddress);
                                }

                                return true;
                            }

                            return new AddressLocationManager(_model.AtEndExcuteInfo.ByteAddress).TryGetData(
                                locatingContext, getData);
                        }

                        return false;
                    }

                    if (location == PlanTaskConfigLocationTable.EndSettingValue)
                    {
                        return _model.AtEndExcuteInfo.IsSetByte
                               && new DataLocationManager(_model.AtEndExcuteInfo.SettingValue).TryGetData(
                                   locatingContext, getData);
                    }

                    if (location == PlanTaskConfigLocationTable.EndMacroID)
                    {
                        return _model.AtEndExcuteInfo.IsUseMacro;
                    }

                    if (location == PlanTaskConfigLocationTable.EndWindowId)
                    {
                        return _model.AtEndExcuteInfo.IsUsePopWindow;
                    }

                    if (location == PlanTaskConfigLocationTable.EndAudioID)
                    {
                        return _model.AtEndExcuteInfo.IsUseAudio;
                    }
                }
            }

            // Reached when the first frame is unknown. It is also reached when ExcuteInfos is
            // followed by an unknown tab or field frame, because those branches fall through
            // instead of returning false.
            throw new NotRecognizedLocationFrameException(idLocationFrame);
        }
    }
}
