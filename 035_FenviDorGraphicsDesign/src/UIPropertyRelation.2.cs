/*
 * Pairs a CSLA model property with the WPF dependency property it maps to, and records whether
 * that dependency property is attached. The values are set by a constructor, and the two-argument
 * form sets the attached flag to false.
 */
using Csla.Core;
using System.Windows;

namespace FenviDor.GraphicsDesign
{
    public class UIPropertyRelation
    {
        public IPropertyInfo ModelProperty { get; private set; }

        public DependencyProperty UIProperty { get; private set; }

        public bool IsAttachedProperty { get; private set; }

        public UIPropertyRelation(IPropertyInfo modelProperty, DependencyProperty uiProperty) : this (modelProperty, uiProperty, false)
        {
        }

        public UIPropertyRelation(IPropertyInfo modelProperty, DependencyProperty uiProperty, bool isAttachedProperty)
        {
            ModelProperty = modelProperty;
            UIProperty = uiProperty;
            IsAttachedProperty = isAttachedProperty;
        }
    }
}
