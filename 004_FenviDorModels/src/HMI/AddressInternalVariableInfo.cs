/*
 * Defines a child model for one internal-variable entry with six properties: id, checked flag,
 * function, name, data type and description. Each property is stored through a registered
 * PropertyInfo. CreateAsChild goes through the data portal, which runs Child_Create to set the
 * defaults.
 */
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Model;

namespace FenviDor.Models.HMI {
    public class AddressInternalVariableInfo : XmlModelBase<AddressInternalVariableInfo> {
        public int Id {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public bool IsChecked {
            get { return GetProperty(IsCheckedProperty); }
            set { SetProperty(IsCheckedProperty, value); }
        }

        public AddressFunctionType Function {
            get { return GetProperty(FunctionProperty); }
            set { SetProperty(FunctionProperty, value); }
        }

        public string Name {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public string DataType {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public string Describe {
            get { return GetProperty(DescribeProperty); }
            set { SetProperty(DescribeProperty, value); }
        }

        /// <summary>
        /// These static registrations back the properties above. GetProperty and SetProperty read
        /// and write through them, and SetProperty also raises change notification.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);
        public static readonly PropertyInfo<AddressFunctionType> FunctionProperty = RegisterProperty<AddressFunctionType>(c => c.Function);
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>(c => c.DataType);
        public static readonly PropertyInfo<string> DescribeProperty = RegisterProperty<string>(c => c.Describe);


        public static AddressInternalVariableInfo CreateAsChild() {
            return DataPortal.CreateChild<AddressInternalVariableInfo>();
        }

        [UsedImplicitly]
        [Obfuscation]
        protected override void Child_Create() {
            // Defaults are set with property checks bypassed, so no authorization or rule checks
            // run on them. The function defaults to Publishmonitorin, and the strings default to
            // empty.
            using (BypassPropertyChecks) {
                Id = 0;
                Function = AddressFunctionType.Publishmonitorin;
                Name = "";
                DataType = "";
                Describe = "";
            }
            // The base Child_Create runs the business rules once the defaults are in place.
            base.Child_Create();
        }
    }
}
