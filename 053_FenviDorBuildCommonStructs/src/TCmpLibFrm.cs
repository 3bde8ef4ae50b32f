
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Frame of child parts of any struct type, used by groups.
    /// </summary>
    [System.Serializable]
    public partial class TCmpLibFrm : LibFrm<StructBase>
    {
    }
}
