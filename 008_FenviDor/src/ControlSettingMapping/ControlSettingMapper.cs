/*
 * Converts a control's settings model into the structures a build emits for an HMI control: an
 * optional enable condition, a parameter block of flag bits, timings, message, sound and name ids,
 * and two lists of operations to run before and after the control acts. Each extension method
 * takes the model as an untyped object and casts it to ControlSettingsPropertyModel, so another
 * type throws InvalidCastException. The context argument must be a BuildContext whose Services is
 * a StudioServiceContainer, and GetServices supplies the address parser, audio library and
 * instruction services from it. The methods keep no shared state and can be called in any order.
 */
using System;
using App.Visibility;
using BuildContexts;
using DeviceHosting;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components;
using InstructionBuilders;
using TitleSettingsBuilder;

namespace ControlSettingMapping
{
    internal static class ControlSettingMapper
    {
        public static CondCtrl BuildCondCtrl(
            this object a, 
            object x,
            object componentName,
            object addrName,
            object actionName,
            object dstrName)
        {
            // Any enable type other than AlwaysEnable, conditional or otherwise, gets a condition
            // built from the visibility info, with the four names passed through unchanged.
            if (((ControlSettingsPropertyModel)a).EnableType !=
                ControlSettingsEnableType.AlwaysEnable)
            {
                return (CondCtrl)ConditionBuilder.BuildVisibilityCondition(
                        ((ControlSettingsPropertyModel)a).VisibilityInfo,
                        x, componentName, addrName,
                        actionName, dstrName);
            }

            // A null result means no condition is emitted, so the control is always enabled.
            return null;
        }

        public static OperPrm BuildOperPrm(
            this object a, object p, string widgeName = null, string addrName = null, string actionName = null, string dstrName = null)
        {
            // Each option ORs one mask into _flag. For example, ConditionalEnable with lost-focus
            // and disable on mismatch gives 64 | 128 = 192, and adding confirm-before-operation
            // gives 193.
            OperPrm prm =
                new OperPrm();

            if (((ControlSettingsPropertyModel)a).IsConfirmBeforeOperation)
            {
                prm._flag |= 1;
            }

            if (((ControlSettingsPropertyModel)a).IsRecordOperation)
            {
                prm._flag |= 2;
            }

            // The password-popup mask needs both the auto-popup option and user-level or
            // user-permission checks in VisibilityInfo, which must be a GraphicsVisibilityModel or
            // the cast throws.
            if ((((GraphicsVisibilityModel)
                ((ControlSettingsPropertyModel)a).VisibilityInfo).IsControlUserLevel ||
                ((GraphicsVisibilityModel)
                ((ControlSettingsPropertyModel)a).VisibilityInfo).IsControlUserPermission) &&
                ((ControlSettingsPropertyModel)a).IsAutoPopupPasswordWindow)
            {
                prm._flag |= 16;
            }

            // Masks 64 and 128 are ignored unless the enable type is ConditionalEnable, even when
            // their options are set.
            if (((ControlSettingsPropertyModel)a).EnableType ==
                ControlSettingsEnableType.ConditionalEnable)
            {
                if (((ControlSettingsPropertyModel)a).IsLostFocusWhenNotMatch)
                {
                    prm._flag |= 64;
                }
                if (((ControlSettingsPropertyModel)a).IsDisableWhenNotMatch)
                {
                    prm._flag |= 128;
                }
            }

            if (((ControlSettingsPropertyModel)a).IsLostFocusForever)
            {
                prm._flag |= 32;
            }

            // This flag depends only on the widget and address names, not on the action or info
            // names; it goes through BitHelper with argument 8 instead of an OR.
            if (!string.IsNullOrEmpty(widgeName) || !string.IsNullOrEmpty(addrName))
            {
                BitHelper.SetBitOn(ref prm._flag, 8);
            }

            // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, so
            // out-of-range times fail the build here.
            prm._minPressTm = Convert.ToUInt16(
                ((ControlSettingsPropertyModel)a).MinPressTime);

            // The waiting time is emitted only when confirmation is on; otherwise zero is stored
            // whatever WaitingTime holds.
            prm._waitConfirmTm = Convert.ToUInt16(
                ((ControlSettingsPropertyModel)a).IsConfirmBeforeOperation ?
                ((ControlSettingsPropertyModel)a).WaitingTime : 0u);

            prm._minOperTm =
                Convert.ToUInt16(((ControlSettingsPropertyModel)a).MinInterval);

            // The operation message is resolved only when recording is enabled, so a non-recorded
            // control carries no message string.
            prm._opStr = ((ControlSettingsPropertyModel)a).IsRecordOperation ?
                (TStr)TitleBuildExtensions.ResolveTitleString(
                    ((ControlSettingsPropertyModel)a).OperationMsg, p)
                : null;

            // The audio entry is looked up through the audio library service only when PlaySound
            // is set; otherwise _snd stays null.
            prm._snd = ((ControlSettingsPropertyModel)a).PlaySound ? new SndInf()
            {
                aud = (AudioInf)((AudioInfoProvider)
                    GetServices(p).GetAudioLibService())
                    .GetAudioInf(
                        ((ControlSettingsPropertyModel)a).AudioToPlay)
            } : null;

            // Each name is turned into an id by the address parser, and a null or empty name
            // stores 1 without calling the parser.
            prm._widgeName = string.IsNullOrEmpty(widgeName) ?
                1u :
                ((AddressParser)GetServices(p).GetAddressParser()).GetIdByName(widgeName);

            prm._actionName = string.IsNullOrEmpty(actionName) ?
                1u :
                ((AddressParser)GetServices(p).GetAddressParser()).GetIdByName(actionName);

            prm._addrName = string.IsNullOrEmpty(addrName) ?
                1u :
                ((AddressParser)GetServices(p).GetAddressParser()).GetIdByName(addrName);

            prm._infoName = string.IsNullOrEmpty(dstrName) ?
                1u :
                ((AddressParser)GetServices(p).GetAddressParser()).GetIdByName(dstrName);

            return prm;
        }

        public static OperGrps BuildBeforeOperGrps(
            this object a, object x)
        {
            // The list starts empty and is returned even when no option is set, so callers get an
            // empty group rather than null. Entries are appended in a fixed order: bit
            // notification, then word write, then macro.
            OperGrps grps = new OperGrps()
            {
                _ops = new OperOffsTab()
            };

            // The bit notification also takes the pulse width and the build's temp store, project
            // builder, address label, parameter and tag library services.
            if (((ControlSettingsPropertyModel)a).IsNoticeBitAddressBefore)
            {
                ((ReferenceList<Oper>)grps._ops).References.Add(
                    (Oper)InstructionFactory.CreateBitNotifyInstruction(
                        ((ControlSettingsPropertyModel)a).BeforeBitAddress,
                        ((ControlSettingsPropertyModel)a).BitNotifyActionBefore,
                        GetServices(x).GetTempStore(),
                        ((ControlSettingsPropertyModel)a).PulseWidthBefore,
                        GetServices(x).GetHmiProjectBuilder(),
                        GetServices(x).GetAddressLabelService(),
                        GetServices(x).GetParamService(),
                        GetServices(x).GetTagLibraryUpdater()));
            }
            
            if (((ControlSettingsPropertyModel)a).IsNoticeWordAddressBefore)
            {
                ((ReferenceList<Oper>)grps._ops).References.Add(
                    (Oper)InstructionFactory.CreateDataTypeInstruction(
                        ((ControlSettingsPropertyModel)a).BeforeWordAddress,
                        ((ControlSettingsPropertyModel)a).WriteValueBefore,
                        GetServices(x).GetTempStore(),
                        GetServices(x).GetHmiProjectBuilder(),
                        GetServices(x).GetAddressLabelService(),
                        GetServices(x).GetParamService(),
                        GetServices(x).GetTagLibraryUpdater()));
            }

            // The macro operation is built from the TriggerMacroBefore value alone and needs no
            // services.
            if (((ControlSettingsPropertyModel)a).IsTriggerMacroBefore)
            {
                ((ReferenceList<Oper>)grps._ops).References.Add(
                    (Oper)InstructionFactory.CreateGuidInstruction(
                        ((ControlSettingsPropertyModel)a).TriggerMacroBefore)
                    );
            }

            return grps;
        }

        /// <summary>
        /// Mirrors BuildBeforeOperGrps field for field using the After settings, with the same
        /// append order and the same empty-list result.
        /// </summary>
        public static OperGrps BuildAfterOperGrps(
            this object a, object x)
        {
            OperGrps grps = new OperGrps()
            {
                _ops = new OperOffsTab()
            };

            if (((ControlSettingsPropertyModel)a).IsNoticeBitAddressAfter)
            {
                ((ReferenceList<Oper>)grps._ops).References.Add(
                    (Oper)InstructionFactory.CreateBitNotifyInstruction(
                        ((ControlSettingsPropertyModel)a).AfterBitAddress,
                        ((ControlSettingsPropertyModel)a).BitNotifyActionAfter,
                        GetServices(x).GetTempStore(),
                        ((ControlSettingsPropertyModel)a).PulseWidthAfter,
                        GetServices(x).GetHmiProjectBuilder(),
                        GetServices(x).GetAddressLabelService(),
                        GetServices(x).GetParamService(),
                        GetServices(x).GetTagLibraryUpdater()));
            }

            if (((ControlSettingsPropertyModel)a).IsNoticeWordAddressAfter)
            {
                ((ReferenceList<Oper>)grps._ops).References.Add
                    ((Oper)InstructionFactory.CreateDataTypeInstruction(
                    ((ControlSettingsPropertyModel)a).AfterWordAddress,
                    ((ControlSettingsPropertyModel)a).WriteValueAfter,
                    GetServices(x).GetTempStore(),
                    GetServices(x).GetHmiProjectBuilder(),
                    GetServices(x).GetAddressLabelService(),
                    GetServices(x).GetParamService(),
                    GetServices(x).GetTagLibraryUpdater()));
            }

            if (((ControlSettingsPropertyModel)a).IsTriggerMacroAfter)
            {
                ((ReferenceList<Oper>)grps._ops).References.Add(
                    (Oper)InstructionFactory.CreateGuidInstruction
                    (((ControlSettingsPropertyModel)a).TriggerMacroAfter)
                    );
            }

            return grps;
        }

        /// <summary>
        /// Casts the context to BuildContext and its Services to StudioServiceContainer; a context
        /// of any other type throws InvalidCastException.
        /// </summary>
        internal static StudioServiceContainer GetServices(object context)
        {
            return (StudioServiceContainer)((BuildContext)context).Services;
        }
    }
}
