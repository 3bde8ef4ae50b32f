using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Var元素形成的Lib
    /// </summary>
    [Serializable]
    public partial class VarLibFrm : LibFrm<Var>
    {
    }
}
