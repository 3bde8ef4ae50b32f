/*
 * Turns a file browser part model into build records for the runtime. BuildTransferRequest creates
 * a TransferRequest. Its AuJw1xYl2k holds the alert event options that BuildAlertEventOptions
 * produces, and its extension filter comes from FileBrowserPartFactory. Its dT9wopHrGv flag bits
 * record which addressing modes the model's NormalInfo enables. When a file operation address is
 * set, four consecutive device addresses are derived from it and mapped through AddressMapper.
 * BuildAlertEventOptions computes the layout from the display position and an offset vector, trims
 * it by the configured scroll bar width, binds the display settings, and fills the part list, date
 * format and a white color style.
 */
namespace FileBrowserBuilders
{
    internal static class FileBrowserModelExtensions
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::Torvoto.Annotations.NotNull]
        public static global::TransferRequest BuildTransferRequest(
            [global::Torvoto.Annotations.NotNull] this global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel obj
            , [global::Torvoto.Annotations.NotNull] global::BuildContext buildContext, global::System.Windows.Vector a)
        {
            // Null arguments are rejected before the try block, so they surface as
            // ArgumentNullException rather than being wrapped into a LocationException.
            if (obj == null)
            {
                throw new global::System.ArgumentNullException("obj");
            }

            if (buildContext == null)
            {
                throw new global::System.ArgumentNullException("buildContext");
            }

            try
            {
                global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel normalInfo = obj.NormalInfo;
                // dT9wopHrGv starts at zero and collects flag bits below. AuJw1xYl2k is built
                // inside the try, so any failure in BuildAlertEventOptions, including its
                // configuration cast, is caught by the handler below.
                global::TransferRequest result = new global::TransferRequest
                {
                    AuJw1xYl2k = obj.BuildAlertEventOptions(buildContext, a),
                    b7xwxPBuOA = global::FileBrowserPartBuilders.FileBrowserPartFactory.BuildExtensionFilter(normalInfo),
                    dT9wopHrGv = 0u
                };
                global::ServiceAccess.ServiceLocator services = buildContext.Services;

                // The HMI path and output address modes exclude each other. Bit 2 wins when
                // IsSelectedHMIPath is set, and bit 0 plus the mapped LP6wX6pIJh are set only
                // otherwise. If neither flag is set, both bits stay clear and LP6wX6pIJh is not
                // assigned.
                if (normalInfo.IsSelectedHMIPath)
                {
                    global::Torvoto.BitHelper.SetBitOn(ref result.dT9wopHrGv, 2);
                }
                else if (normalInfo.IsOutputAddress)
                {
                    global::Torvoto.BitHelper.SetBitOn(ref result.dT9wopHrGv, 0);
                    result.LP6wX6pIJh = global::DeviceRegisterMapping.AddressMapper.d4H7RMotdX(
                        normalInfo.OutputAddress,
                        services.ScreenStore,
                        services.TagStore,
                        services.AddressLabelService,
                        services.ReportStore);
                }

                bool written = false;
                // Both the flag and a non-null address are required. The flag alone leaves bit 1
                // clear and rjtw3Xpf7b unfilled.
                if (normalInfo.IsFileOperationAddress && normalInfo.FileOperationAddress != null)
                {
                    global::FenviDor.Hmi.Models.Address.AddressModel fileOperationAddress = normalInfo.FileOperationAddress;
                    // Offsets 0 to 3 yield four consecutive addresses stored in rjtw3Xpf7b[0] to
                    // rjtw3Xpf7b[3], so that member must have room for index 3.
                    global::System.Collections.Generic.List<int> offsets = new global::System.Collections.Generic.List<int>();
                    offsets.Add(0);
                    offsets.Add(1);
                    offsets.Add(2);
                    offsets.Add(3);

                    // The base address is captured once as a DTO. Each iteration reloads a fresh
                    // AddressModel from it, so every offset applies to the base and offsets never
                    // accumulate.
                    global::FenviDor.Models.HMI.AddressInfoDto addressInfo =
                        fileOperationAddress.Save(global::FenviDor.Models.HMI.AddressInfoDto.GetBitAddress());
                    uint mainAddress = addressInfo.MainAddress;
                    uint subAddress = addressInfo.SubAddress;
                    global::FenviDor.Hmi.Device.Configuration.IRegister register =
                        global::FenviDor.Hmi.Address.AddressHelper.GetRegister(fileOperationAddress, services.TagStore);
                    // maxSubAddress is the carry limit for byte references, derived from the
                    // address type and the register's address width and sub-address length.
                    uint maxSubAddress = global::FenviDor.Hmi.Address.AddressHelper.GetMaxSubAddress(
                        fileOperationAddress.AddressType,
                        fileOperationAddress.UseByteReference,
                        register.AddressWidth,
                        register.SubAddrLen);

                    for (int t = 0; t < offsets.Count; t++)
                    {
                        int offset = offsets[t];
                        global::FenviDor.Hmi.Models.Address.AddressModel address =
                            global::FenviDor.Hmi.Models.Address.AddressModel.Load(addressInfo);
                        // With byte references the offset moves the sub address and carries into
                        // the main address on overflow. For example, maxSubAddress 15, sub 14 and
                        // offset 3 give 17, which becomes sub 1 with the main address plus one.
                        // Without byte references only the main address moves by the offset.
                        if (fileOperationAddress.UseByteReference)
                        {
                            address.SubAddress = subAddress + (uint)offset;
                            if (address.SubAddress > maxSubAddress)
                            {
                                // Both parts go through GetAddressHexValue with the register's
                                // main type and are parsed back into uint.
                                address.SubAddress = uint.Parse(global::FenviDor.Hmi.Address.AddressHelper.GetAddressHexValue(
                                    address.SubAddress - maxSubAddress - 1u, register.MainType));
                                address.MainAddress = uint.Parse(global::FenviDor.Hmi.Address.AddressHelper.GetAddressHexValue(
                                    address.MainAddress + 1u, register.MainType));
                            }
                        }
                        else
                        {
                            address.MainAddress = uint.Parse(global::FenviDor.Hmi.Address.AddressHelper.GetAddressHexValue(
                                mainAddress + (uint)offset, register.MainType));
                        }

                        // Each derived address gets a new Guid, so the four mapped addresses carry
                        // distinct ids.
                        address.Id = global::System.Guid.NewGuid();
                        result.rjtw3Xpf7b[t] = global::DeviceRegisterMapping.AddressMapper.Fpn7w7eJ8y(
                            address,
                            services.ScreenStore,
                            services.TagStore,
                            services.AddressLabelService,
                            services.ReportStore);
                        written = true;
                    }

                    // Bit 1 marks that file operation addresses were mapped into rjtw3Xpf7b.
                    if (written)
                    {
                        global::Torvoto.BitHelper.SetBitOn(ref result.dT9wopHrGv, 1);
                    }
                }

                // Bit 3 is set independently of the earlier branches and can combine with any of
                // them.
                if (normalInfo.IsPLCFileAbsolutePath)
                {
                    global::Torvoto.BitHelper.SetBitOn(ref result.dT9wopHrGv, 3);
                }

                return result;
            }
            catch (global::System.Exception)
            {
                // Any failure during building is replaced by a LocationException tagged with the
                // model's location frame and the NormalInfo entry of FileBrowserLocationTable, so
                // the error points at this part's normal settings.
                global::LocationException locationException = new global::LocationException();
                locationException.LGurljfF5l(obj.GetLocationFrame());
                locationException.RR6rKYb9eR(
                    global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserLocationTable.NormalInfo);
                throw locationException;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.
            NoInlining)]
        [global::Torvoto.Annotations.NotNull]
        public static global::AlertEventOptions BuildAlertEventOptions(
            [global::Torvoto.Annotations.NotNull] this global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.
            FileBrowserModel obj,
            [global::Torvoto.Annotations.NotNull] global::BuildContext buildContext,
            global::System.Windows.Vector a)
        {
            if (obj == null)
            {
                throw new global::System.ArgumentNullException("obj");
            }

            if (buildContext == null)
            {
                throw new global::System.ArgumentNullException("buildContext");
            }

            global::ServiceAccess.ServiceLocator services = buildContext.Services;
            global::FenviDor.Hmi.Device.ILocalDevice localDevice = services.TagStore.GetLocalDevice();

            global::AlertEventOptions options = new global::AlertEventOptions();
            // The OR keeps any bits already present in CcjwQ344OH and adds 16.
            options.CcjwQ344OH |= 16u;
            // The layout combines the display position with the caller's vector a.
            options.cigwqgDxTi = global::DisplayLayoutBuilder.GFTdivrLpO(obj.DisplaySettings.Position, a);

            // The global configuration is reached by casting buildContext to ProjectLoader, so any
            // other BuildContext type throws InvalidCastException here. A missing ScrollBarWidth
            // counts as zero.
            int? scrollBarWidth = ((global::FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)
                ((global::GlobalConfigHolder)((global::ProjectLoading.ProjectLoader)(object)buildContext).Configuration)
                .IahMnFK4L).ScrollBarWidth;
            int width = scrollBarWidth.GetValueOrDefault();

            global::LayoutMetrics layout = (global::LayoutMetrics)options.cigwqgDxTi;
            // Both layout values shrink by the scroll bar width and clamp at zero. For example,
            // 200 with width 17 gives 183, while 12 with width 17 gives 0.
            if (layout.bVXW36MFkK > width)
            {
                layout.bVXW36MFkK = (short)(layout.bVXW36MFkK - (short)width);
            }
            else
            {
                layout.bVXW36MFkK = 0;
            }

            if (layout.ou2Wby4AkJ > width)
            {
                layout.ou2Wby4AkJ = (short)(layout.ou2Wby4AkJ - (short)width);
            }
            else
            {
                layout.ou2Wby4AkJ = 0;
            }

            // Display settings become bindings through the same four stores used for address
            // mapping.
            options.MChwReiCbo = global::BindingFactory.aDlLF6hTtt(
                obj.DisplaySettings.Settings,
                services.ScreenStore,
                services.TagStore,
                services.AddressLabelService,
                services.ReportStore);

            // AddFileBrowserParts is handed the options object and buildContext; after it runs,
            // the part list and date format are assigned from NormalInfo.
            global::FileBrowserPartBuilders.FileBrowserPartFactory.AddFileBrowserParts(obj.NormalInfo, options, buildContext);
            options.QvnwJGA8FG =
                global::FileBrowserPartBuilders.FileBrowserPartFactory.CreateFileBrowserPartList(obj.NormalInfo, buildContext);
            options.cUqwkVQUIw = global::FileBrowserPartBuilders.FileBrowserPartFactory.BuildDateFormat(obj.NormalInfo);

            global::DisplayStyle displayStyle = new global::DisplayStyle();
            // The color settings come from a fresh DisplayStyle. TRckvN1Hj4 is set to 1, and two
            // color fields get white converted for the local device's color bits and reverse color
            // setting.
            global::ColorSettings colorSettings = (global::ColorSettings)displayStyle.wVCq6YZFcH;
            colorSettings.TRckvN1Hj4 = 1u;
            colorSettings.YL0kVGuRk9 =
                global::Torvoto.Presentation.ColorHelper.ToColor("White", localDevice.ColorBits, localDevice.ReverseColor);
            colorSettings.uA8kBKNX4H =
                global::Torvoto.Presentation.ColorHelper.ToColor("White", localDevice.ColorBits, localDevice.ReverseColor);
            // The style is attached to C6Xwwich18 only after its color fields are filled.
            options.C6Xwwich18 = displayStyle;

            return options;
        }
    }
}
