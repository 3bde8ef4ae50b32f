/*
 * Wraps a WPF view and its model for binding: Bind styles the view through a resource key the
 * subclass supplies, caches that Style in a shared dictionary, and makes the view model the
 * DataContext, which Dispose clears. The constructor does not call Bind.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Model;


namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public abstract class ViewModelBase<TView,TModel> : PropertyChangedBase,IDisposable
        where TView :FrameworkElement
        where TModel:class
    {
        [NotNull]
        public TView View { get; private set; }

        [NotNull]
        public TModel Model { get; private set; }

        /// <summary>
        /// Because it is static, one Style per key serves every view model of every type.
        /// </summary>
        public static Dictionary<object, Style> StyleResourceDic = new Dictionary<object, Style>();

        protected ViewModelBase([NotNull] TView view, [NotNull] TModel model)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (model == null) throw new ArgumentNullException("model");


            View = view;
            Model = model;
        }

        protected void Bind()
        {
            try
            {
                var compKey = GetComponentResourceKey();

                if (StyleResourceDic.ContainsKey(compKey))
                {
                    View.Style = StyleResourceDic[compKey];
                }
                else
                {
                    View.Style = View.FindResource(compKey) as Style;
                    StyleResourceDic.Add(compKey,View.Style);
                }
                View.DataContext = this;
            }
            catch
            {
                // Any failure, such as the default null key making ContainsKey throw or a missing
                // resource, still binds the view to this view model.
                View.DataContext = this;
            }
        }

        protected virtual ComponentResourceKey GetComponentResourceKey()
        {
            return null;
        }

        public virtual void Dispose()
        {
            View.DataContext = null;
        }
    }
}
