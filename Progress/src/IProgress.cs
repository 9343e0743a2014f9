using System;

namespace Progress
{
    /// <summary>Defines a progress handler that receives updates of T progress updates.</summary>
    /// <typeparam name="T">Specifies the type of the progress updates.</typeparam>
    public interface IProgress<in T>
    {
        /// <summary>Reports a progress update.</summary>
        /// <param name="value">The value of the updated progress.</param>
        void Report(T value);
    }
}
