/*
 * Names three macro password operations, numbered in order: Update 0, New 1, Verify 2.
 */
namespace FenviDor.Macro
{
    public enum MacroPasswordOperationType
    {
        Update,

        New,

        Verify
    }
}
