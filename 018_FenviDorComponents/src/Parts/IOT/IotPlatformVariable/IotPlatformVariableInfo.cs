/*
 * Carries a platform's collection of IoT variables as a CSLA child object. The collection is an
 * ObservableCollection, so bound views see items being added or removed, and CreateAsChild runs
 * Child_Create, which starts the collection empty rather than null.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Components.Parts.IOT.IotPlatformVariable
{
    public class IotPlatformVariableInfo:XmlModelBase<IotPlatformVariableInfo>
    {
        public static readonly PropertyInfo<ObservableCollection<IotVariableInfo>> IoTVariableInfoProperty =
                   RegisterProperty<ObservableCollection<IotVariableInfo>>(d => d.IoTVariableInfo);

        public ObservableCollection<IotVariableInfo> IoTVariableInfo
        {
            get { return GetProperty(IoTVariableInfoProperty); }
            set
            {
                SetProperty(IoTVariableInfoProperty, value);
            }
        }

        public static IotPlatformVariableInfo CreateAsChild()
        {
            return DataPortal.CreateChild<IotPlatformVariableInfo>();
        }

        /// <summary>
        /// Objects built through CreateAsChild can have items added to IoTVariableInfo without a
        /// null check.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        protected override void Child_Create()
        {
            IoTVariableInfo=new ObservableCollection<IotVariableInfo>();
        }
    }
}
