/*
 * Holds the settings of a G-code editor part as a CSLA-style child business object. These are a
 * target PLC and path, five on/off flags each paired with a register address, an input switch, and
 * three window ids. Defaults come from CreateAsChild through Child_Create, and stored values come
 * from a GCodeEditorNormalInfoDto through FetchAsChild and Child_Fetch. Save writes everything
 * back and first replaces every disabled address with a fresh default. Validation is a set of
 * lambda rules registered once in AddBusinessRules. Dependency rules rerun an address rule when
 * its flag flips, and OnChildChanged reruns it when the address object itself is edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Window;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.GCodeEditor
{
    /// <summary>
    /// Every setting is backed by a registered PropertyInfo, so CSLA can track dirtiness, run rules
    /// per property and bypass checks while loading. The five AddressInfo values are child objects
    /// whose own edits reach this class through OnChildChanged.
    /// </summary>
    [Serializable]
    public class GCodeEditorNormalInfo : XmlModelBase<GCodeEditorNormalInfo>, IGCodeEditorNormalModel
    {
        #region Property Defines

        /// <summary>
        /// RegisterProperty binds each static PropertyInfo to its property through the lambda.
        /// Rules, dependencies, CheckRule and the reference relations all identify a property by
        /// these objects, so a new setting needs its own entry here.
        /// </summary>
        public static readonly PropertyInfo<Guid> TargetPLCIdProperty = RegisterProperty<Guid>(c => c.TargetPLCId);
        public static readonly PropertyInfo<string> TargetPlcPathProperty = RegisterProperty<string>(c => c.TargetPlcPath);
        public static readonly PropertyInfo<bool> UseAgePathRegisterProperty = RegisterProperty<bool>(c => c.UseAgePathRegister);
        public static readonly PropertyInfo<AddressInfo> PathRegisterAddressProperty = RegisterProperty<AddressInfo>(c => c.PathRegisterAddress);
        public static readonly PropertyInfo<bool> UseAllowinputProperty = RegisterProperty<bool>(c => c.UseAllowinput);
        public static readonly PropertyInfo<bool> UseFileOperationProperty = RegisterProperty<bool>(c => c.UseFileOperation);
        public static readonly PropertyInfo<AddressInfo> FileOperationAddressProperty = RegisterProperty<AddressInfo>(c => c.FileOperationAddress);
        public static readonly PropertyInfo<Guid> OpenWindowsIDProperty = RegisterProperty<Guid>(c => c.OpenWindowsID);
        public static readonly PropertyInfo<Guid> SaveWindowsIDProperty = RegisterProperty<Guid>(c => c.SaveWindowsID);
        public static readonly PropertyInfo<Guid> TipsSaveWindowsIDProperty = RegisterProperty<Guid>(c => c.TipsSaveWindowsID);
        public static readonly PropertyInfo<bool> UseFileDownloadRegisterProperty = RegisterProperty<bool>(c => c.UseFileDownloadRegister);
        public static readonly PropertyInfo<AddressInfo> FileDownloadAddressProperty = RegisterProperty<AddressInfo>(c => c.FileDownloadAddress);
        public static readonly PropertyInfo<bool> UseTextNameRegisterProperty = RegisterProperty<bool>(c => c.UseTextNameRegister);
        public static readonly PropertyInfo<AddressInfo> TextNameAddressProperty = RegisterProperty<AddressInfo>(c => c.TextNameAddress);
        public static readonly PropertyInfo<bool> UseRowColumnRegisterProperty = RegisterProperty<bool>(c => c.UseRowColumnRegister);
        public static readonly PropertyInfo<AddressInfo> RowColumnAddressProperty = RegisterProperty<AddressInfo>(c => c.RowColumnAddress);

        /// <summary>
        /// 目标PLC地址
        /// </summary>
        public Guid TargetPLCId
        {
            // Guid.Empty means no PLC is chosen. That is the Child_Create default, and the
            // TargetPLCId rule rejects it, so a newly created object starts with a broken rule.
            get { return GetProperty(TargetPLCIdProperty); }
            set { SetProperty(TargetPLCIdProperty, value); }
        }

        /// <summary>
        /// 目标PLC路径
        /// </summary>
        public string TargetPlcPath
        {
            // Child_Create sets this to "PlcLogic/_cnc/". The path rule rejects null and the empty
            // string but accepts whitespace.
            get { return GetProperty(TargetPlcPathProperty); }
            set { SetProperty(TargetPlcPathProperty, value); }
        }

        /// <summary>
        /// 启动路径实时刷新
        /// </summary>
        public bool UseAgePathRegister
        {
            // This flag decides whether the PathRegisterAddress rule reports anything. It also
            // decides whether Save keeps the configured address or swaps in a default one.
            get { return GetProperty(UseAgePathRegisterProperty); }
            set { SetProperty(UseAgePathRegisterProperty, value); }
        }

        /// <summary>
        /// 文件系统路径寄存器地址
        /// </summary>
        public AddressInfo PathRegisterAddress
        {
            get { return GetProperty(PathRegisterAddressProperty); }
            set { SetProperty(PathRegisterAddressProperty, value); }
        }

        /// <summary>
        /// 是否允许手动编辑
        /// </summary>
        public bool UseAllowinput
        {
            // No rule, dependency or Save reset reads this flag. It is only copied in Child_Fetch
            // and Save.
            get { return GetProperty(UseAllowinputProperty); }
            set { SetProperty(UseAllowinputProperty, value); }
        }

        /// <summary>
        /// 启动 文件操作触发 用
        /// </summary>
        public bool UseFileOperation
        {
            get { return GetProperty(UseFileOperationProperty); }
            set { SetProperty(UseFileOperationProperty, value); }
        }

        /// <summary>
        /// 文件系统功能寄存器地址
        /// </summary>
        public AddressInfo FileOperationAddress
        {
            get { return GetProperty(FileOperationAddressProperty); }
            set { SetProperty(FileOperationAddressProperty, value); }
        }

        /// <summary>
        /// 对话框ID
        /// </summary>
        public Guid OpenWindowsID
        {
            // This id is validated only while UseFileOperation is true, and only Guid.Empty is
            // reported as an error.
            get { return GetProperty(OpenWindowsIDProperty); }
            set { SetProperty(OpenWindowsIDProperty, value); }
        }

        /// <summary>
        /// 另存为ID
        /// </summary>
        public Guid SaveWindowsID
        {
            get { return GetProperty(SaveWindowsIDProperty); }
            set { SetProperty(SaveWindowsIDProperty, value); }
        }

        /// <summary>
        /// 提示对话框ID
        /// </summary>
        public Guid TipsSaveWindowsID
        {
            // Unlike the open and save window ids, this id has no rule and no dependency on
            // UseFileOperation.
            get { return GetProperty(TipsSaveWindowsIDProperty); }
            set { SetProperty(TipsSaveWindowsIDProperty, value); }
        }

        /// <summary>
        /// 下载 点击文件 即刻触发（支持上传）
        /// </summary>
        public bool UseFileDownloadRegister
        {
            // This flag gates the FileDownloadAddress rule and its reset in Save.
            get { return GetProperty(UseFileDownloadRegisterProperty); }
            set { SetProperty(UseFileDownloadRegisterProperty, value); }
        }

        /// <summary>
        /// 文件传输寄存器
        /// </summary>
        public AddressInfo FileDownloadAddress
        {
            get { return GetProperty(FileDownloadAddressProperty); }
            set { SetProperty(FileDownloadAddressProperty, value); }
        }


        /// <summary>
        /// 下载 文件名称寄存器
        /// </summary>
        public bool UseTextNameRegister
        {
            get { return GetProperty(UseTextNameRegisterProperty); }
            set { SetProperty(UseTextNameRegisterProperty, value); }
        }

        /// <summary>
        /// 文本名寄存器地址
        /// </summary>
        public AddressInfo TextNameAddress
        {
            get { return GetProperty(TextNameAddressProperty); }
            set { SetProperty(TextNameAddressProperty, value); }
        }

        /// <summary>
        /// 启动 双击选中数据触发写 原创程序 双击写行列
        /// </summary>
        public bool UseRowColumnRegister
        {
            get { return GetProperty(UseRowColumnRegisterProperty); }
            set { SetProperty(UseRowColumnRegisterProperty, value); }
        }

        /// <summary>
        /// 写行列寄存器地址
        /// </summary>
        public AddressInfo RowColumnAddress
        {
            get { return GetProperty(RowColumnAddressProperty); }
            set { SetProperty(RowColumnAddressProperty, value); }
        }
        #endregion

        #region IGCodeEditorNormalModel成员 接口转换实现

        /// <summary>
        /// Returns the same AddressInfo instance the class property holds, typed as
        /// IWritableAddress. It returns null when Child_Fetch left the address unassigned.
        /// </summary>
        IWritableAddress IGCodeEditorNormalModel.PathRegisterAddress
        {
            get
            {
                return PathRegisterAddress;
            }
        } 
        IWritableAddress IGCodeEditorNormalModel.FileOperationAddress
        {
            get { return FileOperationAddress; }
        }

        IWritableAddress IGCodeEditorNormalModel.FileDownloadAddress
        {
            get { return FileDownloadAddress; }
        }

        IWritableAddress IGCodeEditorNormalModel.TextNameAddress
        {
            get { return TextNameAddress; }
        }
        IWritableAddress IGCodeEditorNormalModel.RowColumnAddress
        {
            get { return RowColumnAddress; }
        }
        #endregion

        #region Override  Method
        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base call runs first so CSLA's own child-change handling happens before this
            // class reacts. Each check compares references to find which address property holds
            // the changed child. It then reruns that property's rule and calls PropertyHasChanged,
            // which marks the object dirty and raises PropertyChanged for bound views. The checks
            // are independent ifs, so a child object stored under two properties would trigger
            // both.
            base.OnChildChanged(e);
            if (e.ChildObject == PathRegisterAddress)
            {
                CheckRule(PathRegisterAddressProperty);
                PropertyHasChanged(PathRegisterAddressProperty);
            }

            if (e.ChildObject == FileOperationAddress)
            {
                CheckRule(FileOperationAddressProperty);
                PropertyHasChanged(FileOperationAddressProperty);
            }

            if (e.ChildObject == FileDownloadAddress)
            {
                CheckRule(FileDownloadAddressProperty);
                PropertyHasChanged(FileDownloadAddressProperty);
            }

            if (e.ChildObject == TextNameAddress)
            {
                CheckRule(TextNameAddressProperty);
                PropertyHasChanged(TextNameAddressProperty);
            }

            if (e.ChildObject == RowColumnAddress)
            {
                CheckRule(RowColumnAddressProperty);
                PropertyHasChanged(RowColumnAddressProperty);
            }
        }

        protected override void OnPropertyChanged(IPropertyInfo propertyInfo)
        {
            base.OnPropertyChanged(propertyInfo);
        }

        /// <summary>
        /// 检测入口
        /// </summary>
        /// <param name="property"></param>
        public void CheckRule(IPropertyInfo property)
        {
            // Runs the rules attached to the given property through CSLA's BusinessRules.
            // OnChildChanged uses it, and other code can call it to revalidate a single setting.
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// 规则定义
        /// </summary>
        protected override void AddBusinessRules()
        {
            // CSLA builds the rule set once per type and shares it across instances. That is why
            // every lambda below reads its object from t.Target instead of capturing this. The
            // custom rules are registered before the base rules.
            this.CustomRule();
            base.AddBusinessRules();
        }

        /// <summary>
        /// 添加定制规则
        /// </summary>
        private void CustomRule()
        {
            {
                // This rule fails on Guid.Empty. Otherwise it collects the ids of the project's
                // address-capable devices that VariableTagManager reports as Codesys and fails if
                // TargetPLCId is not among them. For example, a PLC removed from the project
                // leaves its Guid behind and now fails with the same message as an empty id. The
                // rule needs HmiServices.ProjectService.CurrentProject to be available whenever it
                // runs.
                var targetplcRule = new Lambda(TargetPLCIdProperty, t =>
                {
                    GCodeEditorNormalInfo info = (GCodeEditorNormalInfo)t.Target;

                    if (info.TargetPLCId == Guid.Empty)
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.G.code.The.target.PLC.cannot.be.empty}"));
                    else
                    {
                        //得到所有HPlc
                        var allPlcDevice = new ObservableDictionary<Guid, string>();
                        // Each device item is expected to carry an Id. Reading Id.Value on a null
                        // Id throws InvalidOperationException.
                        foreach (DeviceItem deviceItem in HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceItemsForAddress())
                        {
                            if (VariableTagManager.Instance.IsCodesys(deviceItem.Id.Value))
                                allPlcDevice.Add(deviceItem.Id.Value, deviceItem.Name);
                        }

                        // Only membership is checked. The device names stored as values are not
                        // used by this rule.
                        if (!allPlcDevice.ContainsKey(info.TargetPLCId))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.G.code.The.target.PLC.cannot.be.empty}"));
                        }
                    }

                });

                BusinessRules.AddRule(targetplcRule);
            }

            {
                //目标PLC路径
                var targetplcRule = new Lambda(TargetPlcPathProperty, t =>
                {
                    // Both a null path and "" produce the error. Any non-empty string, including
                    // "/", passes.
                    GCodeEditorNormalInfo info = (GCodeEditorNormalInfo)t.Target;
                    if (string.IsNullOrEmpty(info.TargetPlcPath))
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.G.code.The.target.PLC.path.cannot.be.empty}"));

                });

                BusinessRules.AddRule(targetplcRule);
            }

            {
                //文件系统路径寄存器地址
                BusinessRules.AddRule(new Dependency(UseAgePathRegisterProperty, PathRegisterAddressProperty));

                // The Dependency above reruns this rule whenever UseAgePathRegister changes, so
                // turning the flag off clears a pending error. While the flag is on, a null
                // address and an address with an empty Abbreviation both count as unset.
                var pathregisterRule = new Lambda(PathRegisterAddressProperty, t =>
                {
                    var info = t.Target as GCodeEditorNormalInfo;
                    if (info.UseAgePathRegister)
                    {
                        if (info.PathRegisterAddress == null || string.IsNullOrEmpty(info.PathRegisterAddress.Abbreviation))
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }

                });

                this.BusinessRules.AddRule(pathregisterRule);
            }

            {
                //文件操作
                BusinessRules.AddRule(new Dependency(UseFileOperationProperty, FileOperationAddressProperty));
                // The same pattern applies here: the rule reruns when UseFileOperation changes,
                // and it reports an unset address only while the flag is true.
                var fileoperationRule = new Lambda(FileOperationAddressProperty, t =>
                {
                    var info = t.Target as GCodeEditorNormalInfo;
                    if (info.UseFileOperation)
                    {
                        if (info.FileOperationAddress == null || string.IsNullOrEmpty(info.FileOperationAddress.Abbreviation))
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }

                });

                this.BusinessRules.AddRule(fileoperationRule);
            }

            {
                //文件操作
                BusinessRules.AddRule(new Dependency(UseFileOperationProperty, OpenWindowsIDProperty));
                //文件open窗口
                var OpenWindowIDRule = new Lambda(OpenWindowsIDProperty, t =>
                {
                    // Three dependencies hang off UseFileOperation, covering the operation
                    // address, the open window and the save window. Toggling that one flag
                    // therefore revalidates all three. Only Guid.Empty produces an error here. A
                    // non-empty id adds no result whether or not it appears among the basic
                    // windows' UniqueIds.
                    var info = t.Target as GCodeEditorNormalInfo;
                    List<Guid> winList = new List<Guid>();
                    var winService = HmiServices.ProjectService.CurrentProject.Services.WindowService;

                    if (info.UseFileOperation)
                    {
                        if (info.OpenWindowsID == Guid.Empty)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.G.code.Open.window.cannot.be.empty}"));
                        }
                        else
                        {
                            // Basic windows are listed in order of their Settings.Id, and their
                            // UniqueId values are gathered for comparison with the configured id.
                            foreach (var win in winService.WindowManager.GetWindows(WindowType.Basic).OrderBy(x => x.Settings.Id))
                            {
                                winList.Add(win.Settings.UniqueId);
                            }

                            var result = winList.FirstOrDefault(x => x == info.OpenWindowsID);
                        }
                    }

                });

                this.BusinessRules.AddRule(OpenWindowIDRule);
            }

            {
                //文件操作
                BusinessRules.AddRule(new Dependency(UseFileOperationProperty, SaveWindowsIDProperty));
                //文件save窗口
                var SaveWindowIDRule = new Lambda(SaveWindowsIDProperty, t =>
                {
                    // This mirrors the open-window rule for SaveWindowsID. It errors only on
                    // Guid.Empty while UseFileOperation is true.
                    var info = t.Target as GCodeEditorNormalInfo;
                    List<Guid> winList = new List<Guid>();
                    var winService = HmiServices.ProjectService.CurrentProject.Services.WindowService;

                    if (info.UseFileOperation)
                    {
                        if (info.SaveWindowsID == Guid.Empty)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.G.code.Open.window.cannot.be.empty}"));
                        }
                        else
                        {
                            foreach (var win in winService.WindowManager.GetWindows(WindowType.Basic).OrderBy(x => x.Settings.Id))
                            {
                                winList.Add(win.Settings.UniqueId);
                            }

                            var result = winList.FirstOrDefault(x => x == info.SaveWindowsID);
                        }
                    }

                });

                this.BusinessRules.AddRule(SaveWindowIDRule);
            }

            {
                //下载 点击文件 即刻触发（支持上传）
                BusinessRules.AddRule(new Dependency(UseFileDownloadRegisterProperty, FileDownloadAddressProperty));

                // This rule reruns when UseFileDownloadRegister changes. It reports a null address
                // or an empty Abbreviation only while that flag is on.
                var fileoperationRule = new Lambda(FileDownloadAddressProperty, t =>
                {
                    var info = t.Target as GCodeEditorNormalInfo;
                    if (info.UseFileDownloadRegister)
                    {
                        if (info.FileDownloadAddress == null || string.IsNullOrEmpty(info.FileDownloadAddress.Abbreviation))
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }

                });

                this.BusinessRules.AddRule(fileoperationRule);
            }


            {
                //下载 文件名称寄存器
                BusinessRules.AddRule(new Dependency(UseTextNameRegisterProperty, TextNameAddressProperty));

                // This rule reruns when UseTextNameRegister changes. It reports a null address or
                // an empty Abbreviation only while that flag is on.
                var fileoperationRule = new Lambda(TextNameAddressProperty, t =>
                {
                    var info = t.Target as GCodeEditorNormalInfo;
                    if (info.UseTextNameRegister)
                    {
                        if (info.TextNameAddress == null || string.IsNullOrEmpty(info.TextNameAddress.Abbreviation))
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }

                });

                this.BusinessRules.AddRule(fileoperationRule);
            }


            {
                //双击选中数据触发写 原创程序 双击写行列
                BusinessRules.AddRule(new Dependency(UseRowColumnRegisterProperty, RowColumnAddressProperty));

                // This rule reruns when UseRowColumnRegister changes. It reports a null address or
                // an empty Abbreviation only while that flag is on.
                var fileoperationRule = new Lambda(RowColumnAddressProperty, t =>
                {
                    var info = t.Target as GCodeEditorNormalInfo;
                    if (info.UseRowColumnRegister)
                    {
                        if (info.RowColumnAddress == null || string.IsNullOrEmpty(info.RowColumnAddress.Abbreviation))
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }

                });

                this.BusinessRules.AddRule(fileoperationRule);
            }
        }

        /// <summary>
        /// Lists each address property together with the flag property that enables it, tagged as
        /// ReferenceTypes.Address. These are the same five pairs that Save resets. TargetPLCId and
        /// the window ids are not listed.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(PathRegisterAddressProperty, UseAgePathRegisterProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(FileOperationAddressProperty, UseFileOperationProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(FileDownloadAddressProperty, UseFileDownloadRegisterProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(TextNameAddressProperty, UseTextNameRegisterProperty, ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(RowColumnAddressProperty, UseRowColumnRegisterProperty, ReferenceTypes.Address));
        }

        #endregion

        #region Constructor

        #region Factory Methods
        /// <summary>
        /// 构建对象
        /// </summary>
        /// <returns></returns>
        public static GCodeEditorNormalInfo CreateAsChild()
        {
            // DataPortal.CreateChild constructs the object as a child and runs Child_Create on it.
            return DataPortal.CreateChild<GCodeEditorNormalInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks suppresses rule checks while defaults are assigned one by one.
            // The call to base.Child_Create at the end then checks the rules once. With
            // TargetPLCId left at Guid.Empty, a freshly created object is therefore invalid until
            // a Codesys PLC is chosen.
            using (BypassPropertyChecks)
            {
                TargetPLCId = Guid.Empty;
                TargetPlcPath = "PlcLogic/_cnc/";

                UseAgePathRegister = false;
                PathRegisterAddress = AddressInfo.CreateAsChild();
                PathRegisterAddress.AddressType = AddressType.Word;
                PathRegisterAddress.SysRegIsVisible = false;
                PathRegisterAddress.DataTypeIsVisible = false;
                PathRegisterAddress.WordCountIsVisible = false;
                PathRegisterAddress.AddressLabelIsVisible = false;
                // The path and text name registers are word addresses with their fields hidden
                // and a fixed word count of 16.
                PathRegisterAddress.SetWordCount(16);

                UseFileOperation = false;
                // The file operation register is a bit address with only its label hidden. It has
                // no word count.
                FileOperationAddress = AddressInfo.CreateAsChild();
                FileOperationAddress.AddressType = AddressType.Bit;
                FileOperationAddress.AddressLabelIsVisible = false;

                UseAllowinput = false;
                OpenWindowsID = Guid.Empty;
                SaveWindowsID = Guid.Empty;
                TipsSaveWindowsID = Guid.Empty;

                UseFileDownloadRegister = false;
                // The download register is a bit address that keeps every AddressInfo field
                // visible.
                FileDownloadAddress = AddressInfo.CreateAsChild();
                FileDownloadAddress.AddressType = AddressType.Bit;

                UseTextNameRegister = false;
                TextNameAddress = AddressInfo.CreateAsChild();
                TextNameAddress.AddressType = AddressType.Word;
                TextNameAddress.SysRegIsVisible = false;
                TextNameAddress.DataTypeIsVisible = false;
                TextNameAddress.WordCountIsVisible = false;
                TextNameAddress.AddressLabelIsVisible = false;
                TextNameAddress.SetWordCount(16);

                UseRowColumnRegister = false;
                // The row/column register is a word address with the same hidden fields as the
                // path register. No SetWordCount call is made for it, so it keeps AddressInfo's
                // default count.
                RowColumnAddress = AddressInfo.CreateAsChild();
                RowColumnAddress.AddressType = AddressType.Word;
                RowColumnAddress.SysRegIsVisible = false;
                RowColumnAddress.DataTypeIsVisible = false;
                RowColumnAddress.WordCountIsVisible = false;
                RowColumnAddress.AddressLabelIsVisible = false;
            }
            base.Child_Create();
        }

        /// <summary>
        /// DataPortal.FetchChild runs Child_Fetch with the given DTO. Child_Create is not run on
        /// this path, so no defaults are applied first.
        /// </summary>
        public static GCodeEditorNormalInfo FetchAsChild(GCodeEditorNormalInfoDto gCodeEditorNormalInfoDto)
        {
            return DataPortal.FetchChild<GCodeEditorNormalInfo>(gCodeEditorNormalInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(GCodeEditorNormalInfoDto gCodeEditorNormalInfoDto)
        {
            // Bypassing checks lets every stored value load without a rule firing per assignment.
            using (BypassPropertyChecks)
            {
                TargetPLCId = gCodeEditorNormalInfoDto.TargetPLCId;
                PropertyHasChanged(TargetPLCIdProperty);

                TargetPlcPath = gCodeEditorNormalInfoDto.TargetPlcPath;

                UseAgePathRegister = gCodeEditorNormalInfoDto.UseAgePathRegister;
                // When the DTO carries no address, the property is never assigned and stays unset.
                // Later, Save sees that null and skips writing this address, so the DTO keeps
                // whatever it already held.
                if (gCodeEditorNormalInfoDto.PathRegisterAddress != null)
                {
                    PathRegisterAddress = AddressInfo.FetchAsChild(gCodeEditorNormalInfoDto.PathRegisterAddress);
                }

                UseFileOperation = gCodeEditorNormalInfoDto.UseFileOperation;
                if (gCodeEditorNormalInfoDto.FileOperationAddress != null)
                {
                    FileOperationAddress = AddressInfo.FetchAsChild(gCodeEditorNormalInfoDto.FileOperationAddress);
                }

                // The input switch and all three window ids are copied as stored, with no link to
                // UseFileOperation.
                UseAllowinput = gCodeEditorNormalInfoDto.UseAllowinput;
                OpenWindowsID = gCodeEditorNormalInfoDto.OpenWindowsID;
                SaveWindowsID = gCodeEditorNormalInfoDto.SaveWindowsID;
                TipsSaveWindowsID = gCodeEditorNormalInfoDto.TipsSaveWindowsID;

                UseFileDownloadRegister = gCodeEditorNormalInfoDto.UseFileDownloadRegister;
                if (gCodeEditorNormalInfoDto.FileDownloadAddress != null)
                {
                    FileDownloadAddress = AddressInfo.FetchAsChild(gCodeEditorNormalInfoDto.FileDownloadAddress);
                }

                UseTextNameRegister = gCodeEditorNormalInfoDto.UseTextNameRegister;
                if (gCodeEditorNormalInfoDto.TextNameAddress != null)
                {
                    TextNameAddress = AddressInfo.FetchAsChild(gCodeEditorNormalInfoDto.TextNameAddress);
                }

                UseRowColumnRegister = gCodeEditorNormalInfoDto.UseRowColumnRegister;
                if (gCodeEditorNormalInfoDto.RowColumnAddress != null)
                {
                    RowColumnAddress = AddressInfo.FetchAsChild(gCodeEditorNormalInfoDto.RowColumnAddress);
                }
            }
        }

        /// <summary>
        /// Copies this object into the caller's DTO and creates missing nested address DTOs on
        /// demand. It also changes this object: each disabled address is replaced with a fresh
        /// default before being written. For example, with UseFileOperation false and
        /// FileOperationAddress set to a bit, both the DTO and this object end up with an empty
        /// default bit address. Re-enabling the flag later therefore shows no address. The
        /// replacement goes through the normal setters outside BypassPropertyChecks, so it can
        /// rerun rules and mark the object dirty.
        /// </summary>
        public void Save(GCodeEditorNormalInfoDto gCodeEditorNormalInfoDto)
        {
            gCodeEditorNormalInfoDto.TargetPLCId = TargetPLCId;
            gCodeEditorNormalInfoDto.TargetPlcPath = TargetPlcPath;

            gCodeEditorNormalInfoDto.UseAgePathRegister = UseAgePathRegister;
            // A null address on this object writes nothing, and the DTO keeps its previous nested
            // address.
            if (PathRegisterAddress != null)
            {
                if (gCodeEditorNormalInfoDto.PathRegisterAddress == null)
                {
                    gCodeEditorNormalInfoDto.PathRegisterAddress = new AddressInfoDto();
                }

                // The reset settings must match the defaults in Child_Create: a word address
                // with its fields hidden and a word count of 16. Otherwise a saved disabled
                // register would differ from a newly created one.
                if (!UseAgePathRegister)
                {
                    PathRegisterAddress = AddressInfo.CreateAsChild();
                    PathRegisterAddress.AddressType = AddressType.Word;
                    PathRegisterAddress.SysRegIsVisible = false;
                    PathRegisterAddress.DataTypeIsVisible = false;
                    PathRegisterAddress.WordCountIsVisible = false;
                    PathRegisterAddress.AddressLabelIsVisible = false;
                    PathRegisterAddress.SetWordCount(16);
                }

                // AddressInfo.Save fills the nested DTO from whichever instance is current, the
                // configured one or the reset default.
                PathRegisterAddress.Save(gCodeEditorNormalInfoDto.PathRegisterAddress);
            }

            // The flag is written even when the address is null, so a DTO can record an enabled
            // flag with no stored address.
            gCodeEditorNormalInfoDto.UseFileOperation = UseFileOperation;
            if (FileOperationAddress != null)
            {
                if (gCodeEditorNormalInfoDto.FileOperationAddress == null)
                {
                    gCodeEditorNormalInfoDto.FileOperationAddress = new AddressInfoDto();
                }

                // The file operation default is a bit address with only the label hidden, the same
                // as in Child_Create.
                if (!UseFileOperation)
                {
                    FileOperationAddress = AddressInfo.CreateAsChild();
                    FileOperationAddress.AddressType = AddressType.Bit;

                    FileOperationAddress.AddressLabelIsVisible = false;
                }

                FileOperationAddress.Save(gCodeEditorNormalInfoDto.FileOperationAddress);

            }
            // These values are written unconditionally. The window ids are not cleared when file
            // operations are off, unlike the addresses.
            gCodeEditorNormalInfoDto.UseAllowinput = UseAllowinput;
            gCodeEditorNormalInfoDto.OpenWindowsID = OpenWindowsID;
            gCodeEditorNormalInfoDto.SaveWindowsID = SaveWindowsID;
            gCodeEditorNormalInfoDto.TipsSaveWindowsID = TipsSaveWindowsID;

            // The download flag is stored before its address, following the same null and reset
            // handling as the other registers.
            gCodeEditorNormalInfoDto.UseFileDownloadRegister = UseFileDownloadRegister;
            if (FileDownloadAddress != null)
            {
                if (gCodeEditorNormalInfoDto.FileDownloadAddress == null)
                {
                    gCodeEditorNormalInfoDto.FileDownloadAddress = new AddressInfoDto();
                }

                // The file download default only sets the address type to Bit, the same as in
                // Child_Create.
                if (!UseFileDownloadRegister)
                {
                    FileDownloadAddress = AddressInfo.CreateAsChild();
                    FileDownloadAddress.AddressType = AddressType.Bit;
                }

                FileDownloadAddress.Save(gCodeEditorNormalInfoDto.FileDownloadAddress);
            }

            gCodeEditorNormalInfoDto.UseTextNameRegister = UseTextNameRegister;
            if (TextNameAddress != null)
            {
                if (gCodeEditorNormalInfoDto.TextNameAddress == null)
                {
                    gCodeEditorNormalInfoDto.TextNameAddress = new AddressInfoDto();
                }

                // The reset matches Child_Create's text name defaults: a word address with its
                // fields hidden and a count of 16 words.
                if (!UseTextNameRegister)
                {
                    TextNameAddress = AddressInfo.CreateAsChild();
                    TextNameAddress.AddressType = AddressType.Word;
                    TextNameAddress.SysRegIsVisible = false;
                    TextNameAddress.DataTypeIsVisible = false;
                    TextNameAddress.WordCountIsVisible = false;
                    TextNameAddress.AddressLabelIsVisible = false;
                    TextNameAddress.SetWordCount(16);
                }

                // The nested DTO receives either the configured text name register or the default
                // built above.
                TextNameAddress.Save(gCodeEditorNormalInfoDto.TextNameAddress);
            }

            gCodeEditorNormalInfoDto.UseRowColumnRegister = UseRowColumnRegister;
            if (RowColumnAddress != null)
            {
                if (gCodeEditorNormalInfoDto.RowColumnAddress == null)
                {
                    gCodeEditorNormalInfoDto.RowColumnAddress = new AddressInfoDto();
                }

                // The reset matches Child_Create's row/column defaults. It sets no explicit word
                // count, just as Child_Create does not.
                if (!UseRowColumnRegister)
                {
                    RowColumnAddress = AddressInfo.CreateAsChild();
                    RowColumnAddress.AddressType = AddressType.Word;
                    RowColumnAddress.SysRegIsVisible = false;
                    RowColumnAddress.DataTypeIsVisible = false;
                    RowColumnAddress.WordCountIsVisible = false;
                    RowColumnAddress.AddressLabelIsVisible = false;
                }

                // This is the last address written. Save returns nothing, and the caller's DTO is
                // the only output besides the address replacements on this object.
                RowColumnAddress.Save(gCodeEditorNormalInfoDto.RowColumnAddress);
            }
        }
        #endregion

        #endregion
    }
}
