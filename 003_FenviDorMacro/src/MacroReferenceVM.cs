/*
 * Plain holder pairing a description with an owner object and property name.
 */
namespace FenviDor.Macro{

    public class MacroReferenceVM
    {
        public string Description { get; set; }
        public object Owner { get; set; }
        public string PropertyName { get; set; }
    }
}
