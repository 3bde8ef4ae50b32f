namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries point to Var records.
    /// </summary>
    public partial class VarOffsTab : ObjectOffsetTab<Var>
    {
    }
}
