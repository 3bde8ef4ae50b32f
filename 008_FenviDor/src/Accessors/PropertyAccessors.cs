using System.Collections.Generic;
using Torvoto.Core.Presentation;
using FenviDor.Build.Common.Abstractions;
using FenviDor.Build.Common.IotMqtt;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.BuildApplication.GraphicsBuilder;
using FenviDor.Common;
using FenviDor.Common.Hmi.GlobalSettings.IoTMqttSetting;
using FenviDor.Hmi.IOT;
using FenviDor.Hmi.Models;
using FenviDor.Library.Common;
using FenviDor.Library.Common.File;
using FenviDor.Library.Common.LocalMachine;
using FenviDor.Library.Common.Text;
using FenviDor.Models;
using FenviDor.Studio4CPush;
using Newtonsoft.Json;

namespace Accessors
{
    internal partial class PropertyAccessors
    {
        private object contextTag = null;
        /// <summary>
        /// Not initialized here, so this stays null until assigned.
        /// </summary>
        private List<MonitorPointBuilderInfo> monitorPointInfos;
        private List<InternalVariableBuilderInfo> internalVariableInfos;

        /// <summary>
        /// Static, so every PropertyAccessors in the AppDomain shares this one object; a plain
        /// object has only reference identity.
        /// </summary>
        private static object cachedFallbackName = new object();
    }
}
