/*
 * Keeps a watch address table model and answers name lookups over its item list, and runs rule
 * checks over the table. Inititalize must be called first: it stores both the model and its item
 * list, which every other member reads. Names are compared with string equality, so matching is
 * exact and case-sensitive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Services;
using FenviDor.Hmi.Models.WatchAddressTable;
using FenviDor.Hmi.Models.WatchAddressTable.WatchAddressItem;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Build.WatchAddressTable
{
	public class	WatchAddressTableBuildService
		:	FreezableService
		,	IWatchAddressTableBuildService
	{
		private List<FenviDor.Models.HMI.WatchAddressItemInfo>		items;
		private WatchAddressTableModel			tableModel;

		public	void	Inititalize
		(	[NotNull]	WatchAddressTableModel
					watchAddressTableModel
		)
		{
			if  ( ((object) watchAddressTableModel) == (( object )null)) throw new ArgumentNullException ( "watchAddressTableModel" );

			tableModel = watchAddressTableModel;
			items = watchAddressTableModel.WatchAddressItems;
		}

		public	bool	IsWatchNameExists
		(	string	name
		)
		{
			return items.Any ( t => t.Name == name );
		}

		public	int	GetWatchNameIndex
		(	string	name
		)
		{
			// Returns -1 when no item has the name; when several items share it, the index of the
			// first is returned.
			if  ( !IsWatchNameExists ( name ) )
				return -1;
			else
				return items.FindIndex ( t => t.Name == name );
		}

		public	IEnumerable<IWatchAddressItemModel>	WatchAddressItems
		{
			get { return items; }
		}

		public	void	Check
		(	IRuleContext		ruleContext
		,	Location		parentLocation
		)
		{
			// A new checker is built on the stored table model at each call and reports through
			// the given rule context.
			new WatchAddressChecker ( tableModel ) .Check ( ruleContext, parentLocation );
		}
	}
}
