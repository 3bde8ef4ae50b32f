/*
 * Library branch of an HMI project. BuildNodes adds the graph library first, already built and
 * expanded, and then a fixed series of library entries. The variable tag library appears only when
 * the project's HMI config supports variable tags. The IoT MQTT library appears only when the
 * project ID belongs to the HMI63 or HMI73 series.
 */
namespace FenviDor.Project
{
    using System.Linq;
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.HMIWizard;
    using FenviDor.Services.Fs;
    using FenviDor.Utility;
    using StringParser = FenviDor.Services.Fs.StringParser;

    public class LibraryNode : TreeNode
    {
        public LibraryNode()
        {
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.Library";
			Name = StringParser.Parse("${res:FenviDor.Project.LibraryNodeName}");

        }

        /// <summary>
        /// Appends without clearing, so a second call duplicates every entry.
        /// </summary>
        public void BuildNodes(HMIProjectInfo hmiProjectInfo)
        {
            // The graph library gets its own children before it is attached, and it starts
            // expanded.
            var graphLibNode = new GraphLibraryNode();      
			graphLibNode.BuildNodes();
	        graphLibNode.IsExpanded = true;
            AddChild(graphLibNode);

            AddChild(new TextLibNode());
            AddChild(new AddressLabelNode());
            AddChild(new AudioLibNode());
            AddChild(new WatchAddressTableNode());
            AddChild(new DeviceTagLibraryNode());
            AddChild(new FontStyleLibraryNode());
            // hmiProjectInfo is dereferenced here, before the null check further down.
            if (hmiProjectInfo.HMIConfig.IsSupportVariableTag)
            {
                AddChild(new VariableTagLibraryNode());
            }
            AddChild(new OPCUATagNode());
            AddChild(new StringTableNode());
            if (hmiProjectInfo != null)
            {
                if (PIDUtils.HMI63Series.Contains(hmiProjectInfo.ID) ||
                   PIDUtils.HMI73Series.Contains(hmiProjectInfo.ID))
                {
                    AddChild(new IotMqttLibraryNode());
                }
            }
        }
    }
}
