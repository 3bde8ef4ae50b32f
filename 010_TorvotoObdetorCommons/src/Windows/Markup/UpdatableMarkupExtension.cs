/*
 * Base for markup extensions that can re-push their value after XAML loading. ProvideValue weakly
 * records each target object and the target property, then calls ProvideValueCore. UpdateValue
 * later writes a new value to every target still alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Collections;

namespace Torvoto.Obdetor.Commons.Windows.Markup
{
	public abstract class UpdatableMarkupExtension : MarkupExtension
	{
		protected abstract object ProvideValueCore(IServiceProvider serviceProvider, object targetObject);

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			IProvideValueTarget provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			var target = (object)null;

			if (provideValueTarget != null)
			{
				target = provideValueTarget.TargetObject;
				if (target != null)
				{
					// A template's SharedDp placeholder gets the extension itself, so the
					// extension is evaluated again for each real instance.
					if (target.GetType().FullName == "System.Windows.SharedDp")
					{
						return this;
					}

					TargetObjects.RemoveDeadItems();
					TargetObjects.Add(provideValueTarget.TargetObject);
				}
				// Only the most recent target property is kept, and UpdateValue writes every
				// recorded target through it.
				TargetProperty = provideValueTarget.TargetProperty;
			}
			return this.ProvideValueCore(serviceProvider, target);
		}

		protected WeakCollection<object> TargetObjects { get { return targetObjects; } set { targetObjects = value; } }

		WeakCollection<object> targetObjects = new WeakCollection<object>(new List<WeakReference<object>>());

		protected object TargetObject { get { return TargetObjects.FirstOrDefault(); } }

		protected void UpdateValue(object value)
		{
			TargetObjects.RemoveDeadItems();
			foreach (var item in TargetObjects.ToArray())
			{
				if (null != item)
				{
					if (TargetProperty is DependencyProperty)
					{
						var obj = item as DependencyObject;
						var prop = TargetProperty as DependencyProperty;
						var proc = new Action(() =>
						{
							obj.SetValue(prop, value);
						});
						// A dependency property must be set on its owner's thread, so calls from
						// other threads go through the Dispatcher synchronously.
						if (obj.CheckAccess())
						{
							proc();
						}
						else
						{
							obj.Dispatcher.Invoke(proc);
						}
					}
					else
					{
						((PropertyInfo)TargetProperty).SetValue(item, value, null);
					}
				}
			}
		}

		/// <summary>
		/// DependencyPropertyInfo or PropertyInfo
		/// </summary>
		protected object TargetProperty { get; set; }
	}
}
