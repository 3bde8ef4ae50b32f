/*
 * Resolves a location inside a timer function model to the value stored there. GetDataCore takes
 * one identity frame off the locating context and matches it against the
 * TimerFunctionLocationTable frames. It answers false when the model's current mode does not use
 * that field, using the same bit/word, function and StatusSetting conditions as
 * TimerFunctionAddressProvider. Frames left in the context are handed to AddressLocationManager or
 * DataLocationManager, which continue the walk. A frame it does not know throws
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.Function
{
    public class TimerFunctionLocationManager : LocationManager
    {
        private readonly ITimerFunctionModel _model;

        public TimerFunctionLocationManager([NotNull]ITimerFunctionModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Returns true when the location resolves, and passes the found object to getData if a
        /// callback is given. For example, with the context holding only WordAddress, WordSetting
        /// mode and StatusSetting on, getData receives _model.WordAddress and the result is true;
        /// in BitSetting mode the same context gives false.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so the nested managers below see only the frames after
            // it.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Each frame block ends in a return, so at most one block runs for a given frame.
            if (identityLocationFrame == TimerFunctionLocationTable.BitAddress)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.BitSetting)
                {
                    if (_model.StatusSetting)
                    {
                        // When no frames remain, the address itself is the target; deeper frames
                        // point into the address and go to AddressLocationManager.
                        if (!locatingContext.HasFrame)
                        {
                            if (getData != null)
                                getData(_model.BitAddress);

                            return true;
                        }
                        else
                        {
                            var addressLocationManager = new AddressLocationManager(_model.BitAddress);
                            return addressLocationManager.TryGetData<object>(locatingContext, getData);
                        }
                    }
                    // Reached when StatusSetting is off, so a disabled timer function resolves
                    // nothing.
                    return false;
                }
                else
                    return false;
            }
            if (identityLocationFrame == TimerFunctionLocationTable.SubtractionValue)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (_model.TimerFunctionSetting == TimerFunctionSettingType.Add)
                    {
                        if (_model.StatusSetting)
                        {
                            // Data values always go to DataLocationManager with whatever frames
                            // remain.
                            var dataLocationHelper = new DataLocationManager(_model.SubtractionValue);
                            return dataLocationHelper.TryGetData<object>(locatingContext, getData);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            // The minimum and maximum blocks below follow the same Add-mode conditions as
            // SubtractionValue.
            if (identityLocationFrame == TimerFunctionLocationTable.MinValue)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (_model.TimerFunctionSetting == TimerFunctionSettingType.Add)
                    {
                        if (_model.StatusSetting)
                        {
                            var dataLocationHelper = new DataLocationManager(_model.MinValue);
                            return dataLocationHelper.TryGetData<object>(locatingContext, getData);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            if (identityLocationFrame == TimerFunctionLocationTable.MaxValue)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (_model.TimerFunctionSetting == TimerFunctionSettingType.Add)
                    {
                        if (_model.StatusSetting)
                        {
                            var dataLocationHelper = new DataLocationManager(_model.MaxValue);
                            return dataLocationHelper.TryGetData<object>(locatingContext, getData);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            // The conditions here are checked in a different order from the other Minus blocks,
            // but a frame still resolves only in word mode with Minus and StatusSetting on.
            if (identityLocationFrame == TimerFunctionLocationTable.MinusSubtractionValue)
            {
                if (_model.StatusSetting)
                {
                    if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                    {
                        if (_model.TimerFunctionSetting == TimerFunctionSettingType.Minus)
                        {
                            var dataLocationHelper = new DataLocationManager(_model.MinusSubtractionValue);
                            return dataLocationHelper.TryGetData<object>(locatingContext, getData);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;

            }
            if (identityLocationFrame == TimerFunctionLocationTable.MinusMinValue)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (_model.TimerFunctionSetting == TimerFunctionSettingType.Minus)
                    {
                        if (_model.StatusSetting)
                        {
                            var dataLocationHelper = new DataLocationManager(_model.MinusMinValue);
                            return dataLocationHelper.TryGetData<object>(locatingContext, getData);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            if (identityLocationFrame == TimerFunctionLocationTable.MinusMaxValue)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (_model.TimerFunctionSetting == TimerFunctionSettingType.Minus)
                    {
                        if (_model.StatusSetting)
                        {
                            var dataLocationHelper = new DataLocationManager(_model.MinusMaxValue);
                            return dataLocationHelper.TryGetData<object>(locatingContext, getData);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            // SettingValue resolves only for the Constant setting.
            if (identityLocationFrame == TimerFunctionLocationTable.SettingValue)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (_model.TimerFunctionSetting == TimerFunctionSettingType.Constant)
                    {
                        if (_model.StatusSetting)
                        {
                            var dataLocationHelper = new DataLocationManager(_model.SettingValue);
                            return dataLocationHelper.TryGetData<object>(locatingContext, getData);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            // Same shape as the BitAddress block, but it requires word mode.
            if (identityLocationFrame == TimerFunctionLocationTable.WordAddress)
            {
                if (_model.SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (_model.StatusSetting)
                    {
                        if (!locatingContext.HasFrame)
                        {
                            if (getData != null)
                                getData(_model.WordAddress);

                            return true;
                        }
                        else
                        {
                            var addressLocationManager = new AddressLocationManager(_model.WordAddress);
                            return addressLocationManager.TryGetData<object>(locatingContext, getData);
                        }
                    }
                    return false;
                }
                else
                    return false;
            }
            // Audio and macro frames depend only on their own flags, not on StatusSetting or the
            // bit/word mode, matching the checks in TimerFunctionChecker.
            if (identityLocationFrame == TimerFunctionLocationTable.AudioID)
            {
                if (_model.IsAudioPlay)
                {
                    if (getData != null)
                        getData(_model.AudioID);

                    return true;
                }
                return false;
            }
            if (identityLocationFrame == TimerFunctionLocationTable.MacroSetting)
            {
                if (_model.RunMacro)
                {
                    if (getData != null)
                        getData(_model.MacroSetting);

                    return true;
                }
                return false;
            }
            // An unknown frame is reported as an exception instead of false.
            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }

    }
}
