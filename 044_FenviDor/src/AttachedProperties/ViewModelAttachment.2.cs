/*
 * Defines an attached property named "ViewModel" and static accessors that read and write it on
 * any DependencyObject. The static constructor registers the property once and stores the result
 * in ViewModelProperty as a plain object. It resolves the property's value type and owner type
 * from integer tokens through TypeHandleResolver. GetViewModel and SetViewModel pass that object
 * to helpers that cast the element to DependencyObject and the key back to DependencyProperty
 * before calling GetValue or SetValue.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace AttachedProperties
{
    internal partial class ViewModelAttachment : System.Windows.DependencyObject
    {
        /// <summary>
        /// Holds the registered DependencyProperty, typed as object. Only the static constructor
        /// assigns it, and that constructor runs before any static member is used, so the accessors
        /// never see it unset.
        /// </summary>
        public static readonly object ViewModelProperty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetViewModel(object element)
        {
            // Throws InvalidCastException when element is not a DependencyObject. SetViewModel has
            // the same precondition.
            return GetDependencyValue(element, ViewModelProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetViewModel(object element, object value)
        {
            SetDependencyValue(element, ViewModelProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewModelAttachment()
        {
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ViewModelAttachment()
        {
            // The metadata carries a null PropertyChangedCallback, so setting the value runs no
            // change handler here. Registering the same name for the same owner twice throws, and
            // a static constructor runs only once per type.
            ViewModelProperty = RegisterAttachedProperty("ViewModel", GetTypeFromHandle(GetTypeHandleFromToken(16777243)), GetTypeFromHandle(GetTypeHandleFromToken(33555099)), new System.Windows.FrameworkPropertyMetadata((System.Windows.PropertyChangedCallback) null));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDependencyValue(object element, object property)
        {
            return ((DependencyObject)element).GetValue((DependencyProperty)property);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDependencyValue(object element, object property, object value)
        {
            ((DependencyObject)element).SetValue((DependencyProperty)property, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
        {
            // The token-to-handle mapping lives entirely in TypeHandleResolver; this method only
            // forwards the token.
            return TypeHandleResolver.ResolveTypeHandle(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle typeHandle)
        {
            return Type.GetTypeFromHandle(typeHandle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RegisterAttachedProperty(object name, Type propertyType, Type ownerType, object propertyMetadata)
        {
            return DependencyProperty.RegisterAttached((string)name, propertyType, ownerType, (PropertyMetadata)propertyMetadata);
        }
    }

}
