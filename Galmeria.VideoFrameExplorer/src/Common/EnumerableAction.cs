/*
 * Extension that runs an action on every item of a sequence, in enumeration order, returning
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace Galmeria.VideoFrameExplorer.Common
{
    public static class EnumerableAction
    {
        static public void ForAll<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                action(item);
            }
        }
    }
}
