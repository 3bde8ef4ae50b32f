/*
 * Normal operation-log settings: a browser register flag with its address, the column collection,
 * a label flag, and the browse mode borrowed from the recipe part.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
	public interface IOperateLogNormalModel
	{
		bool UseBrowserReg { get; }
		IWritableAddress BrowserAddress { get; }
		IEnumerable<IOperateLogTableModel> TableCollection { get; }
		bool IsUseLable { get; }
		IBrowseMode BrowseMode { get; }
	}
}
