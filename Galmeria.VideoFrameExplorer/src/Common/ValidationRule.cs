/*
 * Builds validation rules that pair a message with a deferred check; each factory wraps a value
 * getter, so the check reads the current value every time it runs.
 */
using System;
using System.IO;

namespace Galmeria.VideoFrameExplorer.Common
{
    public class ValidationRule
    {
        /// <summary>
        /// Private, so rules come only from the static factories below.
        /// </summary>
        private ValidationRule(string errorMessage, Func<bool> checkRule)
        {
            ErrorMessage = errorMessage;
            CheckRule = checkRule;
        }

        public string ErrorMessage { get; private set; }
        public Func<bool> CheckRule { get; private set; }

        static public ValidationRule GetImageWidthValidation(Func<int> getWidth)
        {
            return new ValidationRule("Image Width should be between 50 and 3000", () =>
            {
                int width = getWidth();
                // Bounds are inclusive: 50 and 3000 pass, 49 and 3001 fail.
                return width >= 50 && width <= 3000;
            });
        }

        static public ValidationRule GetRowsValidation(Func<int> getRows)
        {
            return new ValidationRule("Row count should be between 1 and 100", () =>
            {
                int rows = getRows();
                return rows >= 1 && rows <= 100;
            });
        }

        static public ValidationRule GetColumnsValidation(Func<int> getColumns)
        {
            return new ValidationRule("Column count should be between 1 and 30", () =>
            {
                int columns = getColumns();
                return columns >= 1 && columns <= 30;
            });
        }

        static public ValidationRule GetFilePathValidation(Func<string> getFilePath)
        {
            return new ValidationRule("Error", () =>
            {
                // File.Exists yields false rather than throwing for a null, empty or malformed
                // path, so such input fails the rule.
                return File.Exists(getFilePath());
            });
        }
    }
}
