/*
 * Answers only whether a given user level exists.
 */
namespace FenviDor.Hmi.Configurations.UserLevel
{
    public interface IReadOnlyUserLevelService
    {
        bool Exists(int level);
    }
}
