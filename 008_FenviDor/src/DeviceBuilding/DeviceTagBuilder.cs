#pragma warning disable 1591
// ReSharper disable All
namespace DeviceBuilding
{
    using System;

    /// <summary>
    /// Builds the device tag table.
    /// </summary>
    internal class DeviceTagBuilder
    {
        private readonly Torvoto.Services.IStringParser stringParser;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTagBuilder" /> class.
        /// </summary>
        /// <param name="stringParser">The string parser.</param>
        /// <exception cref="System.ArgumentNullException">stringParser</exception>
        public DeviceTagBuilder([Torvoto.Annotations.NotNullAttribute()] Torvoto.Services.IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new System.ArgumentNullException("stringParser");
            }
            this.stringParser = stringParser;
        }

        /// <summary>
        /// Builds the device tags of the specified build context.
        /// </summary>
        /// <param name="buildContext">The build context.</param>
        /// <returns>DeviceTagCollection.</returns>
        /// <exception cref="System.ArgumentNullException">buildContext</exception>
        [Torvoto.Annotations.NotNullAttribute()]
        public DeviceTagCollection Build([Torvoto.Annotations.NotNullAttribute()] ServiceHost buildContext)
        {
            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }
            try
            {
                var toReturn = new DeviceTagCollection();
                // Device tag ids start at 1 and follow the order of the project's device tag
                // collection.
                uint id = 0;
                var services = buildContext.Services;
                foreach (var parameter in ((CollectionContracts.IItemCollection)services.DeviceTags).GetItems())
                {
                    id++;
                    // The read-only flag comes from each parameter, so every tag keeps its own
                    // access mode.
                    toReturn.GetTags().Add(new TagItem<DeviceTagDescriptor>(id, BindingFactory.Create(parameter, services.FormulaRepository, services.ProjectSdk, services.AddressLabelService, parameter.IsReadOnly())));
                }
                return toReturn;
            }
            catch (Exception)
            {
                // Any exception becomes a BuildFailure that opens the Devices location on the Com1
                // tab. The original exception is dropped.
                var failure = new BuildFailure();
                failure.SetTabLocation(FenviDor.Hmi.Models.Device.DeviceLocationTable.Com1);
                failure.SetIdentityLocation(FenviDor.Hmi.Locating.RootLocationTable.Devices);
                throw failure;
            }
        }

        /// <summary>
        /// 创建翻译参数
        /// </summary>
        /// <param name="tags">The tag collection to fill.</param>
        /// <param name="addresses">The addresses.</param>
        /// <param name="formulaRepository">The formula repository.</param>
        /// <param name="projectSdk">The project sdk.</param>
        /// <param name="addressLabelService">The address label service.</param>
        /// <exception cref="System.ArgumentNullException">addresses</exception>
        public void AddTags(DeviceTagCollection tags, [Torvoto.Annotations.NotNullAttribute()] System.Collections.Generic.IDictionary<AddressModel, int> addresses, IFormulaRepository formulaRepository, IProjectSdk projectSdk, FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService addressLabelService)
        {
            if (addresses == null)
            {
                throw new System.ArgumentNullException("addresses");
            }
            // The ids are used exactly as given by the dictionary values, cast to uint, so a
            // negative value wraps to a large number. The tags are added in the dictionary's
            // enumeration order, not sorted by id.
            foreach (var task in addresses)
            {
                // Each address is marked read-only or writable from its own IsReadOnly, in the
                // same way as Build does.
                tags.GetTags().Add(new TagItem<DeviceTagDescriptor>((uint)task.Value, BindingFactory.Create(task.Key, formulaRepository, projectSdk, addressLabelService, task.Key.IsReadOnly())));
            }
        }
    }

}
