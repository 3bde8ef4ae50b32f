/*
 * Runs a dialog that collects the data addresses used by selected switch, numeric and
 * single-selector graphics, searches each address in the open project, and lets the user retarget
 * the found references to variable tags. The constructor flattens the selection through
 * ProcessGraphics, creates the search view with CurrentViewInit and then calls Find. Find builds
 * one AddressWriteGraphic per graphic, starts one asynchronous search per collected address, and
 * adds SearchResultItem rows to Results on the UI thread. The edit handlers check each row's tag
 * text against the variable tag library and refresh IsConvertEnabled. AddressConvertOk then
 * applies every selected row through CurrentView and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.mqtt;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Pads;
using FenviDor.View;
using static FenviDor.Services.Fs;

namespace FenviDor.Hmi.SearchAndReplace
{
    /// <summary>
    /// Modify the address and configuration to associate the variable tag
    /// </summary>
    public class AddressBatchReplaceViewModel : DialogScreenBase<MqttConfigInfo>
    {
        /// <summary>
        /// Rows shown in the dialog. Find clears and refills this collection in place. A
        /// RequestRefreshResults event from the current view replaces it with a new collection
        /// instead.
        /// </summary>
        private ObservableCollection<SearchResultItem> _results;

        /// <summary>
        /// Search and replace engine that Find and AddressConvertOk call. This view model owns it:
        /// the CurrentView setter disposes the previous engine when a new one is assigned.
        /// </summary>
        private ISearchAndReplaceOperatable _currentView;

        /// <summary>
        /// Leaf graphics gathered by ProcessGraphics from the selection, with groups already
        /// expanded. This is the list that Find searches.
        /// </summary>
        private List<IGraphic> gfxs;

        private SearchResultItem _selectedResult;

        /// <summary>
        /// Created on first read of SingleLocateCommand and reused after that.
        /// </summary>
        private ICommand singleLocateCommand;

        /// <summary>
        ///     搜索结果
        /// </summary>
        [NotNull]
        public ObservableCollection<SearchResultItem> Results
        {
            get => _results;
            private set
            {
                // Assigning the same collection again raises no change notification.
                if (ReferenceEquals(value, _results))
                    return;
                _results = value;
                NotifyOfPropertyChange(() => Results);
            }
        }

        public ISearchAndReplaceOperatable CurrentView
        {
            get => _currentView;
            set
            {
                // Re-assigning the same view keeps its event subscription and does not dispose it.
                if (ReferenceEquals(value, _currentView))
                    return;

                // The handler is detached before Dispose so the outgoing view can no longer
                // replace Results. The cast requires every view to implement IDisposable; if it
                // does not, an InvalidCastException is thrown.
                if (_currentView != null)
                {
                    _currentView.RequestRefreshResults -= HandleRequestRefreshResults;
                    ((IDisposable)_currentView).Dispose();
                }

                _currentView = value;

                if (_currentView != null)
                {
                    // Lets the new view push a fresh result set through
                    // HandleRequestRefreshResults.
                    _currentView.RequestRefreshResults += HandleRequestRefreshResults;
                }

                NotifyOfPropertyChange(() => CurrentView);
            }
        }

        /// <summary>
        /// Builds a new Results collection from the event's results, passing only Location and
        /// Target. The Address, AddressText, SourceTag and description fields that Find sets are
        /// not assigned here.
        /// </summary>
        private void HandleRequestRefreshResults(object a, RequestRefreshResultsEventArgs o)
        {
            Results = new ObservableCollection<SearchResultItem>(o.NewResults.Select(t =>
                new SearchResultItem(t.Location, t.Target)));
        }

        /// <summary>
        /// Sets the window title from a resource string before it hands back the view instance.
        /// </summary>
        protected override object CreateView()
        {
            DisplayName = StringParser.Parse("${res:FenviDor.TipIf.format.translates.addresses}");
            return new AddressBatchReplaceView();
        }

        /// <summary>
        /// 查询基础信息
        /// </summary>
        /// <param name="selectedGfx"></param>
        public AddressBatchReplaceViewModel(IEnumerable<IGraphic> selectedGfx)
        {

            // Any exception thrown during setup is caught and ignored. This includes the
            // InvalidOperationException from CurrentViewInit when no project is open. The dialog
            // then keeps whatever state had been reached.
            try
            {
                // Starts an empty list for ProcessGraphics to append to.
                gfxs = new List<IGraphic>();
                ProcessGraphics(selectedGfx);
                // If the selection holds no supported graphic, no search view is created and no
                // search runs, so CurrentView and Results stay null.
                if (gfxs.Count > 0)
                {
                    CurrentView = CurrentViewInit();
                    Find(gfxs);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Walks the selection depth-first. Switch, numeric and single-selector graphics are
        /// appended to gfxs in the order they are met. Groups are expanded recursively through
        /// Graphicses, and every other type is dropped. Example: a group that holds a switch and a
        /// nested group with a numeric field adds the switch first and then the numeric field.
        /// </summary>
        public void ProcessGraphics(IEnumerable<object> graphics)
        {
            foreach (var graphic in graphics)
            {
                switch (graphic)
                {
                    case SwitchInfo _:
                    case NumericCharInfo _:
                    case SingleSelectorInfo _:
                        gfxs.Add(graphic as IGraphic);
                        break;
                    case GroupGraphicInfo _:
                        // The recursion has no depth limit, so groups nested at any level are
                        // flattened.
                        ProcessGraphics((graphic as GroupGraphicInfo).Graphicses);
                        break;
                }
            }
        }

        /// <summary>
        ///已选择的搜索结果
        /// </summary>
        public SearchResultItem SelectedResult
        {
            // The setter has no equality check, so it raises notifications on every assignment,
            // even of the same item.
            get => _selectedResult;
            set
            {
                _selectedResult = value;
                // IsConvertEnabled is refreshed together with the selection so the convert button
                // tracks it.
                NotifyOfPropertyChange(() => IsConvertEnabled);
                NotifyOfPropertyChange(() => SelectedResult);
            }
        }

        /// <summary>
        /// Works in two phases. First, each graphic's writable addresses are collected and labelled
        /// according to its type and settings. Second, one search per address is started, and rows
        /// are added as results arrive. Rows are filtered so that a graphic with separate read and
        /// write addresses yields at most two rows, and any other graphic yields one row per
        /// searched address.
        /// </summary>
        public void Find(List<IGraphic> graphics)
        {
            // Results is created on first use and cleared on every call, so a repeated Find shows
            // only the new search.
            if (Results == null)
                Results = new ObservableCollection<SearchResultItem>();
            Results.Clear();

            // One AddressWriteGraphic is added per graphic, even when no address was collected for
            // it. In that case no search is started for it.
            List<AddressWriteGraphic> addressWriteGraphics = new List<AddressWriteGraphic>();
            foreach (var gfx in graphics)
            {
                AddressWriteGraphic addressWriteGraphic = new AddressWriteGraphic();
                addressWriteGraphic.Graphic = gfx;
                addressWriteGraphic.IWritableAddress = new List<IWritableAddress>();

                SwitchInfo switchInfo = gfx as SwitchInfo;
                if (switchInfo != null)
                {
                    // Switch actions are read only while UseSwitch is set. Bit, word and recipe
                    // actions each add one address, and a data-transfer action adds two, source
                    // first and then target. All of them get the switch-address description. Any
                    // other action type adds nothing.
                    if (switchInfo.SwitchSettings.UseSwitch)
                        foreach (var switchAction in switchInfo.SwitchSettings.ActionList)
                        {
                            var bitSwitchAction = switchAction as BitSwitchActionData;
                            if (bitSwitchAction != null)
                            {
                                var addressBasedBitBaseData = new NewAddressToWriteableAddressAdapter(bitSwitchAction.Address);
                                addressBasedBitBaseData.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                addressWriteGraphic.IWritableAddress.Add(addressBasedBitBaseData);
                                // The continue stops the remaining type tests once an action has
                                // matched.
                                continue;
                            }


                            var wordSwitchAction = switchAction as WordSwitchActionData;
                            if (wordSwitchAction != null)
                            {
                                var addressBasedWordBaseData = new NewAddressToWriteableAddressAdapter(wordSwitchAction.Address);
                                addressBasedWordBaseData.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                addressWriteGraphic.IWritableAddress.Add(addressBasedWordBaseData);
                                continue;
                            }


                            var dataTransferSwitchAction = switchAction as DataTransferSwitchActionData;
                            if (dataTransferSwitchAction != null)
                            {
                                var addressBasedWordBaseDataSource = new NewAddressToWriteableAddressAdapter(dataTransferSwitchAction.SourceAddress);
                                addressBasedWordBaseDataSource.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                addressWriteGraphic.IWritableAddress.Add(addressBasedWordBaseDataSource);

                                var addressBasedWordBaseDataTarget = new NewAddressToWriteableAddressAdapter(dataTransferSwitchAction.TargetAddress);
                                addressBasedWordBaseDataTarget.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                addressWriteGraphic.IWritableAddress.Add(addressBasedWordBaseDataTarget);
                                continue;
                            }


                            var recipeSwitchActionData = switchAction as RecipeTransferSwitchActionData;
                            if (recipeSwitchActionData != null)
                            {
                                var recipeSwitchActionDataAddress = new NewAddressToWriteableAddressAdapter(recipeSwitchActionData.Address);
                                recipeSwitchActionDataAddress.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Switch.address}");
                                addressWriteGraphic.IWritableAddress.Add(recipeSwitchActionDataAddress);
                                continue;
                            }
                        }

                    // Indicator addresses are added only when the indicator is in use, shows light
                    // and text, and has a register control. Each control type's address is skipped
                    // when it is marked the same as the switch address, so the switch address is
                    // not searched twice for one graphic.
                    if (switchInfo.Indicator.UseIndicator
                        && switchInfo.Indicator.Usage.DisplayType == IndicatorDisplayType.LightAndText
                        && switchInfo.Indicator.Usage.RegisterControl != null)
                    {
                        var controlType = switchInfo.Indicator.Usage.RegisterControl.ControlType;
                        switch (controlType)
                        {
                            case RegisterControlType.Bit:
                                if (!switchInfo.Indicator.Usage.RegisterControl.Bit.IsSameAsSwitchAddress)
                                {
                                    var normalAddress = new NewAddressToWriteableAddressAdapter(switchInfo.Indicator.Usage.RegisterControl.Bit.Address);
                                    normalAddress.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    addressWriteGraphic.IWritableAddress.Add(normalAddress);
                                }
                                break;
                            case RegisterControlType.Word:
                                if (!switchInfo.Indicator.Usage.RegisterControl.Word.IsSameAsSwitchAddress)
                                {
                                    var normalAddress = new NewAddressToWriteableAddressAdapter(switchInfo.Indicator.Usage.RegisterControl.Word.Address);
                                    normalAddress.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    addressWriteGraphic.IWritableAddress.Add(normalAddress);
                                }
                                break;
                            case RegisterControlType.Combined:
                                if (!switchInfo.Indicator.Usage.RegisterControl.Combined.IsSameAsSwitchAddress)
                                {
                                    var normalAddress = new NewAddressToWriteableAddressAdapter(switchInfo.Indicator.Usage.RegisterControl.Combined.Address);
                                    normalAddress.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    addressWriteGraphic.IWritableAddress.Add(normalAddress);
                                }
                                break;
                            case RegisterControlType.RecipeSelection:
                                if (!switchInfo.Indicator.Usage.RegisterControl.RecipeSelectionInfo.IsSameAsSwitchAddress)
                                {
                                    var normalAddress = new NewAddressToWriteableAddressAdapter(switchInfo.Indicator.Usage.RegisterControl.RecipeSelectionInfo.Address);
                                    normalAddress.AddressDescription = StringParser.Parse("${res:FenviDor.TipIf.format.Indicator.light.address}");
                                    addressWriteGraphic.IWritableAddress.Add(normalAddress);
                                }
                                break;
                        }
                    }
                }

                //数值
                NumericCharInfo numericCharInfo = gfx as NumericCharInfo;
                // A numeric graphic with different read and write addresses adds two entries, read
                // and then write. Otherwise it adds only the read address.
                if (numericCharInfo != null)
                    if (numericCharInfo.NormalData.IsReadAndWriteAddressDifferent)
                    {
                        var addressBasedBitReadBaseData = new NewAddressToWriteableAddressAdapter(numericCharInfo.NormalData.ReadAddress);
                        addressBasedBitReadBaseData.AddressDescription = StringParser.Parse("${res:读地址}");
                        addressWriteGraphic.IWritableAddress.Add(addressBasedBitReadBaseData);


                        var writeReadBaseData = new NewAddressToWriteableAddressAdapter(numericCharInfo.NormalData.WriteAddress);
                        writeReadBaseData.AddressDescription = StringParser.Parse("${res:写地址}");
                        addressWriteGraphic.IWritableAddress.Add(writeReadBaseData);
                    }
                    else
                    {
                        var addressBasedBitRead = new NewAddressToWriteableAddressAdapter(numericCharInfo.NormalData.ReadAddress);
                        addressBasedBitRead.AddressDescription = StringParser.Parse("${res:读地址}");
                        addressWriteGraphic.IWritableAddress.Add(addressBasedBitRead);
                    }

                //下拉单选框
                SingleSelectorInfo selectorInfo = gfx as SingleSelectorInfo;
                // Selector addresses are added as the selector's own address objects, not wrapped
                // in the adapter used for switches and numeric fields. The Address, TBListValue
                // and RecipeDevice sources follow the numeric pattern: read and write when they
                // differ, read only otherwise.
                if (selectorInfo != null)
                    switch (selectorInfo.NormalInfo.DataSourceRootType)
                    {
                        case DataSourceRootType.Address:
                            if (selectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                            {
                                var normalWriteAddress = selectorInfo.NormalInfo.ReadAddress;
                                normalWriteAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                                addressWriteGraphic.IWritableAddress.Add(normalWriteAddress);
                                var normalReadAddress = selectorInfo.NormalInfo.WriteAddress;
                                normalReadAddress.AddressDescription = StringParser.Parse("${res:写地址}");
                                addressWriteGraphic.IWritableAddress.Add(normalReadAddress);
                            }
                            else
                            {
                                var normalAddress = selectorInfo.NormalInfo.ReadAddress;
                                normalAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                                addressWriteGraphic.IWritableAddress.Add(normalAddress);
                            }

                            break;
                        // A SelectList source contributes only its authorized read-write address,
                        // labelled as a read address.
                        case DataSourceRootType.SelectList:
                            var objAuthorizedReadAddress = selectorInfo.NormalInfo.AuthorizedReadWriteAddress;
                            objAuthorizedReadAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                            addressWriteGraphic.IWritableAddress.Add(objAuthorizedReadAddress);
                            break;
                        case DataSourceRootType.EventLanguage:
                            var eventLanguageReadAddress = selectorInfo.NormalInfo.ReadAddress;
                            eventLanguageReadAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                            addressWriteGraphic.IWritableAddress.Add(eventLanguageReadAddress);
                            break;
                        case DataSourceRootType.TbBit:
                            var objTBBitReadAddress = selectorInfo.NormalInfo.ReadAddress;
                            objTBBitReadAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                            addressWriteGraphic.IWritableAddress.Add(objTBBitReadAddress);
                            break;
                        case DataSourceRootType.TBListValue:
                            if (selectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                            {
                                var normalWriteAddress = selectorInfo.NormalInfo.ReadAddress;
                                normalWriteAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                                addressWriteGraphic.IWritableAddress.Add(normalWriteAddress);
                                var normalReadAddress = selectorInfo.NormalInfo.WriteAddress;
                                normalReadAddress.AddressDescription = StringParser.Parse("${res:写地址}");
                                addressWriteGraphic.IWritableAddress.Add(normalReadAddress);
                            }
                            else
                            {
                                var normalAddress = selectorInfo.NormalInfo.ReadAddress;
                                normalAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                                addressWriteGraphic.IWritableAddress.Add(normalAddress);
                            }

                            break;
                        case DataSourceRootType.RecipeDevice:
                            if (selectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                            {
                                var recipeReadAddress = selectorInfo.NormalInfo.ReadAddress;
                                recipeReadAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                                addressWriteGraphic.IWritableAddress.Add(recipeReadAddress);
                                var recipeWriteAddress = selectorInfo.NormalInfo.WriteAddress;
                                recipeWriteAddress.AddressDescription = StringParser.Parse("${res:写地址}");
                                addressWriteGraphic.IWritableAddress.Add(recipeWriteAddress);
                            }
                            else
                            {
                                var recipeAddress = selectorInfo.NormalInfo.ReadAddress;
                                recipeAddress.AddressDescription = StringParser.Parse("${res:读地址}");
                                addressWriteGraphic.IWritableAddress.Add(recipeAddress);
                            }

                            break;
                        // A ViSymbol source adds no address, so the selector gets no rows.
                        case DataSourceRootType.ViSymbol:
                            //No conversion required
                            break;
                    }

                addressWriteGraphics.Add(addressWriteGraphic);
            }

            // Maps a graphic's UniqueId to the set of searched address Ids that already have a
            // row. The inner dictionary stores each Id as both key and value, so it works as a
            // set. This stops duplicate rows for graphics without separate read and write
            // addresses.
            var keyValues = new Dictionary<Guid, Dictionary<Guid, Guid>>();
            // One wait dialog covers all searches, and the same monitor is passed to every
            // observable as its progress monitor.
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Search_SearchingTitle}")))
                foreach (var item in addressWriteGraphics)
                {
                    // Declared once per graphic and captured by every result callback of that
                    // graphic, so the count spans all of its addresses. It caps read/write-split
                    // graphics at two rows.
                    var x = 0;
                    foreach (var writable in item.IWritableAddress)
                    {
                        // The AddressInfo built from the searched address is set up for search
                        // display. It hides the label, data type, system register, address
                        // reference, station reference, word count and speed, and it enables the
                        // device.
                        var addressInfo = AddressInfo.FetchAsChild(writable);
                        addressInfo.AddressLabelIsVisible = false;
                        addressInfo.ShowRecipeDevice = true; //Show the recipe equipment.
                        addressInfo.DataTypeIsVisible = false;
                        addressInfo.SysRegIsVisible = false;
                        addressInfo.UseAddressReferenceIsVisible = false; //When searching, exclude using address reference.
                        addressInfo.UseStationReferenceIsVisible = false;
                        addressInfo.WordCountIsVisible = false;
                        addressInfo.SpeedIsVisible = false;
                        addressInfo.DeviceIsEnable = 1;
                        var regName = addressInfo.RegName;
                        var iDevice = addressInfo.DeviceInfo;
                        // Devices with stations, other than PC, show the speed option. The station
                        // reference stays hidden.
                        if (iDevice != null)
                            if (AddressHelper.HasStation(iDevice.DeviceType) && iDevice.DeviceType != DeviceType.PC)
                            {
                                addressInfo.SpeedIsVisible = true; //Display site speed.
                                addressInfo.UseStationReferenceIsVisible = false;
                            }

                        // Starts one search for this graphic and address through
                        // CurrentView.FindAddressTranslation. Results are moved onto the UI thread
                        // before the callback runs, which lets it change Results. An error shows
                        // an exception message. Completion selects the first row.
                        ReactiveExtensions.CreateObservable<SearchResult>(
                                (progressMonitor, action) => CurrentView.FindAddressTranslation(progressMonitor, action, item.Graphic, writable),
                                monitor)
                            .ObserveOnUiThread()
                            .Subscribe(result =>
                            {
                                // Decides whether this graphic was collected with separate read
                                // and write addresses. This uses the same conditions as the
                                // collection phase: a numeric graphic with the flag, or a selector
                                // whose Address, RecipeDevice or TBListValue source has the flag.
                                var isReadWriteDifferent = false;
                                var graphic = item.Graphic;
                                var resultNumericCharInfo = graphic as NumericCharInfo;
                                if (resultNumericCharInfo != null)
                                {
                                    if (resultNumericCharInfo.NormalData.IsReadAndWriteAddressDifferent)
                                        isReadWriteDifferent = true;
                                }
                                else
                                {
                                    var resultSelectorInfo = graphic as SingleSelectorInfo;
                                    if (resultSelectorInfo != null)
                                    {
                                        var rootType = resultSelectorInfo.NormalInfo.DataSourceRootType;
                                        if ((rootType == DataSourceRootType.Address
                                             || rootType == DataSourceRootType.RecipeDevice
                                             || rootType == DataSourceRootType.TBListValue)
                                            && resultSelectorInfo.NormalInfo.IsReadAndWriteAddressDifferent)
                                            isReadWriteDifferent = true;
                                    }
                                }

                                if (isReadWriteDifferent)
                                {
                                    // Example: a numeric field with separate read and write
                                    // addresses has two searches. The first two results across
                                    // both searches become rows, and any third or later result is
                                    // ignored. These rows do not go through the keyValues check.
                                    x++;
                                    if (x > 2)
                                        return;

                                    // The description is set from the text of the result
                                    // location's last frame, so a hit on the write address is
                                    // labelled as the write address even if the search began from
                                    // the read one. The description is stored back on the
                                    // writable, so later results for that address see it too.
                                    var lastframe = result.Location.Frames.LastOrDefault();
                                    if (lastframe.ToString() == "IdentityLocationFrame:WriteAddress")
                                        writable.AddressDescription = StringParser.Parse("${res:写地址}");
                                    if (lastframe.ToString() == "IdentityLocationFrame:ReadAddress")
                                        writable.AddressDescription = StringParser.Parse("${res:读地址}");

                                    // For read/write-split graphics the row shows the address
                                    // found in the result, set up with the same display flags,
                                    // rather than the searched address.
                                    var resultAddressInfo = AddressInfo.FetchAsChild(result.Address);
                                    resultAddressInfo.AddressLabelIsVisible = false;
                                    resultAddressInfo.ShowRecipeDevice = true; //Show the recipe equipment.
                                    resultAddressInfo.DataTypeIsVisible = false;
                                    resultAddressInfo.SysRegIsVisible = false;
                                    resultAddressInfo.UseAddressReferenceIsVisible = false; //When searching, exclude using address reference.
                                    resultAddressInfo.UseStationReferenceIsVisible = false;
                                    resultAddressInfo.WordCountIsVisible = false;
                                    resultAddressInfo.SpeedIsVisible = false;
                                    resultAddressInfo.DeviceIsEnable = 1;
                                    var resultDevice = resultAddressInfo.DeviceInfo;
                                    if (resultDevice != null)
                                        if (AddressHelper.HasStation(resultDevice.DeviceType) && resultDevice.DeviceType != DeviceType.PC)
                                        {
                                            resultAddressInfo.SpeedIsVisible = true; //Display site speed.
                                            resultAddressInfo.UseStationReferenceIsVisible = false;
                                        }

                                    var resultItem = new SearchResultItem(result.Location, result.Target)
                                    {
                                        ResultId = Guid.NewGuid()
                                    };
                                    resultItem.Address = resultAddressInfo;
                                    resultItem.AddressDescription = writable.AddressDescription;
                                    resultItem.SourceTag = resultAddressInfo.TagName;
                                    resultItem.AddressText = resultAddressInfo.TagName;
                                    Results.Add(resultItem);
                                    return;
                                }

                                // For all other graphics, the first result for a graphic creates
                                // its keyValues entry and a row. A later result adds a row only
                                // when its searched address Id is new for that graphic. Every
                                // result of one search shares the same addressInfo, so one search
                                // yields at most one row.
                                var graphicId = ((IGraphicModel)item.Graphic).UniqueId;
                                if (!keyValues.ContainsKey(graphicId))
                                {
                                    var resultItem = new SearchResultItem(result.Location, result.Target)
                                    {
                                        ResultId = Guid.NewGuid()
                                    };
                                    // SourceTag and AddressText both start from the current tag
                                    // name. AddressText is what the user edits, and SourceTag
                                    // stays as the original name that AddressConvertOk passes to
                                    // ReplaceTranslation.
                                    resultItem.Address = addressInfo;
                                    resultItem.AddressDescription = writable.AddressDescription;
                                    resultItem.SourceTag = addressInfo.TagName;
                                    resultItem.AddressText = addressInfo.TagName;
                                    Results.Add(resultItem);
                                    var tagValueItem = new Dictionary<Guid, Guid>();
                                    tagValueItem.Add(addressInfo.Id, addressInfo.Id);
                                    keyValues.Add(graphicId, tagValueItem);
                                }
                                else if (!keyValues[graphicId].ContainsKey(addressInfo.Id))
                                {
                                    keyValues[graphicId].Add(addressInfo.Id, addressInfo.Id);
                                    var resultItem = new SearchResultItem(result.Location, result.Target)
                                    {
                                        ResultId = Guid.NewGuid()
                                    };
                                    resultItem.Address = addressInfo;
                                    resultItem.AddressDescription = writable.AddressDescription;
                                    resultItem.SourceTag = addressInfo.TagName;
                                    resultItem.AddressText = addressInfo.TagName;
                                    Results.Add(resultItem);
                                }
                            },
                            exception => MessageService.ShowException(exception, "Find failed."),
                            () =>
                            {
                                // Runs as each search completes. It reselects the first row every
                                // time and refreshes IsConvertEnabled, because rows added by
                                // Results.Add do not raise that notification.
                                if (Results.Count > 0)
                                    SelectedResult = Results[0];
                                NotifyOfPropertyChange(() => IsConvertEnabled);
                            });
                    }
                }
        }

        /// <summary>
        /// 进入主查询区域的视图初始化
        /// </summary>
        /// <returns></returns>
        public ISearchAndReplaceOperatable CurrentViewInit()
        {
            // Creates the search engine for the currently open project.
            var currentProject =
                HmiServices.ProjectService.CurrentProject;
            if (currentProject == null)
            {
                // The constructor catches this, so a dialog opened with no project shows no
                // results.
                throw new InvalidOperationException("The project is not opened.");
            }

            return new AddressSearchViewModel(currentProject);
        }

        /// <summary>
        /// Computed on every read and never cached. Every change to row selection or tag text must
        /// therefore raise a change notification for it.
        /// </summary>
        public bool IsConvertEnabled => GetIsConvertEnabled();

        private bool GetIsConvertEnabled()
        {
            // Conversion is disabled when no row is selected. Only selected rows on tag devices
            // are checked. Rows on other devices never block conversion.
            var items = Results.Where(a => a.IsSelected).ToList();
            if (items.Count <= 0)
                return false;
            using (var items1 = items.GetEnumerator())
            {
                while (items1.MoveNext())
                {
                    var current = items1.Current;
                    if (!current.Address.IsTagDevice)
                        continue;

                    // The project services are looked up again for each row, which requires a
                    // project to be open.
                    var deviceService =
                        (FsServiceContainer)HmiServices.ProjectService.CurrentProject.Services;
                    var device =
                        deviceService.DeviceService.Devices.GetValue(current.Address.DeviceId);
                    var flag1 =
                        deviceService.VariableTagLibraryService.IsVariableTagNameExists(
                            current.AddressText, device.Id);
                    // The edited tag name must exist on the row's device, or conversion is
                    // disabled.
                    if (!flag1)
                        return false;
                    // Devices without a PLC id skip the width checks, and so do tags or registers
                    // that cannot be resolved. These rows still allow conversion.
                    var plCs = deviceService.DeviceService.GetPLCIdByDeviceId(device.Id);
                    if (plCs == null)
                        continue;
                    var addressObject = deviceService.VariableTagLibraryService.GetVariableTagByName(
                        current.AddressText, device.Id);
                    if (addressObject == null)
                        continue;
                    var registerInfo =
                        deviceService.VariableTagLibraryService.GetRegisterByVariableTagItemDataType(
                            device.Id, addressObject.DataType);
                    if (registerInfo == null)
                        continue;
                    // Width must match. Example: a Word address whose tag resolves to a register
                    // whose width is not Word disables conversion. A Boolean address on a
                    // Word-width register disables it too.
                    if (current.Address.AddressType == AddressType.Word &&
                        registerInfo.AddressWidth != AddressWidthType.Word)
                        return false;
                    if (current.Address.AddressType == AddressType.Boolean &&
                        registerInfo.AddressWidth == AddressWidthType.Word)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 全选择
        /// </summary>
        /// <param name="selected"></param>
        public void DataConfigureSelectAll(bool selected)
        {
            // Sets IsSelected on every row, then refreshes the convert state. It does nothing when
            // Results is null.
            if (Results != null)
            {
                Results.ForEach(x => x.IsSelected = selected);
                NotifyOfPropertyChange(() => IsConvertEnabled);
            }
        }

        /// <summary>
        /// 单选
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="selected"></param>
        public void DataConfigureSelectCheck(object obj, bool selected)
        {
            // Only refreshes IsConvertEnabled after a single row's check box changes. Arguments
            // that are not a SearchResultItem do nothing.
            if (obj is SearchResultItem item)
            {
                NotifyOfPropertyChange(() => IsConvertEnabled);
            }
        }

        /// <summary>
        /// 地址
        /// </summary>
        /// <param name="obj"></param>
        public void AddressTextChange(object obj)
        {
            // Re-checks one row after its tag text changes. The error flag and message are cleared
            // first, so a corrected entry loses its old error.
            var resultItem = obj as SearchResultItem;
            if (resultItem == null)
                return;

            resultItem.IsError = false;
            resultItem.Message = string.Empty;

            // Uses the same rules as GetIsConvertEnabled: the tag must exist on the device, and
            // for PLC devices the register width must fit the address type. It then sets an error
            // and a resource message on the row. The text is written into the AddressInfo tag name
            // even when it is flagged as invalid. Rows on other devices only have their error
            // state cleared.
            if (resultItem.Address.IsTagDevice)
            {
                var deviceService =
                    (FsServiceContainer)HmiServices.ProjectService.CurrentProject.Services;
                var variableTagLibraryService = deviceService.VariableTagLibraryService;
                var device = deviceService.DeviceService.Devices.GetValue(resultItem.Address.DeviceId);
                var flag = variableTagLibraryService.IsVariableTagNameExists(resultItem.AddressText, device.Id);
                if (!flag)
                {
                    resultItem.IsError = true;
                    resultItem.Message = StringParser.Parse("${res:TagNameNotExsit}");
                }
                else if (deviceService.DeviceService.GetPLCIdByDeviceId(device.Id) != null)
                {
                    var addressObject =
                        variableTagLibraryService.GetVariableTagByName(resultItem.AddressText, device.Id);
                    if (addressObject != null)
                    {
                        var registerInfo = deviceService.VariableTagLibraryService.GetRegisterByVariableTagItemDataType(
                            device.Id, addressObject.DataType);

                        if (registerInfo != null)
                        {
                            if (resultItem.Address.AddressType == AddressType.Word &&
                                registerInfo.AddressWidth != AddressWidthType.Word)
                            {
                                resultItem.IsError = true;
                                resultItem.Message = StringParser.Parse("${res:WordTagInvalid}");
                            }
                            else if (resultItem.Address.AddressType == AddressType.Boolean &&
                                     registerInfo.AddressWidth == AddressWidthType.Word)
                            {
                                resultItem.IsError = true;
                                resultItem.Message = StringParser.Parse("${res:BitTagInvalid}");
                            }
                        }
                    }
                }

                ((AddressInfo)resultItem.Address).TagName = resultItem.AddressText;
            }

            // Refreshes the convert state whatever the outcome of the checks.
            NotifyOfPropertyChange(() => IsConvertEnabled);
        }

        /// <summary>
        /// 变量标签名
        /// </summary>
        /// <param name="obj"></param>
        public void AddressTagNameChange(object obj)
        {
            // The project services are fetched before the argument is checked, so this needs an
            // open project even for a null argument.
            var deviceService =
                (FsServiceContainer)HmiServices.ProjectService.CurrentProject.Services;
            var resultItem = obj as SearchResultItem;
            if (resultItem == null)
                return;
            // On a variable-tag device, the editable text is synced back from the address's tag
            // name, so a tag picked in the address editor shows up in the text column.
            if (deviceService.DeviceService.IsVariableTagDevice(resultItem.Address.DeviceId))
                resultItem.AddressText = resultItem.Address.TagName;
        }

        public void AddressDeviceIdChange(object obj)
        {
            var resultItem = obj as SearchResultItem;
            if (resultItem == null)
                return;

            // When a row's device changes to a device with stations other than PC, the speed
            // option is shown and reset to High. Otherwise the speed settings are left as they
            // are.
            var device = resultItem.Address.DeviceInfo;
            if (AddressHelper.HasStation(device.DeviceType) && device.DeviceType != DeviceType.PC)
            {
                resultItem.Address.SpeedIsVisible = true;
                resultItem.Address.Speed = SpeedType.High;
                resultItem.Address.UseStationReferenceIsVisible = false;
            }
        }

        /// <summary>
        /// The ??= operator creates the command on the first read, and later reads return that same
        /// instance.
        /// </summary>
        public ICommand SingleLocateCommand =>
                        this.singleLocateCommand ??= new DelegateCommand<SearchResultItem>(this.OnSingleLocate);

        private void OnSingleLocate(SearchResultItem item)
        {
            // Gets the locating manager from the container and selects the row's location in the
            // open project. This requires a project to be open.
            var frontImpl = IoC.Resolve<IDependencyResolver>();
            var project = (IHmiProject)HmiServices.ProjectService.CurrentProject;
            var locatingManager = frontImpl.Resolve<LocatingManager>();
            locatingManager.Locate(((FsServiceContainer)project.Services).LocatingService, item.Location, LocatingOption.Select);
        }

        /// <summary>
        /// 转换
        /// </summary>
        public void AddressConvertOk()
        {
            // Counts the selected rows while applying them. Each selected row is passed to
            // ReplaceTranslation with its location, its edited address and its original source
            // tag.
            var num = 0;
            using (var enumerator = this.Results.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (!current.IsSelected)
                        continue;
                    ++num;
                    var translation =
                        this.CurrentView.ReplaceTranslation(current.Location, current.Address, current.SourceTag);
                    // The returned translation is stored as the row's Target through
                    // SelectedResult. The selection therefore ends on the last converted row.
                    this.SelectedResult = current;
                    this.SelectedResult.Target = translation;
                }
            }

            string text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
            // Reports the number of rows converted and then closes the dialog with a true result.
            MessageBox.Show(string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.TipIf.format.successful.conversions}"), num),
                text);
            this.TryClose(true);
        }
        public void ConvertCance()
        {
            // Closes the dialog with a false result without applying any row.
            this.TryClose(false);
        }
    }
}
