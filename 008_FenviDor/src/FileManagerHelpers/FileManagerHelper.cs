/*
 * Turns a file-manager model into a FileManagerConfig, or into null when the model's
 * UseFileManager flag is off. BuildFileManagerConfig is the only public entry point, and each
 * other method is a one-line cast-and-read helper that it calls. Those helpers read settings from
 * FileManagerData and its FileManagerSettingData, and read services from the context's
 * ServiceContainer. The builder packs trigger bits into a FileManagerState and resolves the
 * trigger address through BindingFactory. It then either resolves a variable file-name address the
 * same way or copies the fixed format string byte by byte.
 */
using System;
using FenviDor.Hmi.Components.Parts.CustomFileManager;

namespace FileManagerHelpers
{
    internal static class FileManagerHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bcJHfFJWXFnoxIbdf9P.FileManagerConfig BuildFileManagerConfig(this object fileManagerData, object context)
        {
            bcJHfFJWXFnoxIbdf9P.FileManagerConfig config = null;
            // A disabled file manager yields null rather than an empty config, so callers must
            // check for null before using the result.
            if (!IsFileManagerEnabled(fileManagerData))
            {
                return config;
            }
            config = new bcJHfFJWXFnoxIbdf9P.FileManagerConfig();
            kvAMK0JRfE96iECLngD.FileManagerState state = new kvAMK0JRfE96iECLngD.FileManagerState();
            state.o8oG1rWoGo |= 0u;
            // Trigger bits come first: RisingEdge gives 32, FallingEdge gives 16, Change gives 48,
            // and any other trigger type gives 0.
            state.o8oG1rWoGo |= GetTriggerFlagsValue(GetFileManagerSetting(fileManagerData));
            // Bit 128 is added only when auto reset is on and the trigger is not Change. For
            // example, RisingEdge with auto reset gives 32 | 128 = 160, while Change with auto
            // reset stays at 48.
            state.o8oG1rWoGo |= ToUnsignedInt(IsAutoReset(GetFileManagerSetting(fileManagerData)) && GetTriggerType(GetFileManagerSetting(fileManagerData)) != TriggerType.Change ? 128 : 0);
            // The trigger address is resolved against the channel, device, address-label and
            // license services, in that parameter order.
            state.VhYGnIGo6h = ResolveText(GetTriggerAddress(GetFileManagerSetting(fileManagerData)), GetMosDataSource(GetServiceProvider(context)), GetSecondaryData(GetServiceProvider(context)), GetTertiaryData(GetServiceProvider(context)), GetWData(GetServiceProvider(context)));
            // A variable file name is resolved like the trigger address and stored in SmYGKidw6t.
            // Otherwise tkhGsAFjLR is filled from the fixed format string, so only one of the two
            // fields is set.
            if (UseVariableFileName(GetFileManagerSetting(fileManagerData)))
            {
                config.SmYGKidw6t = ResolveText(GetFileNameAddress(GetFileManagerSetting(fileManagerData)), GetMosDataSource(GetServiceProvider(context)), GetSecondaryData(GetServiceProvider(context)), GetTertiaryData(GetServiceProvider(context)), GetWData(GetServiceProvider(context)));
            }
            else
            {
                // The loop condition reads FileFormatStr and its Length again on every pass. A
                // null format string makes the Length read throw NullReferenceException.
                for (int index = 0; index < GetFormatLength(GetFileFormat(GetFileManagerSetting(fileManagerData))); index++)
                {
                    // At most 64 characters are copied, at indices 0 to 63, so a 70-character
                    // format keeps only its first 64. The byte cast keeps only the low 8 bits of
                    // each UTF-16 char.
                    if (index > 63)
                    {
                        break;
                    }
                    ((byte[])config.tkhGsAFjLR)[index] = (byte)GetFormatChar(GetFileFormat(GetFileManagerSetting(fileManagerData)), index);
                }
            }
            // The state is attached last, after the file-name branch, so every non-null config
            // carries it.
            config.agcGienoFc = state;
            return config;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint ComputeTriggerFlags(object setting)
        {
            uint flags = 0u;
            switch (GetTriggerType(setting))
            {
                case TriggerType.RisingEdge:
                    flags |= 32u;
                    break;
                case TriggerType.Change:
                    flags |= 48u;
                    break;
                case TriggerType.FallingEdge:
                    flags |= 16u;
                    break;
            }
            return flags;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFileManagerEnabled(object data)
        {
            // Any type other than FileManagerData throws InvalidCastException here, and a null
            // argument throws NullReferenceException when the property is read.
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerData)data).UseFileManager;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileManagerSetting(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerData)data).FileManagerSetting;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetTriggerFlagsValue(object setting)
        {
            return ComputeTriggerFlags(setting);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsAutoReset(object setting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerSettingData)setting).IsAutoReset;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static TriggerType GetTriggerType(object setting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerSettingData)setting).TriggerType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUnsignedInt(int value)
        {
            // Convert.ToUInt32 throws OverflowException for negative input, but its only caller
            // passes 128 or 0.
            return Convert.ToUInt32(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTriggerAddress(object setting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerSettingData)setting).TriggerAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceProvider(object container)
        {
            // Every service getter depends on this: the context's Services must be an AppServices
            // for their casts to succeed.
            return ((BuildContexts.ServiceContainer)container).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMosDataSource(object services)
        {
            return ((ServiceHost.AppServices)services).ChannelService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSecondaryData(object services)
        {
            return ((ServiceHost.AppServices)services).DeviceService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTertiaryData(object services)
        {
            return ((ServiceHost.AppServices)services).AddressLabelService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWData(object services)
        {
            return ((ServiceHost.AppServices)services).LicenseService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveText(object address, object channels, object devices, object labels, object license)
        {
            return ColorFactories.BindingFactory.hdM8vF0KLk(address, channels, devices, labels, license);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UseVariableFileName(object setting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerSettingData)setting).UseVariableFileName;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileNameAddress(object setting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerSettingData)setting).FileNameAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileFormat(object setting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerSettingData)setting).FileFormatStr;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetFormatChar(object format, int index)
        {
            // Indexing follows string rules, so an index at or past Length throws. The caller
            // keeps the index below GetFormatLength.
            return ((string)format)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetFormatLength(object format)
        {
            return ((string)format).Length;
        }
    }
}
