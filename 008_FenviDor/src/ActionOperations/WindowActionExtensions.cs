/*
 * Turns one action model into a WrapperPacket whose list holds up to four ArrayPacket entries, one
 * for each flag the model sets: macro, bit write, word write, then popup window.
 * BuildWindowActions drives the work. Every helper either casts the action to
 * ExtendedPropertyActionModel and reads one member, or forwards its arguments to ActionInvoker.
 * The four service objects reach only the bit and word builders, and the window service reaches
 * only the popup builder. No state is kept between calls.
 */
using System.Runtime.CompilerServices;

namespace ActionOperations
{
    using System;

    internal static class WindowActionExtensions
    {
        /// <summary>
        /// The flags are checked one by one, so one action can yield zero to four packets. For
        /// example, an action with IsMacro and IsPopupWindow set and both address flags clear gives
        /// two packets, the macro packet first and the window packet second. The action itself is
        /// not null-checked; a null or non-model action fails at the first helper's cast or
        /// property read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WrapperPacket BuildWindowActions(this object action,
            object registerLibService,
            [Torvoto.Annotations.NotNullAttribute] WindowBuildResolver windowService,
            object deviceService,
            object addressLabelService,
            object licenseService)
        {
            // Only these two services are checked, and before any flag is read, so a missing one
            // throws even for an action that would add nothing. deviceService, addressLabelService
            // and licenseService are passed on unchecked.
            if (registerLibService == null)
            {
                throw new System.ArgumentNullException(
                    nameof(registerLibService));
            }

            if (windowService == null)
            {
                throw new System.ArgumentNullException(
                    nameof(windowService));
            }

            // Inner is created as an ItemCollection, but each add below casts it to
            // SerializableList<ArrayPacket>. ItemCollection has to convert to that type, or the
            // first add throws InvalidCastException.
            WrapperPacket result = new WrapperPacket { Inner = new ItemCollection() };

            if (IsMacroAction(action))
            {
                ArrayPacket macroAction =
                    (ArrayPacket)ToServiceKey(GetMacroId(action));

                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add(
                    macroAction);
            }

            // The returned object is cast to ArrayPacket, which throws if the builder hands back
            // another type.
            if (IsBitAddressAction(action))
            {
                ArrayPacket bitAction =
                    (ArrayPacket)CreateBitSwitch(
                        GetBitAddress(action),
                        GetBitValue(action),
                        registerLibService,
                        deviceService,
                        addressLabelService,
                        licenseService);

                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add(
                    bitAction);
            }

            // GetWordValue yields a double, which is boxed when it reaches the object parameter of
            // CreateWordSwitch.
            if (IsWordAddressAction(action))
            {
                ArrayPacket wordAction = (ArrayPacket)CreateWordSwitch(
                    GetWordAddress(action),
                    GetWordValue(action),
                    registerLibService,
                    deviceService,
                    addressLabelService,
                    licenseService);

                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add(
                    wordAction);
            }

            // The popup packet comes last, built from the model's WindowId with false always
            // passed as the third argument.
            if (IsPopupWindowAction(action))
            {
                ArrayPacket windowAction =
                    ActionInvoker.CreateWindowAction(
                        GetWindowId(action),
                        windowService,
                        false);

                ((App.Serialization.SerializableList<ArrayPacket>)result.Inner).GetItems().Add(
                    windowAction);
            }

            // An action with no flags set returns an empty list, not null.
            return result;
        }

        /// <summary>
        /// Readers like this one cast the boxed action back to the model. NoInlining keeps each
        /// helper as its own call that the JIT does not fold into its caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsMacroAction(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).IsMacro;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetMacroId(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).MacroID;
        }

        /// <summary>
        /// Returns ActionInvoker's macro action for the id, which the caller casts to ArrayPacket.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToServiceKey(Guid macroId)
        {
            return ActionInvoker.CreateMacroAction(macroId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBitAddressAction(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).IsBitAddr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBitAddress(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).BitAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Configurations.SwitchType GetBitValue(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).BitValue;
        }

        /// <summary>
        /// Forwards all six arguments, in the same order and unchecked, to
        /// ActionInvoker.CreateBitSwitch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBitSwitch(object address,
            FenviDor.Hmi.Configurations.SwitchType value,
            object registerLibService,
            object deviceService,
            object addressLabelService,
            object licenseService)
        {
            return ActionInvoker.CreateBitSwitch(
                address,
                value,
                registerLibService,
                deviceService,
                addressLabelService,
                licenseService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsWordAddressAction(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).IsWordAddr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWordAddress(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).WordAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetWordValue(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).WordValue;
        }

        /// <summary>
        /// Forwards to ActionInvoker.CreateWordAction, the same builder the notice code uses for
        /// word packets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateWordSwitch(object address,
            object value,
            object registerLibService,
            object deviceService,
            object addressLabelService,
            object licenseService)
        {
            return ActionInvoker.CreateWordAction(
                address,
                value,
                registerLibService,
                deviceService,
                addressLabelService,
                licenseService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPopupWindowAction(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).IsPopupWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetWindowId(object action)
        {
            return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyActionModel)(action)).WindowId;
        }
    }
}
