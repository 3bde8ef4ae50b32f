/*
 * Builds an AlertItemList from alert-and-event item models by mapping each one with
 * AlertItemMapper.Map, passing the same build context, and appending the results in input order; a
 * null context is rejected before any mapping starts.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Runtime.CompilerServices;using FenviDor.Hmi.Models.Configurations.AlertAndEvent;using FenviDor.HMIWizard.Builders.BuildContexts;using FenviDor.HMIWizard.Builders.Configurations.Exceptions;namespace App.Alerts{internal static class AlertItemExtensions {[MethodImpl(MethodImplOptions.NoInlining)]public static AlertItemList ToAlertItemList(this IEnumerable<AlertAndEventItemModel>items, object buildContext) {if(buildContext==null){throw new ArgumentNullException("buildContext");}AlertItemList list=new AlertItemList();
            // An empty sequence skips the loop and returns an empty list.
            foreach (AlertAndEventItemModel item in items) {
                list.GetItems().Add(AlertItemMapper.Map (item, buildContext));
            }
        return list;}
    }
}
