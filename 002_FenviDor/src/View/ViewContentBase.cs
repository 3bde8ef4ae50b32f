/*
 * Document view content that edits a CSLA-style model inside an edit level. Assigning Model
 * unhooks the old model and cancels its edit, then hooks the new one and, unless DelayEdit is set,
 * begins an edit on it. Property and child changes on the model raise the dirty-changed
 * notification. Save commits the level, saves, rebinds to the returned instance if it differs,
 * reopens an edit and clears the file's dirty flag. Disposal cancels the edit for a savable model
 * or applies it otherwise, then unhooks.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using ICSharpCode.SharpDevelop.Gui;
using Csla.Core;
using FenviDor.Model;
using Torvoto.Annotations;

namespace FenviDor.View
{
    public abstract class ViewContentBase<T> : AbstractViewContent, ICustomizedCommands, INotifyPropertyChanged where T : class, INotifyPropertyChanged, ISupportUndo, ITrackStatus, ISavable, INotifyChildChanged
    {
        private T _model;
        private Object _control;

        protected abstract Object CreateView();

        /// <summary>
        /// When true, no edit level is begun on model assignment or after a save.
        /// </summary>
        public Boolean DelayEdit
        {
            get;
            set;
        }

        public T Model
        {
            get
            {
                return _model;
            }
            set
            {
                // SetModel runs before the field changes, so the old model is unhooked and
                // cancelled while _model still refers to it.
                SetModel(_model, value);
                _model = value;
            }
        }

        public override Object Control
        {
            get
            {
                // The view is created on first access and then kept for the life of this object.
                return _control ?? (_control = CreateView());
            }
        }

        protected ViewContentBase()
        {
        }

        protected ViewContentBase(ICSharpCode.SharpDevelop.OpenedFile openedFile)
            : base(openedFile)
        {
        }

        public Boolean SaveAsCommand()
        {
            return Save();
        }

        public Boolean SaveCommand()
        {
            return Save();
        }

        /// <summary>
        /// 保存视图的变更，视图的变更的保存用于打开中的视图中，不打开视图的变更保存请使用Studio中的Model。
        /// </summary>
        protected virtual Boolean Save()
        {
            // ApplyEdit closes the current edit level before saving and BeginEdit opens the next
            // on the saved instance, so a later cancel returns to the saved state.
            Model.ApplyEdit();
            var saved = (T)Model.Save();
            // Save can return a different instance, so the handlers move to it and change
            // notifications keep arriving from the current model.
            if (!ReferenceEquals(saved, _model))
            {
                _model.PropertyChanged -= OnPropertyChanged;
                _model.ChildChanged -= OnChildChanged;
                saved.PropertyChanged += OnPropertyChanged;
                saved.ChildChanged += OnChildChanged;
                _model = saved;
            }
            if (!DelayEdit)
            {
                Model.BeginEdit();
            }


            if (PrimaryFile != null)
            {
                // After a save the opened file is marked clean; IsDirty then depends on the
                // model's own flag.
                PrimaryFile.IsDirty = false;
            }

            return true;
        }

        private void SetModel(T oldValue, T newValue)
        {
            if (oldValue != null)
            {
                oldValue.PropertyChanged -= OnPropertyChanged;
                oldValue.ChildChanged -= OnChildChanged;
                oldValue.CancelEdit();
            }

            if (newValue != null)
            {
                newValue.PropertyChanged += OnPropertyChanged;
                newValue.ChildChanged += OnChildChanged;
                if (!DelayEdit)
                {
                    newValue.BeginEdit();
                }
            }
        }

        private void OnChildChanged(Object sender, ChildChangedEventArgs e)
        {
            ModelChildChanged(e);
        }

        private void OnPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            ModelPropertyChanged(e.PropertyName);
        }

        protected virtual void ModelPropertyChanged(String propertyName)
        {
            RaiseIsDirtyChanged();
        }

        protected virtual void ModelChildChanged(ChildChangedEventArgs e)
        {
            RaiseIsDirtyChanged();
        }

        public override Boolean IsDirty
        {
            get
            {
                // Dirty if either the base content or the model reports changes; Model must be
                // non-null here.
                return base.IsDirty || Model.IsDirty;
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // A model reporting IsSavable has its edit level cancelled on disposal; otherwise the
            // edit is applied.
            if (Model.IsSavable)
            {
                Model.CancelEdit();
            }
            else
            {
                Model.ApplyEdit();
            }

            Model.PropertyChanged -= OnPropertyChanged;
            Model.ChildChanged -= OnChildChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(String propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected void OnPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            // The member name is taken from the lambda body; for example, () => Model gives
            // "Model".
            OnPropertyChanged(property.GetMemberInfo().Name);
        }
    }    
}
