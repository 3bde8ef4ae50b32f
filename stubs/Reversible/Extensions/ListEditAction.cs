// Stand-in for Reversible.Extensions.ListEditAction: what a recorded list edit did, and so what reversing it
// does. The callers name the same actions in two ways: Add/Insert (reversing removes the item, as for Adding),
// Remove (reversing inserts it again, as for Inserting), Set/Update (reversing swaps the items, as for
// Removing) and Move (as for Moving).
namespace Reversible.Extensions
{
    public enum ListEditAction
    {
        Adding = 0,
        Add = Adding,
        Insert = Adding,
        Inserting = 1,
        Remove = Inserting,
        Removing = 2,
        Set = Removing,
        Update = Removing,
        Moving = 3,
        Move = Moving,
    }
}
