/*
 * Registers this add-in's neutral string resources with the host's ResourceService when run.
 */
#region

using System.Reflection;
using System.Resources;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Project;

#endregion

namespace FenviDor.Update.AddIn
{
    public class AutoStartCommand : AbstractMenuCommand
    {
        #region Public Methods

        /// <summary>
        ///     Executes a command
        /// </summary>
        public override void Run()
        {
            // The ResourceManager reads the embedded StringResources table from the assembly that
            // defines this command type.
            ResourceService.RegisterNeutralStrings(new ResourceManager("FenviDor.Update.AddIn.Properties.StringResources",
                                                                       Assembly.GetAssembly(GetType())));
        }

        #endregion
    }
}
