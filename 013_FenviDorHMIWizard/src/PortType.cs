/*
 * Defines port kinds; Serial, with value 0, is its only named member.
 */
namespace FenviDor.HMIWizard
{
		public enum PortType
		{    
			Serial
		}
	
}
