/*
 * Turns a target object into a locating session by walking up its parent chain and recording how
 * each child sits in its parent, either by list index or by property name. Every public Locate
 * overload forwards to LocateCore. LocateCore drops any earlier session, builds the frame stack
 * through GetLocationStack and stores it in the static CurrentLocatingSession; if anything fails
 * it logs the error and returns false. A separate path builds display paths:
 * GetLocationDescriptorChains gathers the ILocationDescriptor ancestors from root to target, and
 * CombineLocation joins their Location strings with a full-width colon. CombinedLocationDescriptor
 * holds that chain weakly and re-raises its own Location change whenever a link's Location
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Csla.Core;
using Csla.Reflection;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Model;
using FenviDor.Services;

namespace FenviDor.Locating
{
	/// <summary>
	/// 定位服务
	/// </summary>
    public static class LocationService
    {
        #region Fields

        // 间隔符
        internal static readonly string ChainsDelimiter = "：";
        // 定位器中用于确定locatable的共同属性，所有定位元素都必须有此属性
        public static readonly string LocationPropertyName = "Location";

        #endregion

        #region Properties

        /// <summary>
        ///   当前定位会话
        /// </summary>
        public static LocatingSession CurrentLocatingSession { get; private set; }

        #endregion

        /// <summary>
        ///   根据属性路径Locate定位
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="owner">owner</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(object value, object owner, Expression<Func<object>> propertyName, object parameter = null)
        {
            // The lambda body must be a plain member access such as () => model.Name; a value-type
            // property arrives wrapped in a conversion node, which is unwrapped before the name is
            // read.
            return LocateCore(value, owner, GetMemberName(propertyName), -1, parameter, null);
        }

        /// <summary>
        /// The lambda body is converted to a member name. For a value-type property such as ()
        /// =&gt; model.Count, the body arrives as Convert(model.Count) because the result is boxed
        /// to object, and the Convert node is unwrapped first. Any other body shape, such as a
        /// method call or a constant, fails the MemberExpression cast. That InvalidCastException is
        /// raised while the Locate arguments are evaluated, before LocateCore's try block, so it
        /// reaches the caller instead of being logged.
        /// </summary>
        private static string GetMemberName(Expression<Func<object>> propertyName)
        {
            System.Linq.Expressions.Expression body = propertyName.Body;
            UnaryExpression unary = body as UnaryExpression;
            if (unary != null && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            return ((MemberExpression)body).Member.Name;
        }

        /// <summary>
        ///   根据属性路径Locate定位
        /// </summary>
        /// <param name="locator">指定的Locator</param>
        /// <param name="value">value</param>
        /// <param name="owner">owner</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(string locator, object value, object owner, Expression<Func<object>> propertyName, object parameter = null)
        {
            // Same as the overload above, but also forwards the locator name. The property name is
            // still taken from the expression before the call.
            return LocateCore(value, owner, GetMemberName(propertyName), -1, parameter, locator);
        }

        /// <summary>
        ///   根据属性路径Locate定位
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="owner">owner</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(object value, object owner, string propertyName, object parameter)
        {
            return LocateCore(value, owner, propertyName, -1, parameter, null);
        }

        /// <summary>
        ///   根据属性路径Locate定位
        /// </summary>
        /// <param name="locator">指定的Locator</param>
        /// <param name="value">value</param>
        /// <param name="owner">owner</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(string locator, object value, object owner, string propertyName, object parameter = null)
        {
            return LocateCore(value, owner, propertyName, -1, parameter, locator);
        }

        /// <summary>
        ///   根据集合中的偏移量Locate定位
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="owner">owner</param>
        /// <param name="index">索引</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(object value, object owner, int index, object parameter = null)
        {
            // The index overloads pass a null property name. GetFrame then builds the first frame
            // from the index. In every other overload, -1 means that no index was given.
            return LocateCore(value, owner, null, index, parameter, null);
        }

        /// <summary>
        ///   根据集合中的偏移量Locate定位
        /// </summary>
        /// <param name="locator">指定的Locator</param>
        /// <param name="value">value</param>
        /// <param name="owner">owner</param>
        /// <param name="index">索引</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(string locator, object value, object owner, int index, object parameter = null)
        {
            return LocateCore(value, owner, null, index, parameter, locator);
        }

        /// <summary>
        ///   根据父级定位
        /// </summary>
        /// <param name="value">locating target</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(object value, object parameter = null)
        {
            // With no owner, property or index, the owner comes from GetParent. BuildLocationFrame
            // then has to find out for itself where the value sits inside that owner.
            return LocateCore(value, null, null, -1, parameter, null);
        }

        /// <summary>
        ///   根据父级定位
        /// </summary>
        /// <param name="locator">指定的Locator</param>
        /// <param name="value">locating target</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(string locator, object value, object parameter = null)
        {
            return LocateCore(value, null, null, -1, parameter, locator);
        }

        /// <summary>
        ///   根据集合中的偏移量Locate定位
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="index">索引</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(object value, int index, object parameter = null)
        {
            // With no owner, the given index is only used if GetParent finds a parent. Otherwise
            // the first frame is parentless and the index is ignored.
            return LocateCore(value, null, null, index, parameter, null);
        }

        /// <summary>
        ///   根据集合中的偏移量Locate定位
        /// </summary>
        /// <param name="locator">指定的Locator</param>
        /// <param name="value">value</param>
        /// <param name="index">索引</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(string locator, object value, int index, object parameter = null)
        {
            return LocateCore(value, null, null, index, parameter, locator);
        }

        /// <summary>
        ///   根据属性路径Locate定位
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="parameter">定位参数</param>
        /// <returns>是否定位成功</returns>
        public static bool Locate(object value, string propertyName, object parameter = null)
        {
            return LocateCore(value, null, propertyName, -1, parameter, null);
        }

        /// <summary>
        ///   开始定位
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="owner">owner</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="index">集合索引</param>
        /// <param name="parameter">定位参数</param>
        /// <param name="locatorName">定位器名称</param>
        /// <returns>是否定位成功</returns>
        private static bool LocateCore(
            object value, 
            object owner, 
            string propertyName, 
            int index, 
            object parameter, 
            string locatorName)
        {
            // Only one session exists at a time. The old session's located state is cleared before
            // the new one is built, even when the new attempt then fails.
            if (CurrentLocatingSession != null)
            {
                ClearCurrentLocatingSession();
            }

            try
            {
                // The whole stack is built before the session is created and assigned. An
                // exception anywhere in GetLocationStack therefore leaves CurrentLocatingSession
                // unassigned.
                CurrentLocatingSession = new LocatingSession(
                    GetLocationStack(
                        value, 
                        owner, 
                        propertyName, 
                        index, 
                        GetParent), 
                    parameter);

                // True only reports that the stack and session were created.
                return true;
            }
            catch (Exception e)
            {
                ClearCurrentLocatingSession();

                // The logged text is the exception's full ToString, stack trace included; the
                // caller sees only false.
                Fs.LoggingService.Error("定位失败。失败信息：" + e);

                return false;
            }
        }

        /// <summary>
        ///   获取父级
        /// </summary>
        /// <param name="child">孩子</param>
        /// <returns>父级</returns>
        public static object GetParent(object child)
        {
            // Used as the parentGetter passed to GetLocationStack, so every parent lookup during
            // stack building goes through ModelHelper.GetParent.
            return ModelHelper.GetParent(child);
        }

        /// <summary>
        ///   清除当前的局部状态
        /// </summary>
        public static void ClearCurrentLocatingSession()
		{
		    
			// Returns at once when no session exists, so callers may call this repeatedly or
			// unconditionally.
			if (CurrentLocatingSession == null)
				return;

			// The session's located state is cleared while it is still reachable, and only then is
			// the reference dropped.
			CurrentLocatingSession.ClearLocatedState();
			CurrentLocatingSession = null;
		  

		}

		/// <summary>
		///   获取定位栈
		/// </summary>
		/// <param name="value">value</param>
		/// <param name="owner">owner</param>
		/// <param name="propertyName">属性名</param>
		/// <param name="index">集合索引</param>
		/// <param name="parentGetter">parent获取器</param>
		/// <returns>定位栈</returns>
		private static IList<LocationStackFrame> GetLocationStack(
			object value, 
			object owner, 
			string propertyName, 
			int index, 
			Func<object, object> parentGetter)
		{
			// A null value is read from the owner's named property instead. The check throws only
			// when both owner and propertyName are null, but the property getter call uses both of
			// them.
			if (value == null)
			{
				if (owner == null && propertyName == null)
					throw new ArgumentNullException("value");

				value = MethodCaller.CallPropertyGetter(owner, propertyName);
			}

			// A missing owner is looked up as the value's parent. A root value gives a null owner
			// here.
			if (owner == null)
				owner = parentGetter(value);

			List<LocationStackFrame> locationStack = new List<LocationStackFrame>();

			// Example: Locate(item) for an item inside a list parent has no property and no index,
			// so BuildLocationFrame searches the parent for the item. If the caller gave an index
			// or a property name, GetFrame uses it directly. If no owner could be found, GetFrame
			// returns a parentless frame.
			if (propertyName == null && index < 0 && owner != null)
			{
				locationStack.Add(BuildLocationFrame(value, owner));
			}
			else
			{
				locationStack.Add(GetFrame(value, owner, index, propertyName));
			}

			// This loop walks up the parent chain. Each ancestor gets a frame describing its place
			// inside its own parent, and the root gets a parentless frame, which ends the loop.
			// Frame 0 is the target and the last frame is the root. Example: if target T is inside
			// list L and L's parent is R, the stack is (T in L by index), (L in R by index or
			// property), (R alone).
			while (owner != null)
			{
				object newOwner = parentGetter(owner);
				if (newOwner != null)
				{
					locationStack.Add(BuildLocationFrame(owner, newOwner));

				}
				else
				{
					locationStack.Add(GetFrame(owner, null, -1, null));

				}

				owner = newOwner;
			}

			return locationStack;
		}

		/// <summary>
		///   构建定位器空间帧
		/// </summary>
		/// <param name="child">child</param>
		/// <param name="parent">parent</param>
		/// <returns>定位器空间帧</returns>
		private static LocationStackFrame BuildLocationFrame(object child, object parent)
		{
			// The child is first searched for as an element when the parent is an IList. The ==
			// test on object compares references, and the first match wins, so an item held twice
			// resolves to its lower index.
			int index = -1;
			{
				IList list = parent as IList;
				if (list != null)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] == child)
						{
							index = i;
							break;
						}
					}
				}
			}

			string propertyName = null;
			if (index == -1)
			{
				// Next come CSLA managed properties, read through GetProperty and again compared
				// by reference, in the order GetManagedProperties returns them.
				IManageProperties parentManageProperties = parent as IManageProperties;
				if (parentManageProperties != null)
				{
					foreach (IPropertyInfo managedProperty in parentManageProperties.GetManagedProperties())
					{
						if (parentManageProperties.GetProperty(managedProperty) == child)
						{
							propertyName = managedProperty.Name;
							break;
						}
					}
				}

				if (propertyName == null)
				{
					// As a last resort, every public non-indexed property getter on the parent is
					// called through reflection until one returns the same reference. Indexed
					// properties are skipped because GetValue with no index arguments cannot read
					// them. Because the comparison is by reference, a boxed value-type child never
					// matches.
					foreach (PropertyInfo prop in parent.GetType().GetProperties().Where(x => x.GetIndexParameters().Length == 0))
					{
						if (prop.GetValue(parent, null) == child)
						{
							propertyName = prop.Name;
							break;
						}
					}
				}
			}

			// If no search matched, the index is -1 and the property name is null, so GetFrame
			// throws InvalidOperationException. LocateCore catches and logs it.
			return GetFrame(child, parent, index, propertyName);
		}

		/// <summary>
		///   获取定位栈帧
		/// </summary>
		/// <param name="child">child</param>
		/// <param name="parent">parent</param>
		/// <param name="idx">集合索引</param>
		/// <param name="propname">属性名</param>
		/// <returns>定位栈帧</returns>
		private static LocationStackFrame GetFrame([NotNull] object child, object parent, int idx, string propname)
		{
			// The frame kind is chosen in a fixed order: no parent gives a root frame, then an
			// index wins over a property name, and with neither the call throws.
			if (child == null)
				throw new ArgumentNullException("child");

			if (parent == null)
				return new LocationStackFrame(child);

			// Any non-negative index is used as it is, even when a property name is also present.
			if (idx > -1)
			{
				return new LocationStackFrame(child, idx, parent);
			}

			if (propname != null)
			{
				return new LocationStackFrame(child, propname, parent);
			}

			throw new InvalidOperationException(string.Format("Cannot locate child property '{0}' in parent object '{1}'", child, parent));
		}

		/// <summary>
		///   获取组合定位描述符
		/// </summary>
		/// <remarks>
		///   是组合GetLocationDescriptorChains方法获得所有ILocationDescriptor
		/// </remarks>
		/// <param name="target">定位目标</param>
		/// <param name="targetProperty">目标属性</param>
		/// <param name="targetOwner">目标owner</param>
		/// <returns>组合定位描述符</returns>
		public static ILocationDescriptor GetCombinedLocationDescriptor(object target, string targetProperty = null, object targetOwner = null)
		{
			// The returned descriptor builds its chain and subscribes to each link's Location
			// change as soon as it is constructed.
			return new CombinedLocationDescriptor(target, targetProperty, targetOwner);
		}

		/// <summary>
		///   获取组合定位字符串
		/// </summary>
		/// <param name="locationDescriptor">location descriptor</param>
		/// <returns>组合定位字符串</returns>
		public static string GetCombinedLocation(object locationDescriptor)
		{
			// The argument is passed as the target of GetLocationDescriptorChains, so the result
			// runs from the root descriptor down to it, for example "Project：Page1".
			if (locationDescriptor == null)
				throw new ArgumentNullException("locationDescriptor");

			return CombineLocation(GetLocationDescriptorChains(locationDescriptor));
		}

		/// <summary>
		///   组合定位字符串,若是从树中得到则是树节点从根到末端的数组
		/// </summary>
		/// <param name="locatables">定位元素</param>
		/// <returns>组合定位字符串</returns>
		internal static string CombineLocation(
			IEnumerable<ILocationDescriptor> locatables)
		{
			// GET FULL PATH

			string full = locatables.Aggregate(string.Empty, (current, locatableChain) => current + locatableChain.Location + ChainsDelimiter);

			//去掉路径最后的“:”
			if (!full.IsNullOrEmpty())
				full = full.Remove(full.Length - 1);

			// Example: for descriptors whose Locations are "Project" and "Page1", the fold gives
			// "Project：Page1：", and removing the last character gives "Project：Page1". Removing
			// exactly one character works because ChainsDelimiter is a single character. An empty
			// sequence yields an empty string.
			return full;
		}

		/// <summary>
		///   获取可定位描述符的链（描述符链对应的父级结构）
		/// </summary>
		/// <param name="target">target是被选中的树节点</param>
		/// <param name="targetProperty">targetProperty</param>
		/// <param name="targetOwner">targetOwner</param>
		/// <returns>可定位描述符的链</returns>
		internal static IEnumerable<ILocationDescriptor> GetLocationDescriptorChains(object target, string targetProperty = null, object targetOwner = null)
		{
			// At least one of target and targetOwner has to be non-null, because one of them is
			// where the walk up the parents starts.
			if (target == null && targetOwner == null)
				throw new ArgumentNullException();

			Collection<ILocationDescriptor> locatableChains = new Collection<ILocationDescriptor>();

			object current;
			// A descriptor target starts the chain, and the walk begins from it. Otherwise the
			// owner is added if it is a descriptor, and the walk begins from the owner, or from
			// the target when there is no owner.
			ILocationDescriptor targetLocatable = target as ILocationDescriptor;
			if (targetLocatable != null)
			{
				locatableChains.Add(targetLocatable);
				current = target;
			}
			else
			{
				ILocationDescriptor targetOwnerLocatable = targetOwner as ILocationDescriptor;
				if (targetOwnerLocatable != null)
				{
					locatableChains.Add(targetOwnerLocatable);
				}

				current = targetOwner ?? target;
			}

			// Ancestors that are not descriptors are passed through without being added. The loop
			// ends once GetParent returns null.
			do
			{
				current = ModelHelper.GetParent(current);

				ILocationDescriptor currentLocatable = current as ILocationDescriptor;
				if (currentLocatable != null)
				{
					locatableChains.Add(currentLocatable);
				}
			}
			while (current != null);

			// The chain is collected from the target upward and reversed, so the root comes first,
			// matching the order CombineLocation joins in.
			return locatableChains.Reverse();
		}
    }

    /// <summary>
    ///   组合定位描述符
    /// </summary>
    /// <remarks>
    ///   是组合GetLocationDescriptorChains方法获得所有ILocationDescriptor
    /// </remarks>
    internal class CombinedLocationDescriptor : PropertyChangedBase, ILocationDescriptor, IWeakEventListener
    {
        /// <summary>
        /// Weak references keep this combined descriptor from holding the chain's descriptors
        /// alive. The PropertyChangedEventManager subscription is weak as well.
        /// </summary>
        private readonly IList<WeakReference> _locatables;

        /// <summary>
        /// Set while a Location notification is queued on the dispatcher, so that a burst of link
        /// changes produces one notification.
        /// </summary>
        private bool isLocationChangedQueued;

        /// <summary>
        /// The chain is fixed here at construction. Later changes in the parent structure are not
        /// tracked; only each link's Location property is listened to.
        /// </summary>
        public CombinedLocationDescriptor(object target, string targetProperty = null, object targetOwner = null)
        {
            if (target == null && targetOwner == null)
                throw new ArgumentNullException();

            IEnumerable<ILocationDescriptor> locatableChains = LocationService.GetLocationDescriptorChains(target, targetProperty, targetOwner);

            _locatables = new List<WeakReference>();
            foreach (ILocationDescriptor descriptor in locatableChains)
            {
                // Only changes to the "Location" property of each link are delivered to
                // ReceiveWeakEvent.
                PropertyChangedEventManager.AddListener(descriptor, this, LocationService.LocationPropertyName);
                _locatables.Add(new WeakReference(descriptor));
            }
        }

        /// <summary>
        ///   组合定位
        /// </summary>
        public string Location
        {
            get
            {
                // The flag is cleared on read. A change that arrives after a read queues a new
                // notification, while changes before any read share the one already queued.
                isLocationChangedQueued = false;

                // If any link has been garbage-collected, the result is an empty string rather
                // than a partial path.
                if (_locatables.Any(t => t.Target == null))
                    return string.Empty;

                return LocationService.CombineLocation(_locatables
					.Where(t => t.Target != null)
					.Select(reference => reference.Target)
					.OfType<ILocationDescriptor>());
            }
        }

        /// <summary>
        ///   接收弱事件
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // if the locatable is changed, update the location.
            if (managerType == typeof(PropertyChangedEventManager))
            {
                // A notification is already pending; it will cover this change too.
                if (isLocationChangedQueued == true)
                    return true;

                // The notification is posted to the WPF application dispatcher at Loaded priority,
                // so it runs on the UI thread after the current work. This reads
                // Application.Current, so it needs a running Application.
                Application.Current.Dispatcher.BeginInvoke(
                    (Action<CombinedLocationDescriptor>)(c =>
                    {
                        c.NotifyOfPropertyChange(LocationService.LocationPropertyName);
                    }),
                    DispatcherPriority.Loaded,
                    this);

                isLocationChangedQueued = true;

                return true;
            }
            // Returning false tells the weak event manager that an event from another manager was
            // not handled.
            return false;
        }
    }
}
