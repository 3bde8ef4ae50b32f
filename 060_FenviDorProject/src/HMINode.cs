/*
 * Root tree node of one HMI project. BuildNodes attaches a fixed sequence of children: settings,
 * pages, communication, configurations, libraries, macros and formulas. It builds each child's own
 * subtree before attaching it, and the typed properties find those children by type. The displayed
 * name follows the project info's Name through a weak property-change listener.
 */
namespace FenviDor.Project
{
	using System.ComponentModel;
	using System.Windows;
	using ICSharpCode.Core;
	using Torvoto;
	using Torvoto.Core;
	using FenviDor.Hmi.Services;
	using FenviDor.HMIWizard;
	using FenviDor.Services.Fs;
	using StringParser = FenviDor.Services.Fs.StringParser;

	public class HMINode : ProjectTreeNode, IWeakEventListener
    {
        public HMINode(HMIProjectInfo info)
        {
			IconKey = "Icon.FenviDor.HMI";
			HMIProjectInfo = info;
			// Registered before the first UpdateName so later renames refresh the label; the weak
			// registration means the info holds this node only weakly.
			PropertyChangedEventManager.AddListener(info, this, "Name");
			UpdateName();
        }

	    public override void UpdateName()
	    {
		    var name = string.Format(StringParser.Parse("${res:FenviDor.Project.HMIName}"), HMIProjectInfo.Name);
		    // The SubType is appended after a slash unless it is empty or ProductInformation.IsOem
		    // is true; for example, SubType A gives the formatted name followed by /A.
		    this.Name = string.IsNullOrEmpty(HMIProjectInfo.SubType) || ProductInformation.IsOem ? name : name + "/" + HMIProjectInfo.SubType;
        }
		
		public HMIProjectInfo HMIProjectInfo { get; private set; }
		
		public PageNode PageNode => this.FirstChild<PageNode>();
		
		public CommunicationNode CommunicationNode => this.FirstChild<CommunicationNode>();

        public HMIConfigNode HMIConfigNode => this.FirstChild<HMIConfigNode>();

	    public LibraryNode LibraryNode => this.FirstChild<LibraryNode>();

		public MacroNode MacroNode => this.FirstChild<MacroNode>();

		public FormulaNode FormulaNode => this.FirstChild<FormulaNode>();
		/// <summary>
		/// Does not clear children, so it should run once after construction.
		/// </summary>
		public void BuildNodes()
        {
	        AddChild(new HMISettingNode());
	        var pageNode = new PageNode();
			AddChild(pageNode);

			var communicationNode = new CommunicationNode(HMIProjectInfo);
			communicationNode.BuildNodes();
			AddChild(communicationNode);

	        var configNode = new HMIConfigNode();
	        configNode.BuildNodes();
	        AddChild(configNode);

			var libraryNode = new LibraryNode();
			libraryNode.BuildNodes(HMIProjectInfo);
			AddChild(libraryNode);

			var macroNode = new MacroNode();
			macroNode.BuildNodes();
			AddChild(macroNode);

			var formulaNode = new FormulaNode();
			formulaNode.BuildNodes ();
			AddChild (formulaNode);
        }

		
		
		#region IWeakEventListener 成员

		public bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
		{
			if (managerType == typeof(PropertyChangedEventManager))
			{
				// Any PropertyChangedEventManager delivery is reported as handled, even for other
				// properties, but only a Name change refreshes the label.
				if (((PropertyChangedEventArgs)e).PropertyName =="Name")
					this.UpdateName();
				return true;
			}

			return false;
		}

		#endregion
    }
}
