namespace FenviDor.HMIWizard
{
		/// <summary>
		/// Fixed means a constant IP address; Variable means it is taken at run time.
		/// </summary>
		public enum IPAddressType
		{
			/// <summary>
			/// 固定IP地址
			/// </summary>
			Fixed,

			/// <summary>
			/// 可变IP地址
			/// </summary>
			Variable
		}
	
}
