/*
 * A CSLA business-object base that wraps a plain data object and mirrors property changes into it.
 * When a property changes, its new value is written through reflection onto the data object's
 * property of the same name. Values that carry their own bound data are replaced by that data, so
 * the data graph holds only data objects. Business rules can do the same through
 * AddOutValueAndSyncData. Subclasses assign Data through the protected setter, which rejects null,
 * and IsPropertyNeedSync lets them leave properties out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Reflection;
using FenviDor.Reference;
using FenviDor.Hmi.Project;
using FenviDor.Services;

namespace FenviDor.Model
{
	/// <summary>
	/// 数据模型base
	/// </summary>
	/// <typeparam name="T">模型类型</typeparam>
	/// <typeparam name="TData">数据类型</typeparam>
	[Serializable]
	public abstract class DataModelBase<T, TData> : BusinessBase<T>, IHasBindingData 
		where T : DataModelBase<T, TData>
		where TData : class
	{
	    /// <summary>
	    ///   数据
	    /// </summary>
	    [NonSerialized]
	    [NotUndoable]
	    private TData _data;

	    /// <summary>
	    ///   构造函数
	    /// </summary>
	    protected DataModelBase()
	    {
	        // Instances start as CSLA child objects, marked as existing rather than new.
	        MarkAsChild();
	        MarkOld();
	    }

	    /// <summary>
		/// 数据
		/// </summary>
		public TData Data
		{
			get { return _data; }
			protected set
			{
				if (value == null)
					throw new ArgumentNullException("Data");

				_data = value;
			}
		}

		/// <summary>
		/// Explicit interface access to the same object, untyped. SyncDataCore and the list base
		/// use it to reach the raw data behind nested models.
		/// </summary>
		object IHasBindingData.Data
		{
			get { return _data; }
		}

		/// <summary>
		/// 属性值已变动
		/// </summary>
		/// <param name="property">属性</param>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			// The data object is updated before base.PropertyHasChanged, so by the time change
			// notifications go out, Data already holds the new value.
			if (IsPropertyNeedSync(property))
			{
				SyncDataCore(property.Name, ReadProperty(property));
			}

			base.PropertyHasChanged(property);
		}

		/// <summary>
		/// 属性是否需要同步
		/// </summary>
		/// <param name="property">属性</param>
		protected virtual bool IsPropertyNeedSync(IPropertyInfo property)
		{
			// Every property is synced by default. Subclasses override this to exclude properties
			// that have no counterpart on Data.
			return true;
		}

		/// <summary>
		/// 同步数据核心
		/// </summary>
		/// <param name="propertyName">属性名</param>
		/// <param name="value">属性值</param>
		private void SyncDataCore(string propertyName, object value)
		{
			// Example: when a child model is assigned to a property, its own Data object is
			// written onto the data object rather than the model itself.
			object valueForData = value;
			var hasBindingData = value as IHasBindingData;
			if (hasBindingData != null)
			{
				valueForData = hasBindingData.Data;
			}

			try
			{
				MethodCaller.CallPropertySetter(Data, propertyName, valueForData);
			}
			catch (Exception ex)
			{
				// The failure is shown to the user and then rethrown, so PropertyHasChanged stops
				// before base.PropertyHasChanged runs.
				Fs.MessageService.ShowException(ex, "Sync Data failed.");
				throw;
			}
		}

		/// <summary>
		/// 添加输出值并且同步数据，用于属性规则中的AddOutValue后续调用，包含值类型的属性
		/// </summary>
		/// <param name="context">规则上下文</param>
		/// <param name="propertyInfo">属性信息，这是一个用于注册属性用的静态对象</param>
		/// <param name="value">属性值</param>
		protected void AddOutValueAndSyncData(RuleContext context, IPropertyInfo propertyInfo, object value)
		{
			if (IsPropertyNeedSync(propertyInfo))
			{
				SyncDataCore(propertyInfo.Name, value);
			}

			// Data is updated at once, before the out value is handed to the rule context.
			context.AddOutValue(propertyInfo, value);
		}
	}
}
