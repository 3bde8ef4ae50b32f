/*
 * Converts a file-manager part's settings into a CustomFile build structure, or null when the file
 * manager is disabled. BuildCustomFile packs the trigger type and auto-reset choice into a bit
 * flag via GetTriggerMode and compiles the trigger address through the context's services. It then
 * fills either a compiled file-name address or a byte copy of the fixed format string. Both object
 * parameters are cast, so they must be FileManagerData and IBuildContext.
 */
using System;
using SharpDevelop = ICSharpCode.SharpDevelop;
using Core = ICSharpCode.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using System.Windows;
using BuildContexts;
using AddressCompiler;
using TriggerType = FenviDor.Hmi.Components.Parts.CustomFileManager.TriggerType;

namespace CustomFileBuilding
{
    internal static class CustomFileBuilder
    {


        /// <summary>
        /// CustomFileを取得する
        /// </summary>
        /// <param name="fileManager"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static CustomFile BuildCustomFile(this object fileManager, object context)
        {
            // Callers must handle null, because a disabled file manager yields no CustomFile at
            // all.
            if (((FileManagerData)fileManager).UseFileManager == false)
            {
                return null;
            }
            var fileSetting = ((FileManagerData)fileManager).FileManagerSetting; 
            // The service bundle is fetched once and reused for both address compilations, so both
            // resolve against the same register table, project, labels, tag library and session
            // cache.
            var s = ((IBuildContext)context).Services;
            var file = new CustomFile();
            CondTrig trig = new CondTrig();
            trig._flag |= GetTriggerMode(fileSetting); 
            // Auto reset is set only for one-edge triggers, e.g. OnOff with auto reset
            // gives 16 | 128 = 144.
            trig._flag |= Convert.ToUInt32(fileSetting.IsAutoReset && fileSetting.TriggerType != TriggerType.TwoWay? (1 << 7):0); 
            trig._x = RegisterCompiler.BuildAddressValue(fileSetting.TriggerAddress, s.RegisterTableService(), s.HmiProjectService(), s.AddressLabelService(), s.DeviceTagLibraryService(), s.SessionCache(), false);
            // Only one naming source is filled: with a variable name, _format stays as the
            // constructor left it; otherwise _fileName is never set.
            if (fileSetting.UseVariableFileName)
            {
                file._fileName = RegisterCompiler.BuildAddressValue(fileSetting.FileNameAddress, s.RegisterTableService(), s.HmiProjectService(), s.AddressLabelService(), s.DeviceTagLibraryService(), s.SessionCache(), false);
            }
            else
            {
                for (int i = 0; i < fileSetting.FileFormatStr.Length; i++)
                {
                    // The copy stops after indices 0 to 63, so a 70-character format string keeps
                    // only its first 64 characters.
                    if (i > 63)
                    {
                        break; 
                    }
                    // Each char is narrowed to a byte that keeps only its low 8 bits, so
                    // characters above U+00FF are not stored intact.
                    file._format[i] = (byte)(fileSetting.FileFormatStr[i]);
                }
            }
            file._trig = trig; 
            return file; 
        }


        /// <summary>
        /// OnOff (falling edge) sets bit 4 (16), TwoWay sets bits 4 and 5 (48), OffOn (rising edge) sets bit 5
        /// (32); any other type gives 0.
        /// </summary>
        static uint GetTriggerMode(FileManagerSettingData fileSetting)
        {
            uint ret = 0; 
            switch (fileSetting.TriggerType)
            {
                case TriggerType.OnOff:
                    ret |= 16;
                    break;
                case TriggerType.TwoWay:
                    // TwoWay sets both edge bits, which is why BuildCustomFile adds no auto-reset
                    // bit for it.
                    ret |= (1 << 4) | (1 << 5) ;
                    break;
                case TriggerType.OffOn:
                    ret |= (1 << 5) ;
                    break;
                default:
                    break;
            }
            return ret; 
        }

    }
}
