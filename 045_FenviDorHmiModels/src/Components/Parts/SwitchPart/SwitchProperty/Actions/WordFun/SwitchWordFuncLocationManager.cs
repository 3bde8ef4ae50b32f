/*
 * Resolves a location path inside one word-function action. GetDataCore takes the next frame from
 * the context and decides whether the field it names is in use for the model's current FuncType
 * and options. If so, it either returns that field or passes the rest of the path to a data or
 * address location manager. A false result means the field does not apply to this configuration.
 * The model is read on every lookup, so results follow its current settings.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun
{
    /// <summary>
    /// 管理字功能各个部件的位置
    /// </summary>
    public class SwitchWordFuncLocationManager : LocationManager
    {
        /// <summary>
        /// Read afresh on every lookup rather than copied, so changing the model changes which
        /// locations resolve afterwards.
        /// </summary>
        private readonly ISwitchWordFuncModel _model;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="model"> </param>
        public SwitchWordFuncLocationManager([NotNull] ISwitchWordFuncModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// GetDataCore
        /// </summary>
        /// <param name="locatingContext"></param>
        /// <param name="getData"> </param>
        /// <returns></returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if(locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Exactly one frame is consumed here; any frames left over form the path inside the
            // chosen field and are handled by the nested manager.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The lower limit is always used by Add and Subtract, but by Increase and Decrease
            // only when looping or reversing is on. For example, Increase with both options off
            // returns false.
            if(frame == SwitchWordFuncLocationTable.LowerLimit)
            {
                if (_model.FuncType == SwitchWordFuncType.Add || _model.FuncType == SwitchWordFuncType.Subtract)
                {
                    return new DataLocationManager(_model.LowerLimit).TryGetData(locatingContext, getData);
                }
                // The && chain short-circuits, so the nested manager runs and reads further frames
                // only when the type and option checks pass; a false return leaves the remaining
                // frames unread.
                return (_model.FuncType == SwitchWordFuncType.Increase || _model.FuncType == SwitchWordFuncType.Decrease)
                    && (_model.LoopIsEnabled || _model.ReverseIsEnabled) && new DataLocationManager(_model.LowerLimit).TryGetData(locatingContext, getData);
            }
            // The upper-limit rules mirror the lower limit: Add and Subtract need loop or reverse
            // enabled, while Increase and Decrease always use it. For example, Subtract with both
            // options off returns false.
            if (frame == SwitchWordFuncLocationTable.UpperLimit)
            {
                if (_model.FuncType == SwitchWordFuncType.Add || _model.FuncType == SwitchWordFuncType.Subtract)
                {
                    return (_model.LoopIsEnabled || _model.ReverseIsEnabled) && new DataLocationManager(_model.UpperLimit).TryGetData(locatingContext, getData);
                }
                return (_model.FuncType == SwitchWordFuncType.Increase || _model.FuncType == SwitchWordFuncType.Decrease)
                    && new DataLocationManager(_model.UpperLimit).TryGetData(locatingContext, getData);
            }
            // The step value applies to all four arithmetic types; Constant, ASCII and Logic
            // return false.
            if(frame == SwitchWordFuncLocationTable.AddSubtract)
            {
                return (_model.FuncType == SwitchWordFuncType.Add || _model.FuncType == SwitchWordFuncType.Subtract || _model.FuncType == SwitchWordFuncType.Increase || _model.FuncType == SwitchWordFuncType.Decrease)
                    && new DataLocationManager(_model.AddSubtract).TryGetData(locatingContext, getData);
            }
            if (frame == SwitchWordFuncLocationTable.ConstantValue)
            {
                // The constant value is resolved only when the action type is Constant.
                return _model.FuncType == SwitchWordFuncType.Constant && new DataLocationManager(_model.ConstantValue).TryGetData(locatingContext, getData);
            }
            // The ASCII source address exists only for the ASCII type with a variable value type;
            // any other value type returns false.
            if (frame == SwitchWordFuncLocationTable.ASCIIValueAddress)
            {
                if (_model.FuncType == SwitchWordFuncType.ASCII)
                {
                    if (_model.ASCIIValueType == SwitchFuncValueType.Variable)
                    {
                        // With no frames left, the address itself is the target: it is passed to
                        // getData when a callback is given, and the lookup succeeds. Otherwise the
                        // remaining frames point into parts of the address.
                        if (!locatingContext.HasFrame)
                        {
                            if (getData != null)
                            {
                                getData(_model.ASCIIVariable);
                            }
                            return true;
                        }
                        return new AddressLocationManager(_model.ASCIIVariable).TryGetData(locatingContext, getData);
                    }
                    return false;
                }
                return false;
            }
            if (frame == SwitchWordFuncLocationTable.LogicValueAddress)
            {
                if (_model.FuncType == SwitchWordFuncType.Logic)
                {
                    if (_model.LogicMode != SwitchLogicMode.NOT) //表示逻辑非运算时，不生成Logic值的地址
                    {
                        // Besides the NOT exclusion, the operand must come from a variable; any
                        // other value type returns false.
                        if (_model.LogicValueType == SwitchFuncValueType.Variable)
                        {
                            if (!locatingContext.HasFrame)
                            {
                                if (getData != null)
                                {
                                    getData(_model.LogicVariable);
                                }
                                return true;
                            }
                            return new AddressLocationManager(_model.LogicVariable).TryGetData(locatingContext, getData);
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            // The target address resolves for every function type, with no type or option check.
            if (frame == SwitchWordFuncLocationTable.Address)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.Address);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.Address).TryGetData(locatingContext, getData);
            }
            // A frame that no branch above matches is treated as an error rather than a false
            // result, so each new table entry needs a branch here.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
