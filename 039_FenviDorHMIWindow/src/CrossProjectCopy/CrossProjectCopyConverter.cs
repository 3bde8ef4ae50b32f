/*
 * Rewrites HMI windows and formula-library data taken from another project so that their device,
 * address-label, formula, graphic-library and text-library ids point at the current project. The
 * constructor builds the device, label and formula id maps from the source and current project
 * files. PrepareConvertWindow then adds the graphic and text maps, once. ConvertSrcWindowToLocal
 * and ConvertSrcFormulaDataToLocal change the given models in place. Along the way they copy
 * graphs that are missing locally into the current library and queue missing text items.
 * FinishConvertWindow writes the queued text items, so the expected order is construct, prepare,
 * convert, finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Models.Formula;
using System.Windows;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components;
using System.IO;
using FenviDor.Utility;
using Csla;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using FenviDor.Hmi.Models.Components.Parts.MovePart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Components;
using FenviDor.HMI.Formula;
using FenviDor.Project;
using FenviDor.Hmi.FormulaLibrary;
using System.Diagnostics;
using DirectoryName = Torvoto.DirectoryName;
using FileName = Torvoto.FileName;
using FenviDor.Hmi.Models.AddressLabel;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.HMI.Window.CrossProjectCopy
{
    public class CrossProjectCopyConverter
    {
        /// <summary>
        /// Root of the project being copied from. It locates the source configuration files and the
        /// source ImportImage and Graphics folders. It is also the prefix swapped for the current
        /// project directory when formulas are matched by file name.
        /// </summary>
        private DirectoryName _srcProjectPath;

        /// <summary>
        /// Maps each source device id to a current-project device id and is filled only by the
        /// constructor. An id without an entry is left as it is, so an address on a device that
        /// exists only in the source keeps its source device id.
        /// </summary>
        private Dictionary<Guid, Guid> deviceIdMapping = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Source address labels keyed by label id, holding the device and name needed to find the
        /// same label in the current project. Labels with no address or an empty device id are
        /// never stored, so addresses that use them keep their source label id.
        /// </summary>
        private Dictionary<Guid, AddrLabelModel> srcAddressLabels = new Dictionary<Guid, AddrLabelModel>();
        /// <summary>
        /// The source graph library as loaded from its config file, graph id to graph name. Names
        /// are matched against the current library and, for unmatched ids, passed to
        /// CopySrcGraphToLocal. It stays empty until PrepareConvertWindow replaces it.
        /// </summary>
        private Dictionary<Guid, string> srcThumbnailConfigs = new Dictionary<Guid, string>();
        /// <summary>
        /// Maps source graph ids to current graph ids. It starts with the name matches and grows
        /// each time a graph is copied on demand, so a graph used by several graphics or windows is
        /// copied only once per converter.
        /// </summary>
        private Dictionary<Guid, Guid> graphIdMapping = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Source text items, already given a new id, waiting to be appended to the current text
        /// library by FinishConvertWindow, which also empties the list.
        /// </summary>
        private List<TextItemInfo> copyToLocalTextItems = new List<TextItemInfo>();
        /// <summary>
        /// Maps source text item ids to current ids: the name matches from PrepareConvertWindow,
        /// plus the new ids handed out by GetLocalTextLibId for items that had no match.
        /// </summary>
        private Dictionary<Guid, Guid> textLibMapping = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Source text items, set by PrepareConvertWindow. While it is null, ids with no name match
        /// cannot be copied and GetLocalTextLibId returns null for them.
        /// </summary>
        private TextItemInfoCollection srcTextItemCollection = null;

        /// <summary>
        /// Maps source formula ids to current formula ids. It is used to rewrite the id part of
        /// formula-register keys in addresses, while the register type is kept.
        /// </summary>
        private Dictionary<Guid, Guid> formulaMapping = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Holds enough of a source label to find its counterpart: the current project is searched
        /// for a label with this name on the device this one maps to.
        /// </summary>
        private class AddrLabelModel
        {
            public Guid DeviceId { get; set; }
            public string LabelName { get; set; }
        }

        private object obj = new object();
        /// <summary>
        /// Guards PrepareConvertWindow so the graph and text maps are built once. It is set only
        /// after both builds succeed.
        /// </summary>
        private bool isPrepared = false;

        /// <summary>
        /// Builds the device, label and formula maps at once, reading the source project at
        /// srcProjectPath and the project open in FsProjectService. A failure in any of the three
        /// steps leaves the converter unconstructed; only the device step logs before rethrowing.
        /// </summary>
        public CrossProjectCopyConverter(DirectoryName srcProjectPath)
        {
            _srcProjectPath = srcProjectPath;
            GenerateDeviceMapping();
            GenerateAddressLabelMapping();
            GenerateFormularIdMapping();
        }

        /// <summary>
        /// Loads the graph and text maps that window conversion needs. Without this call the
        /// converter still runs, but graph ids and unmatched text ids stay as they were in the
        /// source. That is because srcThumbnailConfigs and graphIdMapping stay empty and
        /// srcTextItemCollection stays null. Later calls do nothing.
        /// </summary>
        public void PrepareConvertWindow()
        {
            try
            {
                if (!isPrepared)
                {
                    GenerateGrapicMapping();
                    GenerateTextLibMapping();
                    isPrepared = true;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown. isPrepared stays false, so a later call tries
                // both builds again.
                IoC.Resolve<ILoggingService>().Error("Prepare Convert Failed:", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Appends to the current text library every text item queued by GetLocalTextLibId since
        /// the last call. Calling it once, after all windows are converted, writes them in a single
        /// save.
        /// </summary>
        public void FinishConvertWindow()
        {
            CopySrcUsedTextLibToLocal();
        }

        /// <summary>
        /// Changes srcHmiInfo in place. Window-level addresses and the background come first. Then
        /// each top-level graphic gets a new UniqueId, has its graph and text ids replaced, and has
        /// its addresses remapped. dicWinIdMapping supplies the current id of each copied window,
        /// so switch actions that open a window follow the copy. An exception in one graphic is
        /// logged and rethrown out of ForEach. Earlier graphics stay converted and later ones stay
        /// untouched.
        /// </summary>
        public void ConvertSrcWindowToLocal(HmiWindowModel srcHmiInfo, Dictionary<Guid, Guid> dicWinIdMapping)
        {
            ConvertSrcWinPropertiesToLocal(srcHmiInfo);
            srcHmiInfo.Graphics.ForEach(g =>
            {
                try
                {
                    // Only top-level graphics get a new UniqueId. Children of a group are
                    // converted by the recursion in ConvertSrcGraphicToLocal but keep theirs.
                    g.UniqueId = Guid.NewGuid();
                    ConvertSrcGraphicToLocal(g, dicWinIdMapping);
                    // Addresses are gathered after the graphic itself is converted.
                    // HmiWindowHelper.GetAddressProvider fills the list, and every entry then goes
                    // through the device, label and formula maps.
                    List<IWritableAddress> result = new List<IWritableAddress>();
                    HmiWindowHelper.GetAddressProvider(g, result);
                    ConvertSrcAddressToLocal(result);
                }
                catch (Exception ex)
                {
                    IoC.Resolve<ILoggingService>().Error("Convert Graphics Failed:", ex);
                    throw ex;
                }

            });
        }

        /// <summary>
        /// Remaps the addresses inside a formula library in place, using only the maps the
        /// constructor built, so PrepareConvertWindow is not needed here. A null library, or one
        /// with no formulas, is left alone. Addresses reported by FormulaLibAddressProvider are
        /// done first. Then, for each formula, come the status address, the CSV export and import
        /// addresses, the command and data addresses, and the variable range limits.
        /// </summary>
        public void ConvertSrcFormulaDataToLocal(FormulaLibInfo formulaLibInfo)
        {
            if (formulaLibInfo?.Formulas != null && formulaLibInfo.Formulas.Count > 0)
            {
                var formulaLibAddressProvider = new FenviDor.Hmi.Models.Formula.FormulaLibAddressProvider(formulaLibInfo.Formulas);
                var addresses = formulaLibAddressProvider.GetAddresses();
                if (addresses != null)
                {
                    foreach (var address in addresses)
                    {
                        // Only AddressInfo entries are remapped here; other address kinds from the
                        // provider are skipped. Each remap is followed by UpdateAbbreviation, as
                        // everywhere in this method.
                        if (address is AddressInfo)
                        {
                            var addr = address as AddressInfo;
                            ConvertSrcAddressInfoToLocal(addr);
                            addr.UpdateAbbreviation();
                        }
                    }
                }

                for (int i = 0; i < formulaLibInfo.Formulas.Count(); i++)
                {
                    // 更新公式标准模式地址信息
                    if (formulaLibInfo.Formulas[i].NormalInfo.IsUseStatusAddress)
                    {
                        ConvertSrcAddressInfoToLocal(formulaLibInfo.Formulas[i].NormalInfo.StatusAddress);
                        formulaLibInfo.Formulas[i].NormalInfo.StatusAddress.UpdateAbbreviation();

                    }
                    // CSV addresses are considered only when CSV is enabled. The export and import
                    // settings are then handled independently, each behind its own Use flag.
                    if (formulaLibInfo.Formulas[i].NormalInfo.IsEnableCsv)
                    {
                        if (formulaLibInfo.Formulas[i].NormalInfo.GuiExport.UseExport)
                        {
                            // 更新公式csv导出地址
                            AddressDto tempNewAddress = formulaLibInfo.Formulas[i].NormalInfo.GuiExport.TriggerAddress.SaveTo();
                            // An AddressData value is not remapped directly. It is saved to an
                            // AddressDto, turned into an AddressInfoDto, fetched as an
                            // AddressInfo, then remapped and refreshed. It is converted back
                            // through the AddressInfo overload and ToNewAddress and wrapped in a
                            // new AddressData that replaces the property. Every AddressData below
                            // goes through the same round trip.
                            AddressInfo triggerAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempNewAddress));
                            ConvertSrcAddressInfoToLocal(triggerAddress);
                            triggerAddress.UpdateAbbreviation();
                            var triggerAddressModel = new AddressData(AddressToAddressInfoDto(triggerAddress).ToNewAddress());
                            formulaLibInfo.Formulas[i].NormalInfo.GuiExport.TriggerAddress = triggerAddressModel;
                            // The position address counts only when the export location is a
                            // register; other location types leave it untouched.
                            if (formulaLibInfo.Formulas[i].NormalInfo.GuiExport.LocationType == CSVExportLocationType.RegisterLocation)
                            {
                                AddressDto exportPositionTemp = formulaLibInfo.Formulas[i].NormalInfo.GuiExport.PositionAddress.SaveTo();
                                AddressInfo exportPosition = AddressInfo.FetchAsChild(AddressToAddressInfoDto(exportPositionTemp));
                                ConvertSrcAddressInfoToLocal(exportPosition);
                                exportPosition.UpdateAbbreviation();
                                var exportPositionModel = new AddressData(AddressToAddressInfoDto(exportPosition).ToNewAddress());
                                formulaLibInfo.Formulas[i].NormalInfo.GuiExport.PositionAddress = exportPositionModel;
                            }
                            // The progress and custom file-name addresses are optional. Each goes
                            // through the same round trip when its flag is set.
                            if (formulaLibInfo.Formulas[i].NormalInfo.GuiExport.UseProgress)
                            {
                                AddressDto tempProgressAddress = formulaLibInfo.Formulas[i].NormalInfo.GuiExport.ProgressAddress.SaveTo();
                                AddressInfo progressAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempProgressAddress));
                                ConvertSrcAddressInfoToLocal(progressAddress);
                                progressAddress.UpdateAbbreviation();
                                var progressAddressModel = new AddressData(AddressToAddressInfoDto(progressAddress).ToNewAddress());
                                formulaLibInfo.Formulas[i].NormalInfo.GuiExport.ProgressAddress = progressAddressModel;
                            }
                            if (formulaLibInfo.Formulas[i].NormalInfo.GuiExport.UseCustomFileName)
                            {
                                AddressDto tempFileNameAddress = formulaLibInfo.Formulas[i].NormalInfo.GuiExport.CustomFileNameAddress.SaveTo();
                                AddressInfo fileNameAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempFileNameAddress));
                                ConvertSrcAddressInfoToLocal(fileNameAddress);
                                fileNameAddress.UpdateAbbreviation();
                                var fileNameAddressModel = new AddressData(AddressToAddressInfoDto(fileNameAddress).ToNewAddress());
                                formulaLibInfo.Formulas[i].NormalInfo.GuiExport.CustomFileNameAddress = fileNameAddressModel;
                            }
                        }

                        if (formulaLibInfo.Formulas[i].NormalInfo.GuiImport.UseImport)
                        {
                            // 更新公式csv导入地址
                            AddressDto tempNewAddress = formulaLibInfo.Formulas[i].NormalInfo.GuiImport.TriggerAddress.SaveTo();
                            AddressInfo triggerAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempNewAddress));
                            ConvertSrcAddressInfoToLocal(triggerAddress);
                            triggerAddress.UpdateAbbreviation();
                            var triggerAddressModel = new AddressData(AddressToAddressInfoDto(triggerAddress).ToNewAddress());
                            formulaLibInfo.Formulas[i].NormalInfo.GuiImport.TriggerAddress = triggerAddressModel;
                            formulaLibInfo.Formulas[i].NormalInfo.GuiImport.PathAddress.SaveTo();
                            // The path address is not rebuilt and reassigned like the trigger
                            // address. It is wrapped in NewAddressToWriteableAddressAdapter and
                            // sent through ConvertSrcAddressToLocal, the route window graphics
                            // take. That method also writes label and formula-register ids back
                            // into the wrapped address.
                            var writeableAddress = new NewAddressToWriteableAddressAdapter(formulaLibInfo.Formulas[i].NormalInfo.GuiImport.PathAddress);
                            List<IWritableAddress> addrlist = new List<IWritableAddress>();
                            addrlist.Add(writeableAddress);
                            ConvertSrcAddressToLocal(addrlist);

                            // The import progress address is optional and is rebuilt like the
                            // export one when UseProgress is set.
                            if (formulaLibInfo.Formulas[i].NormalInfo.GuiImport.UseProgress)
                            {
                                AddressDto tempProgressAddress = formulaLibInfo.Formulas[i].NormalInfo.GuiImport.ProgressAddress.SaveTo();
                                AddressInfo progressAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempProgressAddress));
                                ConvertSrcAddressInfoToLocal(progressAddress);
                                progressAddress.UpdateAbbreviation();
                                var progressAddressModel = new AddressData(AddressToAddressInfoDto(progressAddress).ToNewAddress());
                                formulaLibInfo.Formulas[i].NormalInfo.GuiImport.ProgressAddress = progressAddressModel;
                            }
                        }

                    }

                    // 更新公式数据参数地址
                    if (formulaLibInfo.Formulas[i].DataProperty is FormulaDataPropertyInfo formulaDataProperty)
                    {
                        // 数据地址和位地址
                        if (formulaDataProperty.DisContinNumber == 1)
                        {
                            // With DisContinNumber equal to 1 the command address is remapped
                            // unconditionally. The check below covers a command address with a
                            // non-empty device id, whatever DisContinNumber is.
                            ConvertSrcAddressInfoToLocal(formulaDataProperty.CommandOperationAddress);
                            formulaDataProperty.CommandOperationAddress.UpdateAbbreviation();
                        }
                        // 数据输出地址
                        if (formulaDataProperty.CommandOperationAddress != null
                            && formulaDataProperty.CommandOperationAddress.DeviceId != Guid.Empty)
                        {
                            ConvertSrcAddressInfoToLocal(formulaDataProperty.CommandOperationAddress);
                            formulaDataProperty.CommandOperationAddress.UpdateAbbreviation();
                        }

                        // Each data entry's own address is remapped when it is an input address,
                        // or when it is non-null with a non-empty device id.
                        foreach (var formulaDataInfos in formulaDataProperty.FormulaDataInfos)
                        {
                            if (formulaDataInfos.IsEnterAddress)
                            {
                                // 更新输入地址
                                ConvertSrcAddressInfoToLocal(formulaDataInfos.Address);
                                formulaDataInfos.Address.UpdateAbbreviation();
                            }
                            // 更新输出地址
                            if (formulaDataInfos.Address != null
                                && formulaDataInfos.Address.DeviceId != Guid.Empty)
                            {
                                ConvertSrcAddressInfoToLocal(formulaDataInfos.Address);
                                formulaDataInfos.Address.UpdateAbbreviation();
                            }

                            // A group entry takes its range limits from each GroupFormulaData row
                            // that has IsNumericalLimit set, while a single entry uses its own
                            // MaxLimit and MinLimit. Only limits whose VariableType is Variable
                            // hold an address; constant limits need no change.
                            if (formulaDataInfos.IsDataGroup)
                            {
                                // 更新数据输入量程
                                if (formulaDataInfos.GroupFormulaData != null)
                                {
                                    foreach (var reciptGroupData in formulaDataInfos.GroupFormulaData)
                                    {
                                        if (reciptGroupData.IsNumericalLimit)
                                        {
                                            // Max and min are checked separately. A variable max
                                            // with a constant min converts only the max.
                                            if (reciptGroupData.MaxLimit.VariableType == VariableType.Variable)
                                            {
                                                AddressDto tempMaxLimitAddress = reciptGroupData.MaxLimit.Variable.SaveTo();
                                                AddressInfo maxLimitAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempMaxLimitAddress));
                                                ConvertSrcAddressInfoToLocal(maxLimitAddress);

                                                maxLimitAddress.UpdateAbbreviation();
                                                var maxLimitAddressModel = new AddressData(AddressToAddressInfoDto(maxLimitAddress).ToNewAddress());
                                                reciptGroupData.MaxLimit.Variable = maxLimitAddressModel;
                                            }
                                            if (reciptGroupData.MinLimit.VariableType == VariableType.Variable)
                                            {
                                                AddressDto tempMinLimitAddress = reciptGroupData.MinLimit.Variable.SaveTo();
                                                AddressInfo minLimitAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempMinLimitAddress));
                                                ConvertSrcAddressInfoToLocal(minLimitAddress);

                                                minLimitAddress.UpdateAbbreviation();
                                                var minLimitAddressModel = new AddressData(AddressToAddressInfoDto(minLimitAddress).ToNewAddress());
                                                reciptGroupData.MinLimit.Variable = minLimitAddressModel;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (formulaDataInfos.IsNumericalLimit)
                            {
                                // 更新数据输入量程
                                if (formulaDataInfos.MaxLimit.VariableType == VariableType.Variable)
                                {
                                    AddressDto tempMaxLimitAddress = formulaDataInfos.MaxLimit.Variable.SaveTo();
                                    AddressInfo maxLimitAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempMaxLimitAddress));
                                    ConvertSrcAddressInfoToLocal(maxLimitAddress);

                                    maxLimitAddress.UpdateAbbreviation();
                                    var maxLimitAddressModel = new AddressData(AddressToAddressInfoDto(maxLimitAddress).ToNewAddress());
                                    formulaDataInfos.MaxLimit.Variable = maxLimitAddressModel;
                                }
                                if (formulaDataInfos.MinLimit.VariableType == VariableType.Variable)
                                {
                                    AddressDto tempMinLimitAddress = formulaDataInfos.MinLimit.Variable.SaveTo();
                                    AddressInfo minLimitAddress = AddressInfo.FetchAsChild(AddressToAddressInfoDto(tempMinLimitAddress));
                                    ConvertSrcAddressInfoToLocal(minLimitAddress);

                                    minLimitAddress.UpdateAbbreviation();
                                    var minLimitAddressModel = new AddressData(AddressToAddressInfoDto(minLimitAddress).ToNewAddress());
                                    formulaDataInfos.MinLimit.Variable = minLimitAddressModel;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs each source device with a current device by comparing the two projects'
        /// ConnectInfo.cfg files. The HMI itself comes first, then serial ports by PortName,
        /// Ethernet HMIs by HMIID, Ethernet PLCs by COMPortName and Internet PLCs by PLCName. If
        /// either file fails to load, the map stays empty and no device id is changed anywhere.
        /// Source devices without a counterpart get no entry.
        /// </summary>
        private void GenerateDeviceMapping()
        {
            try
            {
                var srcHMIInfo = HMIProjectInfo.TryLoadAsChild(Path.Combine(_srcProjectPath, "HMI\\System\\ConnectInfo.cfg"));
                var destHMIInfo = HMIProjectInfo.TryLoadAsChild(Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, "HMI\\System\\ConnectInfo.cfg"));
                if (srcHMIInfo != null && destHMIInfo != null)
                {
                    // Dictionary.Add requires each source device id to appear once. A repeat
                    // throws, and the catch below logs it and rethrows, which fails the
                    // constructor.
                    deviceIdMapping.Add(srcHMIInfo.DeviceId, destHMIInfo.DeviceId);
                    if (srcHMIInfo.LocalConnectionInfo?.PortInfos != null)
                    {
                        if (destHMIInfo.LocalConnectionInfo?.PortInfos != null)
                        {
                            srcHMIInfo.LocalConnectionInfo.PortInfos.ForEach(srcInfo =>
                            {
                                // FirstOrDefault takes the first current port with the same name,
                                // so when several share a name only that one is used.
                                PortInfo targetInfo = destHMIInfo.LocalConnectionInfo.PortInfos.FirstOrDefault(x => x.PortName == srcInfo.PortName);
                                if (targetInfo != null)
                                {
                                    deviceIdMapping.Add(srcInfo.DeviceId, targetInfo.DeviceId);
                                }
                            });
                        }
                    }
                    if (srcHMIInfo.EthernetConnectionInfo != null &&
                        destHMIInfo.EthernetConnectionInfo != null)
                    {
                        if (srcHMIInfo.EthernetConnectionInfo.EthernetHMIInfos != null &&
                            destHMIInfo.EthernetConnectionInfo.EthernetHMIInfos != null)
                        {
                            srcHMIInfo.EthernetConnectionInfo.EthernetHMIInfos.ForEach(srcInfo =>
                            {
                                // Ethernet HMIs pair on HMIID; a source HMI whose HMIID is absent
                                // locally stays unmapped.
                                EthernetHMIInfo targetInfo = destHMIInfo.EthernetConnectionInfo.EthernetHMIInfos.FirstOrDefault(x => x.HMIID == srcInfo.HMIID);
                                if (targetInfo != null)
                                {
                                    deviceIdMapping.Add(srcInfo.DeviceId, targetInfo.DeviceId);
                                }
                            });
                        }
                        if (srcHMIInfo.EthernetConnectionInfo.EthernetPLCInfos != null &&
                           destHMIInfo.EthernetConnectionInfo.EthernetPLCInfos != null)
                        {
                            srcHMIInfo.EthernetConnectionInfo.EthernetPLCInfos.ForEach(srcInfo =>
                            {
                                // Ethernet PLCs pair on COMPortName, taking the first current PLC
                                // with that name.
                                EthernetPLCInfo targetInfo = destHMIInfo.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault(x => x.COMPortName == srcInfo.COMPortName);
                                if (targetInfo != null)
                                {
                                    deviceIdMapping.Add(srcInfo.DeviceId, targetInfo.DeviceId);
                                }
                            });
                        }
                        if (srcHMIInfo.EthernetConnectionInfo.InternetPLCInfos != null &&
                           destHMIInfo.EthernetConnectionInfo.InternetPLCInfos != null)
                        {
                            srcHMIInfo.EthernetConnectionInfo.InternetPLCInfos.ForEach(srcInfo =>
                            {
                                // Internet PLCs match on name and alias first. Example: a source
                                // PLC1 with alias A and a current PLC1 with alias B fail this
                                // lookup and are paired by the name-only fallback. With no PLC1 in
                                // the current project, the device stays unmapped.
                                InternetPLCInfo targetInfo = destHMIInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(x => x.PLCName == srcInfo.PLCName && x.DeviceAlias == srcInfo.DeviceAlias);
                                // 名称和别名完全一致的设备
                                if (targetInfo != null)
                                {
                                    deviceIdMapping.Add(srcInfo.DeviceId, targetInfo.DeviceId);
                                }
                                else
                                {
                                    // 仅仅名称相同的设备
                                    InternetPLCInfo targetInfoWithDifferentAlias = destHMIInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(x => x.PLCName == srcInfo.PLCName);
                                    if (targetInfoWithDifferentAlias != null)
                                    {
                                        deviceIdMapping.Add(srcInfo.DeviceId, targetInfoWithDifferentAlias.DeviceId);
                                    }
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IoC.Resolve<ILoggingService>().Error("Generate Device Mapping Failed:", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Reads the source label library and keeps each label that has an address with a non-empty
        /// device id. It has no try/catch, so an exception thrown here propagates out of the
        /// constructor without being logged.
        /// </summary>
        private void GenerateAddressLabelMapping()
        {
            var srcAddressLabelLib = AddressLabelLibModel.Load(HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(_srcProjectPath));
            if (srcAddressLabelLib?.AddressLabels != null)
            {
                srcAddressLabelLib?.AddressLabels.ForEach(label =>
                {
                    if (label.AddressInfo != null
                            && label.AddressInfo.DeviceId != Guid.Empty)
                    {
                        // Add requires the label ids in the source library to be unique.
                        srcAddressLabels.Add(label.Id, new AddrLabelModel
                        {
                            DeviceId = label.AddressInfo.DeviceId,
                            LabelName = label.Name
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Loads the source and current graph library configs, each mapping graph id to name, and
        /// maps the source ids whose name also exists locally. Unmatched source graphs are not
        /// copied here. The Replace methods copy them the first time a graphic uses them.
        /// </summary>
        private void GenerateGrapicMapping()
        {
            // 1、图库按缩略图加载到字典中
            var srcGraphicConfigFileName = HmiPathManager.GraphLibrary.GetGraphConfigFileName(_srcProjectPath);
            // Replacing the field here means srcThumbnailConfigs reflects the source file as of
            // the first PrepareConvertWindow call.
            srcThumbnailConfigs = DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(srcGraphicConfigFileName);
            var destGraphicConfigFileName = HmiPathManager.GraphLibrary.GetGraphConfigFileName(FsProjectService.CurrentProject.ProjectDirectory);
            var destThumbnailConfigs = DataContractSerializerHelper.LoadDto<Dictionary<Guid, string>>(destGraphicConfigFileName);
            srcThumbnailConfigs.ForEach(srcConfig =>
            {
                // A default KeyValuePair has an empty Guid key, so an empty key means no local
                // graph has this name. When several local graphs share the name, the first one
                // found wins.
                var targetConfig = destThumbnailConfigs.FirstOrDefault(x => x.Value == srcConfig.Value);
                if (targetConfig.Key != Guid.Empty)
                {
                    graphIdMapping.Add(srcConfig.Key, targetConfig.Key);
                }
            });
        }

        /// <summary>
        /// Loads the source text library, keeping its items for GetLocalTextLibId, and the current
        /// one. It then maps source item ids to current ids where the names are equal. Matching
        /// runs only when both libraries have items. srcTextItemCollection is kept either way, so
        /// unmatched items can still be copied later.
        /// </summary>
        private void GenerateTextLibMapping()
        {
            // 1、加载文本库
            var srcTextConfig = TextLibConfigInfo.TryLoadAsChild(HmiPathManager.GetTextLibraryFileName(_srcProjectPath));
            srcTextItemCollection = srcTextConfig?.TextItemInfos;
            var destTextConfig = TextLibConfigModel.Load(HmiPathManager.GetTextLibraryFileName(FsProjectService.CurrentProject.ProjectDirectory));

            if ((srcTextConfig?.TextItemInfos != null && srcTextConfig.TextItemInfos.Count > 0)
                && (destTextConfig.Items != null && destTextConfig.Items.Count > 0))
            {
                // 2、以名称为维度对比匹配srcTextLibMapping，生成textLibMapping
                srcTextConfig.TextItemInfos.ForEach(srcConfig =>
                {
                    // The first current item with the same name wins. A source item whose name is
                    // absent locally is left to GetLocalTextLibId.
                    var targetConifg = destTextConfig.Items.FirstOrDefault(x => x.Name == srcConfig.Name);
                    if (targetConifg != null)
                    {
                        textLibMapping.Add(srcConfig.Id, targetConifg.Id);
                    }
                });
            }
        }

        /// <summary>
        /// Pairs formulas by file location. In the source formula's FileName, every occurrence of
        /// the source project path is replaced by the current project directory. The current
        /// formula whose FileName equals the result becomes its counterpart. A formula stored
        /// outside the source project path keeps its file name, so it matches only a current
        /// formula at that same path. Both the replacement and the comparison are case-sensitive.
        /// </summary>
        private void GenerateFormularIdMapping()
        {
            var srcFormulaLibInfo = FormulaLibInfo.Load(_srcProjectPath);
            var destFormulaLibInfo = FormulaLibInfo.Load(FsProjectService.CurrentProject.ProjectDirectory);
            if ((srcFormulaLibInfo?.Formulas != null && srcFormulaLibInfo.Formulas.Count > 0) && srcFormulaLibInfo != null)
            {
                srcFormulaLibInfo.Formulas.ForEach(srcInfo =>
                {
                    string tempFileName = srcInfo.FileName.Replace((string)_srcProjectPath, (string)FsProjectService.CurrentProject.ProjectDirectory);
                    var targetInfo = destFormulaLibInfo.Formulas.FirstOrDefault(x => x.FileName == tempFileName);
                    if (targetInfo != null)
                    {
                        formulaMapping.Add(srcInfo.Id, targetInfo.Id);
                    }
                });
            }
        }

        /// <summary>
        /// Window-level addresses come from HmiWindowHelper.GetWinPropertyAddressProvider and share
        /// the graphics' remapping; the background graph is then replaced. A null window is
        /// skipped.
        /// </summary>
        private void ConvertSrcWinPropertiesToLocal(HmiWindowModel srcHmiInfo)
        {
            if (srcHmiInfo != null)
            {
                var winPropertyAddresses = HmiWindowHelper.GetWinPropertyAddressProvider(srcHmiInfo);
                ConvertSrcAddressToLocal(winPropertyAddresses);
                ReplaceSrcGraphicIdToLocalForBackground(srcHmiInfo.WindowBackground);
            }
        }

        /// <summary>
        /// Replaces the graph-library and text-library ids on one graphic. The branch is chosen by
        /// GraphicType and then the model type is checked. A graphic whose type check fails, or
        /// whose GraphicType has no branch, is left unchanged here. Groups recurse into their
        /// children with the same window map. Addresses are not touched here; the caller remaps
        /// them afterwards.
        /// </summary>
        private void ConvertSrcGraphicToLocal(IGraphicModel graphic, Dictionary<Guid, Guid> dicWinIdMapping)
        {
            if (graphic.GraphicType == GraphicTypes.Group)
            {
                if (graphic is IGroupGraphicModel group)
                {
                    foreach (var g in group.Graphics)
                    {
                        ConvertSrcGraphicToLocal(g, dicWinIdMapping);
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.StaticText)
            {
                if (graphic is StaticTextModel staticText)
                {
                    // Static text needs both its appearance graph and its text-library id
                    // remapped. A text id with no counterpart and no source item keeps its value.
                    ReplaceSrcGraphicIdToLocalForStaticText(staticText.StaticTextAppearanceInfo);
                    var localTextLibId = GetLocalTextLibId(staticText.NormalInfo.TextLibId);
                    if (localTextLibId.HasValue)
                    {
                        staticText.NormalInfo.TextLibId = localTextLibId.Value;
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.SingleSelector)
            {
                if (graphic is SingleSelectorModel singleSelectModel)
                {
                    ReplaceSrcGraphIdToLocal(singleSelectModel.GraphProperty);
                    var localTextLibId = GetLocalTextLibId(singleSelectModel.SettingInfo.TextLibId);
                    if (localTextLibId.HasValue)
                    {
                        singleSelectModel.SettingInfo.TextLibId = localTextLibId.Value;
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.StaticPicture)
            {
                if (graphic is StaticPictureModel staticPicture)
                {
                    ReplaceSrcGraphicIdToLocalForStaticPicture(staticPicture.NormalInfo);
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Switch)
            {
                if (graphic is SwitchModel switchModel)
                {
                    // For a switch, the graph, the old tag's text id, the new tag's optional text
                    // id and the target windows of window actions are all remapped.
                    ReplaceSrcGraphIdToLocal(switchModel.GraphProperty);
                    if (switchModel.TagProperty != null)
                    {
                        var localTextLibId = GetLocalTextLibId(switchModel.TagProperty.TextLibId);
                        if (localTextLibId != null)
                        {
                            switchModel.TagProperty.TextLibId = localTextLibId.Value;
                        }
                    }
                    if (switchModel.NewTag != null)
                    {
                        if (switchModel.NewTag.TextLibraryId.HasValue)
                        {
                            var newTagTextLibId = GetLocalTextLibId(switchModel.NewTag.TextLibraryId.Value);
                            if (newTagTextLibId != null)
                            {
                                switchModel.NewTag.TextLibraryId = newTagTextLibId.Value;
                            }
                        }
                    }
                    if (switchModel.SwitchSettings != null && switchModel.SwitchSettings.ActionList != null)
                    {
                        // Only Window-function actions whose target is among the copied windows
                        // are retargeted. Any other target keeps its source window id.
                        switchModel.SwitchSettings.ActionList.ForEach(action =>
                        {
                            if (action is WindowOperSwitchActionData windowOperSwitchActionData
                            && windowOperSwitchActionData.Function == SwitchFunctionType.Window
                            && dicWinIdMapping.ContainsKey(windowOperSwitchActionData.Window))
                            {
                                windowOperSwitchActionData.Window = dicWinIdMapping[windowOperSwitchActionData.Window];
                            }
                        });
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.SwitchChange)
            {
                if (graphic is SwitchChangeModel switchChangeModel)
                {
                    ReplaceSrcGraphIdToLocal(switchChangeModel.GraphProperty);
                    // The bit and word settings each carry their own text id and are remapped
                    // independently.
                    var bitLocalTextLibId = GetLocalTextLibId(switchChangeModel.SwitchChangeBitInfo.TextLibId);
                    if (bitLocalTextLibId.HasValue)
                    {
                        switchChangeModel.SwitchChangeBitInfo.TextLibId = bitLocalTextLibId.Value;
                    }
                    var wordLocalTextLibId = GetLocalTextLibId(switchChangeModel.SwitchChangeWordInfo.TextLibId);
                    if (wordLocalTextLibId.HasValue)
                    {
                        switchChangeModel.SwitchChangeWordInfo.TextLibId = wordLocalTextLibId.Value;
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.NumericChar)
            {
                if (graphic is NumericCharModel numericCharModel)
                {
                    ReplaceSrcGraphIdToLocal(numericCharModel.GraphicsesProperty);
                }
            }
            else if (graphic.GraphicType == GraphicTypes.CalendarAndTime)
            {
                if (graphic is CalendarAndTimeModel calendarAndTimeModel)
                {
                    ReplaceSrcGraphIdToLocal(calendarAndTimeModel.GraphProperty);
                }
            }
            else if (graphic.GraphicType == GraphicTypes.UserRightsBrowser)
            {
                if (graphic is UserRightsBrowserModel userRightsBrowserModel)
                {
                    if (userRightsBrowserModel.UserRightsNormalPropertyInfo?.UserRightsItems != null)
                    {
                        // The list-based graphics (user rights, operate log, history data and
                        // recipe display) remap one title text id per row in the same way; a null
                        // list is skipped.
                        userRightsBrowserModel.UserRightsNormalPropertyInfo.UserRightsItems.ForEach(item =>
                       {
                           var localTextLibId = GetLocalTextLibId(item.TitleDescriptionId);
                           if (localTextLibId.HasValue)
                           {
                               item.TitleDescriptionId = localTextLibId.Value;
                           }
                       });
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Pipeline)
            {
                if (graphic is PipelineModel pipelineModel)
                {
                    ReplaceSrcGraphIdToLocal(pipelineModel.GraphicsesProperty);
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Sliding)
            {
                if (graphic is SlidingModel slidingModel)
                {
                    // Sliding graphics carry two graph properties, background and slider, and each
                    // is remapped on its own.
                    ReplaceSrcGraphIdToLocal(slidingModel.BackgroundGraph);
                    ReplaceSrcGraphIdToLocal(slidingModel.SliderGraph);
                }
            }
            else if (graphic.GraphicType == GraphicTypes.Move)
            {
                if (graphic is MoveModel moveModel)
                {
                    // Move graphics follow the same pattern as switches for the graph and both tag
                    // text ids, but have no window actions.
                    ReplaceSrcGraphIdToLocal(moveModel.GraphProperty);
                    if (moveModel.TagProperty != null)
                    {
                        var localTextLibId = GetLocalTextLibId(moveModel.TagProperty.TextLibId);
                        if (localTextLibId != null)
                        {
                            moveModel.TagProperty.TextLibId = localTextLibId.Value;
                        }
                    }
                    if (moveModel.NewTag != null)
                    {
                        if (moveModel.NewTag.TextLibraryId.HasValue)
                        {
                            var newTagTextLibId = GetLocalTextLibId(moveModel.NewTag.TextLibraryId.Value);
                            if (newTagTextLibId != null)
                            {
                                moveModel.NewTag.TextLibraryId = newTagTextLibId.Value;
                            }
                        }
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.OperateLog)
            {
                if (graphic is OperateLogModel operateLogModel)
                {
                    if (operateLogModel.OperateLogNormalInfo?.TableCollection != null)
                    {
                        operateLogModel.OperateLogNormalInfo.TableCollection.ForEach(item =>
                        {
                            var localTextLibId = GetLocalTextLibId(item.TitleDescribeID);
                            if (localTextLibId.HasValue)
                            {
                                item.TitleDescribeID = localTextLibId.Value;
                            }
                        });
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.HistoryData)
            {
                if (graphic is HistoryDataModel historyDataModel)
                {
                    if (historyDataModel.HistoryDataNormalInfo?.HistoryDataTableCollection != null)
                    {
                        historyDataModel.HistoryDataNormalInfo.HistoryDataTableCollection.ForEach(item =>
                       {
                           var localTextLibId = GetLocalTextLibId(item.TitleTxtLibId);
                           if (localTextLibId.HasValue)
                           {
                               item.TitleTxtLibId = localTextLibId.Value;
                           }
                       });
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.AlertAndEvent)
            {
                if (graphic is AlertAndEventModel alertAndEventModel)
                {
                    ReplaceTextLibForAlarmAndEvent(alertAndEventModel);
                }
            }
            else if (graphic.GraphicType == GraphicTypes.RecipeDisplay)
            {
                if (graphic is RecipeDisplayModel recipeDisplayModel)
                {
                    if (recipeDisplayModel.RecipeSetting?.RecipeItemSettingList != null)
                    {
                        recipeDisplayModel.RecipeSetting.RecipeItemSettingList.ForEach(item =>
                       {
                           var localTextLibId = GetLocalTextLibId(item.TitleDescriptionId);
                           if (localTextLibId.HasValue)
                           {
                               item.TitleDescriptionId = localTextLibId.Value;
                           }
                       });
                    }
                }
            }
            else if (graphic.GraphicType == GraphicTypes.PieChart)
            {
                if (graphic is IPieChartModel pieChartModel)
                {
                    // The pie chart background graph is remapped only when the background is an
                    // image taken from the graph library; other fill modes have no graph id to
                    // follow.
                    if (pieChartModel.BackgroundAndBorder.BackgroundFillMode == BackgroundFillType.Image && pieChartModel.BackgroundAndBorder.ImageSourceType == ImageSourceType.GraphLib)
                    {
                        ReplaceSrcGraphIdToLocal(pieChartModel.BackgroundAndBorder);
                    }
                    // The channel and title text ids change only when each one uses the text
                    // library.
                    if (pieChartModel.GraphProperty.ChannelTextUsingType == TextUsingType.TextLib)
                    {
                        var localTextLibId = GetLocalTextLibId(pieChartModel.GraphProperty.ChannelTextLibId);
                        if (localTextLibId != null)
                        {
                            pieChartModel.GraphProperty.ChannelTextLibId = localTextLibId.Value;
                        }
                    }
                    if (pieChartModel.GraphProperty.TitleTextUsingType == TextUsingType.TextLib)
                    {
                        var localTextLibId = GetLocalTextLibId(pieChartModel.GraphProperty.TitleTextLibId);
                        if (localTextLibId != null)
                        {
                            pieChartModel.GraphProperty.TitleTextLibId = localTextLibId.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remaps each writable address in place: device id, label id and formula-register id, then
        /// the index and station sub-addresses for adapter addresses. Label ids are found again
        /// through AddressLabelService, by the mapped device and the label name. For example, a
        /// source label named Temp on source device D1, with D1 mapped to D2, becomes the id of the
        /// label Temp on D2. If D2 has no such label, the id stays unchanged. A null sequence does
        /// nothing; any exception is logged and rethrown.
        /// </summary>
        private void ConvertSrcAddressToLocal(IEnumerable<IWritableAddress> addresses)
        {
            try
            {
                if (addresses != null)
                {
                    foreach (var address in addresses)
                    {
                        // 1、转换设备ID
                        if (deviceIdMapping.ContainsKey(address.DeviceId))
                        {
                            address.DeviceId = deviceIdMapping[address.DeviceId];
                        }
                        // The lookup uses the device stored with the source label in
                        // srcAddressLabels, and that device must itself be in deviceIdMapping.
                        if (address.IsLabelAddress && srcAddressLabels.ContainsKey(address.AddressLabelId))
                        {
                            var srcAddressLabel = srcAddressLabels[address.AddressLabelId];
                            if (deviceIdMapping.ContainsKey(srcAddressLabel.DeviceId))
                            {
                                var localAddrLableId = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.GetAddressLabelIdByDeviceIdAndLableName(deviceIdMapping[srcAddressLabel.DeviceId], srcAddressLabel.LabelName);
                                if (localAddrLableId.HasValue)
                                {
                                    address.AddressLabelId = localAddrLableId.Value;
                                    // When the writable address wraps a NewAddress, the wrapped
                                    // copy gets the same label id so both views agree.
                                    var tmpVar = address as NewAddressToWriteableAddressAdapter;
                                    if (tmpVar != null && tmpVar.NewAddress != null)
                                        tmpVar.NewAddress.AddressLabelId = localAddrLableId.Value;
                                }
                            }
                        }
                        // An empty formula id means the address is not a formula register. For a
                        // mapped id, only the formula part of the key changes and the register
                        // type is kept; the adapter's raw address is updated too when present.
                        if (address.FormulaRegisterId.Id != Guid.Empty)
                        {
                            if (formulaMapping.ContainsKey(address.FormulaRegisterId.Id))
                            {
                                var temFormulaRegisterId = new FormulaRegisterKey(formulaMapping[address.FormulaRegisterId.Id], address.FormulaRegisterId.RegisterType);
                                address.FormulaRegisterId = temFormulaRegisterId;
                                var temp = address as NewAddressToWriteableAddressAdapter;
                                if (temp != null && temp.NewAddress?.Raw != null)
                                {
                                    temp.NewAddress.Raw.FormulaRegisterId = temFormulaRegisterId;
                                }
                            }
                        }
                        // For an adapter's index address, the label id and the raw device and
                        // formula ids go through the same maps. An unset nullable device or
                        // formula id is skipped.
                        if (address is NewAddressToWriteableAddressAdapter newAddressAdapter)
                        {
                            if (newAddressAdapter.NewAddress?.IndexAddress != null)
                            {
                                var indexAddress = newAddressAdapter.NewAddress.IndexAddress;
                                if (indexAddress.IsLabelAddress)
                                {
                                    if (indexAddress.AddressLabelId.HasValue)
                                    {
                                        if (srcAddressLabels.ContainsKey(indexAddress.AddressLabelId.Value))
                                        {
                                            var srcAddressLabel = srcAddressLabels[indexAddress.AddressLabelId.Value];
                                            if (deviceIdMapping.ContainsKey(srcAddressLabel.DeviceId))
                                            {
                                                var localAddrLableId = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.GetAddressLabelIdByDeviceIdAndLableName(deviceIdMapping[srcAddressLabel.DeviceId], srcAddressLabel.LabelName);
                                                if (localAddrLableId.HasValue)
                                                {
                                                    indexAddress.AddressLabelId = localAddrLableId.Value;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (indexAddress.Raw != null)
                                {
                                    var rawAddress = newAddressAdapter.NewAddress.IndexAddress.Raw;
                                    if (rawAddress.DeviceId.HasValue)
                                    {
                                        if (deviceIdMapping.ContainsKey(rawAddress.DeviceId.Value))
                                        {
                                            rawAddress.DeviceId = deviceIdMapping[rawAddress.DeviceId.Value];
                                        }
                                    }
                                    if (rawAddress.FormulaRegisterId.HasValue)
                                    {
                                        if (rawAddress.FormulaRegisterId.Value.Id != Guid.Empty)
                                        {
                                            if (formulaMapping.ContainsKey(rawAddress.FormulaRegisterId.Value.Id))
                                            {
                                                rawAddress.FormulaRegisterId = new FormulaRegisterKey(formulaMapping[rawAddress.FormulaRegisterId.Value.Id], rawAddress.FormulaRegisterId.Value.RegisterType);
                                            }
                                        }
                                    }
                                }
                            }
                            if (newAddressAdapter.StationAddress != null)
                            {
                                // The station address must be a
                                // NewAddressToWriteableAddressAdapter. Any other kind makes the
                                // cast throw, and that is logged and rethrown like other failures.
                                // It gets the same device, label and formula remapping as the
                                // outer address.
                                var staAddress = (NewAddressToWriteableAddressAdapter)newAddressAdapter.StationAddress;
                                if (deviceIdMapping.ContainsKey(staAddress.DeviceId))
                                {
                                    staAddress.DeviceId = deviceIdMapping[staAddress.DeviceId];
                                }
                                if (staAddress.IsLabelAddress && srcAddressLabels.ContainsKey(staAddress.AddressLabelId))
                                {
                                    var srcAddressLabel = srcAddressLabels[staAddress.AddressLabelId];
                                    if (deviceIdMapping.ContainsKey(srcAddressLabel.DeviceId))
                                    {
                                        var localAddrLableId = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.GetAddressLabelIdByDeviceIdAndLableName(deviceIdMapping[srcAddressLabel.DeviceId], srcAddressLabel.LabelName);
                                        if (localAddrLableId.HasValue)
                                        {
                                            staAddress.AddressLabelId = localAddrLableId.Value;
                                            if (staAddress.NewAddress != null)
                                            {
                                                staAddress.NewAddress.AddressLabelId = localAddrLableId.Value;
                                            }
                                        }
                                    }
                                }
                                if (staAddress.FormulaRegisterId.Id != Guid.Empty)
                                {
                                    if (formulaMapping.ContainsKey(staAddress.FormulaRegisterId.Id))
                                    {
                                        var temFormulaRegisterId = new FormulaRegisterKey(formulaMapping[staAddress.FormulaRegisterId.Id], staAddress.FormulaRegisterId.RegisterType);
                                        staAddress.FormulaRegisterId = temFormulaRegisterId;
                                    }
                                }
                            }
                        }
                        else if (address is AddressModel && address.UseAddressReference && address.AddressReference != null
                            && deviceIdMapping.ContainsKey(address.AddressReference.DeviceId))
                        {
                            AddressModel srcAddress = address.AddressReference as AddressModel;
                            AddressInfo source = AddressInfo.FetchAsChild(new AddressModel().ToDto(srcAddress));
                            ConvertSrcAddressInfoToLocal(source);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IoC.Resolve<ILoggingService>().Error("Convert Source Address To Local Failed:", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Remaps an AddressInfo and its nested addresses in place. The address reference, the
        /// station address and a variable sub-address index are each recursed into only when their
        /// own device id is in deviceIdMapping. A nested address on an unmapped device is skipped
        /// whole, its label and formula ids included. The address's own device then changes through
        /// UpdateDeviceId, followed by the label and formula ids as in ConvertSrcAddressToLocal.
        /// Null is ignored.
        /// </summary>
        private void ConvertSrcAddressInfoToLocal(AddressInfo address)
        {
            try
            {
                if (address != null)
                {
                    if (address.UseAddressReference && address.AddressReference != null
                        && deviceIdMapping.ContainsKey(address.AddressReference.DeviceId))
                    {
                        ConvertSrcAddressInfoToLocal(address.AddressReference);
                    }
                    if (address.UseStationReference && address.StationAddress != null
                        && deviceIdMapping.ContainsKey(address.StationAddress.DeviceId))
                    {
                        ConvertSrcAddressInfoToLocal(address.StationAddress);
                    }

                    // The sub-address index is an address only when its type is Variable; a
                    // constant index has nothing to remap.
                    if (address.NewSubAddressIndexType == NumberType.Variable &&
                        address.NewSubAddressIndex != null && deviceIdMapping.ContainsKey(address.NewSubAddressIndex.DeviceId))
                    {
                        ConvertSrcAddressInfoToLocal(address.NewSubAddressIndex);
                    }

                    if (deviceIdMapping.ContainsKey(address.DeviceId))
                    {
                        address.UpdateDeviceId(deviceIdMapping[address.DeviceId]);
                    }
                    if (address.IsLabelAddress && srcAddressLabels.ContainsKey(address.AddressLabelId))
                    {
                        var srcAddressLabel = srcAddressLabels[address.AddressLabelId];
                        if (deviceIdMapping.ContainsKey(srcAddressLabel.DeviceId))
                        {
                            var localAddrLableId = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.GetAddressLabelIdByDeviceIdAndLableName(deviceIdMapping[srcAddressLabel.DeviceId], srcAddressLabel.LabelName);
                            if (localAddrLableId.HasValue)
                            {
                                address.AddressLabelId = localAddrLableId.Value;
                            }
                        }
                    }
                    if (address.FormulaRegisterId.Id != Guid.Empty)
                    {
                        if (formulaMapping.ContainsKey(address.FormulaRegisterId.Id))
                        {
                            var temFormulaRegisterId = new FormulaRegisterKey(formulaMapping[address.FormulaRegisterId.Id], address.FormulaRegisterId.RegisterType);
                            address.FormulaRegisterId = temFormulaRegisterId;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IoC.Resolve<ILoggingService>().Error("Convert Source AddressInfo To Local Failed:", ex);
                throw ex;
            }
        }

        /// <summary>
        /// A background is left alone if it has embedded image bytes, an empty ImageId, or a source
        /// other than the graph library. Otherwise the id is looked up in graphIdMapping. On a
        /// miss, the source graph is copied into the current library and the new id is recorded. An
        /// id found in neither map stays as it is.
        /// </summary>
        private void ReplaceSrcGraphicIdToLocalForBackground(HMIWindowBackgroundModel model)
        {
            if (model != null)
            {
                if (model.Image == null || model.Image.Length == 0)
                {
                    if (model.ImageId != Guid.Empty && model.ImageSourceType == ImageSourceType.GraphLib)
                    {
                        if (graphIdMapping.ContainsKey(model.ImageId))
                        {
                            model.ImageId = graphIdMapping[model.ImageId];
                        }
                        else if (srcThumbnailConfigs.ContainsKey(model.ImageId))
                        {
                            var srcGraphicName = srcThumbnailConfigs[model.ImageId];
                            var tmpGraphicGuid = CopySrcGraphToLocal(srcGraphicName);
                            graphIdMapping.Add(model.ImageId, tmpGraphicGuid);
                            model.ImageId = tmpGraphicGuid;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static pictures with embedded bytes are left alone. Otherwise the graph id is mapped or
        /// copied as for backgrounds. If the id names no source graph, the picture's import file is
        /// embedded instead. That file is looked for first at ImageImportPath, then by file name in
        /// the current project's ImportImage folder, then in the source project's, from which it is
        /// also copied across. If no file is found, ImageData stays empty.
        /// </summary>
        private void ReplaceSrcGraphicIdToLocalForStaticPicture(StaticPictureNormalModel normalModel)
        {
            if (normalModel != null)
            {
                if (normalModel.ImageData == null || normalModel.ImageData.Length == 0)
                {
                    if (graphIdMapping.ContainsKey(normalModel.GraphId))
                    {
                        normalModel.GraphId = graphIdMapping[normalModel.GraphId];
                    }
                    else if (srcThumbnailConfigs.ContainsKey(normalModel.GraphId))
                    {
                        var srcGraphicName = srcThumbnailConfigs[normalModel.GraphId];
                        var tmpGraphicGuid = CopySrcGraphToLocal(srcGraphicName);
                        graphIdMapping.Add(normalModel.GraphId, tmpGraphicGuid);
                        normalModel.GraphId = tmpGraphicGuid;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(normalModel.ImageImportPath))
                        {
                            if (File.Exists(normalModel.ImageImportPath))
                            {
                                normalModel.ImageData = File.ReadAllBytes(normalModel.ImageImportPath);
                            }
                            else
                            {
                                string fileName = new FileName(normalModel.ImageImportPath).GetFileName();
                                var destDirPath = Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, "HMI", "Lib", "ImportImage");
                                // The ImportImage folder is created before the lookup, even when
                                // no file ends up being copied into it.
                                if (!Directory.Exists(destDirPath))
                                {
                                    Directory.CreateDirectory(destDirPath);
                                }
                                var destFileName = Path.Combine(destDirPath, fileName);
                                if (File.Exists(destFileName))
                                {
                                    normalModel.ImageData = File.ReadAllBytes(destFileName);
                                }
                                else
                                {
                                    var srcImageFilePath = Path.Combine(_srcProjectPath, "HMI", "Lib", "ImportImage", fileName);
                                    if (File.Exists(srcImageFilePath))
                                    {
                                        normalModel.ImageData = File.ReadAllBytes(srcImageFilePath);
                                        // Copying the file after its bytes are read puts the image
                                        // in the current ImportImage folder. Later pictures with
                                        // the same file name then find it there without going back
                                        // to the source project.
                                        File.Copy(srcImageFilePath, destFileName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as static pictures, applied to a static text's appearance: a mapped
        /// graph, then a copied graph, then an embedded import file, in that order.
        /// </summary>
        private void ReplaceSrcGraphicIdToLocalForStaticText(StaticTextAppearanceModel appearanceModel)
        {
            if (appearanceModel != null)
            {
                if (appearanceModel.ImageData == null || appearanceModel.ImageData.Length == 0)
                {
                    if (graphIdMapping.ContainsKey(appearanceModel.GraphId))
                    {
                        appearanceModel.GraphId = graphIdMapping[appearanceModel.GraphId];
                    }
                    else if (srcThumbnailConfigs.ContainsKey(appearanceModel.GraphId))
                    {
                        var srcGraphicName = srcThumbnailConfigs[appearanceModel.GraphId];
                        var tmpGraphicGuid = CopySrcGraphToLocal(srcGraphicName);
                        graphIdMapping.Add(appearanceModel.GraphId, tmpGraphicGuid);
                        appearanceModel.GraphId = tmpGraphicGuid;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(appearanceModel.ImageImportPath))
                        {
                            if (File.Exists(appearanceModel.ImageImportPath))
                            {
                                appearanceModel.ImageData = File.ReadAllBytes(appearanceModel.ImageImportPath);
                            }
                            else
                            {
                                string fileName = new FileName(appearanceModel.ImageImportPath).GetFileName();
                                var destDirPath = Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, "HMI", "Lib", "ImportImage");
                                if (!Directory.Exists(destDirPath))
                                {
                                    Directory.CreateDirectory(destDirPath);
                                }
                                var destFileName = Path.Combine(destDirPath, fileName);
                                if (File.Exists(destFileName))
                                {
                                    appearanceModel.ImageData = File.ReadAllBytes(destFileName);
                                }
                                else
                                {
                                    var srcImageFilePath = Path.Combine(_srcProjectPath, "HMI", "Lib", "ImportImage", fileName);
                                    if (File.Exists(srcImageFilePath))
                                    {
                                        appearanceModel.ImageData = File.ReadAllBytes(srcImageFilePath);
                                        File.Copy(srcImageFilePath, destFileName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ReplaceSrcGraphIdToLocal(GraphPropertyModel graphProperty)
        {
            // A null graph property, or one with UseGraph off, is skipped. The id goes through
            // graphIdMapping first. A miss that names a source graph copies it and records the new
            // id.
            if (graphProperty != null && graphProperty.UseGraph)
            {
                if (graphIdMapping.ContainsKey(graphProperty.Id))
                {
                    graphProperty.Id = graphIdMapping[graphProperty.Id];
                }
                else if (srcThumbnailConfigs.ContainsKey(graphProperty.Id))
                {
                    var srcGraphicName = srcThumbnailConfigs[graphProperty.Id];
                    var tmpGraphicGuid = CopySrcGraphToLocal(srcGraphicName);
                    graphIdMapping.Add(graphProperty.Id, tmpGraphicGuid);
                    graphProperty.Id = tmpGraphicGuid;
                }
            }
        }

        /// <summary>
        /// 拷贝图符到本地
        /// </summary>
        /// <param name="graphicName">图符名称</param>
        /// <returns></returns>
        private Guid CopySrcGraphToLocal(string graphicName)
        {
            // Loads the source graph file, named graphicName with the .fsvg extension, from the
            // source HMI\Lib\Graphics folder. It then embeds the image bytes of the static
            // pictures inside it that refer to an import file. Finally it copies the graph into
            // the current project's graph library and returns the id of the copy.
            var srcGraph = GraphInfo.FetchAsChild(Path.Combine(_srcProjectPath, @"HMI\Lib\Graphics", graphicName + ".fsvg"));
            var destGraphPath = Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, @"HMI\Lib\Graphics");
            foreach (var graphicStatusInfo in srcGraph.GraphStatuses)
            {
                foreach (var component in graphicStatusInfo.Graphicses)
                {
                    if (component is FenviDor.Components.Graphicses.StaticPictureInfo staticPictureInfo)
                    {
                        // Only pictures whose ImageData is null and which name an import file are
                        // filled. The file is looked for in the current ImportImage folder first,
                        // then in the source one, and copied across when found there.
                        if (staticPictureInfo.NormalInfo.ImageData == null)
                        {
                            if (!string.IsNullOrEmpty(staticPictureInfo.NormalInfo.ImageImportPath))
                            {
                                string fileName = new FileName(staticPictureInfo.NormalInfo.ImageImportPath).GetFileName();
                                var destFileName = Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, "HMI", "Lib", "ImportImage", fileName);
                                var destDirPath = Path.Combine(FsProjectService.CurrentProject.ProjectDirectory, "HMI", "Lib", "ImportImage");
                                if (!Directory.Exists(destDirPath))
                                {
                                    Directory.CreateDirectory(destDirPath);
                                }
                                if (File.Exists(destFileName))
                                {
                                    staticPictureInfo.NormalInfo.ImageData = File.ReadAllBytes(destFileName);
                                }
                                else
                                {
                                    var srcImageFilePath = Path.Combine(_srcProjectPath, "HMI", "Lib", "ImportImage", fileName);
                                    if (File.Exists(srcImageFilePath))
                                    {
                                        staticPictureInfo.NormalInfo.ImageData = File.ReadAllBytes(srcImageFilePath);
                                        File.Copy(srcImageFilePath, destFileName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Callers store the id of the graph produced by CopyGraphToCategoryV2 in
            // graphIdMapping.
            return GraphCategory.CopyGraphToCategoryV2(srcGraph, graphicName, destGraphPath).Id;
        }

        private void ReplaceSrcGraphIdToLocal(IPieChartBackgroundAndBorderModel model)
        {
            // This pie chart overload has no null or UseGraph check. The caller has already
            // confirmed a graph-library image background.
            if (graphIdMapping.ContainsKey(model.ImageId))
            {
                model.ImageId = graphIdMapping[model.ImageId];
            }
            else if (srcThumbnailConfigs.ContainsKey(model.ImageId))
            {
                var srcGraphicName = srcThumbnailConfigs[model.ImageId];
                var tmpGraphicGuid = CopySrcGraphToLocal(srcGraphicName);
                graphIdMapping.Add(model.ImageId, tmpGraphicGuid);
                model.ImageId = tmpGraphicGuid;
            }
        }

        /// <summary>
        /// Returns the current text id for a source id. It returns null when the id is neither
        /// mapped nor present in the source library, and callers then keep the old id. A source
        /// item met for the first time gets a fresh Guid, is queued for FinishConvertWindow and is
        /// recorded in textLibMapping. Example: an id T with no name match becomes a new id N. The
        /// next reference to T returns N from the map, so the item is queued once.
        /// </summary>
        private Guid? GetLocalTextLibId(Guid srcTextLibId)
        {
            Guid? result = null;
            if (textLibMapping.ContainsKey(srcTextLibId))
            {
                result = textLibMapping[srcTextLibId];
            }
            else
            {
                if (srcTextItemCollection != null &&
                    srcTextItemCollection.Count > 0)
                {
                    var srcTextItem = srcTextItemCollection.FirstOrDefault(x => x.Id == srcTextLibId);
                    if (srcTextItem != null)
                    {
                        result = Guid.NewGuid();
                        // The new id is written onto the source item itself, so the queued item is
                        // saved under N. A search of srcTextItemCollection for T no longer finds
                        // it, and textLibMapping answers for T from then on.
                        srcTextItem.Id = result.Value;
                        copyToLocalTextItems.Add(srcTextItem);
                        textLibMapping.Add(srcTextLibId, result.Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Remaps the title text ids in the five event item lists of an alarm-and-event graphic.
        /// Each list is handled the same way and a null list is skipped.
        /// </summary>
        private void ReplaceTextLibForAlarmAndEvent(AlertAndEventModel model)
        {
            if (model.NormalInfo?.MarqueeEventItems != null)
            {
                model.NormalInfo.MarqueeEventItems.ForEach(item =>
                {
                    var localTextLibId = GetLocalTextLibId(item.TitleDescriptionId);
                    if (localTextLibId.HasValue)
                    {
                        item.TitleDescriptionId = localTextLibId.Value;
                    }
                });
            }
            if (model.NormalInfo?.HistoryEventItems != null)
            {
                model.NormalInfo.HistoryEventItems.ForEach(item =>
                {
                    var localTextLibId = GetLocalTextLibId(item.TitleDescriptionId);
                    if (localTextLibId.HasValue)
                    {
                        item.TitleDescriptionId = localTextLibId.Value;
                    }
                });
            }
            if (model.NormalInfo?.LatestEventItems != null)
            {
                model.NormalInfo.LatestEventItems.ForEach(item =>
                {
                    var localTextLibId = GetLocalTextLibId(item.TitleDescriptionId);
                    if (localTextLibId.HasValue)
                    {
                        item.TitleDescriptionId = localTextLibId.Value;
                    }
                });
            }
            if (model.NormalInfo?.StatisticsEventItems != null)
            {
                model.NormalInfo.StatisticsEventItems.ForEach(item =>
                {
                    var localTextLibId = GetLocalTextLibId(item.TitleDescriptionId);
                    if (localTextLibId.HasValue)
                    {
                        item.TitleDescriptionId = localTextLibId.Value;
                    }
                });
            }
            if (model.NormalInfo?.HistoryWithStatisticsEventItems != null)
            {
                model.NormalInfo.HistoryWithStatisticsEventItems.ForEach(item =>
                {
                    var localTextLibId = GetLocalTextLibId(item.TitleDescriptionId);
                    if (localTextLibId.HasValue)
                    {
                        item.TitleDescriptionId = localTextLibId.Value;
                    }
                });
            }
        }

        private void CopySrcUsedTextLibToLocal()
        {
            // Reloads the current text library from disk just before writing, appends every queued
            // item and saves. If nothing is queued, no file is touched. If the load yields no item
            // collection, the queued items are not written.
            if (copyToLocalTextItems.Count > 0)
            {
                // 1、继续加载最新的本地文本库
                var destTextLibraryFileName = HmiPathManager.GetTextLibraryFileName(FsProjectService.CurrentProject.ProjectDirectory);
                var destTextLibInfo = TextLibConfigInfo.TryLoadAsChild(destTextLibraryFileName);
                if (destTextLibInfo?.TextItemInfos != null)
                {
                    copyToLocalTextItems.ForEach(newItem =>
                    {
                        destTextLibInfo.TextItemInfos.Add(newItem);
                    });
                    destTextLibInfo.SaveToFile(destTextLibraryFileName);
                }
            }
            // The queue is cleared whether or not the save ran, so each item is offered to the
            // library once.
            copyToLocalTextItems.Clear();
        }

        public AddressInfoDto AddressToAddressInfoDto(AddressDto address)
        {
            // Builds a version-4 AddressInfoDto from a new-style AddressDto, so it can be fetched
            // as an AddressInfo and remapped. It is given a new Id. When Raw is null, the numeric
            // fields fall back to 0 and the flags to false.
            AddressInfoDto result = new AddressInfoDto();
            result.Id = Guid.NewGuid();
            result.AddressType = address.AddressType;
            result.IsLabelAddress = address.IsLabelAddress;
            // A missing label or device id becomes a random Guid. That matches nothing in
            // srcAddressLabels or deviceIdMapping, so such a field passes through remapping
            // unchanged.
            result.AddressLabelId = address.AddressLabelId == null ? Guid.NewGuid() : address.AddressLabelId.Value;
            result.DeviceId = (address.Raw == null || address.Raw.DeviceId == null) ? Guid.NewGuid() : address.Raw.DeviceId.Value;
            result.StationNO = address.Raw == null ? 0 : address.Raw.StationNo;
            result.UseStationReference = address.Raw == null ? false : address.Raw.UseStationAddress;
            result.StationAddress = (address.Raw == null || address.Raw.StationAddress == null) ? new AddressInfoDto() : AddressToAddressInfoDto(address.Raw.StationAddress);
            result.UseByteReference = address.Raw == null ? false : address.Raw.UseWordRegisterAsBit;
            // Example: a RegisterId of null or 65535 gives 0, while 12 stays 12.
            result.RegisterId = (address.Raw == null ? 0 : (address.Raw.RegisterId == null || address.Raw.RegisterId == 65535) ? 0 : address.Raw.RegisterId.Value);
            result.SubAddressIndex = address.Raw == null ? 0 : address.Raw.SubAddressIndex;
            result.MainAddress = address.Raw == null ? 0 : address.Raw.MainAddress;
            result.SubAddress = address.Raw == null ? 0 : address.Raw.SubAddress;
            // OccupiedWord fills BitCount for bit addresses and WordCount otherwise, with 0 read
            // as 1. A word address with OccupiedWord 0 gets WordCount 1, and its BitCount keeps
            // the DTO default.
            if (result.AddressType == AddressTypeDto.Bit)
            {
                result.BitCount = address.OccupiedWord == 0 ? 1 : address.OccupiedWord;
            }
            else
            {
                result.WordCount = address.OccupiedWord == 0 ? 1 : address.OccupiedWord;
            }
            // A missing speed becomes Normal and a missing data type becomes Hex.
            result.Speed = address.Speed == null ? Models.HMI.SpeedTypeDto.Normal : address.Speed.Value;
            result.DataType = address.DataType == null ? Models.HMI.DataTypeDto.Hex : address.DataType.Value;
            // All visibility flags are set on, whatever the source carried.
            result.UseAddressReferenceIsVisible = true;
            result.AddressLabelIsVisible = true;
            result.UseStationReferenceIsVisible = true;
            result.WordCountIsVisible = true;
            result.SpeedIsVisible = true;
            result.DataTypeIsVisible = true;
            result.SysRegIsVisible = true;
            // Without an index address, the reference is the DTO saved from a new empty
            // AddressInfo; UseIndex alone sets UseAddressReference. Index, station and sub-index
            // addresses convert recursively through this same overload.
            result.AddressReference = address.IndexAddress == null ? AddressInfo.CreateAsChild().Save(new AddressInfoDto()) : AddressToAddressInfoDto(address.IndexAddress);
            result.UseAddressReference = address.UseIndex;
            result.FomulaId = (address.Raw == null || address.Raw.FomulaId == null) ? Guid.Empty : address.Raw.FomulaId.Value;
            result.FormulaRegisterType = (address.Raw == null || address.Raw.FormulaRegisterType == null) ? FormulaRegisterTypeDto.FormulaData : address.Raw.FormulaRegisterType.Value;
            result.Version = 4;
            result.TagName = address.Raw == null ? "" : address.Raw.TagName; ;
            result.UseOffset = address.UseOffset;
            result.Offset = address.Offset;
            result.NewSubAddressIndexType = address.Raw == null ? NumberTypeDto.Constant : address.Raw.NewSubAddressIndexType;
            // The sub-address index stays null when Raw or its index is null.
            // ConvertSrcAddressInfoToLocal checks for that before recursing.
            result.NewSubAddressIndex = (address.Raw == null || address.Raw.NewSubAddressIndex == null) ? null : AddressToAddressInfoDto(address.Raw.NewSubAddressIndex);
            return result;
        }

        public AddressInfoDto AddressToAddressInfoDto(AddressInfo address)
        {
            // Copies a remapped AddressInfo back into a version-4 DTO, keeping its Id, so that
            // ToNewAddress can rebuild the new-style address. Nested station, reference and
            // sub-index addresses are saved into the DTO only when present.
            AddressInfoDto result = new AddressInfoDto();
            result.Id = address.Id;
            result.AddressType = address.AddressType.ToDto();
            result.IsLabelAddress = address.IsLabelAddress;
            result.AddressLabelId = address.AddressLabelId;
            result.DeviceId = address.DeviceId;
            result.StationNO = address.StationNO;
            result.BitCount = address.BitCount;
            result.UseStationReference = address.UseStationReference;
            if (address.StationAddress != null)
            {
                if (result.StationAddress == null)
                {
                    result.StationAddress = new AddressInfoDto();
                }
                address.StationAddress.Save(result.StationAddress);
            }
            result.UseByteReference = address.UseByteReference;
            result.RegisterId = address.RegisterId;
            result.SubAddressIndex = address.SubAddressIndex;
            result.MainAddress = address.MainAddress;
            result.SubAddress = address.SubAddress;
            result.WordCount = address.WordCount;
            result.Speed = address.Speed.ToDto();
            result.DataType = address.DataType.ToDto();
            result.IsCombinedBits = address.IsCombinedBits;
            result.CombinedBitsCount = address.CombinedBitsCount;
            result.MultiBitCombineDataType = address.MultiBitCombineDataType.ToDto();
            result.UseAddressReference = address.UseAddressReference;
            if (address.AddressReference != null)
            {
                if (result.AddressReference == null)
                {
                    result.AddressReference = new AddressInfoDto();
                }
                address.AddressReference.Save(result.AddressReference);
            }
            result.AddressLabelIsVisible = address.AddressLabelIsVisible;
            result.UseStationReferenceIsVisible = address.UseStationReferenceIsVisible;
            result.UseAddressReferenceIsVisible = address.UseAddressReferenceIsVisible;
            result.WordCountIsSet = address.WordCountIsSet;
            result.WordCountIsVisible = address.WordCountIsVisible;
            result.SpeedIsVisible = address.SpeedIsVisible;
            result.DataTypeIsVisible = address.DataTypeIsVisible;
            result.SysRegIsEnabled = address.SysRegIsEnabled;
            result.SysRegIsVisible = address.SysRegIsVisible;
            result.Abbreviation = address.Abbreviation;
            result.DeviceAndAbbreviation = address.DeviceAndAbbreviation;
            result.RegCount = address.RegCount;
            // The formula register key is split into the FomulaId and FormulaRegisterType fields.
            result.FomulaId = address.FormulaRegisterId.Id;
            result.FormulaRegisterType = address.FormulaRegisterId.RegisterType.ToDto();
            result.TagName = address.TagName;
            result.UseOffset = address.UseOffset;
            result.Offset = address.Offset;
            // IndexPosition is copied only while the address reference is in use; otherwise it is
            // written as 0.
            result.IndexPosition = address.UseAddressReference == true ? address.IndexPosition : 0;
            if (address.NewSubAddressIndex != null)
            {
                if (result.NewSubAddressIndex == null)
                {
                    result.NewSubAddressIndex = new AddressInfoDto();
                }
                address.NewSubAddressIndex.Save(result.NewSubAddressIndex);
            }
            result.NewSubAddressIndexType = address.NewSubAddressIndexType.ToDto();
            result.Version = 4;
            return result;
        }
    }
}
