/*
 * Describes one IoT variable, with its addressing, device and type details, as a CSLA model. Most
 * members are plain auto-properties that hold values as given. Only IsSelected is a registered
 * property, so only its changes pass through GetProperty/SetProperty and raise change notification
 * for bindings.
 */
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Parts.IOT.IotPlatformVariable
{
    public class IotVariableInfo : XmlModelBase<IotVariableInfo>
    {
        public int Id { get; set; }
        public string VariableName { get; set; }
        public bool IsArray { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
        public string NodeId { get; set; }
        public string OPCUAId { get; set; }
        public string CfgUUID { get; set; }
        public string IPAddrA { get; set; }
        public string IPAaddrB { get; set; }
        public string ReduFlag { get; set; }
        public string Index_Z { get; set; }
        public string BitOffset { get; set; }
        public string Offset { get; set; }
        public string IsSafety { get; set; }
        public string DeviceName { get; set; }
        public string DeviceId { get; set; }
        public string DataType { get; set; }
        public string Comment { get; set; }
        public string AccessRight { get; set; }
        public string AttributeType { get; set; }

        /// <summary>
        /// Registered, unlike the members above, so setting it in code raises PropertyChanged for
        /// bound views.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }
    }
}
