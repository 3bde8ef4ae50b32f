/*
 * Graph library branch with a localized name and a 16x16 icon, whose entries are added by
 * BuildNodes.
 */
namespace FenviDor.Project
{
	using ICSharpCode.Core;
	using Torvoto.Core;
	using FenviDor.Services.Fs;
	using StringParser = FenviDor.Services.Fs.StringParser;

	public class GraphLibraryNode : ProjectTreeNode
    {
		public GraphLibraryNode()
		{
			Name = StringParser.Parse("${res:FenviDor.Project.GraphLibraryNodeName}");
			ShowIcon = true;
			IconHeight = 16;
			IconWidth = 16;
			IconKey = "Icon.FenviDor.GraphLib";
        }

		/// <summary>
		/// Appends the add, batch add and browse entries in that order without clearing, so a
		/// second call adds all three again.
		/// </summary>
		public void BuildNodes()
        {	
			AddChild(new AddGraphNode());
			AddChild(new BatchAddGraphNode());		
			AddChild(new BrowseGraphLibNode());
        }
    }
}
