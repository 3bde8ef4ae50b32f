/*
 * A tree node that carries a model object. Changing the model raises a property notification, and
 * IModelTreeNode exposes the model untyped. Disposing the node disposes its disposable direct
 * children.
 */
using System;
using Torvoto.Core;
using FenviDor.Hmi.Project;
using FenviDor.Reference;

namespace FenviDor.Model
{
    /// <summary>
    /// ModelTreeNode. Represents a tree node which has specified model.
    /// </summary>
    /// <typeparam name="T">The type of the model.</typeparam>
    public class ModelTreeNode<T> : TreeNode, IDisposable, IModelTreeNode
        where T : class
    {
        private T _model;

        public T Model
        {
            get { return _model; }
            set
            {
                // Because T is a class, this compares references, so setting the same instance
                // raises no notification.
                if (value == _model)
                {
                    return;
                }
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public virtual void Dispose()
        {
            // Only direct children are disposed. Deeper nodes are reached only through their
            // parents' own Dispose, and the Model is left as it is.
            foreach (IChild child in Children)
            {
                if (child is IDisposable)
                {
                    (child as IDisposable).Dispose();
                }
            }
        }

        object IModelTreeNode.Model
        {
            get { return this.Model; }
        }
    }
}
