using System;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// Library frame of MacPrm entries.
	/// </summary>
	[Serializable]
	public partial class MacPrmLibFrm : LibFrm<MacPrm>
	{
	}
}
