namespace FenviDor.HMIWizard
{
		/// <summary>
		/// Change rebinds and modifies the source device; Bind rebinds and leaves it untouched.
		/// </summary>
		public enum BandingType
		{
			/// <summary>
			/// 改绑并修改原设备
			/// </summary>
			Change,

			/// <summary>
			/// 改绑不修改源设备
			/// </summary>
			Bind
		}
	
}
