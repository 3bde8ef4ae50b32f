/*
 * Builds the property editor for a VNC client component as a conductor with two tabs. One is a
 * normal-settings view model resolved from the IoC container and loaded from the model's normal
 * settings, using the current project's device and address-label services. The other is a
 * display-settings tab. LocateItem maps a location frame to the matching tab and hands any other
 * frame to the base conductor.
 */
using System.Windows;
using FenviDor.Components.Parts;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.View;
using Caliburn.Micro;
using System.Linq;
namespace FenviDor.Components.Parts.VNCClientPart
{
    [ImmutableKey("VNCClientView")]
    public class VNCClientViewModel : ComponentConductorBase<VNCClientInfo>
    {
        public VNCClientViewModel(VNCClientInfo model)
            : base(model)
        {
            // Added before the display-settings tab, so it is the first entry in Items.
            Items.Add(GetVNCClientNormalViewModel(model, HmiServices.ProjectService.CurrentProject));
            Items.Add(new Components.Parts.DisplaySettingsWithConditionViewModel(Model.DisplaySettings));
        }
        protected override string GetTitleName()
        {
            return ICSharpCode.Core.StringParser.Parse("${res:HMI_Component_VNCClient}");
        }
        protected override object CreateView()
        {
            return new ConductorBaseView(false);
        }
        /// <summary>
        /// The project must not be null, since its services supply the device and address-label
        /// lookups used to load NormalSettings into a freshly resolved info object.
        /// </summary>
        private static Hmi.Components.Parts.VNCClientPart.VNCClientNormalViewModel GetVNCClientNormalViewModel(VNCClientInfo model, [NotNull]IHmiProject project)
        {
            var normalViewModel = IoC.Resolve<Hmi.Components.Parts.VNCClientPart.VNCClientNormalViewModel>();
            normalViewModel.Model = IoC.Resolve<Hmi.Components.Parts.VNCClientPart.VNCClientNormalInfo>().Load(model.NormalSettings, project.Services.DeviceService, project.Services.AddressLabelService);
            return normalViewModel;
        }
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == VNCClientLocationTable.NormalSettings)
            {
                // First throws if no item of this type exists; the constructor adds exactly one of
                // each type, which this lookup relies on.
                return Items.First(t => t is Hmi.Components.Parts.VNCClientPart.VNCClientNormalViewModel);
            }
            if (locationFrame == VNCClientLocationTable.DisplaySettings)
            {
                return Items.First(t => t is Components.Parts.DisplaySettingsWithConditionViewModel);
            }
            return base.LocateItem(locationFrame);
        }
    }
}
