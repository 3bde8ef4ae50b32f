namespace FenviDor.Macro
{
    public enum ArgumentType
    {
        Parameter,

        ReturnValue
    }
}
