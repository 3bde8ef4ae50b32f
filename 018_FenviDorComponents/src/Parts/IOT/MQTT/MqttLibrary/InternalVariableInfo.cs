using System;

using Csla;

using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.IotMqtt.MqttLibraryDto;
using FenviDor.Model;
using System.Reflection;
using Csla.Rules;

using Torvoto.Annotations;
using Csla.Rules.CommonRules;

using FenviDor.Hmi.Address;
using FenviDor.Components.Parts.IOT.MQTT.TypeExtension;

namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    /// <summary>
    /// InternalVariableInfo (editable child object).
    /// </summary>
    public class InternalVariableInfo : XmlModelBase<InternalVariableInfo>
    {
        #region Business Properties


        /// <summary>
        /// Maintains metadata about <see cref="Id"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        /// <summary>
        /// 获取或设置 ID。
        /// </summary>
        public int Id
        {
            get { return GetProperty<int>(IdProperty); }
            set { SetProperty<int>(IdProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="IsChecked"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);
        /// <summary>
        /// 获取或设置是否选择。
        /// </summary>
        public bool IsChecked
        {
            get { return GetProperty<bool>(IsCheckedProperty); }
            set { SetProperty<bool>(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Function"/> property.
        /// </summary>
        public static readonly PropertyInfo<FunctionType> FunctionProperty = RegisterProperty<FunctionType>(c => c.Function);
        /// <summary>
        /// 获取或设置内部变量的功能类型。
        /// </summary>
        public FunctionType Function
        {
            get { return GetProperty<FunctionType>(FunctionProperty); }
            set { SetProperty<FunctionType>(FunctionProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Name"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// 获取或设置内部变量的名称。
        /// </summary>
        public string Name
        {
            get { return GetProperty<string>(NameProperty); }
            set { SetProperty<string>(NameProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="DataType"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>(c => c.DataType);
        /// <summary>
        /// 获取或设置内部变量的数据类型。
        /// </summary>
        public string DataType
        {
            get { return GetProperty<string>(DataTypeProperty); }
            set { SetProperty<string>(DataTypeProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Describe"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> DescribeProperty = RegisterProperty<string>(c => c.Describe);
        /// <summary>
        /// 获取或设置内部变量的描述。
        /// </summary>
        public string Describe
        {
            get { return GetProperty<string>(DescribeProperty); }
            set { SetProperty<string>(DescribeProperty, value); }
        }

        #endregion

        #region De/Serialization Notification

        /// <summary>
        /// Called when a property value is changing.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanging(string propertyName)
        {

            base.OnPropertyChanging(propertyName);
        }

        /// <summary>
        /// Called when a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="InternalVariableInfo"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="InternalVariableInfo"/> object.</returns>
        public static InternalVariableInfo CreateAsChild()
        {
            // Goes through the data portal so Child_Create runs and every property gets its
            // default.
            return DataPortal.CreateChild<InternalVariableInfo>();
        }

        /// <summary>
        /// Called when creating.
        /// </summary>
        [UsedImplicitlyAttribute]
        [Obfuscation]
        protected override void Child_Create()
        {
            // Defaults are set without rules or change notification, so a new object is not marked
            // dirty by its own setup.
            using (BypassPropertyChecks)
            {
                // Id starts at 0; no unique Id is handed out here, so the caller must assign one
                // if it needs one.
                Id = 0;
                // New internal variables default to the Publishmonitorin function.
                Function = FunctionType.Publishmonitorin;
                // Strings start empty rather than null, so later code can compare or save them
                // without null checks.
                Name = "";
                DataType = "";
                Describe = "";
            }
            // call base class
            base.Child_Create();
        }
        /// <summary>
        /// Factory method. Loads a <see cref="InternalVariableInfo"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="InternalVariableInfo"/> object.</returns>
        public static InternalVariableInfo FetchAsChild(InternalVariableDto internalVariableDto)
        {
            // Passes the DTO to the data portal, which calls Child_Fetch with it.
            return DataPortal.FetchChild<InternalVariableInfo>(internalVariableDto);
        }
        /// <summary>
        /// Called when fetching.
        /// </summary>
        /// <param name="internalVariableDto">The DTO to load from.</param>
        [Obfuscation]
        [UsedImplicitlyAttribute]
        private void Child_Fetch(InternalVariableDto internalVariableDto)
        {
            // A missing DTO is a caller error, so it fails here instead of leaving a half-loaded
            // object.
            if (internalVariableDto == null)
                throw new ArgumentNullException("internalVariableDto");

            using (BypassPropertyChecks)
            {
                Id = internalVariableDto.Id;
                // The function type is converted through IotMqttDtoToForm; Save uses the matching
                // ToDto conversion so a load and save round trip keeps the value.
                Function = TypeExtension.IotMqttDtoToForm.FunctionTypeFromDto(internalVariableDto.FunctionDto);
                // String values are copied as they are, so a null in the DTO stays null here.
                Name = internalVariableDto.Name;
                DataType = internalVariableDto.DataType;
                Describe = internalVariableDto.Describe;
            }
        }

        /// <summary>
        /// Writes the values of the <see cref="InternalVariableInfo"/> object to the given DTO.
        /// </summary>
        /// <param name="internalVariableDto">The DTO to write to.</param>
        public void Save(InternalVariableDto internalVariableDto)
        {
            // Save writes into a DTO the caller supplies and never creates one.
            if (internalVariableDto == null)
                throw new ArgumentNullException("internalVariableDto");

            // IsChecked is not written to the DTO and is not read in Child_Fetch, so it is lost on
            // a save and reload.
            internalVariableDto.Id = Id;
            internalVariableDto.FunctionDto = TypeExtension.IotMqttDtoToForm.FunctionTypeToDto(Function);
            internalVariableDto.Name = Name;
            internalVariableDto.DataType = DataType;
            internalVariableDto.Describe = Describe;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="InternalVariableInfo"/> object.
        /// </summary>
        public InternalVariableInfo()
        {
            // Use factory methods and do not use direct creation.
        }

        #endregion
    }
}
