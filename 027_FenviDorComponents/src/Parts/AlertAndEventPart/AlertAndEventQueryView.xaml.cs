/*
 * Connects the alert-and-event query view to the locating mechanism, so that a location path can
 * be resolved to a specific control on this view. Locate passes LocatingHelper.LocateOnViewLoaded
 * a factory. The factory maps location frames from the alert-and-event, CSV-export and PDF-export
 * tables to named elements of the view.
 */
using Torvoto.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// Interaction logic for AlertAndEventQueryView.xaml
    /// </summary>
    public partial class AlertAndEventQueryView : UserControl, ILocator
    {
        public AlertAndEventQueryView()
        {
            // InitializeComponent loads the XAML and fills the named element fields that the
            // Locate map reads. Without it, those fields stay null.
            InitializeComponent();
        }

       
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is passed as a lambda, so it is built only when the helper invokes it, not
            // when Locate is called. Each key must be distinct: the collection initializer calls
            // Add, and a repeated frame would throw ArgumentException. ExportPDFInfo maps to the
            // element named ExportPDF, not to one named ExportPDFInfo.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,()=>new Dictionary<IdentityLocationFrame, FrameworkElement>()
            {
                {AlertAndEventLocationTable.SearchControlRegisterAddress,this.SearchByControlRegisterSAS },
                {AlertAndEventLocationTable.RegisterBitAddress,this.RegisterBitAddress },
                {AlertAndEventLocationTable.SearchRegisterAddress,this.SearchRegisterAddress },
                {AlertAndEventLocationTable.ControlRegisterAddress,this.ControlRegisterAddress},
                {AlertAndEventLocationTable.ExportCSVInfo,this.ExportCSVInfo},
                {AlertAndEventLocationTable.ExportPDFInfo,this.ExportPDF},
                {ExportCSVLocationTable.TriggerRegisterAddress,this.TriggerRegisterAddress },
                {ExportCSVLocationTable.RegisterLocationAddress,this.RegisterLocationAddress },
                {ExportCSVLocationTable.ExportProgressAddress,this.ExportProgressAddress },
                {ExportCSVLocationTable.SubDirectoryAddress,this.SubDirectoryAddress },
                {ExportCSVLocationTable.CustomFileNameAddress,this.CustomFileNameAddress },
                {ExportPDFLocationTable.TriggerRegisterAddressPDF,this.TriggerRegisterAddressPDF },
                {ExportPDFLocationTable.RegisterLocationAddressPDF,this.RegisterLocationAddressPDF },
                {ExportPDFLocationTable.ExportProgressAddressPDF,this.ExportProgressAddressPDF },
                {ExportPDFLocationTable.SubDirectoryAddressPDF,this.SubDirectoryAddressPDF },
                {ExportPDFLocationTable.CustomFileNameAddressPDF,this.CustomFileNameAddressPDF },
            });
        }
    }
}
