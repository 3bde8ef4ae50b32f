/*
 * Abstract base that has an ICurrentText only while its referencable owner is referenced. The
 * Referenced event asks the subclass to build one from the event arguments, and UnReferenced drops
 * it. Text forwards the held object's Text, and a reactive rule re-raises its changes.
 */
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Reference;
using System;


namespace FenviDor.Components.Text
{
    /// <summary>
    /// 当前文本的操作
    /// </summary>
    public abstract class CurrentTextBehavior : ReactiveObject, ICurrentText
    {
        private ICurrentText _currentText;

        /// <summary>
        /// Is null while nothing is referenced.
        /// </summary>
        public IText Text { get { return CurrentText == null ? null : CurrentText.Text; } }

        /// <summary>
        /// 当前文本
        /// </summary>
        [CanBeNull]
        public ICurrentText CurrentText
        {
            get { return _currentText; }
            private set
            {
                if (value == _currentText) return;
                _currentText = value;
                OnPropertyChanged(() => CurrentText);
            }
        }

        static CurrentTextBehavior()
        {
            // The rule follows CurrentText, so it watches the new object after each replacement
            // and raises a Text change when the held text changes.
            Register<CurrentTextBehavior>().Call(t => t.OnPropertyChanged("Text")).OnChanged(t => t.CurrentText.Text);
        }

        protected CurrentTextBehavior([NotNull]IReferencable referencable)
        {
            if (referencable == null)
            {
                throw new ArgumentNullException("referencable");
            }
            // Subscribed in the constructor, so CreateCurrentText runs on the subclass only when a
            // Referenced event arrives.
            referencable.Referenced += OnReferenced;
            referencable.UnReferenced += OnUnReferenced;
        }
        private void OnReferenced(object sender, ReferenceEventArgs e)
        {
            CurrentText = CreateCurrentText(e);
        }
        private void OnUnReferenced(object sender, EventArgs e)
        {
            // Dropping the object raises CurrentText and, through it, a Text change to null.
            CurrentText = null;
        }
        protected abstract ICurrentText CreateCurrentText(ReferenceEventArgs e);
    }
}
