/*
 * Turns a stored list of switch action data into a list of bindable action info objects. Load
 * walks the data list in order and checks each entry's concrete type. For each match it resolves
 * the matching info type from the injected resolver, calls that object's own Load and adds the
 * result to this list. Bit, word, data-transfer and recipe-transfer actions also receive the
 * device and address-label services, while window-operation and function-key actions are loaded
 * from their data alone.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Core.Extensions;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Switch.BitSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.DataTransferSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction;
using FenviDor.Hmi.Components.Parts.Switch.RecipeTransferSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Model;

// ReSharper disable once CheckNamespace
namespace FenviDor.Hmi.Components.Parts.Switch
{
    /// <summary>
    /// 用于绑定数据的动作信息列表
    /// </summary>
    public class SwitchActionInfoList : DataModelListBase<SwitchActionInfoList, ISwitchActionBase, SwitchActionDataList>
    {
        /// <summary>
        /// Source of the per-type info objects created in Load.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        public SwitchActionInfoList([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Returns this same list so the call can be chained, as in SwitchSettingsInfo, where a
        /// resolved list is loaded and assigned in one expression.
        /// </summary>
        public SwitchActionInfoList Load([NotNull] SwitchActionDataList dataList, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            if (deviceService == null) throw new ArgumentNullException(nameof(deviceService));
            if (addressLabelService == null) throw new ArgumentNullException(nameof(addressLabelService));
            // All three arguments are checked before Data is set or any item is added, so a null
            // argument throws ArgumentNullException and leaves the list unchanged.
            Data = dataList ?? throw new ArgumentNullException(nameof(dataList));
            // Every Add below runs inside the SuppressSyncData scope, which is disposed when the
            // loop ends, even if one of the Load calls throws.
            using (SuppressSyncData)
            {
                // An empty data list gives an empty info list; entries keep the data list's order,
                // so [bit, word] gives a bit info at index 0 and a word info at index 1.
                foreach (var d in dataList)
                {
                    #region Load每个动作
                    // The first matching type test wins, and an entry of a type not tested here is
                    // skipped without error, so the info list can be shorter than the data list.
                    if (d is BitSwitchActionData)
                    {
                        Add(_resolver.Resolve<BitSwitchActionInfo>().Load(d as BitSwitchActionData, deviceService, addressLabelService));
                    }
                    else if (d is WordSwitchActionData)
                    {
                        Add(_resolver.Resolve<WordSwitchActionInfo>().Load(d as WordSwitchActionData, deviceService, addressLabelService));
                    }
                    else if (d is WindowOperSwitchActionData)
                    {
                        // Window-operation and function-key info objects are loaded without the
                        // device or label service.
                        Add(_resolver.Resolve<WindowOperSwitchActionInfo>().Load(d as WindowOperSwitchActionData));
                    }
                    else if (d is FunctionKeySwitchActionData)
                    {
                        Add(_resolver.Resolve<FunctionKeySwitchActionInfo>().Load(d as FunctionKeySwitchActionData));
                    }
                    else if (d is DataTransferSwitchActionData)
                    {
                        Add(_resolver.Resolve<DataTransferSwitchActionInfo>().Load(d as DataTransferSwitchActionData, deviceService, addressLabelService));
                    }
                    else if (d is RecipeTransferSwitchActionData)
                    {
                        Add(_resolver.Resolve<RecipeTransferSwitchActionInfo>().Load(d as RecipeTransferSwitchActionData, deviceService, addressLabelService));
                    }
                    else if (d is RecipeTransferSwitchActionData)
                    {
                        Add(_resolver.Resolve<RecipeTransferSwitchActionInfo>().Load(d as RecipeTransferSwitchActionData, deviceService, addressLabelService));
                    }
                    #endregion
                }
            }
            return this;
        }
    }

}
