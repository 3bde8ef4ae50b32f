/*
 * Conductor for the code component's property dialog, which covers QR codes and bar codes. It adds
 * a general tab, a dynamic graphics tab and a conditional display settings tab over parts of
 * QRCodeInfo. GetTitleName gives the dialog title. LocateItem returns the tab for a location frame
 * by searching Items by type, and passes other frames to the base lookup.
 */
using System;
using System.Linq;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using Caliburn.Micro;
using Csla;
namespace FenviDor.Components.Parts.QRCodePart
{
    /// <summary>
    /// QR码
    /// </summary>
    public class QRCodeViewModel : ComponentConductorBase<QRCodeInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QRCodeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public QRCodeViewModel(QRCodeInfo model) : base(model)
        {
            // base(model) has already run by this point, so this check guards the tab setup below,
            // which reads Model.
            if (model == null) { throw new ArgumentNullException("model"); }

            // Order here only sets tab order, since LocateItem finds each tab by type.
            Items.Add(new QRCodeNormalViewModel(Model.NormalInfo));
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo,false));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
        }

        protected override string GetTitleName()
        {
            return "${res:HMI_Component_CodeTypes}".Parse();
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == QRCodeLocationTable.NormalInfo)
            {
                // First throws InvalidOperationException if no tab of that type is present; the
                // constructor adds one of each.
                return Items.First(t => t is QRCodeNormalViewModel);
            }
            if (locationFrame == QRCodeLocationTable.DisplaySetting)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            if (locationFrame == QRCodeLocationTable.DynamicGraphInfo)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }
            return base.LocateItem(locationFrame);
        }
    }
}
