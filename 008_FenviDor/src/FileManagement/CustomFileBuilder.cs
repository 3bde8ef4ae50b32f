/*
 * Builds a CustomFile record and its CondTrig trigger from file-manager settings, and returns the
 * default CustomFile when the file manager is off. The trigger's flag bits come from the trigger
 * type and the auto-reset option. RegisterAddressBuilder turns the trigger address into a string,
 * using five services taken from the build context, and does the same for a variable file name.
 * Without a variable file name, the fixed format string is copied byte by byte into the record
 * instead. Each accessor casts an object argument to its model type.
 */
using System;
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using VariableFactories;


namespace FileManagement
{
    internal static class CustomFileBuilder
    {
        public static CustomFile BuildCustomFile(this object a, object b)
        {
            var customFile = default(CustomFile);
            var trigger = default(CondTrig);

            if (IsFileManagerEnabled(a))
            {
                customFile = new CustomFile();
                trigger = new CondTrig();

                // The trigger type sets the edge and level bits: BothEdge gives 16, BothLevel
                // gives 32, and Both gives 48, which is both bits together. Any other type adds
                // nothing.
                trigger._flag |= GetTriggerFlags(GetFileManagerSetting(a));
                // Bit 128 marks auto-reset but is set only when the type is not Both; for example,
                // BothEdge with IsAutoReset true gives 16 | 128 = 144.
                trigger._flag |= ConvertToUInt(GetIsAutoReset(GetFileManagerSetting(a)) && GetTriggerType(GetFileManagerSetting(a)) != TriggerType.Both ? 128 : 0);
                trigger._x = RegisterAddressBuilder.BuildAddressString(GetTriggerAddress(GetFileManagerSetting(a)), GetPrimaryResult(GetServices(b)), GetSecondaryResult(GetServices(b)), GetTertiaryResult(GetServices(b)), GetQuaternaryResult(GetServices(b)), GetQuinaryResult(GetServices(b)), false);

                // A variable file name and the fixed format are exclusive: with a variable name,
                // the _format bytes are left as the constructor made them.
                if (GetUseVariableFileName(GetFileManagerSetting(a)))
                {
                    customFile._fileName = RegisterAddressBuilder.BuildAddressString(GetFileNameAddress(GetFileManagerSetting(a)), GetPrimaryResult(GetServices(b)), GetSecondaryResult(GetServices(b)), GetTertiaryResult(GetServices(b)), GetQuaternaryResult(GetServices(b)), GetQuinaryResult(GetServices(b)), false);
                }
                else
                {
                    // Copies at most 64 characters, so longer format strings are cut off; a null
                    // format string throws here.
                    for (int j = 0; j < GetStringLength(GetFileFormatString(GetFileManagerSetting(a))) && j < 64; j++)
                    {
                        // The byte cast keeps only the low 8 bits of each UTF-16 character.
                        customFile._format[j] = (byte)GetFormatChar(GetFileFormatString(GetFileManagerSetting(a)), j);
                    }
                }

                // The trigger is attached after its flags and address are set.
                customFile._trig = trigger;
            }

            return customFile;
        }

        /// <summary>
        /// Maps the trigger type alone to its edge and level bits; the caller adds the auto-reset
        /// bit separately.
        /// </summary>
        private static uint GetTriggerFlagsCore(object a)
        {
            var ret = 0u;
            var trigType = GetTriggerType(a);

            switch (trigType)
            {
                case TriggerType.Both:
                    ret |= 48u;
                    break;
                case TriggerType.BothEdge:
                    ret |= 16u;
                    break;
                case TriggerType.BothLevel:
                    ret |= 32u;
                    break;
                default:
                    break;
            }

            return ret;
        }

        internal static bool IsFileManagerEnabled(object a)
        {
            return ((FileManagerData)a).UseFileManager;
        }

        internal static object GetFileManagerSetting(object a)
        {
            return ((FileManagerData)a).FileManagerSetting;
        }

        internal static uint GetTriggerFlags(object a)
        {
            return GetTriggerFlagsCore(a);
        }

        internal static bool GetIsAutoReset(object a)
        {
            return ((FileManagerSettingData)a).IsAutoReset;
        }

        internal static TriggerType GetTriggerType(object a)
        {
            return ((FileManagerSettingData)a).TriggerType;
        }

        /// <summary>
        /// Callers here pass only 0 or 128; a negative value would throw OverflowException.
        /// </summary>
        internal static uint ConvertToUInt(int a)
        {
            return Convert.ToUInt32(a);
        }

        internal static object GetTriggerAddress(object a)
        {
            return ((FileManagerSettingData)a).TriggerAddress;
        }

        internal static object GetServices(object a)
        {
            return ((BuildContext)a).Services;
        }

        /// <summary>
        /// These five getters feed RegisterAddressBuilder in the order given by their ordinal
        /// names.
        /// </summary>
        internal static object GetPrimaryResult(object a)
        {
            return ((StudioServiceContainer)a).GetTempStore();
        }

        internal static object GetSecondaryResult(object a)
        {
            return ((StudioServiceContainer)a).GetHmiProjectBuilder();
        }

        internal static object GetTertiaryResult(object a)
        {
            return ((StudioServiceContainer)a).GetAddressLabelService();
        }

        internal static object GetQuaternaryResult(object a)
        {
            return ((StudioServiceContainer)a).GetVariableResolver();
        }

        internal static object GetQuinaryResult(object a)
        {
            return ((StudioServiceContainer)a).GetTagLibraryUpdater();
        }

        internal static bool GetUseVariableFileName(object a)
        {
            return ((FileManagerSettingData)a).UseVariableFileName;
        }

        internal static object GetFileNameAddress(object a)
        {
            return ((FileManagerSettingData)a).FileNameAddress;
        }

        internal static object GetFileFormatString(object a)
        {
            return ((FileManagerSettingData)a).FileFormatStr;
        }

        internal static char GetFormatChar(object a, int b)
        {
            return ((string)a)[b];
        }

        internal static int GetStringLength(object a)
        {
            return ((string)a).Length;
        }
    }
}
