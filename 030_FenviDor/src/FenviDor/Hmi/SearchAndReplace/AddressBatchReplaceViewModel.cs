/*
 * Builds a batch address-conversion dialog for the selected switch, numeric-input and
 * single-selector graphics, with groups flattened. For each graphic it collects the addresses that
 * graphic reads or writes, asks an address-search view to resolve each one, and adds the results
 * as editable rows on the UI thread. Edits to a row's tag text are checked against the project's
 * variable tag library, and IsConvertEnabled is re-raised after each change so the convert action
 * tracks the rows. AddressConvertOk sends each selected row back through the same view's
 * ReplaceTranslation and closes the dialog. CurrentView must be set before Find runs, because
 * Find's searches call into it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.Indicator;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.HMI.mqtt;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.NumericChar;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Pads;
using Csla;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.View;

namespace FenviDor.Hmi.SearchAndReplace
{
    /// <sumary>
    /// 批量修改组件地址设置视图模型
    /// </sumary>
    public class AddressBatchReplaceViewModel : DialogScreenBase<MqttConfigInfo>
    {        
        /// <summary>
        /// Flattens the selection into the graphics field, then creates the search view and runs
        /// Find only when at least one supported graphic was found. Any exception is caught and
        /// discarded, including the InvalidOperationException that CurrentViewInit throws when no
        /// project is open. In that case, and when nothing supported is selected, CurrentView and
        /// Results stay null.
        /// </summary>
        public AddressBatchReplaceViewModel(IEnumerable<IGraphic> selectedGfx)
        {
            try
            {
                // The list must exist before ProcessGraphics runs, because ProcessGraphics adds to
                // this field.
                graphics = new List<IGraphic>();
                ProcessGraphics(selectedGfx);
                if (graphics.Count > 0)
                {
                    // CurrentView is assigned before Find because every search observable in Find
                    // calls CurrentView.FindAddressTranslation.
                    CurrentView = CurrentViewInit();
                    Find(graphics);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The parameter shadows the field, so this.graphics is the list being filled. Switch,
        /// numeric-input and single-selector objects are kept in selection order, and group members
        /// are visited depth first through recursion. Every other type is skipped. An object that
        /// appears twice in the input is added twice.
        /// </summary>
        public void ProcessGraphics(IEnumerable<object> graphics)
        {
            foreach (var obj in graphics)
            {
                if (obj is SwitchInfo)
                {
                    this.graphics.Add((IGraphic)obj);
                }
                else if (obj is NumericCharInfo)
                {
                    this.graphics.Add((IGraphic)obj);
                }
                else if (obj is SingleSelectorInfo)
                {
                    this.graphics.Add((IGraphic)obj);
                }
                else if (obj is GroupGraphicInfo)
                {
                    // The recursion lets groups nested at any depth contribute their supported
                    // members.
                    ProcessGraphics((obj as GroupGraphicInfo).Graphicses);
                }
            }
        }

        /// <summary>
        /// Holds the rows shown in the result list. It stays null until Find or a refresh request
        /// assigns it.
        /// </summary>
        private ObservableCollection<SearchResultItem> results;
        /// <summary>
        /// 搜索结果
        /// </summary>
        [NotNull]
        public ObservableCollection<SearchResultItem> Results
        {
            get { return results; }
            // Notification fires only when the collection is replaced. Clear and Add on the same
            // instance raise collection events instead.
            private set
            {
                if (value == results)
                {
                    return;
                }
                results = value;
                NotifyOfPropertyChange(() => Results);
            }
        }

        /// <summary>
        /// Holds the search/replace view that Find uses for lookups and AddressConvertOk uses for
        /// replacements. Replacing it disposes the previous view.
        /// </summary>
        private ISearchAndReplaceOperatable currentView;
        public ISearchAndReplaceOperatable CurrentView
        {
            get { return currentView; }
            set
            {
                if (value == currentView)
                {
                    return;
                }
                // The old view is unsubscribed before it is disposed, so it can no longer push
                // results into this dialog.
                if (currentView != null)
                {
                    CurrentView.RequestRefreshResults -= CurrentView_RequestRefreshResults;
                    CurrentView.Dispose();
                }
                currentView = value;
                // Only a non-null view is subscribed, so setting null simply detaches and disposes
                // the old one.
                if (currentView != null)
                {
                    CurrentView.RequestRefreshResults += CurrentView_RequestRefreshResults;
                }
                NotifyOfPropertyChange(() => CurrentView);
            }
        }

        /// <summary>
        /// Replaces the whole collection with rows built from each result's Location and Target
        /// only. ResultId, Address, AddressText, SourceTag and AddressDescription, which Find fills
        /// in, are not set on these rows.
        /// </summary>
        void CurrentView_RequestRefreshResults(object sender, RequestRefreshResultsEventArgs e)
        {
            Results = new ObservableCollection<SearchResultItem>(e.NewResults.Select(t => new SearchResultItem(t.Location, t.Target)));
        }

        protected override object CreateView()
        {
            // The dialog title is resolved from a resource key each time the view is created.
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.translates.addresses}");
            return new AddressBatchReplaceView();
        }

        private List<IGraphic> graphics;
        /// <summary>
        /// 批量修改地址
        /// </summary>
        /// <param name="graphics"></param>
        public void Find(List<IGraphic> graphics)
        {
            if (Results == null)
            {
                Results = new ObservableCollection<SearchResultItem>();
            }
            Results.Clear();
            // Every graphic gets an entry, even one that contributes no addresses, such as a Local
            // selector. Such an entry simply starts no searches.
            List<AddressWriteGraphic> objs = new List<AddressWriteGraphic>();
            foreach (var graphic in graphics)
            {
                AddressWriteGraphic item = new AddressWriteGraphic();
                item.Graphic = graphic;
                item.IWritableAddress = new List<IWritableAddress>();
                if (graphic is SwitchInfo)//开关地址              
                {
                    SwitchInfo selectedSwitch = graphic as SwitchInfo;
                    // Action addresses are collected only when the switch function is enabled. The
                    // indicator check below runs either way.
                    if (selectedSwitch.SwitchSettings.UseSwitch)
                    {
                        foreach (ISwitchActionBase switchAction in selectedSwitch.SwitchSettings.ActionList)
                        {
                            // Each action is tested against four action types in turn, and
                            // continue stops at the first match. An action of any other type adds
                            // nothing.
                            var bitAction = switchAction as Models.Components.Parts.SwitchNew.BitSwitchActions.BitSwitchActionData;
                            if (bitAction != null)
                            {
                                NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(bitAction.Address);
                                writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                item.IWritableAddress.Add(writable);
                                continue;
                            }

                            var wordAction = switchAction as Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData;
                            if (wordAction != null)
                            {
                                NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(wordAction.Address);
                                writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                item.IWritableAddress.Add(writable);
                                continue;
                            }

                            // A data-transfer action contributes two addresses, source first and
                            // then target, both with the switch-address description.
                            var dataTransferAction = switchAction as Models.Components.Parts.SwitchNew.DataTransferSwitchActions.DataTransferSwitchActionData;
                            if (dataTransferAction != null)
                            {
                                NewAddressToWriteableAddressAdapter writableSource = new NewAddressToWriteableAddressAdapter(dataTransferAction.SourceAddress);
                                writableSource.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                item.IWritableAddress.Add(writableSource);
                                NewAddressToWriteableAddressAdapter writableTarget = new NewAddressToWriteableAddressAdapter(dataTransferAction.TargetAddress);
                                writableTarget.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                item.IWritableAddress.Add(writableTarget);
                                continue;
                            }

                            var recipeTransferAction = switchAction as Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions.RecipeTransferSwitchActionData;
                            if (recipeTransferAction != null)
                            {
                                NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(recipeTransferAction.Address);
                                writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                item.IWritableAddress.Add(writable);
                                continue;
                            }
                        }
                    }

                    // An indicator address is added only in register display mode with a
                    // RegisterControl present. It is also skipped when that address is marked as
                    // the same as the switch address, so such an indicator adds no extra row.
                    if (selectedSwitch.Indicator.UseIndicator && selectedSwitch.Indicator.Usage.DisplayType == IndicatorDisplayType.RegisterMode && selectedSwitch.Indicator.Usage.RegisterControl != null)
                    {

                        switch (selectedSwitch.Indicator.Usage.RegisterControl.ControlType)
                        {
                            case RegisterControlType.BitRegister:
                                if (selectedSwitch.Indicator.Usage.RegisterControl.Bit.IsSameAsSwitchAddress == false)
                                {
                                    NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(selectedSwitch.Indicator.Usage.RegisterControl.Bit.Address);
                                    writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    item.IWritableAddress.Add(writable);
                                }
                                break;
                            case RegisterControlType.WordRegister:
                                if (selectedSwitch.Indicator.Usage.RegisterControl.Word.IsSameAsSwitchAddress == false)
                                {
                                    NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(selectedSwitch.Indicator.Usage.RegisterControl.Word.Address);
                                    writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    item.IWritableAddress.Add(writable);
                                }
                                break;
                            case RegisterControlType.MultiBitCombine:
                                if (selectedSwitch.Indicator.Usage.RegisterControl.Combined.IsSameAsSwitchAddress == false)
                                {
                                    NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(selectedSwitch.Indicator.Usage.RegisterControl.Combined.Address);
                                    writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    item.IWritableAddress.Add(writable);
                                }
                                break;
                            case RegisterControlType.RecipeIndex:
                                if (selectedSwitch.Indicator.Usage.RegisterControl.RecipeSelectionInfo.IsSameAsSwitchAddress == false)
                                {
                                    NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(selectedSwitch.Indicator.Usage.RegisterControl.RecipeSelectionInfo.Address);
                                    writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    item.IWritableAddress.Add(writable);
                                }
                                break;
                            // Any other control type adds no indicator address.
                            default:
                                break;
                        }

                    }
                }
                else if (graphic is NumericCharInfo)//数值输入地址
                {
                    NumericCharInfo numChar = graphic as NumericCharInfo;
                    // The read address is always added first. The write address is added second
                    // only when the graphic keeps separate read and write addresses. This
                    // two-address case is what the result handler later treats as a paired
                    // graphic.
                    if (numChar.NormalData.IsReadAndWriteAddressDifferent)
                    {
                        NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(numChar.NormalData.ReadAddress);
                        writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                        item.IWritableAddress.Add(writable);
                        NewAddressToWriteableAddressAdapter writables = new NewAddressToWriteableAddressAdapter(numChar.NormalData.WriteAddress);
                        writables.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:写地址}");
                        item.IWritableAddress.Add(writables);
                    }
                    else
                    {
                        NewAddressToWriteableAddressAdapter writable = new NewAddressToWriteableAddressAdapter(numChar.NormalData.ReadAddress);
                        writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                        item.IWritableAddress.Add(writable);
                    }
                }
                else if (graphic is SingleSelectorInfo)//框选控件
                {
                    // Unlike the other branches, these cases add the address objects returned by
                    // NormalInfo directly rather than wrapping them in a new adapter. The
                    // description is therefore set on those returned objects.
                    SingleSelectorInfo pSelectorInfo = graphic as SingleSelectorInfo;
                    switch (pSelectorInfo.NormalInfo.DataSourceRootType)
                    {
                        // AddressBlock, RecipeAddresses and ControlSetValue each add a read
                        // address plus, when they differ, a write address. These are the same
                        // three root types the result handler checks for paired results.
                        case DataSourceRootType.AddressBlock:
                            if (pSelectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                            {
                                var readAddress = pSelectorInfo.NormalInfo.ReadAddress;
                                readAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                                item.IWritableAddress.Add(readAddress);
                                var writeAddress = pSelectorInfo.NormalInfo.WriteAddress;
                                writeAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:写地址}");
                                item.IWritableAddress.Add(writeAddress);
                            }
                            else
                            {
                                var readAddress = pSelectorInfo.NormalInfo.ReadAddress;
                                readAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                                item.IWritableAddress.Add(readAddress);
                            }
                            break;
                        // An authorized-address source contributes a single address, labelled with
                        // the read-address description.
                        case DataSourceRootType.AuthorizedAddress://授权地址
                            var authorized = pSelectorInfo.NormalInfo.AuthorizedReadWriteAddress;
                            authorized.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                            item.IWritableAddress.Add(authorized);
                            break;
                        // Recipe and Crafts sources contribute only the read address, even if
                        // separate read and write addresses are set.
                        case DataSourceRootType.Recipe:
                            var recipeReadAddress = pSelectorInfo.NormalInfo.ReadAddress;
                            recipeReadAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                            item.IWritableAddress.Add(recipeReadAddress);
                            break;
                        case DataSourceRootType.Crafts:
                            var craftsReadAddress = pSelectorInfo.NormalInfo.ReadAddress;
                            craftsReadAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                            item.IWritableAddress.Add(craftsReadAddress);
                            break;
                        case DataSourceRootType.RecipeAddresses:
                            if (pSelectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                            {
                                var readAddress = pSelectorInfo.NormalInfo.ReadAddress;
                                readAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                                item.IWritableAddress.Add(readAddress);
                                var writeAddress = pSelectorInfo.NormalInfo.WriteAddress;
                                writeAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:写地址}");
                                item.IWritableAddress.Add(writeAddress);
                            }
                            else
                            {
                                var readAddress = pSelectorInfo.NormalInfo.ReadAddress;
                                readAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                                item.IWritableAddress.Add(readAddress);
                            }
                            break;
                        case DataSourceRootType.ControlSetValue:
                            if (pSelectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                            {
                                var readAddress = pSelectorInfo.NormalInfo.ReadAddress;
                                readAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                                item.IWritableAddress.Add(readAddress);
                                var writeAddress = pSelectorInfo.NormalInfo.WriteAddress;
                                writeAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:写地址}");
                                item.IWritableAddress.Add(writeAddress);
                            }
                            else
                            {
                                var readAddress = pSelectorInfo.NormalInfo.ReadAddress;
                                readAddress.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                                item.IWritableAddress.Add(readAddress);
                            }
                            break;
                        // A Local data source adds no address, so the selector's entry produces no
                        // search and no row.
                        case DataSourceRootType.Local:
                            break;
                        default:
                            break;
                    }
                }
                objs.Add(item);
            }
            // Maps a graphic's UniqueId to the AddressInfo ids already shown for it. The inner
            // dictionary works as a set, with key and value both holding the id. It is shared by
            // all subscriptions started in this call.
            var keyValues = new Dictionary<Guid, Dictionary<Guid, Guid>>();
            // The wait dialog is passed as the progress monitor to every search. It is disposed
            // when the using block ends.
            using (IProgressMonitor monitor = FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Search_SearchingTitle}")))
            {
                foreach (var item in objs)
                {
                    // Counts paired results for this graphic. It is captured by every subscription
                    // started for the graphic's addresses, so both the read and write searches
                    // share one counter.
                    int x = 0;
                    foreach (var writable in item.IWritableAddress)
                    {
                        // Wraps the searched address for editing in the row and hides the fields
                        // this dialog does not edit. The same settings are repeated for paired
                        // results below.
                        var addressInfo = AddressInfo.FetchAsChild(writable);
                        addressInfo.AddressLabelIsVisible = false;
                        addressInfo.ShowRecipeDevice = true;
                        addressInfo.DataTypeIsVisible = false;
                        addressInfo.SysRegIsVisible = false;
                        addressInfo.UseAddressReferenceIsVisible = false;
                        addressInfo.UseStationReferenceIsVisible = false;
                        addressInfo.WordCountIsVisible = false;
                        addressInfo.SpeedIsVisible = false;
                        addressInfo.DeviceIsEnable = 1;
                        var dataType = addressInfo.RegName;
                        var device = addressInfo.DeviceInfo;
                        // Station-based devices other than RS485 show the speed field, matching
                        // what AddressDeviceIdChange does when the device changes later.
                        if ((device != null) && (AddressHelper.HasStation(device.DeviceType)) && (device.DeviceType != DeviceType.RS485))
                        {
                            addressInfo.SpeedIsVisible = true;
                            addressInfo.UseStationReferenceIsVisible = false;
                        }

                            // Each address gets its own observable running FindAddressTranslation
                            // for the graphic. Results are moved to the UI thread before the
                            // handler touches Results.
                            ReactiveExtensions.CreateObservable<SearchResult>((progressMonitor, progress) => CurrentView.FindAddressTranslation(progressMonitor, progress, item.Graphic, writable), monitor)
                                    .ObserveOnUiThread()
                                    .Subscribe(result =>
                                    {
                                        // Paired means a numeric input with separate read/write
                                        // addresses, or a selector whose root type is
                                        // AddressBlock, ControlSetValue or RecipeAddresses with
                                        // separate read/write addresses. These are exactly the
                                        // cases where Find searched two addresses for one graphic.
                                        bool isReadWriteDifferent = false;
                                        var numChar = item.Graphic as NumericCharInfo;
                                        if (numChar != null)
                                        {
                                            if (numChar.NormalData.IsReadAndWriteAddressDifferent)
                                            {
                                                isReadWriteDifferent = true;
                                            }
                                        }
                                        else
                                        {
                                            var selectorInfo = item.Graphic as SingleSelectorInfo;
                                            if (selectorInfo != null)
                                            {
                                                var rootType = selectorInfo.NormalInfo.DataSourceRootType;
                                                if ((rootType == DataSourceRootType.AddressBlock || rootType == DataSourceRootType.ControlSetValue || rootType == DataSourceRootType.RecipeAddresses)
                                                    && selectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                                                {
                                                    isReadWriteDifferent = true;
                                                }
                                            }
                                        }
                                        // Paired graphics bypass the duplicate map and are capped
                                        // at two rows through the shared counter. For example, if
                                        // the read search yields one result and the write search
                                        // yields two, x becomes 1 and 2 for the first two
                                        // arrivals, which are added, and the third arrival makes x
                                        // 3 and is dropped.
                                        if (isReadWriteDifferent)
                                        {
                                            x = x + 1;
                                            if (x > 2)
                                            {
                                                return;
                                            }
                                            // The text of the last location frame decides which
                                            // description applies. The description is written onto
                                            // the searched address object and then copied into the
                                            // row. A frame matching neither string leaves the
                                            // existing description unchanged.
                                            var lastFrame = result.Location.Frames.LastOrDefault();
                                            if (lastFrame.ToString() == "IdentityLocationFrame:WriteAddress")
                                            {
                                                writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:写地址}");
                                            }
                                            if (lastFrame.ToString() == "IdentityLocationFrame:ReadAddress")
                                            {
                                                writable.AddressDescription = FenviDor.Services.Fs.StringParser.Parse("${res:读地址}");
                                            }
                                            // For paired rows, the editable address is built from
                                            // the address the search returned, not from the
                                            // searched address object.
                                            var resultAddress = AddressInfo.FetchAsChild(result.Address);
                                            resultAddress.AddressLabelIsVisible = false;
                                            resultAddress.ShowRecipeDevice = true;
                                            resultAddress.DataTypeIsVisible = false;
                                            resultAddress.SysRegIsVisible = false;
                                            resultAddress.UseAddressReferenceIsVisible = false;
                                            resultAddress.UseStationReferenceIsVisible = false;
                                            resultAddress.WordCountIsVisible = false;
                                            resultAddress.SpeedIsVisible = false;
                                            resultAddress.DeviceIsEnable = 1;
                                            var resultDevice = resultAddress.DeviceInfo;
                                            if ((resultDevice != null) && (AddressHelper.HasStation(resultDevice.DeviceType)) && (resultDevice.DeviceType != DeviceType.RS485))
                                            {
                                                resultAddress.SpeedIsVisible = true;
                                                resultAddress.UseStationReferenceIsVisible = false;
                                            }
                                            var pairedResultItem = new SearchResultItem(result.Location, result.Target);
                                            pairedResultItem.ResultId = Guid.NewGuid();
                                            pairedResultItem.Address = resultAddress;
                                            pairedResultItem.AddressDescription = writable.AddressDescription;
                                            pairedResultItem.SourceTag = resultAddress.TagName;
                                            pairedResultItem.AddressText = resultAddress.TagName;
                                            Results.Add(pairedResultItem);
                                            return;
                                        }
                                        // For non-paired graphics, only the first result per
                                        // graphic and AddressInfo id becomes a row. For example,
                                        // two results arriving for one switch address both carry
                                        // the same addressInfo.Id, so the first creates or extends
                                        // the graphic's entry and the second returns here.
                                        var graphicId = ((IGraphicModel)item.Graphic).UniqueId;
                                        if (keyValues.ContainsKey(graphicId))
                                        {
                                            if (keyValues[graphicId].ContainsKey(addressInfo.Id))
                                            {
                                                return;
                                            }
                                            keyValues[graphicId].Add(addressInfo.Id, addressInfo.Id);
                                            var searchResultItem = new SearchResultItem(result.Location, result.Target);
                                            searchResultItem.ResultId = Guid.NewGuid();
                                            searchResultItem.Address = addressInfo;
                                            searchResultItem.AddressDescription = writable.AddressDescription;
                                            searchResultItem.SourceTag = addressInfo.TagName;
                                            searchResultItem.AddressText = addressInfo.TagName;
                                            Results.Add(searchResultItem);
                                        }
                                        else
                                        {
                                            var searchResultItem = new SearchResultItem(result.Location, result.Target);
                                            searchResultItem.ResultId = Guid.NewGuid();
                                            searchResultItem.Address = addressInfo;
                                            searchResultItem.AddressDescription = writable.AddressDescription;
                                            searchResultItem.SourceTag = addressInfo.TagName;
                                            searchResultItem.AddressText = addressInfo.TagName;
                                            Results.Add(searchResultItem);
                                            var keys = new Dictionary<Guid, Guid>();
                                            keys.Add(addressInfo.Id, addressInfo.Id);
                                            keyValues.Add(graphicId, keys);
                                        }
                                    }, exception => FenviDor.Services.Fs.MessageService.ShowException(exception, "Find failed."), () =>
                                    {
                                        // Completion runs once per address search. Each completed
                                        // search therefore reselects the first row and re-raises
                                        // IsConvertEnabled.
                                        if (Results.Count > 0)
                                        {
                                            SelectedResult = Results[0];
                                        }
                                        NotifyOfPropertyChange(() => IsConvertEnabled);
                                    });
                        
                    }
                }
            }
        }

        /// <summary>
        /// Creates the address search view for the currently open project. It throws when no
        /// project is open, and the constructor catches that exception.
        /// </summary>
        public ISearchAndReplaceOperatable CurrentViewInit()
        {

            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
            {
                throw new InvalidOperationException("The project is not opened.");
            }

            return new AddressSearchViewModel(project);
        }


        /// <summary>
        /// Recomputed on every read. The UI sees new values only when NotifyOfPropertyChange(()
        /// =&gt; IsConvertEnabled) is raised, which the selection, text, completion and
        /// SelectedResult handlers do.
        /// </summary>
        public bool IsConvertEnabled => GetIsConvertEnabled();

        /// <summary>
        /// Returns true only when at least one row is selected and no selected tag-device row fails
        /// a check. The checks are that the tag name must exist on the row's device, and that a
        /// Word address needs a Word-width register while a Bit address rejects one. Rows on
        /// non-tag devices, and rows whose PLC id, tag or register cannot be found, pass unchecked.
        /// For example, a selected Word row whose tag maps to a Bit-width register returns false.
        /// These rules mirror the error checks in AddressTextChange.
        /// </summary>
        private bool GetIsConvertEnabled()
        {
            if (Results != null)
            {
                List<SearchResultItem> resultItems = Results.Where(x => x.IsSelected).ToList();

                if (resultItems.Count > 0)
                {
                    foreach (SearchResultItem item in resultItems)
                    {
                        if (!item.Address.IsTagDevice)
                        {
                            continue;
                        }

                        // Assumes a project is open. This is looked up again for each selected
                        // tag-device row.
                        var serviceContainer = HmiServices.ProjectService.CurrentProject.Services;
                        var device = serviceContainer.DeviceService.Devices.GetValue(item.Address.DeviceId);

                        if (!serviceContainer.VariableTagLibraryService.IsVariableTagNameExists(item.AddressText, device.Id))
                        {
                            return false;
                        }

                        var plcId = serviceContainer.DeviceService.GetPLCIdByDeviceId(device.Id);
                        if (!plcId.HasValue)
                        {
                            continue;
                        }

                        var variableTag = serviceContainer.VariableTagLibraryService.GetVariableTagByName(item.AddressText, device.Id);
                        if (variableTag == null)
                        {
                            continue;
                        }

                        var register = serviceContainer.VariableTagLibraryService.GetRegisterByVariableTagItemDataType(device.Id, variableTag.DataType);
                        if (register == null)
                        {
                            continue;
                        }

                        // Address types other than Word and Bit are not width-checked.
                        if (item.Address.AddressType == AddressType.Word)
                        {
                            if (register.AddressWidth != AddressWidthType.Word)
                            {
                                return false;
                            }
                        }
                        else if (item.Address.AddressType == AddressType.Bit)
                        {
                            if (register.AddressWidth == AddressWidthType.Word)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }
            }

            // Reached when Results is null or nothing is selected.
            return false;
        }
        /// <summary>
        /// 全选/取消全选项目
        /// </summary>
        /// <param name="selected"></param>
        public void DataConfigureSelectAll(bool selected)
        {
            if (Results != null)
            {
                Results.ForEach(x => x.IsSelected = selected);

                NotifyOfPropertyChange(() => IsConvertEnabled);
            }
        }

        /// <summary>
        /// 列表中每个项目复选框选中状态
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="selected"></param>
        public void DataConfigureSelectCheck(object obj, bool selected)
        {
            if (obj is SearchResultItem)
            {
                NotifyOfPropertyChange(() => IsConvertEnabled);
            }
        }

        /// <summary>
        /// 批量转化地址中地址文本框中值发生改变执行方法
        /// </summary>
        /// <param name="obj"></param>
        public void AddressTextChange(object obj)
        {
            var item = obj as SearchResultItem;
            if (item == null)
            {
                return;
            }
            item.IsError = false;
            item.Message = "";
            if (item.Address.IsTagDevice)
            {
                var serviceContainer = HmiServices.ProjectService.CurrentProject.Services;
                var device = serviceContainer.DeviceService.Devices.GetValue(item.Address.DeviceId);
                if (serviceContainer.VariableTagLibraryService.IsVariableTagNameExists(item.AddressText, device.Id))
                {
                    var plcId = serviceContainer.DeviceService.GetPLCIdByDeviceId(device.Id);
                    if (plcId.HasValue)
                    {
                        var variableTag = serviceContainer.VariableTagLibraryService.GetVariableTagByName(item.AddressText, device.Id);
                        if (variableTag != null)
                        {
                            var register = serviceContainer.VariableTagLibraryService.GetRegisterByVariableTagItemDataType(device.Id, variableTag.DataType);
                            if (register != null)
                            {
                                // Both width checks run in turn, but for a single address type at
                                // most one of them can set an error.
                                if ((item.Address.AddressType == AddressType.Word) && (register.AddressWidth != AddressWidthType.Word))
                                {
                                    item.IsError = true;
                                    item.Message = FenviDor.Services.Fs.StringParser.Parse("${res:WordTagInvalid}");
                                }

                                if ((item.Address.AddressType == AddressType.Bit) && (register.AddressWidth == AddressWidthType.Word))
                                {
                                    item.IsError = true;
                                    item.Message = FenviDor.Services.Fs.StringParser.Parse("${res:BitTagInvalid}");
                                }
                            }
                        }
                    }
                }
                else
                {
                    item.IsError = true;
                    item.Message = FenviDor.Services.Fs.StringParser.Parse("${res:TagNameNotExsit}");
                }
                // The edited text is copied into the address's TagName even when it failed
                // validation, so the row's address always follows what was typed.
                item.Address.TagName = item.AddressText;
            }
            NotifyOfPropertyChange(() => IsConvertEnabled);
        }

        /// <summary>
        /// The reverse of AddressTextChange. When the address's tag name changes on a variable-tag
        /// device, the row's text is refreshed from it. Other devices leave the text alone.
        /// </summary>
        public void AddressTagNameChange(object obj)
        {
            var item = obj as SearchResultItem;
            if (item != null)
            {
                var serviceContainer = HmiServices.ProjectService.CurrentProject.Services;
                if (serviceContainer.DeviceService.IsVariableTagDevice(item.Address.DeviceId))
                {
                    item.AddressText = item.Address.TagName;
                }
            }
        }

        /// <summary>
        /// 表示设置的设备
        /// </summary>
        /// <param name="obj"></param>
        public void AddressDeviceIdChange(object obj)
        {
            var item = obj as SearchResultItem;
            if (item == null)
            {
                return;
            }
            var device = item.Address.DeviceInfo;
            if (device != null)
            {
                if (AddressHelper.HasStation(device.DeviceType) && (device.DeviceType != DeviceType.RS485))
                {
                    item.Address.SpeedIsVisible = true;
                    // Choosing a station device that is not RS485 resets Speed to Fast
                    // and shows the speed field.
                    item.Address.Speed = SpeedType.Fast;
                    item.Address.UseStationReferenceIsVisible = false;
                }
            }
        }
        /// <summary>
        /// 批量地址转换-->单个定位
        /// </summary>
        private System.Windows.Input.ICommand singleLocateCommand;

        /// <summary>
        /// Gets the command to locate the target.
        /// </summary>
        /// <value>
        /// The single locate command.
        /// </value>
        public System.Windows.Input.ICommand SingleLocateCommand => singleLocateCommand ?? (singleLocateCommand = new DelegateCommand<SearchResultItem>(LocateSingleResults));

        /// <summary>
        /// Resolves the locating manager and navigates to the row's location in the current
        /// project, selecting the target there. This assumes a project is open.
        /// </summary>
        private void LocateSingleResults(SearchResultItem result)
        {
            IDependencyResolver resolver = IoC.Resolve<IDependencyResolver>();
            var project = HmiServices.ProjectService.CurrentProject;
            resolver.Resolve<LocatingManager>().Locate(project.Services.LocatingService, result.Location, LocatingOption.Select);
        }

        /// <summary>
        /// 转换完成之后执行方法
        /// </summary>
        public void AddressConvertOk()
        {
            int q = 0;
            foreach (var item in Results)
            {
                if (item.IsSelected)
                {
                    q++;
                    var str = CurrentView.ReplaceTranslation(item.Location, item.Address, item.SourceTag);
                    SelectedResult = item;
                    SelectedResult.Target = str;
                }
            }
            string title = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
            // q is passed as the single format argument of the localized success message.
            System.Windows.MessageBox.Show(string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.TipIf.format.successful.conversions}"), q), title);
            TryClose(true);
        }
        /// <summary>
        /// 取消转化地址对话框显示--》Close()方法调用环境和XAML中action命令绑定失效
        /// </summary>
        public void ConvertCance()
        {
            TryClose(false);
        }

        /// <summary>
        /// Holds the row currently selected in the list. Find sets it to the first row, and
        /// AddressConvertOk sets it to each converted row in turn.
        /// </summary>
        private SearchResultItem oSelectedResult;
        /// <summary>
        /// 选中的表示值
        /// </summary>
        public SearchResultItem SelectedResult
        {
            get { return oSelectedResult; }
            // There is no equality check, so every assignment, including the same row, raises both
            // notifications.
            set
            {
                oSelectedResult = value;
                NotifyOfPropertyChange(() => IsConvertEnabled);
                NotifyOfPropertyChange(() => SelectedResult);
            }
        }
    }
}
