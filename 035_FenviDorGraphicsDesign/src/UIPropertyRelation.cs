/*
 * Pairs a CSLA model property with a WPF dependency property, and flags whether the dependency
 * property is an attached one.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Security;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.Hmi.Models;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace FenviDor.GraphicsDesign
{
    public class UIPropertyRelation
    {
        public IPropertyInfo ModelProperty { get; private set; }
        public DependencyProperty UIProperty { get; private set; }
        /// <summary>
        /// All three values are set only in the constructors and never change afterwards.
        /// </summary>
        public bool IsAttachedProperty { get; private set; }

        public UIPropertyRelation(IPropertyInfo modelProperty, DependencyProperty uiProperty)
            : this(modelProperty, uiProperty, false)
        {
        }

        public UIPropertyRelation(IPropertyInfo modelProperty, DependencyProperty uiProperty, bool isAttachedProperty)
        {
            // The arguments are stored exactly as given, with no null checks.
            ModelProperty = modelProperty;
            UIProperty = uiProperty;
            IsAttachedProperty = isAttachedProperty;
        }
    }
}
