/*
 * Turns a QR code model into a platform ComponentPart, offset by the vector `a`. The part's
 * position and settings are resolved first, through the build context's Source, Target, Format and
 * Scale services. The model's encoding, dynamic-graph and trigger options are then packed as bits
 * into the part's Flags and into a new ControlState. After that, the trigger and value addresses
 * are bound, and a dynamic graph item is attached when enabled. Failures inside the build are
 * rethrown as a LocationException that points at the model's location and the NormalInfo tab.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using System.Windows;
using Addressing;
using BindingSourceModels;
using BuildContextModels;
using ColumnQueries;
using ComponentDomain;
using DynamicGraphControls;
using LocationErrors;
using PartBindingModels;
using PartLayoutModels;
using Positioning;
using StyleBindingModels;
using TimerPartModels;

namespace QRCodeComponentBuilding
{
    internal static class QRCodePartFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static ComponentPart CreateQRCodePart([NotNull] this QRCodeModel obj, [NotNull] BuildContext buildContext, Vector a)
        {
            // These argument checks sit outside the try block, so a null argument surfaces as
            // ArgumentNullException and is not turned into a LocationException.
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }
            try
            {
                // Position is the model's position shifted by `a`. The settings go through the
                // same four services that are used below for both addresses and the dynamic graph.
                var platformPart = new ComponentPart
                {
                    DisplaySettingsWithConditionData = new PartBindingSet
                    {
                        RenderData = new ComponentRenderData
                        {
                            Position = ComponentFactory.Offset(obj.DisplaySettings.Position, a),
                            Settings = ColumnQueryExecutor.Resolve(obj.DisplaySettings.Settings, buildContext.Services.Source,
                                buildContext.Services.Target, buildContext.Services.Format, buildContext.Services.Scale)
                        }
                    }
                };

                // Unicode takes precedence: when it is on, only bit 3 is set, and the
                // byte-exchange options (bits 2 and 4) are not consulted at all.
                if (obj.NormalInfo.UseUnicode)
                {
                    BitHelper.SetBitOn(ref platformPart.Flags, 3);
                }
                else
                {
                    if (obj.NormalInfo.UseByteExchange)
                    {
                        BitHelper.SetBitOn(ref platformPart.Flags, 2);
                    }

                    if (obj.NormalInfo.UseGbByteExchanged)
                    {
                        BitHelper.SetBitOn(ref platformPart.Flags, 4);
                    }
                }

                // Bit 31 and the graph item attached near the end depend on the same condition, so
                // the flag and RenderData.DynamicGraph stay in agreement.
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    BitHelper.SetBitOn(ref platformPart.Flags, 31);
                }

                // Only the Dynamic code type writes this field; other code types leave it as
                // constructed.
                if (obj.NormalInfo.CodeType == CodeType.Dynamic)
                {
                    BitHelper.SetBits(ref platformPart.Flags, 8, 4, 1);
                }

                var triggerState = new ControlState();
                platformPart.TriggerState = triggerState;

                // Each mode ORs a distinct value into Flags. For example, 16 sets bit 4, 32 sets
                // bit 5, and 48 sets both. IsAutoReset (bit 7) is honoured only for loop and
                // positive triggers; the negative trigger ignores it.
                switch (obj.NormalInfo.TriggerMode)
                {
                    case TriggerMode.LoopTrigger:
                        triggerState.Flags |= 16;
                        if (obj.NormalInfo.IsAutoReset)
                        {
                            BitHelper.SetBitOn(ref triggerState.Flags, 7);
                        }
                        break;
                    case TriggerMode.PositiveTrigger:
                        triggerState.Flags |= 32;
                        if (obj.NormalInfo.IsAutoReset)
                        {
                            BitHelper.SetBitOn(ref triggerState.Flags, 7);
                        }
                        break;
                    case TriggerMode.NegitiveTrigger:
                        triggerState.Flags |= 48;
                        break;
                    // An unrecognised mode throws here, and the catch below converts that
                    // exception into a LocationException.
                    default:
                        throw new InvalidEnumArgumentException();
                }

                triggerState.TriggerAddress = AddressBindingFactory.BuildWith(obj.NormalInfo.TriggerAddress, buildContext.Services.Source,
                    buildContext.Services.Target, buildContext.Services.Format, buildContext.Services.Scale);

                platformPart.Address = AddressBindingFactory.BuildWith(obj.NormalInfo.Address, buildContext.Services.Source,
                    buildContext.Services.Target, buildContext.Services.Format, buildContext.Services.Scale);

                // The cast requires the bound address to be a BitfieldRegister. Any other type
                // throws InvalidCastException, which is likewise reported as a LocationException.
                BitHelper.SetBits(ref ((BitfieldRegister)platformPart.Address).Bits, 12, 4, 0);

                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    ((ComponentRenderData)((PartBindingSet)platformPart.DisplaySettingsWithConditionData).RenderData).DynamicGraph =
                        DynamicGraphItemBuilder.BuildControlGraphItem(obj.DynamicGraphInfo, buildContext.Services.Source,
                            buildContext.Services.Target, buildContext.Services.Format, buildContext.Services.Scale);
                }
                return platformPart;
            }
            catch (Exception)
            {
                // The caught exception is not attached to the new one. Callers receive only the
                // model's location frame and the NormalInfo tab location.
                var ex = new LocationException();
                ex.SetLocationFrame(obj.GetLocationFrame());
                ex.SetTabItemLocation(QRCodeLocationTable.NormalInfo);
                throw ex;
            }
        }
    }
}
