/*
 * Three message classes: an empty one for a formula change and two carrying a formula Name.
 */
namespace FenviDor.Models.HMI
{
    public class FormulaChangedMessage
    {

    }

    public class FormulaNameChangedMessage
    {
        public string Name;
    }

    public class FormulaNameChangingMessage
    {
        public string Name;
    }

}
