/*
 * Exposes the HMI project type to the general project wizard. It reads its name and description
 * from localized resources each time they are requested and has no icon. Both the check and the
 * project creation are passed on to the shared HMIWizardManager.
 */
using ICSharpCode.Core;
using FenviDor.Wizard;


namespace FenviDor.HMIWizard
{
	public class HMIChildWizard : IChildWizard
	{
        /// <summary>
        /// 项目描述
        /// </summary>
		public string Description
		{
			get { return StringParser.Parse("${res:FenviDor.HMIWizard.CreateHMIProject}"); }
		}

        /// <summary>
        /// 项目图标
        /// </summary>
		public System.IO.Stream Icon
		{
			get { return null; }
		}

        /// <summary>
        /// 项目名称
        /// </summary>
		public string Name
		{
			get { return StringParser.Parse("${res:FenviDor.HMIWizard.HMIProject}"); }
		}

		/// <summary>
		/// Sends the requested name and location to the manager's Check and returns its answer
		/// unchanged.
		/// </summary>
		public bool Check(string name, string location)
		{
			return HMIWizardManager.Instance.Check(name, location);
		}

	    /// <summary>
	    /// 项目展示
	    /// </summary>
	    /// <param name="name"></param>
	    /// <param name="location"></param>
	    /// <returns></returns>
		public IChildWizardResult Show(string name, string location)
		{
			return HMIWizardManager.Instance.CreateHMIProject(name, location);
		}
	}
}
