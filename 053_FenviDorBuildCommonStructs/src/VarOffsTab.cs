namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries point to Var records.
    /// </summary>
    public class VarOffsTab : ObjectOffsetTab<Var>
    {
    }
}
