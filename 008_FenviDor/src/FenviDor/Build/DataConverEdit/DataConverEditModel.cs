/*
 * Declares an empty public model class with no members, state or behavior.
 */
namespace FenviDor.Build.DataConverEdit
{
    public class DataConverEditModel
    { }
}
