/*
 * Declares an empty class whose instances carry no data beyond their type.
 */
namespace FenviDor.Basic
{
    public class SaveProjectEventMessage
    {
    }
}
