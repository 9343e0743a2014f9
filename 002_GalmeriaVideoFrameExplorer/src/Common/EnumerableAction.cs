using System;
using System.Collections.Generic;

namespace Galmeria.VideoFrameExplorer.Common
{
    public class EnumerableAction
    {
        /// <summary>
        /// Runs the action eagerly for each item in order; an exception stops the loop there.
        /// </summary>
        static public void ForAll<T>(IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                action(item);
            }
        }
    }
}
