/*
 * Parent branch for HMI configurations. BuildNodes gets the configurations through the application
 * service call GetHMIConfigs and adds one HMIConfigChildNode per entry, in the order returned.
 * HMIConfigChildNodes enumerates those children.
 */
namespace FenviDor.Project
{
	using System.Collections.Generic;
	using ICSharpCode.Core;
	using Torvoto.Core;
	using Torvoto.Infrastructure;
	using FenviDor.HMI;
	using FenviDor.Hmi;
	using FenviDor.Hmi.Device;
	using FenviDor.Services.Fs;
	using StringParser = FenviDor.Services.Fs.StringParser;

    public class HMIConfigNode : TreeNode
    {
        public IEnumerable<HMIConfigChildNode> HMIConfigChildNodes => this.Children<HMIConfigChildNode>();

        public HMIConfigNode()
        {
            Name = StringParser.Parse("${res:FenviDor.Project.HMIConfigName}");
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.HMIConfig";
        }

        /// <summary>
        /// Existing children are not cleared, so each call appends another full set of
        /// configuration entries.
        /// </summary>
        public void BuildNodes()
        {
            var configs = AppService.Invoke<IEnumerable<IHMIConfig>>("GetHMIConfigs");
            foreach (var config in configs)
            {
                AddChild(new HMIConfigChildNode(config));
            }
        }
    }
}
