/*
 * Builds the device tree for a tag library under this node. BuildNodes adds two root children, one
 * for serial devices and one for Ethernet devices. It then adds one child node per tag, placed
 * under the root that matches its category's device type. Root names come from localized
 * resources, and child names come from the project's device configuration service by DeviceId. If
 * a duplicate-driver exception is raised while building, a message is shown and the process is
 * killed.
 */
using System;
using System.Diagnostics;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.FsDataException;
using FenviDor.Hmi.Project;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.DeviceTag
{
    public class DeviceTagLibraryCategoryNode : TreeNode
    {
        #region Fields

        private readonly IHmiProject _project;

        #endregion

        public NodeType NodeType { get; set; }

        public int DeviceId { get; set; }

        public HmiDeviceType DeviceType { get; set; }

        public DeviceTagLibraryCategoryNode([NotNull]IHmiProject project)
        {
            if (project == null) throw new ArgumentNullException("project");

            _project = project;
        }

        /// <summary>
        /// Adds to this node's existing children, so a second call appends another pair of roots;
        /// info is used without a null check.
        /// </summary>
        public void BuildNodes(DeviceTagLibraryInfo info)
        {
            try
            {
                var deviceRootNode = new DeviceTagLibraryCategoryNode(_project)
                {
                    ShowIcon = true,
                    IconHeight = 16,
                    IconWidth = 16,
                    IconKey = "Icon.FenviDor.LocalConnection",
                    Name = StringParser.Parse("${res:FenviDor.HMIWizard.SerialPort}"),
                    NodeType = NodeType.Root,
                    IsExpanded = true,
                    DeviceType = HmiDeviceType.Serial,
                };

                var networkRootNode = new DeviceTagLibraryCategoryNode(_project)
                {
                    ShowIcon = true,
                    IconHeight = 16,
                    IconWidth = 16,
                    IconKey = "Icon.FenviDor.EthernetPLC",
                    Name = StringParser.Parse("${res:FenviDor.HMIWizard.NetworkPort}"),
                    NodeType = NodeType.Root,
                    IsExpanded = true,
                    DeviceType = HmiDeviceType.EtherNet,
                };

                // The roots are attached while still empty, and the loop below fills these same
                // instances.
                AddChild(deviceRootNode);
                AddChild(networkRootNode);

                // Categories whose type is neither Serial nor EtherNet add no nodes, and their
                // tags are skipped.
                foreach (var category in info.Categorys)
                {
                    // Each tag becomes its own node, so two tags with the same DeviceId give two
                    // nodes with the same name.
                    foreach (var device in category.Tags)
                    {
                        // The two checks cannot both match, because a category has a single device
                        // type.
                        if (category.DeviceType == HmiDeviceType.EtherNet)
                        {
                            networkRootNode.AddChild(new DeviceTagLibraryCategoryNode(_project)
                            {
                                Name = _project.Services.DeviceConfigurationService.GetDeviceNameByDeviceId(device.DeviceId),
                                NodeType = NodeType.Child,
                                DeviceId = device.DeviceId,
                                DeviceType = category.DeviceType,
                            });
                        }
                        if (category.DeviceType == HmiDeviceType.Serial)
                        {
                            deviceRootNode.AddChild(new DeviceTagLibraryCategoryNode(_project)
                            {
                                Name = _project.Services.DeviceConfigurationService.GetDeviceNameByDeviceId(device.DeviceId),
                                NodeType = NodeType.Child,
                                DeviceId = device.DeviceId,
                                DeviceType = category.DeviceType,
                            });
                        }
                    }
                }
            }
            catch (FsDuplicateDriverException e)
            {
                // The resource text is filled with the original and the duplicate driver taken
                // from the exception.
                MessageService.ShowMessage(StringParser.Parse("${res:SoftwareLoading_DuplicateDriver}").FormatWith(e.OriginalDriver, e.DuplicateDriver), null);
                // The current process ends right away, so BuildNodes never returns to its caller
                // in this case.
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
