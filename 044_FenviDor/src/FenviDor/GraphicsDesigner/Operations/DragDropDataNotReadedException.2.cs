/*
 * Serializable exception that carries a DragDropDataType. GetObjectData writes the base exception
 * data first and then stores that value under the "DataType" key.
 */
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Services;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.Operations
{
    [Serializable]
    public class DragDropDataNotReadedException : Exception
    {
        public DragDropDataType DataType { get; private set; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("DataType", this.DataType);
        }
    }
}
