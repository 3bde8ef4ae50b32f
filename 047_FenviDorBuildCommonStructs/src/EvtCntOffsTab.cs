namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries each resolve to an EvtCnt.
    /// </summary>
    class EvtCntOffsTab : ObjectOffsetTab<EvtCnt>
    {
        protected override string GetTypeName()
        {
            return "->EvtCnt";
        }
        protected override EvtCnt CreateObject()
        {
            return new EvtCnt();
        }
    }
}
