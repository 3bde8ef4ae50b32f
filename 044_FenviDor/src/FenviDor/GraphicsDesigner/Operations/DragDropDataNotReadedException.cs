/*
 * Exception that records which drag-and-drop data type it concerns in DataType, which the typed
 * constructors set. GetObjectData adds that type under the key "DataType" after the base
 * exception's fields, so serialized instances carry it.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Operations
{
    [Serializable]
    public class DragDropDataNotReadedException : Exception
    {
        /// <summary>
        /// DataType keeps its default value here, and the message is the base default.
        /// </summary>
        public DragDropDataNotReadedException()
        { }

        public DragDropDataNotReadedException(DragDropDataType dataType)
        {
            this.DataType = dataType;
        }

        public DragDropDataNotReadedException(DragDropDataType dataType, String message) : base(message)
        {
            this.DataType = dataType;
        }

        /// <summary>
        /// The data of the type could not be read; the reader's exception is the inner one.
        /// </summary>
        public DragDropDataNotReadedException(DragDropDataType dataType, Exception innerException)
            : base(null, innerException)
        {
            this.DataType = dataType;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("DataType", this.DataType);
        }

        public DragDropDataType DataType { get; private set; }

    }
}
