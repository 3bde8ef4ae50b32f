/* Stand-in for StructTag.dll, the device side's native converter of a PLC program's struct-tag export into the
   tag library's CSV files, which 013's StructTagHelper calls (convert, query_status; Cdecl) for the variable-tag
   and struct-tag imports (VariableTagManager, StructTagCollection). No registry serves the library: this
   stand-in converts nothing; convert takes the request and query_status answers 104, the converter's
   "driver not supported", so the import stops with that message and merges nothing.
   Mono's dllmap in FenviDor.dll.config points StructTag.dll here. */

#define STATUS_DRIVER_NOT_SUPPORTED 104

int convert(const void *filepath, int id, int port, const void *outputpath)
{
    (void)filepath; (void)id; (void)port; (void)outputpath;
    return STATUS_DRIVER_NOT_SUPPORTED;
}

int query_status(int port)
{
    (void)port;
    return STATUS_DRIVER_NOT_SUPPORTED;
}
