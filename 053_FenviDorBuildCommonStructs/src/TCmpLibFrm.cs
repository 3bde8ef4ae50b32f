using FenviDor.Build.Common.Serializer;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Frame of child parts of any struct type, used by groups.
    /// </summary>
    [System.Serializable]
    public class TCmpLibFrm : LibFrm<StructBase>
    {
    }
}
