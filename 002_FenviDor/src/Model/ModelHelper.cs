/*
 * Static helpers for walking CSLA business object graphs up and down. Upward walks follow
 * GetParent, which tries IHasParent, then Csla.Core.BusinessBase.Parent, then a reflected Parent
 * property on editable collections. Downward walks treat an IEditableCollection as its items and
 * an IManageProperties object as its children or managed property values; any other type throws
 * InvalidOperationException. These walks drive post-order child saves through
 * DataPortal.UpdateChild, descendant searches and per-property callbacks. The only shared state is
 * a process-wide cache of closed generic LoadProperty methods behind InvokeGenericLoadProperty.
 * The nested Debug helpers log dirty-field details.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Core.FieldManager;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using Csla.Reflection;

#endregion

namespace FenviDor.Model
{
    #region  ModelHelper

    /// <summary>
    /// ModelHelper.
    /// </summary>
	public static class ModelHelper
	{
        #region Debugging Aids

        /// <summary>
        /// Debugging Aids.
        /// </summary>
        public static class Debug
        {
            /// <summary>
            /// Because of Conditional("DEBUG"), calls are removed from callers compiled without
            /// DEBUG. Only an ITrackStatus instance that reports IsDirty produces a log line; any
            /// other object is ignored without error.
            /// </summary>
            [System.Diagnostics.Conditional("DEBUG")]
            public static void CheckIsDirty(object instance)
            {
                var trackStatus = instance as ITrackStatus;
                if (trackStatus != null)
                {
                    if (trackStatus.IsDirty)
                    {
                        LoggingService.Debug(GetDirtyInfo(trackStatus));
                    }
                }
            }

            /// <summary>
            /// Builds one line: the runtime type, then IsSelfDirty, then, for a self-dirty object
            /// that exposes a field manager, the names of its dirty fields. An object that is dirty
            /// only through its children stops after "IsSelfDirty=False".
            /// </summary>
            private static string GetDirtyInfo(ITrackStatus trackStatus)
            {
                var stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append(trackStatus.GetType());
                stringBuilder.Append(" IsDirty=true");
                stringBuilder.Append(", IsSelfDirty=");
                stringBuilder.Append(trackStatus.IsSelfDirty);
                if (trackStatus.IsSelfDirty)
                {
                    var manageProperties = trackStatus as IManageProperties;
                    if (manageProperties != null)
                    {
                        stringBuilder.Append(", DirtyFields:");
                        FieldDataManager fieldManager = manageProperties.FieldManager;
                        bool hitCounter = false;
                        foreach (IPropertyInfo propertyInfo in fieldManager.GetRegisteredProperties())
                        {
                            // GetFieldData can return null for a registered property whose field
                            // was never created, and such properties are skipped.
                            var fieldData = fieldManager.GetFieldData(propertyInfo);
                            if (fieldData != null)
                            {
                                if (fieldData.IsDirty)
                                {
                                    hitCounter = true;
                                    stringBuilder.Append(fieldData.Name);
                                    stringBuilder.Append(",");
                                }
                            }
                        }
                        if (hitCounter)
                        {
                            // Each name is written with a trailing comma, so the last comma is
                            // removed. With dirty fields Name and Age the text ends
                            // "DirtyFields:Name,Age".
                            stringBuilder.Remove(stringBuilder.Length - 1, 1);
                        }

                        if (!hitCounter)
                        {
                            // This is reached when the object says it is self-dirty but no field
                            // reports IsDirty, so the flag was set some other way.
                            stringBuilder.Append("No dirty fields found. Set breakpoint on BusinessBase.MarkDirty(bool) to further investigate.");
                        }
                    }
                }
                
                return stringBuilder.ToString();
            }

            /// <summary>
            /// CascadeCheckIsDirty.
            /// </summary>
            /// <param name="instance">实例。</param>
            /// <exception cref="System.ArgumentNullException"><paramref name="instance"/> is <see langword="null"/>.</exception>
            /// <exception cref="System.InvalidOperationException">Instance's type is not supported.</exception>
            [System.Diagnostics.Conditional("DEBUG")]
            public static void CascadeCheckIsDirty(object instance)
            {
                if (instance == null)
                {
                    throw new ArgumentNullException("instance");
                }
                // The collection test comes first, so a type that is both an editable collection
                // and IManageProperties is walked as a collection. A child of any other type
                // throws.
                if (instance is IEditableCollection)
                {
                    var enumerable = instance as IEnumerable;
                    if (enumerable != null)
                    {
                        foreach (object child in enumerable)
                        {
                        }
                    }
                }
                else if (instance is IManageProperties)
                {
                    foreach (object child in (instance as IManageProperties).GetChildren())
                    {
                    }
                }
                else
                {
                    throw new InvalidOperationException("不支持的类型" + instance.GetType());
                }
            }
        }

        #endregion
                
        /// <summary>
        /// 查找合适的泛型类型的对象。向上找所有父对象（包括自身）。
        /// </summary>
        /// <typeparam name="T">查找的类型。若未找到合适的值，将返回它的默认值。</typeparam>
        /// <param name="obj">源对象。</param>
        /// <returns>合适的对象。找不到返回null。</returns>
        [CanBeNull]
        public static T FirstSelfOrParent<T>([CanBeNull] object obj)
        {
            // The object itself is tested before any parent, so a match on obj returns obj. For
            // item → list → root with T matching only the root, the loop runs three times and
            // returns the root. If the chain runs out it returns default(T), which is null for
            // reference types.
            var stack = obj;
            while (stack != null)
            {
                if (stack is T)
                {
                    return (T)stack;
                }
                stack = GetParent(stack);
            }
            return default(T);
        }

        /// <summary>
        /// 获取自身和父元素组成的堆栈。
        /// </summary>
        /// <param name="child">子对象。</param>
        /// <returns>自身和父元素组成的堆栈。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="child"/> is <see langword="null"/>.</exception>
        [NotNull]
        public static Stack<object> GetSelfAndParentsStack([NotNull] object child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }
            // The child is pushed first and each ancestor after it, so the outermost root ends up
            // on top. For item → list → root, popping yields root, list, item.
            var stack = new Stack<object>();
            stack.Push(child);
            object p = child;
            while (p != null)
            {
                p = GetParent(p);
                if (p != null)
                {
                    stack.Push(p);
                }
            }
            return stack;
        }

        /// <summary>
        /// 把堆栈弹出来直到弹出指定的对象。
        /// </summary>
        /// <param name="stack">堆栈。</param>
        /// <param name="obj">要弹出的对象。</param>
        /// <exception cref="ArgumentNullException"><paramref name="stack"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="obj"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">The stack does not have the <paramref name="obj"/> element at all.</exception>
        public static void PopToFiguredObject(Stack<object> stack, object obj)
        {
            if (stack == null)
            {
                throw new ArgumentNullException("stack");
            }
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // The membership check runs before any popping, so a missing object throws and leaves
            // the stack untouched.
            if (!stack.Contains(obj))
            {
                throw new InvalidOperationException("堆栈里没有指定的对象。");
            }
            // obj itself is left on top, not popped. With stack root, list, item (root on top),
            // passing list pops only root. The loop compares by reference while Contains uses
            // Equals.
            while (stack.Peek() != obj && stack.Count > 0)
            {
                stack.Pop();
            }
        }

        /// <summary>
        /// Gets the parent of specified object.
        /// </summary>
        /// <param name="obj">An instance of <see cref="object"/>.</param>
        /// <returns>the parent object. Null if no parent.</returns>
        [CanBeNull]
        public static object GetParent([CanBeNull] object obj)
        {
            if (obj == null)
            {
                return null;
            }

            // The order of tests matters. IHasParent wins over the CSLA base class, so a type
            // implementing both reports IHasParent.Parent, as ModelListBase does.
            var ihp = obj as IHasParent;
            if (ihp != null)
            {
                return ihp.Parent;
            }

            var cslaBaseClass = obj as global::Csla.Core.BusinessBase;
            if (cslaBaseClass != null)
            {
                return cslaBaseClass.Parent;
            }

            if (obj as global::Csla.Core.IEditableCollection != null)
            {
                // Editable collections have no common typed Parent member here, so the property is
                // read by name through CSLA's reflection helper.
                return global::Csla.Reflection.MethodCaller.CallPropertyGetter(obj, "Parent");
            }

            return null;
        }

        /// <summary>
        /// 子元素级联保存
        /// </summary>
        /// <param name="root">根结点（不是子结点）</param>
        /// <exception cref="ArgumentNullException"><paramref name="root"/> is <see langword="null"/>.</exception>
        public static void CascadeUpdateChild([NotNull] object root)
        {
            // The root is passed twice so the recursion can tell it apart by reference and skip
            // saving it. The top-level save is expected to have handled it already.
            CascadeUpdateChildCore(root, root);
        }

        /// <exception cref="InvalidOperationException">Instance's type is not support.</exception>
        /// <exception cref="ArgumentNullException">一个或多个参数为空。</exception>
        private static void CascadeUpdateChildCore(object instance, object root)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            // The traversal is post-order: every child is saved before the object that holds it.
            // For root → list → item, item is saved, then list, and root is skipped.
            if (instance is IEditableCollection)
            {
                var enumerable = instance as IEnumerable;
                if (enumerable != null)
                {
                    foreach (object child in enumerable)
                    {
                        CascadeUpdateChildCore(child, root);
                    }
                }

                //对根结点不作EditableCollection的保存操作，因为已经在最高级的保存方法（Save）中执行过了。
                if (instance != root)
                {
                    // Only collections other than the root get their own UpdateChild call.
                    DataPortal.UpdateChild(instance);
                }
            }
            else if (instance is IManageProperties)
            {
                var model = instance as IManageProperties;
                // Business objects are walked through GetChildren rather than managed properties,
                // so only what the field manager reports as children is saved.
                foreach (object child in model.GetChildren())
                {
                    CascadeUpdateChildCore(child, root);
                }

                if (model != root)
                {
                    //根结点也会调用这个方法，而根结点通常是new出来的，其Id不能为空；但其他子结点都一定
                    //是从parent fetch出来的，其Id一定不为空。
                    try
                    {
                        // A failing child save stops the cascade and the error reaches the
                        // caller.
                        DataPortal.UpdateChild(model);
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
            else
            {
                // Any child that is neither an editable collection nor IManageProperties stops the
                // whole cascade with this exception. Children already updated stay updated.
                throw new InvalidOperationException("不支持的类型" + instance.GetType());
            }
        }

        /// <summary>
        /// 遍历子元素（级联，后续遍历）。
        /// </summary>
        /// <param name="instance">根结点。</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <see langword="null"/>.</exception>
        public static void EnumerateDescendants([NotNull] object instance, [NotNull]Action<IManageProperties, IPropertyInfo> callback)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            // Collections get no callback of their own; only their items are visited.
            if (instance is IEditableCollection)
            {
                var enumerable = instance as IEnumerable;
                if (enumerable != null)
                {
                    foreach (object child in enumerable)
                    {
                        EnumerateDescendants(child, callback);
                    }
                }
            }
            else if (instance is IManageProperties)
            {
                var model = instance as IManageProperties;
                foreach (IPropertyInfo propertyInfo in model.GetManagedProperties())
                {
                    var cp = model as ICheckProperties;
                    // A property that ICheckProperties reports as not effective is skipped along
                    // with everything beneath its value.
                    if (cp != null && !cp.IsPropertyEffective(propertyInfo))
                    {
                        continue;
                    }
                    // The callback for a property runs before that property's value is walked, so
                    // a parent property is always reported before the properties of the object it
                    // holds.
                    callback(model, propertyInfo);
                    var propertyValue = model.ReadProperty(propertyInfo);
                    if (propertyValue != null)
                    {
                        // A null value, or a value that is neither a collection nor a business
                        // object, ends the descent at that property.
                        if (propertyValue is IEditableCollection || propertyValue is IManageProperties)
                        {
                            EnumerateDescendants(propertyValue, callback);
                        }
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("不支持的类型" + instance.GetType());
            }
        }

        /// <summary>
        /// 获取子元素中所有特定类型的对象（包括post-order的本身）。
        /// </summary>
        /// <remarks>
        /// 如果有一个类型能从T强制转换而来，那么它所在的Field也会被包含在结果里。
        /// </remarks>
        /// <typeparam name="T">查找的（支持的）类型。</typeparam>
        /// <param name="instance">本身。</param>
        /// <returns>子元素中找到的所有类型为T的子元素。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">Instance's type is not support.</exception>
        [NotNull]
        public static IEnumerable<T> GetDescendants<T>([NotNull] object instance)
        {
            return GetDescendantsCore<T>(instance);
        }

        /// <summary>
        /// 获取子元素中所有特定类型的对象（包括post-order的本身）。
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <returns>The result.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">Instance's type is not support.</exception>
        private static List<T> GetDescendantsCore<T>(object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            // Each call returns a new list that its caller copies in with AddRange. The starting
            // instance is never tested against T; only values read from managed properties are.
            var result = new List<T>();
            if (instance is IEditableCollection)
            {
                var enumerable = instance as IEnumerable;
                if (enumerable != null)
                {
                    foreach (object child in enumerable)
                    {
                        result.AddRange(GetDescendantsCore<T>(child));
                    }
                }
            }
            else if (instance is IManageProperties)
            {
                var model = instance as IManageProperties;
                foreach (IPropertyInfo propertyInfo in model.GetManagedProperties())
                {
                    var propertyValue = model.ReadProperty(propertyInfo);
                    // A matching value is added before its own descendants. For root.Child (a T)
                    // holding Child.Grand (a T), the result is [Child, Grand]. A null value never
                    // matches.
                    if (propertyValue is T)
                    {
                        result.Add((T) propertyValue);
                    }
                    if (propertyValue != null)
                    {
                        // A value can be added as a T and then also searched, so a collection that
                        // is itself a T contributes itself followed by its matching descendants.
                        if (propertyValue is IEditableCollection || propertyValue is IManageProperties)
                        {
                            result.AddRange(GetDescendantsCore<T>(propertyValue));
                        }
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("不支持的类型" + instance.GetType());
            }
            return result;
        }

        /// <summary>
        /// 从缓存里获得泛型LoadProperty方法。若没有缓存则创建并缓存它。
        /// </summary>
        /// <param name="propertyInfo">属性类型。</param>
        /// <returns>泛型LoadProperty方法。</returns>
        private static MethodInfo GetGenricLoadProperty(IPropertyInfo propertyInfo)
        {
            MethodInfo method;
            // A lock-free read first, then a second check under the lock, so two threads racing on
            // a new type add it only once.
            if (!GenericLoadPropertyMethods.TryGetValue(propertyInfo.Type, out method))
            {
                lock (GenericLoadPropertyMethods)
                {
                    if (!GenericLoadPropertyMethods.TryGetValue(propertyInfo.Type, out method))
                    {
                        // The open generic LoadProperty is closed over the property's value type.
                        // For a property of type int, this builds LoadProperty<int> once and
                        // reuses it for every int property afterwards.
                        method = LoadPropertyMethod.MakeGenericMethod(propertyInfo.Type);
                        // Inside the lock, with the key just confirmed absent, this add cannot
                        // lose a race.
                        GenericLoadPropertyMethods.TryAdd(propertyInfo.Type, method);
                    }
                }
            }
            return method;
        }

        /// <summary>
        /// This is resolved once at type initialization and shared by every closed method built
        /// from it.
        /// </summary>
        private static readonly MethodInfo LoadPropertyMethod = GetLoadPropertyMethod();
        /// <summary>
        /// The cache is keyed by property value type, not by property, and is shared across all
        /// threads and all business types.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, MethodInfo> GenericLoadPropertyMethods = new ConcurrentDictionary<Type, MethodInfo>();

        /// <summary>
        /// 找到LoadProperty方法（泛型方法）。
        /// </summary>
        /// <returns>LoadProperty方法（泛型方法）。</returns>
        private static MethodInfo GetLoadPropertyMethod()
        {
            // Public and non-public instance methods are both searched. When several generic
            // overloads share the name, whichever one GetMethods lists first is taken.
            return typeof(BusinessBase).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                       .FirstOrDefault(c => c.Name == "LoadProperty" && c.IsGenericMethod);
        }

        /// <summary>
        /// 调用LoadProperty方法。
        /// </summary>
        /// <param name="instance">源对象。</param>
        /// <param name="propertyInfo">属性类型。</param>
        /// <param name="propertyValue">属性值。</param>
        internal static void InvokeGenericLoadProperty(object instance, IPropertyInfo propertyInfo, object propertyValue)
        {
            // The arguments go in as an object array, so propertyValue must be assignable to the
            // property's type or reflection rejects the call. Any exception thrown inside
            // LoadProperty reaches the caller wrapped in TargetInvocationException.
            MethodInfo method = GetGenricLoadProperty(propertyInfo);
            var args = new[]
            {
                propertyInfo, propertyValue
            };
            method.Invoke(instance, args);
        }

        /// <summary>
        /// 获取第一个父元素的特定类型的对象。
        /// </summary>
        /// <typeparam name="T">查找的类型。</typeparam>
        /// <param name="src">源对象。</param>
        /// <returns>第一个父元素的特定类型的对象。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="src"/> is <see langword="null"/>.</exception>
        [CanBeNull]
        public static T GetAncestor<T>([NotNull]object src)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }
            object parent = src;
            // Unlike FirstSelfOrParent, the do-while moves to the parent before the first test, so
            // src itself is never returned even when it is a T.
            do
            {
                parent = GetParent(parent);
            }
            while (parent != null && !(parent is T));

            // When no ancestor matches, parent is null here, and the cast yields null for a
            // reference type T.
            return (T) parent;
        }

        /// <summary>
        /// 获取CSLA业务类的验证错误信息。
        /// </summary>
        /// <param name="model">要验证的CSLA业务类。</param>
        /// <returns>验证错误信息。若null表示无错误。</returns>
        public static string GetValidationErrorMessages(object model)
        {
            // Broken rules are gathered across the object graph. Nodes whose BrokenRules list is
            // null are skipped, and only Error severity is kept, so warnings and information never
            // appear.
            var messages = Csla.Rules.BusinessRules.GetAllBrokenRules(model)
                                        .Where(x => x.BrokenRules != null)
                                        .SelectMany(x => x.BrokenRules)
                                        .Where(x => x.Severity == Csla.Rules.RuleSeverity.Error)
                                        .Select(x => x.Description)
                                        .ToArray();
            // No errors gives null rather than an empty string. Two errors give their descriptions
            // joined by Environment.NewLine.
            if (messages.Length == 0)
                return null;
            else
                return messages.Aggregate((x, y) => x + Environment.NewLine + y);
        }
	}

    #endregion
}
