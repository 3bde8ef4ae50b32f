/*
 * Builds the runtime parts of a timer's function settings: an operation group holding instruction
 * references, and sound info. BuildOperGroups first adds an optional macro instruction. If the
 * status setting is on, it then adds one instruction, chosen by whether the target is a bit or a
 * word and by the setting kind. Each instruction is created through InstructionFactory with the
 * build context. BuildSendInfo requests audio info from the project's audio library service only
 * when audio playback is enabled. Both are extension methods called while a timer component is
 * assembled.
 */
using System;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
using InstructionBuilders;

namespace TimerOperations
{
    internal static class TimerOperationBuilder
    {
        /// <summary>
        /// タイマ関数の演算グループを取得します。
        /// </summary>
        /// <param name="timerFunction">対象のタイマ関数情報</param>
        /// <returns>演算グループ</returns>
        public static OperGrps BuildOperGroups(this TimerFunctionModel timerFunction, BuildContexts.BuildContext project)
        {
            var operGrp = new OperGrps
            {
                _ops = new OperOffsTab()
            };

            // The macro reference is added before any status instruction, so when both are enabled
            // the macro comes first in References. When neither is enabled, the group is returned
            // with an empty table.
            if (timerFunction.RunMacro)
            {
                operGrp._ops.References.Add(InstructionFactory.CreateGuidInstruction(timerFunction.MacroSetting));
            }

            // When the status setting is off, the method stops here and any bit or word settings
            // are not used. Only the macro reference, if any, remains.
            if (!timerFunction.StatusSetting)
            {
                return operGrp;
            }

            switch (timerFunction.SettingBitAndWord)
            {
                case SettingBitAndWordType.Bit:
                    switch (timerFunction.SettingWay)
                    {
                        case SettingWayType.Set:
                            operGrp._ops.References.Add(InstructionFactory.CreateAddressReadInstruction(timerFunction.BitAddress, project));
                            break;
                        case SettingWayType.Reset:
                            operGrp._ops.References.Add(InstructionFactory.CreateAddressWriteInstruction(timerFunction.BitAddress, project));
                            break;
                        case SettingWayType.Invert:
                            operGrp._ops.References.Add(InstructionFactory.CreateAddressSetInstruction(timerFunction.BitAddress, project));
                            break;
                        default:
                            // An unrecognized SettingWay value throws instead of returning a group
                            // without a status instruction.
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case SettingBitAndWordType.Word:
                    switch (timerFunction.TimerFunctionSetting)
                    {
                        case TimerFunctionSettingType.Add:
                            // The boolean argument separates the two directions: true for Add and
                            // false for Minus. Each direction passes its own set of circular,
                            // reverse, step, max and min fields.
                            operGrp._ops.References.Add(InstructionFactory.CreateFlaggedInstruction(timerFunction.WordAddress, true,
                                                                                                    timerFunction.EnableCircular, timerFunction.EnableReverse,
                                                                                                    timerFunction.SubtractionValue, timerFunction.MaxValue, timerFunction.MinValue,
                                                                                                    project));
                            break;
                        case TimerFunctionSettingType.Minus:
                            operGrp._ops.References.Add(InstructionFactory.CreateFlaggedInstruction(timerFunction.WordAddress, false,
                                                                                                    timerFunction.MinusEnableCircular, timerFunction.MinusEnableReverse,
                                                                                                    timerFunction.MinusSubtractionValue, timerFunction.MinusMaxValue, timerFunction.MinusMinValue,
                                                                                                    project));
                            break;
                        case TimerFunctionSettingType.Input:
                            operGrp._ops.References.Add(InstructionFactory.CreateNumberInstruction(timerFunction.WordAddress, timerFunction.SettingValue, project));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                default:
                    // A SettingBitAndWord value that is neither Bit nor Word also throws.
                    throw new ArgumentOutOfRangeException();
            }

            return operGrp;
        }

        /// <summary>
        /// タイマ関数の音声情報を取得します。
        /// </summary>
        /// <param name="timerFunction">対象のタイマ関数情報</param>
        /// <returns>音声情報</returns>
        public static SndInf BuildSendInfo(this TimerFunctionModel timerFunction, BuildContexts.BuildContext project)
        {
            var sndInf = new SndInf();

            // When playback is off, aud is left as the new SndInf holds it and the audio service
            // is never requested.
            if (timerFunction.IsAudioPlay)
            {
                var audios = project.Services.GetAudioLibService();
                sndInf.aud = audios.GetAudioInf(timerFunction.AudioID);
            }

            return sndInf;
        }
    }
}
