/*
 * Builds an AlertItemList by passing each alert-and-event item model, with one shared build
 * context, to a converter and adding every result to the list's items.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Configurations;





namespace AlertAndEventMapping
{
	internal static class AlertAndEventExtensions
	{
		public static AlertItemList ToItemList( this System.Collections.Generic.IEnumerable<FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModel> items, System.Object buildContext )
		{
			// The context is checked before iterating, so a null context throws even when the
			// sequence is empty.
			if ( buildContext == null ) 
			{
				throw new System.ArgumentNullException("buildContext");
			} ;

			AlertItemList itemList = new AlertItemList();

			foreach ( var item in items ) 
			{
				itemList.GetItems().Add(
				AlertEventTextBuilders.AlertEventConverter.CreateAlertEventData( item , buildContext ));
			};

			return itemList;

		}
	}
}
