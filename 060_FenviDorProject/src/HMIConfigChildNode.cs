/*
 * One tree entry per HMI configuration. Its name and icon settings are copied from the config at
 * construction. A double click asks the application service to open the configuration view for
 * that config's Id.
 */
namespace FenviDor.Project
{
    using Torvoto.Core;
    using FenviDor.HMI;
    using FenviDor.Hmi;
    using FenviDor.HMIWizard.Configurations;

    public class HMIConfigChildNode : TreeNode
    {
        private IHMIConfig _config;
        public HMIConfigChildNode(IHMIConfig config)
		{
			// Kept only for its Id, which is read when the view is opened.
			_config = config;
			Name = config.Name;
			ShowIcon = true;
			IconWidth = config.IconWidth;
			IconHeight = config.IconHeight;
			IconKey = config.IconKey;
		}

		public override void DoubleClick()
        {
		    base.DoubleClick();
            OpenConfig();
        }

        private void OpenConfig()
        {
            AppService.Invoke("OpenHMIConfigurationView", _config.Id);
        }
    }
}
