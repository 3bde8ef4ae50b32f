namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library of Var objects where each entry is labelled by its ID as a register.
    /// </summary>
    class VarLibFrm : LibFrm<Var>
    {
        protected override string GetTypeName()
        {
            return "->Var";
        }

        /// <summary>
        /// The id only feeds the label; every entry is a fresh Var.
        /// </summary>
        protected override Var CreateObject(uint id)
        {
            return new Var();
        }

        protected override string GetDescription(uint id)
        {
            return "寄存器_" + id;
        }
    }
}
