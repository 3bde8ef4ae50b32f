/*
 * Names three printer kinds valued 0 to 2 by declaration order, so reordering them changes their
 * numbers.
 */
namespace FenviDor.HMIWizard
{
		public enum PrinterType
		{
			smallPrint,

			UsbPrint,

			WebPrint
		}
	
}
