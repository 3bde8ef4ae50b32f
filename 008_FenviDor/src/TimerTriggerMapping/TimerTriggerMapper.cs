/*
 * Turns a timer's trigger-and-break model into trigger and close settings, packing the chosen
 * conditions into a numeric flag and building register objects from the service host held by the
 * build context. Both extension methods cast their untyped arguments to the model and
 * build-context types, so any other argument type makes the cast throw. Each method sets the flag
 * from the condition first, then fills only the address, collection or frequency field that
 * condition uses.
 */
using System;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using RegisterAddressing;

namespace TimerTriggerMapping
{
    internal static class TimerTriggerMapper
    {
        /// <summary>
        /// The rising-edge mode adds 16, 32 or 48 to the flag, and bit 7 (value 128) marks
        /// auto-reset. For example, RisingEdge with BitGroup and AutoReset gives 32 | 128 = 160.
        /// </summary>
        public static TriggerSettings BuildTriggerSettings(this object model, object parent)
        {
            var triggerModel = (TimerTriggerAndBreakModel) model;
            var services = (AddressBook.ServiceHost) ((ServiceHost.BuildContext) parent).Services;

            var settings = new TriggerSettings();

            switch (triggerModel.TriggerCondition)
            {
                case TriggerCondition.RisingEdge:
                    switch (triggerModel.TriggerMode)
                    {
                        case TriggerMode.Bit:
                            settings.Flag |= 16u;

                            if (triggerModel.AutoReset)
                                BitHelper.SetBitOn(ref settings.Flag, 7);
                            break;
                        case TriggerMode.BitGroup:
                            settings.Flag |= 32u;

                            if (triggerModel.AutoReset)
                                BitHelper.SetBitOn(ref settings.Flag, 7);
                            break;
                        // Word mode ignores AutoReset, so bit 7 stays clear.
                        case TriggerMode.Word:
                            settings.Flag |= 48u;
                            break;
                        default:
                            // A mode outside the three handled values throws instead of leaving
                            // the flag partly built.
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                // Non-rising conditions use the values 1 to 4, with no mode or auto-reset bits.
                case TriggerCondition.DecliningEdge:
                    settings.Flag |= 1u;
                    break;
                case TriggerCondition.Both:
                    settings.Flag |= 2u;
                    break;
                case TriggerCondition.Hold0:
                    settings.Flag |= 3u;
                    break;
                case TriggerCondition.Hold1:
                    settings.Flag |= 4u;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // RisingEdge resolves the bit address and DecliningEdge resolves the word address;
            // Both, Hold0 and Hold1 leave TriggerObject unset.
            if (triggerModel.TriggerCondition == TriggerCondition.RisingEdge)
            {
                settings.TriggerObject = AddressRegisterBuilder.Build(triggerModel.TriggerBitAddress,
                    services.ServiceName, services.ServiceAddress, services.ServiceType, services.ServiceDefault);
            }
            else if (triggerModel.TriggerCondition == TriggerCondition.DecliningEdge)
            {
                settings.TriggerObject = AddressRegisterBuilder.Build(triggerModel.TriggerWordAddress,
                    services.ServiceName, services.ServiceAddress, services.ServiceType, services.ServiceDefault);
            }

            // Only Both gets a converted condition collection, using the same service values as
            // the address builds.
            if (triggerModel.TriggerCondition == TriggerCondition.Both)
            {
                settings.ConditionCollection = CollectionConverter.Convert(triggerModel.TriggerConditionCollection,
                    services.ServiceName, services.ServiceAddress, services.ServiceType, services.ServiceDefault);
            }

            return settings;
        }

        /// <summary>
        /// Builds the close side from the same model type, using CloseCondition and its related
        /// fields.
        /// </summary>
        public static CloseSettings BuildCloseSettings(this object model, object parent)
        {
            var closeModel = (TimerTriggerAndBreakModel) model;
            var services = (AddressBook.ServiceHost) ((ServiceHost.BuildContext) parent).Services;

            var settings = new CloseSettings();

            switch (closeModel.CloseCondition)
            {
                // RisingEdge is encoded as flag 0, so it needs no assignment.
                case CloseCondition.RisingEdge:
                    break;
                case CloseCondition.DecliningEdge:
                    settings.Flag |= 1u;
                    break;
                // Both is encoded as 3 and Cycle as 2 here, unlike the trigger side, where Both is
                // 2.
                case CloseCondition.Both:
                    settings.Flag |= 3u;
                    break;
                case CloseCondition.Cycle:
                    settings.Flag |= 2u;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (closeModel.CloseCondition == CloseCondition.Both)
            {
                // For Both, the close collection goes into a nested trigger whose flag is 2, the
                // same value BuildTriggerSettings uses for its own Both condition.
                settings.SwitchTrigger = new TriggerSettings
                {
                    Flag = 2u,
                    ConditionCollection = CollectionConverter.Convert(closeModel.CloseConditionCollection,
                        services.ServiceName, services.ServiceAddress, services.ServiceType, services.ServiceDefault)
                };
            }

            if (closeModel.CloseCondition == CloseCondition.Cycle)
            {
                // Only Cycle converts RepeatFrequency, always as a Word value.
                settings.RepeatFrequencyObject = VariableValueConversion.NumberModelConverter.ConvertNumberModel(
                    closeModel.RepeatFrequency, DataType.Word,
                    services.ServiceName, services.ServiceAddress, services.ServiceType, services.ServiceDefault);
            }

            return settings;
        }
    }
}
