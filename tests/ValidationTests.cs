/*
 * Exercises Validator with the image width, row, column and file path rules, using this class's
 * own properties as the validated members. Each Validate call reads the property through its
 * lambda and runs the registered rule. It then records or clears a failure message, which the
 * indexer returns by property name. The tests pin the inclusive ranges, the messages, how a
 * failure is replaced and then cleared, and the existence check on file paths.
 */
using System.IO;
using Galmeria.VideoFrameExplorer.Common;
using Xunit;

namespace Galmeria.VideoFrameExplorer.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so failures recorded by one test never carry
        /// into another.
        /// </summary>
        private readonly Validator validator = new Validator();

        public ValidationTests()
        {
            // Registered as the New, Home and Settings view models register them.
            validator.RegisterRule(() => ImageWidth, ValidationRule.GetImageWidthValidation);
            validator.RegisterRule(() => RowCount, ValidationRule.GetRowsValidation);
            validator.RegisterRule(() => ColumnCount, ValidationRule.GetColumnsValidation);
            validator.RegisterRule(() => FilePath, ValidationRule.GetFilePathValidation);
        }

        public int ImageWidth { get; set; }
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public string FilePath { get; set; }

        [Fact]
        public void BoundsAreInclusive()
        {
            // Lower bounds: a width of 50, one row and one column all pass.
            ImageWidth = 50;
            RowCount = 1;
            ColumnCount = 1;
            Assert.True(validator.Validate(() => ImageWidth));
            Assert.True(validator.Validate(() => RowCount));
            Assert.True(validator.Validate(() => ColumnCount));

            ImageWidth = 3000;
            RowCount = 100;
            ColumnCount = 30;
            Assert.True(validator.Validate(() => ImageWidth));
            Assert.True(validator.Validate(() => RowCount));
            Assert.True(validator.Validate(() => ColumnCount));

            // One past each bound: a width of 3001, zero rows and 31 columns all fail.
            ImageWidth = 3001;
            RowCount = 0;
            ColumnCount = 31;
            Assert.False(validator.Validate(() => ImageWidth));
            Assert.False(validator.Validate(() => RowCount));
            Assert.False(validator.Validate(() => ColumnCount));
            Assert.Equal("Row count should be between 1 and 100", validator["RowCount"]);
            Assert.Equal("Column count should be between 1 and 30", validator["ColumnCount"]);
        }

        [Fact]
        public void AFailureIsReportedUntilAValidValueClearsIt()
        {
            ImageWidth = 49;
            Assert.False(validator.Validate(() => ImageWidth));
            // After a failed Validate, the failure can be queried by name, and
            // WasAnyValidationFailed is true until the failure is cleared.
            Assert.True(validator.IsValidationFailed("ImageWidth"));
            Assert.Equal("Image Width should be between 50 and 3000", validator["ImageWidth"]);
            Assert.True(validator.WasAnyValidationFailed());

            // A second failure replaces the first instead of throwing on the same key.
            Assert.False(validator.Validate(() => ImageWidth));

            // Revalidating at the bound of 50 removes the entry, so with no other rule failed,
            // WasAnyValidationFailed becomes false.
            ImageWidth = 50;
            Assert.True(validator.Validate(() => ImageWidth));
            Assert.False(validator.IsValidationFailed("ImageWidth"));
            Assert.False(validator.WasAnyValidationFailed());
        }

        [Fact]
        public void TheFilePathMustNameAnExistingFile()
        {
            FilePath = Path.GetTempFileName();
            try
            {
                Assert.True(validator.Validate(() => FilePath));
            }
            finally
            {
                // Deleting the temporary file leaves FilePath naming a file that no longer exists,
                // which sets up the failure check below.
                File.Delete(FilePath);
            }

            Assert.False(validator.Validate(() => FilePath));
            Assert.Equal("Error", validator["FilePath"]);
        }
    }
}
