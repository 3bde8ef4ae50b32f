/*
 * Base class for project-tree nodes. The protected constructor turns on a 16 by 16 icon, and each
 * node can carry an FsProject plus shared image paths.
 */
using Torvoto.Core;

namespace FenviDor.Project
{
    public class ProjectTreeNode : TreeNode
    {
        #region const
        protected const string FIRSTSUBLAYER_URI = "/FenviDor;component/Images/firstwrapper.png";
        protected const string COMMUNICATION_URI = "/FenviDor;component/Images/communication.png";
        protected const string USUAL_URI = "/FenviDor;component/Images/usual.png";
        #endregion

        public FsProject Project { get; set; }

        protected ProjectTreeNode()
        {
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
        }
    }
}
