/*
 * Converts a touch-source model into TriggerSettings by packing the trigger condition, plus
 * trigger mode and auto-reset for bit triggers, into Flags. It then fills either the trigger
 * address or the condition list using the services from the build context.
 */
using System;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;

namespace TouchSourceMapping
{
    internal static class TouchSourceConverter
    {
        private const TriggerCondition BitCondition = (TriggerCondition)0;
        private const TriggerCondition WordCondition = (TriggerCondition)1;
        private const TriggerCondition ListCondition = (TriggerCondition)2;
        /// <summary>
        /// Conditions 0 through 4 pass the range check; a value in that range other than 0, 1 or 2
        /// only contributes its number to Flags.
        /// </summary>
        private const TriggerCondition LastCondition = (TriggerCondition)4;

        private const TriggerMode PrimaryMode = (TriggerMode)0;
        private const TriggerMode SecondaryMode = (TriggerMode)1;
        private const TriggerMode CombinedMode = (TriggerMode)2;

        private const int AutoResetBit = 7;

        /// <summary>
        /// Both casts throw if source is not a TouchSourceGenericModel or context is not a
        /// BuildContext.
        /// </summary>
        public static TriggerSettings BuildTriggerSettings(this object source, object context)
        {
            TouchSourceGenericModel model = (TouchSourceGenericModel)source;
            AddressBook.ServiceHost services = ((ServiceHost.BuildContext)context).Services;

            TriggerSettings settings = new TriggerSettings();
            TriggerCondition condition = model.TriggerCondition;

            if (condition < BitCondition || condition > LastCondition)
            {
                throw new ArgumentOutOfRangeException();
            }

            // The condition number fills the low bits, so a word trigger starts with Flags equal
            // to 1.
            settings.Flags |= (uint)condition;

            if (condition == BitCondition)
            {
                switch (model.TriggerMode)
                {
                    case PrimaryMode:
                        // Primary mode sets bit 4; with AutoReset the call also asks for bit 7, so
                        // Flags of 16 would become 144.
                        settings.Flags |= 16u;
                        if (model.AutoReset)
                        {
                            Torvoto.BitHelper.SetBitOn(ref settings.Flags, AutoResetBit);
                        }
                        break;
                    case SecondaryMode:
                        settings.Flags |= 32u;
                        if (model.AutoReset)
                        {
                            Torvoto.BitHelper.SetBitOn(ref settings.Flags, AutoResetBit);
                        }
                        break;
                    case CombinedMode:
                        // Combined mode sets bits 4 and 5 together and never applies AutoReset.
                        settings.Flags |= 48u;
                        break;
                    default:
                        // An unknown mode throws even when the condition itself is valid.
                        throw new ArgumentOutOfRangeException();
                }

                settings.TriggerAddress = RegisterAddressing.AddressRegisterBuilder.Build(model.TriggerBitAddress, services.Tag, services.Key, services.Handle, services.Value);
            }
            else if (condition == WordCondition)
            {
                settings.TriggerAddress = RegisterAddressing.AddressRegisterBuilder.Build(model.TriggerWordAddress, services.Tag, services.Key, services.Handle, services.Value);
            }

            // A list trigger gets a converted condition collection and no trigger address.
            if (condition == ListCondition)
            {
                settings.TriggerConditions = CollectionConverter.Convert(model.TriggerConditions, services.Tag, services.Key, services.Handle, services.Value);
            }

            return settings;
        }
    }
}
