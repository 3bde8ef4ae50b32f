// Stand-in for Csla's data portal, run locally: Create/Fetch/Update of roots and CreateChild/FetchChild/UpdateChild
// of children, each calling the object's own DataPortal_XYZ or Child_XYZ method with the criteria it was given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Csla
{
    public enum DataPortalOperations
    {
        Create,
        Fetch,
        Update,
        Delete,
        Execute
    }

    /// <summary>What the data portal is doing to an object.</summary>
    public class DataPortalEventArgs : EventArgs
    {
        public DataPortalEventArgs(DataPortalOperations operation, Type objectType)
        {
            Operation = operation;
            ObjectType = objectType;
        }

        public DataPortalOperations Operation { get; }
        public Type ObjectType { get; }
    }

    /// <summary>
    /// A data portal method of the object threw. BusinessException is what the method threw; InnerException is the
    /// CallMethodException of the failed call.
    /// </summary>
    public class DataPortalException : Exception
    {
        public DataPortalException(string message, Exception inner, Exception businessException) : base(message, inner)
        {
            BusinessException = businessException;
        }

        public Exception BusinessException { get; }
    }

    /// <summary>The hooks the data portal calls on the objects it creates, fetches and updates.</summary>
    internal interface IDataPortalTarget
    {
        void MarkNew();
        void MarkOld();
        void MarkAsChild();
        void OnInvoke(DataPortalEventArgs e, bool child);
        void OnInvokeComplete(DataPortalEventArgs e, bool child);
        void OnException(DataPortalEventArgs e, Exception ex, bool child);
    }

    public static class DataPortal
    {
        public static T Create<T>(params object[] criteria) => (T)Run(typeof(T), null, DataPortalOperations.Create, "DataPortal_Create", false, criteria);

        public static object Create(Type objectType, params object[] criteria) => Run(objectType, null, DataPortalOperations.Create, "DataPortal_Create", false, criteria);

        public static T Fetch<T>(params object[] criteria) => (T)Run(typeof(T), null, DataPortalOperations.Fetch, "DataPortal_Fetch", false, criteria);

        public static object Fetch(Type objectType, params object[] criteria) => Run(objectType, null, DataPortalOperations.Fetch, "DataPortal_Fetch", false, criteria);

        public static T CreateChild<T>(params object[] parameters) => (T)Run(typeof(T), null, DataPortalOperations.Create, "Child_Create", true, parameters);

        public static object CreateChild(Type objectType, params object[] parameters) => Run(objectType, null, DataPortalOperations.Create, "Child_Create", true, parameters);

        public static T FetchChild<T>(params object[] parameters) => (T)Run(typeof(T), null, DataPortalOperations.Fetch, "Child_Fetch", true, parameters);

        public static object FetchChild(Type objectType, params object[] parameters) => Run(objectType, null, DataPortalOperations.Fetch, "Child_Fetch", true, parameters);

        /// <summary>Runs a command object's DataPortal_Execute and returns it.</summary>
        public static T Execute<T>(T command) => (T)Run(command.GetType(), command, DataPortalOperations.Execute, "DataPortal_Execute", false, new object[0]);

        /// <summary>Saves a root: DataPortal_DeleteSelf, DataPortal_Insert or DataPortal_Update by its state.</summary>
        public static T Update<T>(T obj)
        {
            var status = obj as Core.ITrackStatus;
            string method;
            if (status == null)
                method = "DataPortal_Update";
            else if (status.IsDeleted)
                method = status.IsNew ? null : "DataPortal_DeleteSelf";
            else
                method = status.IsNew ? "DataPortal_Insert" : "DataPortal_Update";
            if (method != null)
                Run(obj.GetType(), obj, DataPortalOperations.Update, method, false, new object[0]);
            if (status != null && status.IsDeleted)
                (obj as IDataPortalTarget)?.MarkNew();
            else
                (obj as IDataPortalTarget)?.MarkOld();
            return obj;
        }

        /// <summary>Saves a child: Child_DeleteSelf, Child_Insert or Child_Update by its state (nothing when clean).</summary>
        public static void UpdateChild(object child, params object[] parameters)
        {
            var status = child as Core.ITrackStatus;
            string method;
            if (status == null)
                method = "Child_Update";
            else if (status.IsDeleted)
                method = status.IsNew ? null : "Child_DeleteSelf";
            else if (status.IsNew)
                method = "Child_Insert";
            else
                method = status.IsDirty ? "Child_Update" : null;
            if (method != null)
                Run(child.GetType(), child, DataPortalOperations.Update, method, true, parameters ?? new object[0]);
            if (status != null && status.IsDeleted)
                (child as IDataPortalTarget)?.MarkNew();
            else
                (child as IDataPortalTarget)?.MarkOld();
        }

        private static object Run(Type type, object obj, DataPortalOperations operation, string methodName, bool child, object[] args)
        {
            args = args ?? new object[] { null };
            obj = obj ?? Activator.CreateInstance(type, true);
            var target = obj as IDataPortalTarget;
            var e = new DataPortalEventArgs(operation, type);
            var method = FindMethod(type, methodName, args);
            if (method == null && !(args.Length == 0 && methodName.EndsWith("_Create")))
                throw new MissingMethodException(type.FullName, methodName);
            target?.OnInvoke(e, child);
            try
            {
                if (child && operation != DataPortalOperations.Update)
                    target?.MarkAsChild();
                if (operation == DataPortalOperations.Create)
                    target?.MarkNew();
                method?.Invoke(obj, IsParamArray(method?.GetParameters()) && !(args.Length == 1 && args[0] is object[]) ? new object[] { args } : args);
                if (operation == DataPortalOperations.Fetch)
                    target?.MarkOld();
                target?.OnInvokeComplete(e, child);
            }
            catch (TargetInvocationException ex)
            {
                target?.OnException(e, ex.InnerException, child);
                throw new DataPortalException($"DataPortal.{operation} failed ({ex.InnerException?.Message})",
                    new Reflection.CallMethodException($"{type.Name}.{methodName} method call failed", ex), ex.InnerException);
            }
            return obj;
        }

        /// <summary>A method whose one parameter is params object[] takes any arguments.</summary>
        private static bool IsParamArray(ParameterInfo[] parameters) =>
            parameters != null && parameters.Length == 1 && parameters[0].ParameterType == typeof(object[])
            && parameters[0].IsDefined(typeof(ParamArrayAttribute), false);

        /// <summary>The most derived method of that name whose parameters take the arguments.</summary>
        private static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && Accepts(m.GetParameters(), args)).ToList();
                if (candidates.Count == 1)
                    return candidates[0];
                if (candidates.Count > 1)
                    return candidates.OrderBy(m => Distance(m.GetParameters(), args)).First();
            }
            return null;
        }

        private static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (IsParamArray(parameters))
                return true;
            if (parameters.Length != args.Length)
                return false;
            for (var i = 0; i < args.Length; i++)
            {
                var p = parameters[i].ParameterType;
                if (args[i] == null ? p.IsValueType && Nullable.GetUnderlyingType(p) == null : !p.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }

        private static int Distance(ParameterInfo[] parameters, object[] args)
        {
            if (IsParamArray(parameters) && !(args.Length == 1 && args[0] is object[]))
                return int.MaxValue;
            var d = 0;
            for (var i = 0; i < args.Length; i++)
                if (args[i] != null)
                    for (var t = args[i].GetType(); t != null && t != parameters[i].ParameterType; t = t.BaseType)
                        d++;
            return d;
        }
    }

    /// <summary>Settings that the models read.</summary>
    public static class ApplicationContext
    {
        public enum PropertyChangedModes
        {
            Windows,
            Xaml
        }

        /// <summary>Xaml: every property that a rule touched is announced; Windows: only the changed one.</summary>
        public static PropertyChangedModes PropertyChangedMode { get; set; } = PropertyChangedModes.Xaml;
    }
}

namespace Csla.Security
{
    /// <summary>What a property access that is not allowed does.</summary>
    public enum NoAccessBehavior
    {
        SuppressException,
        ThrowException
    }
}

namespace Csla.Properties
{
    /// <summary>The library's messages that the models reuse.</summary>
    public static class Resources
    {
        public static string BusyObjectsMayNotBeSaved => "Objects with asynchronous rules running (busy objects) may not be saved.";
    }
}

namespace Csla.Server
{
    /// <summary>The server side of child creation and fetching; runs in process like DataPortal.</summary>
    public class ChildDataPortal
    {
        public object Create(Type objectType, params object[] parameters) => DataPortal.CreateChild(objectType, parameters);

        public object Fetch(Type objectType, params object[] parameters) => DataPortal.FetchChild(objectType, parameters);

        public void Update(object obj, params object[] parameters) => DataPortal.UpdateChild(obj, parameters);
    }
}
