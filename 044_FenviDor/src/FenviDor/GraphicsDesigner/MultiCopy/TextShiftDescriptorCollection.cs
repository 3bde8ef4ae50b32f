/*
 * Holds a serializable CSLA child list of TextShiftDescriptor items; new instances come only from
 * the static factory, because the constructor is private.
 */
using System;
using Csla;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    [Serializable]
    public class TextShiftDescriptorCollection : ModelListBase<TextShiftDescriptorCollection, TextShiftDescriptor>
    {
        private TextShiftDescriptorCollection()
        { /* Require use of factory method */ }

        public static TextShiftDescriptorCollection CreateAsChild()
        {
            // CreateChild builds the list as a child object, for use inside a parent rather than
            // saved alone.
            return DataPortal.CreateChild<TextShiftDescriptorCollection>();
        }
    }
}
