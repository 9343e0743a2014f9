using System.IO;

namespace Galmeria.DotNetExtras.IO
{
    /// <summary>
    /// Extension methods on string; CombineAsPath lets a path be joined fluently onto another one.
    /// </summary>
    public static class Extensions
    {
        #region Path
        #region Combine
        /// <summary>
        /// Polaczenie ciagu znakow z kolejnymi sciezkami
        /// </summary>
        /// <param name="path">Ciag znakow</param>
        /// <param name="paths">Tablica kolejnych sciezek</param>
        /// <returns>Lancuch znakow zawierajacy polaczenie ciagu znakow z kolejnymi sciezkami</returns>
        public static string CombineAsPath(this string path, params string[] paths)
        {
            // Builds one array with the base path first so a single Path.Combine call joins
            // everything; the params array length of 0 gives just the base path.
            string[] sum = new string[paths.Length + 1];
            sum[0] = path;
            for (int i = 0; i < paths.Length; i++)
            {
                sum[i + 1] = paths[i];
            }

            // Path.Combine drops everything before any later element that is rooted, so combining
            // "C:\a" with "\b" gives "\b".
            return Path.Combine(sum);
        }
        #endregion Combine
        #endregion Path
    }
}
