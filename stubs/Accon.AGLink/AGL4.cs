// Plain stand-in for Accon.AGLink.AGL4, the vendor's licensed PLC communication and TIA-symbol engine. The
// engine is not rebuilt: activation is refused (the licence check stays in force) and every symbol call
// answers "not activated", so an import reports the error the project's own code already handles.
using System;

namespace Accon.AGLink
{
    public static class AGL4
    {
        /// <summary>Error code of every call: the library is not activated.</summary>
        public const int AGL40_NOT_ACTIVATED = -1;

        public enum HierarchyType
        {
            Item = 0,
            Node = 1,
            ExpandableNode = 2,
        }

        public enum SegmentType
        {
            None = 0,
            StructureTag = 1,
            Index = 2,
            Path = 3,
        }

        public enum SystemType
        {
            PROGRAM,
            TAGS,
            UDT,
            DB,
            S7STRING,
            S7WSTRING,
        }

        public enum SystemTypeState
        {
            INPUT,
            OUTPUT,
            INOUT,
            OTHER_UDT_TAG,
        }

        public enum TypeState
        {
            TEMP,
            CONSTANT,
        }

        /// <summary>Activates the library with a licence key: always refused here.</summary>
        public static int Activate(string key)
        {
            return AGL40_NOT_ACTIVATED;
        }

        public static int GetErrorMsg(int errorCode, out string message)
        {
            message = errorCode == AGL40_NOT_ACTIVATED
                ? "AGLink is not activated: the PLC engine is not available."
                : "AGLink error " + errorCode + ".";
            return 0;
        }

        public static int Symbolic_LoadTIAProjectSymbols(string projectFile, ref IntPtr root) { return Refuse(out root); }
        public static int Symbolic_SaveAGLinkSymbolsToFile(IntPtr root, string file) { return AGL40_NOT_ACTIVATED; }
        public static int Symbolic_FreeHandle(IntPtr node) { return AGL40_NOT_ACTIVATED; }
        public static int Symbolic_GetChildCount(IntPtr node, ref int count) { return Refuse(out count); }
        public static int Symbolic_GetChild(IntPtr node, int index, ref IntPtr child) { return Refuse(out child); }
        public static int Symbolic_Expand(IntPtr node, int flags) { return AGL40_NOT_ACTIVATED; }
        public static int Symbolic_Collapse(IntPtr node) { return AGL40_NOT_ACTIVATED; }
        public static int Symbolic_GetSegmentType(IntPtr node, ref SegmentType type) { return Refuse(out type); }
        public static int Symbolic_GetLinearIndex(IntPtr node, ref uint index) { return Refuse(out index); }
        public static int Symbolic_GetIndexSize(IntPtr node, ref uint size) { return Refuse(out size); }
        public static int Symbolic_GetIndex(IntPtr node, int position, ref int index) { return Refuse(out index); }
        public static int Symbolic_GetArrayDimensionCount(IntPtr node, ref int count) { return Refuse(out count); }
        public static int Symbolic_GetArrayDimension(IntPtr node, int dimension, ref int lower, ref int upper) { lower = upper = 0; return AGL40_NOT_ACTIVATED; }
        public static int Symbolic_GetArrayElementCount(IntPtr node, ref int count) { return Refuse(out count); }
        public static int Symbolic_GetSystemType(IntPtr node, ref SystemType type) { return Refuse(out type); }
        public static int Symbolic_GetSystemScope(IntPtr node, ref SystemType scope) { return Refuse(out scope); }
        public static int Symbolic_GetSystemTypeState(IntPtr node, ref SystemTypeState state) { return Refuse(out state); }
        public static int Symbolic_GetTypeState(IntPtr node, ref TypeState state) { return Refuse(out state); }
        public static int Symbolic_GetHierarchyType(IntPtr node, ref HierarchyType type) { return Refuse(out type); }
        public static int Symbolic_GetType(IntPtr node, ref IntPtr typeNode) { return Refuse(out typeNode); }
        public static int Symbolic_DatablockGetNumber(IntPtr node, out int number) { return Refuse(out number); }
        public static int Symbolic_GetComment(IntPtr node, int lcid, ref string comment) { return Refuse(out comment); }
        public static int Symbolic_GetMaxStringSize(IntPtr node, ref int size) { return Refuse(out size); }
        public static int Symbolic_GetName(IntPtr node, ref string name) { return Refuse(out name); }
        public static int Symbolic_EscapeString(string text, ref string escaped, int maxLength, ref int length) { length = 0; return Refuse(out escaped); }

        private static int Refuse<T>(out T value)
        {
            value = default(T);
            return AGL40_NOT_ACTIVATED;
        }
    }
}
