/*
 * Pairs a display name with an optional formula register key; both are fixed at construction.
 */
using FenviDor.Hmi.Project;

namespace FenviDor.Hmi.FormulaLibrary
{
    public class FormulaRegisterItem
    {
        public FormulaRegisterItem(FormulaRegisterKey? id, string name)
        {
            Id = id;
            Name = name;
        }

        public FormulaRegisterKey? Id { get; }

        public string Name { get; }
    }
}
