using System;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// Library frame of MacPrm entries.
	/// </summary>
	[Serializable]
	public class MacPrmLibFrm : LibFrm<MacPrm>
	{
	}
}
