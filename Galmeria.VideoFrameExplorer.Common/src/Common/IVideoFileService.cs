/*
 * Declares an internal class with no members.
 */
namespace Common
{
    class IVideoFileService
    {
    }
}
