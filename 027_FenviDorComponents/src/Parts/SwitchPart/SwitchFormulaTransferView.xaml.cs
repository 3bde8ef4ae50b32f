/*
 * Code-behind for the switch formula transfer action view. Its Locate method maps each formula
 * transfer location frame to the matching named address control and passes that map to
 * LocatingHelper.LocateOnViewLoaded. A caller can then point the user to a specific address field.
 * The five controls are the PLC address, notice address, PLC source address, formula address and
 * formula source address boxes defined in the markup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Interaction logic for SwitchFormulaTransferView.xaml
    /// </summary>
    public partial class SwitchFormulaTransferView : ILocator
    {
        public SwitchFormulaTransferView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // A null locatingContext throws ArgumentNullException here, before the helper is
            // called or any task is created.
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // The map is passed as a lambda, so the dictionary of frames and controls is built
            // only when the helper calls it. Every frame maps to a control with the same name as
            // the frame, which keeps the map easy to check when a frame or control is added.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                                                                                                {
                                                                                                    {
                                                                                                        SwitchFormulaTransferLocationTable.PLCAddress,
                                                                                                        PLCAddress
                                                                                                    },
                                                                                                    {
                                                                                                        SwitchFormulaTransferLocationTable.NoticeAddress,
                                                                                                        NoticeAddress
                                                                                                    },
                                                                                                    {
                                                                                                        SwitchFormulaTransferLocationTable.PLCSourceAddress,
                                                                                                        PLCSourceAddress
                                                                                                    },
                                                                                                    {
                                                                                                        SwitchFormulaTransferLocationTable.FormulaAddress,
                                                                                                        FormulaAddress
                                                                                                    },
                                                                                                    {
                                                                                                        SwitchFormulaTransferLocationTable.FormulaSourceAddress,
                                                                                                        FormulaSourceAddress
                                                                                                    }
                                                                                                });
        }
    }
}
