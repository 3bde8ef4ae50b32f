using System.Windows;

namespace GraphicsClipboardImpl
{
    /// <summary>
    /// The system clipboard as GraphicsClipboardService uses it. A clipboard held open by another program
    /// throws a COMException, which the callers catch.
    /// </summary>
    internal static class SafeClipboard
    {
        public static IDataObject GetDataObject()
        {
            return Clipboard.GetDataObject();
        }

        public static void SetDataObject(object data)
        {
            Clipboard.SetDataObject(data);
        }

        public static void Clear()
        {
            Clipboard.Clear();
        }
    }
}
