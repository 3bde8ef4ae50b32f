/*
 * Turns group alert-and-event counter set models into a protocol ItemListMessage.
 * BuildGroupCounterSet keeps only the sets with UseGroupStatistic and passes each one to
 * BuildCounterRecord together with the same build context. BuildCounterRecord fills a
 * CounterValueRecord with the group id and with up to three addresses, chosen by the model's
 * flags. The build context must be an IBuildContext whose Services is a ServiceContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BuildContexts;
using CounterRecords;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using Protocol.Items;

namespace GroupCounters
{
	internal static class GroupCounterExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ItemListMessage BuildGroupCounterSet(this IEnumerable<GroupAlertAndEventCounterSetModel> counterSets, object buildContext)
		{
			// counterSets itself is not checked here, so a null sequence fails only when the
			// foreach starts.
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			ItemListMessage itemListMessage = new ItemListMessage();
			// If no set qualifies, the message is returned with an empty list.
			foreach (GroupAlertAndEventCounterSetModel item in from t in counterSets
				where t.UseGroupStatistic
				select t)
			{
				itemListMessage.yQxcCVNkCD().Add(item.BuildCounterRecord(buildContext));
			}
			return itemListMessage;
		}
	}
}
namespace CounterRecords
{
	internal static class CounterRecordBuilder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CounterValueRecord BuildCounterRecord(this object item, object buildContext)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			// If item is not a GroupAlertAndEventCounterSetModel, this cast throws
			// InvalidCastException.
			GroupAlertAndEventCounterSetModel model = (GroupAlertAndEventCounterSetModel)item;
			ServiceContainer services = (ServiceContainer)((IBuildContext)buildContext).Services;
			CounterValueRecord result = new CounterValueRecord();
			Torvoto.BitHelper.SetBits(ref result.ihvmigG7mX, 0, 8, model.GroupId);
			// Each address field is set only when its flag is true; otherwise it keeps its default
			// value.
			if (model.IsReportCurEventCount)
			{
				result.FccmGGLNMt = AddressModelFactory.iicSekZhMZ(model.CurEventCountAddress, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
			}
			if (model.IsReportAccEventCount)
			{
				result.RSfmlZCXei = AddressModelFactory.iicSekZhMZ(model.AccEventCountAddress, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
			}
			if (model.IsClearAccEventCount)
			{
				result.kYtmKaZDF9 = AddressModelFactory.iicSekZhMZ(model.ClearAccEventCountAddress, services.QJbjWralhD, services.CKuLUGMXpg, services.XbXjjh89WP, services.Jj2j6ZjAxU);
			}
			return result;
		}
	}
}
