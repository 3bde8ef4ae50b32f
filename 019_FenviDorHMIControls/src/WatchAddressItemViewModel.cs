/*
 * Dialog view model for one watch-address item. The constructor rejects a null model and turns off
 * cancel confirmation. It then fills a map from watch data types to localized labels for the view
 * and sets a localized title. Locate queues the dialog to be shown, then runs the base locating.
 * OK closes with a true result.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using System.ComponentModel;
using System.Windows;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Controls
{
    public class WatchAddressItemViewModel : DialogScreenBase<WatchAddressItemInfo>
    {
        /// <summary>
        /// Holds 13 WatchAddressDataType entries, each paired with its localized label. It is
        /// filled once, in the constructor.
        /// </summary>
        public Dictionary<WatchAddressDataType, string> NumerberTypeCollection { get; set; }

        public WatchAddressItemViewModel([Torvoto.Annotations.NotNull]WatchAddressItemInfo model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            Model = model;
            ConfirmCancel = false;
            NumerberTypeCollection = new Dictionary<WatchAddressDataType, string>();
            InitNumerberTypeCollection();
            this.DisplayName = StringParser.Parse("${res:HMI_WatchTable_ItemTitle}");
        }

        /// <summary>
        /// Closes with a true dialog result; no validation is done here.
        /// </summary>
        public void OK()
        {
            TryClose(true);
        }

        #region private

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so this must run only once against an empty
        /// dictionary, as the constructor does.
        /// </summary>
        private void InitNumerberTypeCollection()
        {
            NumerberTypeCollection.Add(WatchAddressDataType.Int16, StringParser.Parse("${res:FenviDor.Components.Int16}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Uint16, StringParser.Parse("${res:FenviDor.Components.Uint16}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Int32, StringParser.Parse("${res:FenviDor.Components.Int32}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Uint32, StringParser.Parse("${res:FenviDor.Components.Uint32}"));
            NumerberTypeCollection.Add(WatchAddressDataType.BCD16, StringParser.Parse("${res:FenviDor.Components.BCD16}"));
            NumerberTypeCollection.Add(WatchAddressDataType.BCD32, StringParser.Parse("${res:FenviDor.Components.BCD32}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Hex16, StringParser.Parse("${res:FenviDor.Components.Hex16}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Hex32, StringParser.Parse("${res:FenviDor.Components.Hex32}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Binary16, StringParser.Parse("${res:FenviDor.Components.Binary16}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Binary32, StringParser.Parse("${res:FenviDor.Components.Binary32}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Float, StringParser.Parse("${res:FenviDor.Components.Float}"));
            NumerberTypeCollection.Add(WatchAddressDataType.Double, StringParser.Parse("${res:FenviDor.Components.Double}"));
            // Unlike the numeric types above it, the string type uses a WatchAddress resource key
            // instead of a FenviDor.Components one.
            NumerberTypeCollection.Add(WatchAddressDataType.String, StringParser.Parse("${res:WatchAddress_StringDataType}"));
        }

        #endregion

        #region Overrides

        protected override object CreateView()
        {
            return new WatchAddressItemView();
        }

        public override System.Threading.Tasks.Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, System.Threading.CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // InvokeAsyncAndForget queues ShowDialog and does not wait for it. The returned task
            // is therefore the base Locate's task, not one tied to the dialog.
            MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(this));
            return base.Locate(locatingContext, token, errorCallback);
        }

        #endregion
    }
}
