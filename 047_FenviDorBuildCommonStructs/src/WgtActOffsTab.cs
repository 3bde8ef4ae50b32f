namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries each resolve to a WgtAct.
    /// </summary>
    class WgtActOffsTab : ObjectOffsetTab<WgtAct>
    {
        protected override string GetTypeName()
        {
            return "->WgtAct";
        }
        protected override WgtAct CreateObject()
        {
            return new WgtAct();
        }

    }
}
