/*
 * Declares the static class PathConstants, which has no members of its own.
 */
namespace FenviDor
{
    public static class PathConstants
    {
    }

}
