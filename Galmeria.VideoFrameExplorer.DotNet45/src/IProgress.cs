/*
 * Declares a contravariant progress contract that EventProgress implements explicitly.
 */
namespace Galmeria.VideoFrameExplorer.DotNet45
{
    public interface IProgress<in T>
    {
        void Report(T value);
    }
}
