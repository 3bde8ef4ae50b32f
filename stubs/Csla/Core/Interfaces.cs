// Stand-in for Csla's core contracts (Csla.Core) as the models and views use them: status tracking, undo,
// parent/child links, change notification of children, saving.
using System;
using System.ComponentModel;
using System.Collections.Specialized;

namespace Csla.Core
{
    /// <summary>Any Csla business object.</summary>
    public interface IBusinessObject { }

    /// <summary>New/dirty/valid state of an object and of the children it holds.</summary>
    public interface ITrackStatus
    {
        bool IsValid { get; }
        bool IsSelfValid { get; }
        bool IsDirty { get; }
        bool IsSelfDirty { get; }
        bool IsDeleted { get; }
        bool IsNew { get; }
        bool IsSavable { get; }
        bool IsChild { get; }
    }

    /// <summary>An object whose state can be saved and restored level by level.</summary>
    public interface IUndoableObject : IBusinessObject
    {
        int EditLevel { get; }
        /// <summary>Saves states until EditLevel reaches <paramref name="parentEditLevel"/>.</summary>
        void CopyState(int parentEditLevel, bool parentBindingEdit);
        /// <summary>Restores saved states until EditLevel is back at <paramref name="parentEditLevel"/>.</summary>
        void UndoChanges(int parentEditLevel, bool parentBindingEdit);
        /// <summary>Drops saved states until EditLevel is back at <paramref name="parentEditLevel"/>.</summary>
        void AcceptChanges(int parentEditLevel, bool parentBindingEdit);
    }

    /// <summary>Begin/cancel/apply of an edit on a root object.</summary>
    public interface ISupportUndo
    {
        void BeginEdit();
        void CancelEdit();
        void ApplyEdit();
    }

    /// <summary>The owner of child objects.</summary>
    public interface IParent
    {
        IParent Parent { get; }
        void ApplyEditChild(IEditableBusinessObject child);
        void RemoveChild(IEditableBusinessObject child);
    }

    /// <summary>An editable object that can be a child of a parent or an item of a list.</summary>
    public interface IEditableBusinessObject : IUndoableObject, ITrackStatus
    {
        int EditLevelAdded { get; set; }
        void DeleteChild();
        void SetParent(IParent parent);
    }

    /// <summary>An editable list of child objects.</summary>
    public interface IEditableCollection : IUndoableObject, ITrackStatus
    {
        void SetParent(IParent parent);
        void RemoveChild(IEditableBusinessObject child);
    }

    /// <summary>Raises ChildChanged when a child (or a child of a child) changes.</summary>
    public interface INotifyChildChanged
    {
        event EventHandler<ChildChangedEventArgs> ChildChanged;
    }

    /// <summary>An object that can be saved, and tells when it was.</summary>
    public interface ISavable
    {
        object Save();
        event EventHandler<SavedEventArgs> Saved;
    }

    /// <summary>What changed below an object: the child, and the property or collection change it raised.</summary>
    public class ChildChangedEventArgs : EventArgs
    {
        public ChildChangedEventArgs(object childObject, PropertyChangedEventArgs propertyArgs)
            : this(childObject, propertyArgs, null) { }

        public ChildChangedEventArgs(object childObject, PropertyChangedEventArgs propertyArgs,
            NotifyCollectionChangedEventArgs collectionArgs)
        {
            ChildObject = childObject;
            PropertyChangedArgs = propertyArgs;
            CollectionChangedArgs = collectionArgs;
        }

        public object ChildObject { get; }
        public PropertyChangedEventArgs PropertyChangedArgs { get; }
        public NotifyCollectionChangedEventArgs CollectionChangedArgs { get; }
    }

    /// <summary>The object that a save returned.</summary>
    public class SavedEventArgs : EventArgs
    {
        public SavedEventArgs(object newObject) : this(newObject, null, null) { }

        public SavedEventArgs(object newObject, Exception error, object userState)
        {
            NewObject = newObject;
            Error = error;
            UserState = userState;
        }

        public object NewObject { get; }
        public Exception Error { get; }
        public object UserState { get; }
    }
}

namespace Csla
{
    /// <summary>Marks a field that n-level undo neither saves nor restores.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NotUndoableAttribute : Attribute { }
}

namespace Csla
{
    /// <summary>An editable business object (what Csla.BusinessBase&lt;T&gt; objects are).</summary>
    public interface IBusinessBase : Core.IEditableBusinessObject, Core.INotifyChildChanged, Core.IParent,
        System.ComponentModel.INotifyPropertyChanged, Core.ISupportUndo
    {
    }

    /// <summary>Marks a data portal method that runs on the client; this data portal always runs locally.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RunLocalAttribute : Attribute { }
}

namespace Csla.Core
{
    /// <summary>An observable list (the list behind the language tool bar).</summary>
    [Serializable]
    public class ObservableBindingList<T> : System.Collections.ObjectModel.ObservableCollection<T> { }
}
