/*
 * Declares an empty internal class in the Common namespace with no members.
 */
using Video;
using System.Windows;
using Progress;


namespace Common
{
    class IVideoFileService
    {
    }
}
