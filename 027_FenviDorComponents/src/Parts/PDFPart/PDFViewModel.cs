/*
 * Conductor for a PDF component's property dialog. The constructor adds three tabs: general
 * settings, dynamic graphics and conditional display settings, each bound to part of the PDFInfo
 * model. GetTitleName supplies the dialog title. LocateItem maps a tab location frame to the
 * matching tab by searching Items by type, and passes any other frame to the base lookup.
 */
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using ImmutableKeyAttribute = Torvoto.ImmutableKeyAttribute;
using System.Linq;
using System;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;

namespace FenviDor.Components.Parts.PDFPart
{
    /// <summary>
    /// PDF显示
    /// </summary>
    [ImmutableKey("PDFView")]
    public class PDFViewModel : ComponentConductorBase<PDFInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PDFViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public PDFViewModel(PDFInfo model):base(model)
        {
            // base(model) has already run by this point, so this check guards the tab setup below,
            // which reads Model.
            if (model == null) { throw new ArgumentNullException("model"); }

			// Unlike the pipeline and QR code conductors shown here, this one sets AutoComputeSize
			// to false.
			AutoComputeSize = false;

            // LocateItem finds these tabs by type rather than by index, so their order can change
            // without breaking locating.
            Items.Add(new PDFNormalViewModel(Model.NormalInfo));
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo, false));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
        }

        protected override string GetTitleName()
        {
            return "${res:HMI_Component_PDF}".Parse();
        }

        #region Implementation of ILocator.
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == PDFLocationTable.NormalInfo)
            {
                // First throws if no item of that type exists; the constructor always adds one of
                // each.
                return Items.First(t => t is PDFNormalViewModel);
            }
            if (locationFrame == PDFLocationTable.DisplaySetting)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            if (locationFrame == PDFLocationTable.DynamicGraphInfo)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }
            return base.LocateItem(locationFrame);
        }
        #endregion
    }
}
