/*
 * Declares two native functions of StructTag.dll, each called with the C calling convention and
 * returning an int.
 */
using System.Runtime.InteropServices;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 用于处理结构体的库
    /// StructTag.dll
    /// </summary>
    internal static class StructTagHelper
    {
    [DllImport("StructTag.dll", EntryPoint = "convert", CallingConvention = CallingConvention.Cdecl)]
    internal static extern int Convert(char[] filepath, int id,int port, char[] outputpath);

    /// <summary>
    /// Takes the same port argument as Convert, so a status query is matched to a conversion by
    /// port.
    /// </summary>
    [DllImport("StructTag.dll", EntryPoint = "query_status", CallingConvention = CallingConvention.Cdecl)]
    internal static extern int QueryStatus(int port);
    }
}
