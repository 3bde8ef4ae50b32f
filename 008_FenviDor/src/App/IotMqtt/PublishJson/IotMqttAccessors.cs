/*
 * Declares part of a partial class that keeps two object fields.
 */
namespace App.IotMqtt.PublishJson
{
    using System.Collections.Generic;
    using Caliburn.Micro;
    using Csla;
    using System.Windows;
    using FenviDor.Models;
    using FenviDor.Hmi.Models;

    internal partial class IotMqttAccessors
    {
        /// <summary>
        /// Each instance holds its own value.
        /// </summary>
        private object userState;
        /// <summary>
        /// Static, so every instance shares one value.
        /// </summary>
        private static object cachedValue;
    }
}
