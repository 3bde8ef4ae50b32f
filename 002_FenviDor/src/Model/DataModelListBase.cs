/*
 * A CSLA list base that keeps a raw IList of data in step with its items. Inserts, replacements
 * and removals on the business list are repeated at the same index on Data, using each item's
 * bound data. SuppressSyncData hands out a reference-counted disposable scope; while any scope is
 * open, this mirroring is skipped. Data is assigned by subclasses through the protected setter,
 * which rejects null, and the sync methods write into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Csla;
using Csla.Core;
using Csla.Reflection;
using FenviDor.Hmi.Project;
using FenviDor.Reference;

namespace FenviDor.Model
{
	/// <summary>
	/// 数据模型列表base
	/// </summary>
	/// <typeparam name="T">模型类型</typeparam>
	/// <typeparam name="TItem">元素类型</typeparam>
	/// <typeparam name="TData">数据类型</typeparam>
	[Serializable]
    public abstract class DataModelListBase<T, TItem, TData> : BusinessListBase<T, TItem>, IHasBindingData 
        where T : DataModelListBase<T, TItem, TData>
        where TItem : IEditableBusinessObject
        where TData : IList
    {
        #region Fields
        /// <summary>
        /// 隐藏默认构造函数，必须在构造函数中调用MarkAsChild方法。
        /// </summary>
        protected DataModelListBase()
        {
            // The list is always a CSLA child object.
            MarkAsChild();
        }
        /// <summary>
        /// True while at least one suppression scope is open. It is read by the insert, replace and
        /// remove overrides.
        /// </summary>
        [NonSerialized]
		[NotUndoable]
		private bool _suppressSyncData;

		/// <summary>
		/// 抑制数据同步
		/// </summary>
		protected SuppressSyncDataObject SuppressSyncData
		{
			// Each read adds one reference to the shared scope, so each read needs exactly one
			// Dispose. The usual form is using (SuppressSyncData) { ... }.
			get { return SuppressSyncDataObject.GetManager(this); }
		}

		/// <summary>
		/// The single scope shared by all open suppressions; it is null when none is open.
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		private SuppressSyncDataObject _suppressSyncDataObject;

	    #endregion
        #region Data Member

	    [NonSerialized]
		[NotUndoable]
		private TData _data;
        /// <summary>
        /// 用于数据绑定、设置数据，必须在构造函数中赋值。
        /// </summary>
	    public TData Data
	    {
		    get { return this._data; }
		    protected set
		    {
			    if (value == null)
				    throw new ArgumentNullException("Data");

			    this._data = value;
		    }
	    }

		object IHasBindingData.Data
		{
			get { return this._data; }
		}
        #endregion
        #region Data Access
	    protected override void InsertItem(int index, TItem item)
		{
			base.InsertItem(index, item);

			// The base insert comes first; Data is inserted into at the same index only after it
			// succeeds, and only for items that expose bound data.
			if (_suppressSyncData) return;

            var bindingData = item as IHasBindingData;
		    if (bindingData != null)
		    {
			    // Example: with three items in Data, an insert at index 3 appends. An index past
			    // Data's end also appends, so the data goes to the end of Data when Data is
			    // shorter than the list.
			    if (index < Data.Count)
				    Data.Insert(index, bindingData.Data);
			    else
				    Data.Add(bindingData.Data);
		    }
		}

		/// <summary>
		/// Data is replaced before the base call. An item without bound data leaves Data's old
		/// entry at that index untouched.
		/// </summary>
		protected override void SetItem(int index, TItem item)
		{
			if (!_suppressSyncData)
			{
				var bindingData = item as IHasBindingData;
				if (bindingData != null)
					Data[index] = bindingData.Data;
			}

		    base.SetItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			if (!_suppressSyncData)
			{
				// The Data entry at this index is removed whenever it exists, whether or not the
				// removed item had bound data. The base removal follows.
				if (_data.Count > index)
					_data.RemoveAt(index);
			}

			base.RemoveItem(index);
		}
     #endregion

        #region SuppressSyncDataObject

        /// <summary>
        /// The constructor turns suppression on. GetManager creates the scope on first request and
        /// adds a reference on every call, and Dispose removes one. At zero, suppression is turned
        /// off and the scope detaches from the list. Lock is static, so it is shared by all lists
        /// of the same closed generic type.
        /// </summary>
        protected class SuppressSyncDataObject : IDisposable
		{
			// 对象锁，确保线程安全
			private static readonly object Lock = new object();

			// 业务对象
			private DataModelListBase<T, TItem, TData> _businessObject;

			// 构造函数，隐藏在内部，外界只能通过获取或者新建对象来获取其管理器
			private SuppressSyncDataObject(DataModelListBase<T, TItem, TData> businessObject)
			{
				_businessObject = businessObject;
				// The flag is set here, before the first AddRef, so the first GetManager call
				// leaves RefCount at 1.
				_businessObject._suppressSyncData = true;
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private void Dispose(bool dispose)
			{
				DeRef();
			}

			/// <summary>
			/// 获取管理器
			/// </summary>
			/// <param name="businessObject">业务对象</param>
			/// <returns>管理器</returns>
			public static SuppressSyncDataObject GetManager(DataModelListBase<T, TItem, TData> businessObject)
			{
				lock (Lock)
				{
					if (businessObject._suppressSyncDataObject == null)
					{
						businessObject._suppressSyncDataObject = new SuppressSyncDataObject(businessObject);
					}

					// Example: two nested GetManager calls give RefCount 2. The first Dispose
					// drops it to 1 and suppression stays on; the second drops it to 0 and syncing
					// resumes.
					businessObject._suppressSyncDataObject.AddRef();
				}

				return businessObject._suppressSyncDataObject;
			}

			/// <summary>
			/// 引用计数，当对象初始化时值为1，值为0时销毁对象。
			/// </summary>
			public int RefCount { get; private set; }

			// 添加计数
			private void AddRef()
			{
				// Only called from GetManager while Lock is held.
				RefCount++;
			}

			// 减去计数，当引用计数为0时销毁对象
			private void DeRef()
			{
				lock (Lock)
				{
					RefCount--;
					if (RefCount == 0)
					{
						// At zero, syncing is re-enabled and the list forgets the scope, so the
						// next GetManager call creates a fresh one.
						_businessObject._suppressSyncData = false;
						_businessObject._suppressSyncDataObject = null;
					    _businessObject = null;
					}
				}
			}
		}
		#endregion
 	}
}
