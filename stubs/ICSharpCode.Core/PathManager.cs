// Stand-in for the IDE host's ICSharpCode.Core.PathManager: the folders of the installed host. Its
// "data" folder lies beside the folder of the running assemblies (the host's "bin").
using System;

namespace ICSharpCode.Core
{
    public static class PathManager
    {
        public static DirectoryName DataDirectory
        {
            get
            {
                var bin = new DirectoryName(AppDomain.CurrentDomain.BaseDirectory);
                return (bin.GetParentDirectory() ?? bin).CombineDirectory("data");
            }
        }
    }
}
