/*
 * Backs the dialog that picks an address to search for or replace with. The chosen device,
 * register and bounds all live on the wrapped model, and the view model adds the lists and derived
 * values the view binds to. Picking a device or toggling the address options refills the register
 * list in place and re-selects a register. Selecting a register re-reads the register descriptor,
 * raises notifications for every limit that depends on it, and clamps the stored main and sub
 * bounds into the new range. The recipe device takes its registers from the current project's
 * formula service, and every other device takes them from the address device manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Csla;
using Torvoto.Infrastructure;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Pads.SearchAndReplace
{
    /// <summary>
    /// Derived values such as visibility, limits and the range text are computed on every read and
    /// never cached, so each setter must raise notifications for everything that depends on the
    /// value it changed.
    /// </summary>
    public class SearchAddressViewModel : DialogScreenBase<SearchAddressModel>
    {
        #region 变量

        /// <summary>
        /// Resolved once in the constructor, so devices added to the manager while the dialog is
        /// open are not listed.
        /// </summary>
        readonly IList<AddressDeviceInfo> _deviceCollection;
        /// <summary>
        /// Refilled in place by RefreshRegister, so the view stays bound to the same collection
        /// instance.
        /// </summary>
        readonly ObservableCollection<RegisterInfo> _registerCollection = new ObservableCollection<RegisterInfo>();
        /// <summary>
        /// Used only when the recipe device is selected; it is cleared and refilled in place like
        /// the register list.
        /// </summary>
        readonly ObservableCollection<IMutableFormulaRegister> _formulaRegisterCollection = new ObservableCollection<IMutableFormulaRegister>();
        /// <summary>
        /// Fetched once per dialog and exposed unchanged through SpeedList.
        /// </summary>
        readonly SpeedCollection _speedCollection = SpeedCollection.Fetch();
        #endregion

        public SearchAddressViewModel(SearchAddressModel model, bool handleUndo = true, bool confirmCancel = true, bool isUndoTransactionIsolated = false)
            : base(model, handleUndo, confirmCancel, isUndoTransactionIsolated)
        {
            // The title is picked from Mode once, here; a later change to Mode does not retitle
            // the dialog.
            DisplayName = StringParser.Parse(model.Mode == SearchOrReplace.Search ? "${res:查找地址}" : "${res:替换地址}");
            _deviceCollection = IoC.Resolve<IAddressDeviceManager>().AddressDevices;
            // Running the refresh at construction fills the lists for the model's initial device.
            // It may replace the model's stored register or formula register with the first entry
            // in the list, and it clamps the stored bounds.
            RefreshRegister();
        }

        protected override object CreateView()
        {
            return new SearchAddressView();
        }

        #region 属性

        public AddressDeviceInfo DeviceInfo
        {
            get
            {
                // Looked up again on every read using the current DeviceId. The visibility getters
                // below treat a null result as possible.
                return IoC.Resolve<IAddressDeviceManager>().GetAddressDeviceInfo(Model.DeviceId);
            }
        }

        /// <summary>
        /// Resolves the descriptor that all the limits and hex types come from. For the recipe
        /// device it matches on FormulaRegisterId. Otherwise it asks the manager, passing a flag
        /// that is true only for bit addresses without byte reference, which is the same flag
        /// RefreshRegister filters by. It is recomputed on each read, so every limit property does
        /// its own lookup.
        /// </summary>
        private IRegisterInfo RegInfo
        {
            get
            {
                IRegisterInfo regInfo = null;
                if (Model.DeviceId == AddressModel.RecipeDeviceId)
                {
                    // FirstOrDefault yields null when no formula register has the selected key,
                    // and then every limit falls back to its default.
                    regInfo = FsProjectService.CurrentProject.ProjectContext.Services.FormulaService.FormulaRegisters.FirstOrDefault(fr => fr.Key == Model.FormulaRegisterId);
                }
                else
                {
                    // An unselected register is looked up as id 0.
                    regInfo = IoC.Resolve<IAddressDeviceManager>().GetRegisterInfo(Model.DeviceId, Model.RegisterId.GetValueOrDefault(), Model.AddressType == AddressType.Bit && !Model.UseByteReference);
                }

                return regInfo;
            }
        }

        public IList<AddressDeviceInfo> DeviceList
        {
            get { return _deviceCollection; }
        }

        public Guid SelectedDeviceID
        {
            get
            {
                return Model.DeviceId;
            }
            set
            {
                // The model must be updated before the refresh, because RefreshRegister reads
                // DeviceId to choose its branch. The refresh then re-selects a register, and that
                // selection raises the limit notifications and does the clamping.
                Model.DeviceId = value;
                RefreshRegister();
                NotifyOfPropertyChange(() => SelectedDeviceID);
                // Which register selector is shown, and whether station number and speed are
                // shown, depends on the device. That is why these notifications are raised here
                // rather than from the register setters.
                NotifyOfPropertyChange(() => RegisterIDVisibility);
                NotifyOfPropertyChange(() => FormulaRegisterIDVisibility);
                NotifyOfPropertyChange(() => StationNOVisibility);
                NotifyOfPropertyChange(() => SpeedVisibility);
            }
        }

        public IList<RegisterInfo> RegisterList
        {
            get { return _registerCollection; }
        }


        public IList<IMutableFormulaRegister> FormulaRegisterList
        {
            get { return _formulaRegisterCollection; }
        }

        public Nullable<UInt32> SelectedRegisterID
        {
            get
            {
                return Model.RegisterId;
            }
            set
            {
                Model.RegisterId = value;
                NotifyOfPropertyChange(() => SelectedRegisterID);
                NotifyOfPropertyChange(() => SubAddressIndexVisibility);
                NotifyOfPropertyChange(() => SubAddressVisibility);
                NotifyOfPropertyChange(() => SubAddressIndexHexType);
                NotifyOfPropertyChange(() => SubAddressIndexMinimum);
                NotifyOfPropertyChange(() => SubAddressIndexHexMaximum);
                NotifyOfPropertyChange(() => MainAddressHexType);
                NotifyOfPropertyChange(() => MainAddressMinimum);
                NotifyOfPropertyChange(() => MainAddressMaximum);
                NotifyOfPropertyChange(() => SubAddressHexType);
                NotifyOfPropertyChange(() => SubAddressMinimum);
                NotifyOfPropertyChange(() => SubAddressMaximum);
                NotifyOfPropertyChange(() => FormatAndRange);

                // Pulls both main bounds into [MainAddressMinimum, MainAddressMaximum]. For
                // example, with a range of 0..9999 a lower bound of 12000 becomes 9999. With no
                // descriptor both limits are 0, so both bounds become 0. The code does not enforce
                // lower <= upper.
                if (Model.MainAddressOfLower < MainAddressMinimum)
                    Model.MainAddressOfLower = MainAddressMinimum;
                if (Model.MainAddressOfLower > MainAddressMaximum)
                    Model.MainAddressOfLower = MainAddressMaximum;
                if (Model.MainAddressOfUpper < MainAddressMinimum)
                    Model.MainAddressOfUpper = MainAddressMinimum;
                if (Model.MainAddressOfUpper > MainAddressMaximum)
                    Model.MainAddressOfUpper = MainAddressMaximum;
                // Sub bounds are clamped only while the sub address is shown; otherwise they keep
                // their old values.
                if (SubAddressVisibility == Visibility.Visible)
                {
                    if (Model.SubAddressOfLower < SubAddressMinimum)
                        Model.SubAddressOfLower = SubAddressMinimum;
                    if (Model.SubAddressOfLower > SubAddressMaximum)
                        Model.SubAddressOfLower = SubAddressMaximum;
                    if (Model.SubAddressOfUpper < SubAddressMinimum)
                        Model.SubAddressOfUpper = SubAddressMinimum;
                    if (Model.SubAddressOfUpper > SubAddressMaximum)
                        Model.SubAddressOfUpper = SubAddressMaximum;
                }
            }
        }

        public Nullable<FormulaRegisterKey> SelectedFormulaRegisterID
        {
            get
            {
                return Model.FormulaRegisterId;
            }
            set
            {
                // Mirrors SelectedRegisterID for the recipe device. RegInfo reads this key in that
                // case, so the same notifications and clamping apply.
                Model.FormulaRegisterId = value;
                NotifyOfPropertyChange(() => SelectedFormulaRegisterID);
                NotifyOfPropertyChange(() => SubAddressIndexVisibility);
                NotifyOfPropertyChange(() => SubAddressVisibility);
                NotifyOfPropertyChange(() => SubAddressIndexHexType);
                NotifyOfPropertyChange(() => SubAddressIndexMinimum);
                NotifyOfPropertyChange(() => SubAddressIndexHexMaximum);
                NotifyOfPropertyChange(() => MainAddressHexType);
                NotifyOfPropertyChange(() => MainAddressMinimum);
                NotifyOfPropertyChange(() => MainAddressMaximum);
                NotifyOfPropertyChange(() => SubAddressHexType);
                NotifyOfPropertyChange(() => SubAddressMinimum);
                NotifyOfPropertyChange(() => SubAddressMaximum);
                NotifyOfPropertyChange(() => FormatAndRange);

                if (Model.MainAddressOfLower < MainAddressMinimum)
                    Model.MainAddressOfLower = MainAddressMinimum;
                if (Model.MainAddressOfLower > MainAddressMaximum)
                    Model.MainAddressOfLower = MainAddressMaximum;
                if (Model.MainAddressOfUpper < MainAddressMinimum)
                    Model.MainAddressOfUpper = MainAddressMinimum;
                if (Model.MainAddressOfUpper > MainAddressMaximum)
                    Model.MainAddressOfUpper = MainAddressMaximum;
                if (SubAddressVisibility == Visibility.Visible)
                {
                    if (Model.SubAddressOfLower < SubAddressMinimum)
                        Model.SubAddressOfLower = SubAddressMinimum;
                    if (Model.SubAddressOfLower > SubAddressMaximum)
                        Model.SubAddressOfLower = SubAddressMaximum;
                    if (Model.SubAddressOfUpper < SubAddressMinimum)
                        Model.SubAddressOfUpper = SubAddressMinimum;
                    if (Model.SubAddressOfUpper > SubAddressMaximum)
                        Model.SubAddressOfUpper = SubAddressMaximum;
                }
            }
        }

        public SpeedCollection SpeedList
        {
            get { return _speedCollection; }
        }

        public Visibility RegisterIDVisibility
        {
            get
            {
                // The ordinary and recipe register selectors exclude each other by device, and
                // both collapse when no address is used.
                return Model.UseAddress && Model.DeviceId != AddressModel.RecipeDeviceId ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility FormulaRegisterIDVisibility
        {
            get
            {
                return Model.UseAddress && Model.DeviceId == AddressModel.RecipeDeviceId ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility StationNOVisibility
        {
            get
            {
                // Hidden rather than Collapsed, so the layout keeps its space. A null DeviceInfo
                // leaves the field visible.
                if ((DeviceInfo != null && DeviceInfo.IsLocalDevice) || (DeviceInfo != null && DeviceInfo.DeviceType == DeviceType.File))
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }
        public Visibility UseByteReferenceVisibility
        {
            get
            {
                if (Model.UseAddress)
                {
                    // Byte reference is offered only for bit addresses.
                    return Model.AddressType != AddressType.Bit ? Visibility.Hidden : Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }
        public bool UseByteReferenceIsChecked
        {
            get { return Model.UseByteReference; }
            set
            {
                // Byte reference switches the register filter between bit and non-bit registers,
                // so the list is refilled and the selection may move to a new register.
                Model.UseByteReference = value;
                RefreshRegister();
                NotifyOfPropertyChange(() => SubAddressVisibility);
                NotifyOfPropertyChange(() => SubAddressMaximum);
            }
        }

        public bool IsUseAddressChecked
        {
            get { return Model.UseAddress; }
            set 
            {
                // UseAddress gates the register selectors and the byte reference option, so those
                // selectors are refilled and the dependent visibilities are re-raised.
                Model.UseAddress = value;
                RefreshRegister();
                NotifyOfPropertyChange(() => RegisterIDVisibility);
                NotifyOfPropertyChange(() => FormulaRegisterIDVisibility);
                NotifyOfPropertyChange(() => SubAddressVisibility);
                NotifyOfPropertyChange(() => IsUseAddressChecked);
                NotifyOfPropertyChange(() => UseByteReferenceVisibility);
            }
        }


        public Visibility RangeLabelVisibility
        {
            get
            {
                // Search shows the range label, and Replace shows the address label instead; the
                // two never show together.
                return Model.Mode == SearchOrReplace.Search ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility AddressLabelVisibility
        {
            get
            {
                return Model.Mode == SearchOrReplace.Replace ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility SubAddressIndexVisibility
        {
            get
            {
                // Collapses to Hidden, not Collapsed, so the sub index area keeps its place in the
                // layout.
                return Model.UseAddress && RegInfo != null && RegInfo.HasSubIndex ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public Visibility SubAddressVisibility
        {
            get
            {
                // && binds tighter than ||, so this means Bit and (byte reference, or a descriptor
                // with HasSubAddr). Byte reference alone shows the sub address even when no
                // register is resolved.
                return Model.AddressType == AddressType.Bit && (Model.UseByteReference || RegInfo != null && RegInfo.HasSubAddr) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility SpeedVisibility
        {
            get
            {
                if ((DeviceInfo != null && DeviceInfo.IsLocalDevice) || (DeviceInfo != null && DeviceInfo.DeviceType == DeviceType.File))
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        public HexType SubAddressIndexHexType
        {
            get
            {
                return RegInfo != null ? RegInfo.SubIndexType : HexType.Hex;
            }
        }

        public uint SubAddressIndexMinimum
        {
            get
            {
                return RegInfo != null ? RegInfo.SubIndexMin : 0;
            }
        }

        public uint SubAddressIndexHexMaximum
        {
            get
            {
                return RegInfo != null ? RegInfo.SubIndexMax : 0;
            }
        }

        public HexType MainAddressHexType
        {
            get
            {
                return RegInfo != null ? RegInfo.MainType : HexType.Hex;
            }
        }

        public uint MainAddressMinimum
        {
            get
            {
                return RegInfo != null ? RegInfo.MinAddress : 0;
            }
        }

        public uint MainAddressMaximum
        {
            get
            {
                return RegInfo != null ? RegInfo.MaxAddress : 0;
            }
        }

        public HexType SubAddressHexType
        {
            get
            {
                return RegInfo != null ? RegInfo.SubType : HexType.Hex;
            }
        }

        public uint SubAddressMinimum
        {
            get
            {
                // Sub addresses always start at 0, whatever the register.
                return 0;
            }
        }

        public uint SubAddressMaximum
        {
            get
            {
                uint maxBit = 0;
                if (RegInfo != null)
                {
                    // With byte reference, the sub address is a bit number within the word: a Word
                    // allows 0..15 and a DWord 0..31. Any other width leaves the maximum at 0.
                    if (Model.AddressType == AddressType.Bit &&
                        Model.UseByteReference)
                    {
                        #region 位类型的按字节访问
                        if (RegInfo.AddressWidth == AddressWidthType.Word)
                        {
                            maxBit = 15;
                        }
                        else if (RegInfo.AddressWidth == AddressWidthType.DWord)
                        {
                            maxBit = 31;
                        }
                        #endregion 位类型的按字节访问
                    }
                    else
                    {
                        // The sub address field is SubAddrLen bits wide. For example, a length of
                        // 4 gives 2^4 - 1 = 15, and a length of 0 gives 0. The computation goes
                        // through double because Math.Pow returns one.
                        maxBit = Convert.ToUInt32(Math.Pow(2, RegInfo.SubAddrLen) - 1);
                    }
                }

                return maxBit;
            }
        }

        public String FormatAndRange
        {
            get
            {
                // Stays empty when no register descriptor resolves.
                String s = String.Empty;
                if (RegInfo != null)
                {
                    Boolean hasSubAddress = SubAddressVisibility == Visibility.Visible;
                    // Builds "format(min~max)". The format is derived from the maximum values.
                    // When the sub address is shown, each part gains a "." and its sub component,
                    // so the min and max read as main.sub.
                    s = String.Format("{0}{1}{2}({3}{4}{5}~{6}{7}{8})",
                        AddressHelper.GetAddressFormat(Convert.ToUInt32(MainAddressMaximum), MainAddressHexType),
                        hasSubAddress ? "." : String.Empty,
                        hasSubAddress ? AddressHelper.GetAddressFormat(Convert.ToUInt32(SubAddressMaximum), SubAddressHexType) : String.Empty,
                        AddressHelper.GetAddressHexValue(Convert.ToUInt32(MainAddressMinimum), MainAddressHexType),
                        hasSubAddress ? "." : String.Empty,
                        hasSubAddress ? AddressHelper.GetAddressHexValue(Convert.ToUInt32(SubAddressMinimum), SubAddressHexType) : String.Empty,
                        AddressHelper.GetAddressHexValue(Convert.ToUInt32(MainAddressMaximum), MainAddressHexType),
                        hasSubAddress ? "." : String.Empty,
                        hasSubAddress ? AddressHelper.GetAddressHexValue(Convert.ToUInt32(SubAddressMaximum), SubAddressHexType) : String.Empty);
                }
                return s;
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// Brings the register list and the selection in line with the current device and bit
        /// options. Every path ends in a register setter, so notifications and clamping always run
        /// afterwards.
        /// </summary>
        private void RefreshRegister()
        {
            if (Model.DeviceId != AddressModel.RecipeDeviceId)
            {
                // True asks for bit registers, which happens only for bit addresses without byte
                // reference; any other case asks for word-style registers.
                AddressInfo.RefreshRegisters(DeviceInfo, _registerCollection, Model.AddressType == AddressType.Bit && !Model.UseByteReference);
                if (RegisterList.Count > 0)
                {
                    // A selection that is missing from the refilled list falls back to the first
                    // entry.
                    if (RegisterList.All(x => x.Id != SelectedRegisterID))
                    {
                        SelectedRegisterID = RegisterList[0].Id;
                    }
                    else
                    {
                        // The self-assignment re-runs the setter on purpose. The descriptor behind
                        // the same id may have changed with the filter, so the limits must be
                        // re-raised and the bounds re-clamped.
                        SelectedRegisterID = SelectedRegisterID;
                    }
                }
                else
                {
                    // An empty list clears the selection, so every limit drops to 0 and the main
                    // bounds are clamped to 0.
                    SelectedRegisterID = null;
                }
            }
            else
            {
                ReadOnlyObservableCollection<IMutableFormulaRegister> regs = FsProjectService.CurrentProject.ProjectContext.Services.FormulaService.FormulaRegisters;

                // Applies the same bit or non-bit split to formula registers, using their
                // AddressWidth.
                var filteredRegs = 
                    (Model.AddressType == AddressType.Bit && !Model.UseByteReference) ?
                        regs.Where(t => t.AddressWidth == AddressWidthType.Bit) : 
                        regs.Where(t => t.AddressWidth != AddressWidthType.Bit);

                _formulaRegisterCollection.Clear();
                foreach (var reg in filteredRegs)
                {
                    _formulaRegisterCollection.Add(reg);
                }
                
                if (FormulaRegisterList.Count > 0)
                {
                    // Unlike the device branch, this branch always selects the first formula
                    // register and never keeps the previous key.
                    SelectedFormulaRegisterID = FormulaRegisterList[0].Key;
                }
                else
                {
                    SelectedFormulaRegisterID = null;
                }
            }
        }

        #endregion

        #region 按钮事件

        public void OK()
        {
            // Closing with true reports acceptance; the selections are already on the model.
            TryClose(true);
        }

        public Boolean CanOK
        {
            // Follows the model's validation, so OK is enabled only while the model reports itself
            // valid.
            get { return Model.IsValid; }
        }

        #endregion
    }
}
