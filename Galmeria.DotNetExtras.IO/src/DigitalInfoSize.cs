using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Galmeria.DotNetExtras.IO
{
    /// <summary>
    /// Enum, that contains the digital storage units in bytes
    /// </summary>
    public enum DigitalInfoUnit : ulong
    {
        /// <summary>
        /// 1 byte = 8 bit
        /// </summary>
        Byte = 1,

        /// <summary>
        /// 1 kilobyte = 1024 byte
        /// </summary>
        Kilobyte = 1024,

        /// <summary>
        /// 1 megabyte = 1048576 byte
        /// </summary>
        Megabyte = Kilobyte * 1024,

        /// <summary>
        /// 1 gigabyte = 1073741824 byte
        /// </summary>
        Gigabyte = Megabyte * 1024,    

        /// <summary>
        /// 1 terabyte = 1099511627776 byte
        /// </summary>
        Terabyte = Gigabyte * 1024,

        /// <summary>
        /// 1 petabyte = 1125899906842624 byte
        /// </summary>
        Petabyte = Terabyte * 1024
    }

    /// <summary>
    /// The formatter of digital size
    /// </summary>
    public class DigitalInfoSizeFormat : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Default pattern prints the value with at most two decimals, then the unit name through
        /// the "u" format handled below; 1.5 MB prints as "1.5 MB".
        /// </summary>
        public DigitalInfoSizeFormat()
        {
            DefaultSizePattern = "{0:#0.##} {0:u}";
            ByteName = "byte(s)";
            KilobyteName = "KB";
            MegabyteName = "MB";
            GigabyteName = "GB";
            TerabyteName = "TB";
            PetabyteName = "PB";
        }

        /// <summary>
        /// Returning itself only for ICustomFormatter makes String.Format route every placeholder
        /// through Format below.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }

        /// <exception cref="FormatException"><paramref name="format" /> is not a valid format string.</exception>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            string outputValue = String.Empty;
            // Arguments that are not DigitalInfoSize are formatted normally, so the same provider
            // can serve mixed placeholder lists.
            if (arg == null || arg.GetType() != typeof(DigitalInfoSize))
            {
                try
                {
                    outputValue = HandleOtherFormats(format, arg);
                }
                catch (FormatException e)
                {
                    // Wraps the inner error so the message names the format string that was
                    // rejected.
                    throw new FormatException(String.Format("The format of '{0}' is invalid.", format), e);
                }
            }
            else
            {
                DigitalInfoSize size = (DigitalInfoSize)arg;
                if (String.IsNullOrEmpty(format))
                {
                    // The default pattern is formatted with this same provider, so its "{0:u}" and
                    // "{0:#0.##}" placeholders call back into this method with the size as
                    // argument.
                    return String.Format(this, DefaultSizePattern, arg);
                }
                else
                {
                    // "u" or "U" yields the unit name; any unit not matched by the checks below
                    // falls through to the petabyte name.
                    if (format.ToUpper(CultureInfo.InvariantCulture) == "U")
                    {
                        if (size.Unit == DigitalInfoUnit.Byte)
                        {
                            return ByteName;
                        }

                        if (size.Unit == DigitalInfoUnit.Kilobyte)
                        {
                            return KilobyteName;
                        }

                        if (size.Unit == DigitalInfoUnit.Megabyte)
                        {
                            return MegabyteName;
                        }

                        if (size.Unit == DigitalInfoUnit.Gigabyte)
                        {
                            return GigabyteName;
                        }

                        if (size.Unit == DigitalInfoUnit.Terabyte)
                        {
                            return TerabyteName;
                        }

                        return PetabyteName;
                    }
                    else
                    {
                        try
                        {
                            // Every other format string applies to the numeric Value in its
                            // current unit, using the current culture, not to the byte count.
                            outputValue = HandleOtherFormats(format, size.Value);
                        }
                        catch (FormatException e)
                        {
                            throw new FormatException(String.Format("The format of '{0}' is invalid.", format), e);
                        }
                    }
                }
            }

            return outputValue;
        }

        private string HandleOtherFormats(string format, object arg)
        {
            if (arg is IFormattable)
            {
                // Current culture decides the decimal separator, so 1.5 may print as "1,5".
                return ((IFormattable)arg).ToString(format, CultureInfo.CurrentCulture);
            }
            else if (arg != null)
            {
                return arg.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Default size pattern: "{0:#0.##} {0:u}"
        /// </summary>
        public string DefaultSizePattern { get; set; }

        /// <summary>
        /// Name of byte unit. Default: "byte(s)"
        /// </summary>
        public string ByteName { get; set; }

        /// <summary>
        /// Name of kilobyte unit. Default: "KB"
        /// </summary>
        public string KilobyteName { get; set; }

        /// <summary>
        /// Name of megabyte unit. Default: "MB"
        /// </summary>
        public string MegabyteName { get; set; }

        /// <summary>
        /// Name of gigabyte unit. Default: "GB"
        /// </summary>
        public string GigabyteName { get; set; }

        /// <summary>
        /// Name of terabyte unit. Default: "TB"
        /// </summary>
        public string TerabyteName { get; set; }

        /// <summary>
        /// Name of petabyte unit. Default: "PB"
        /// </summary>
        public string PetabyteName { get; set; }
    }

    /// <summary>
    /// The class, that shows the amount of memory using different storage devices.
    /// </summary>
    public class DigitalInfoSize : IFormattable
    {
        /// <summary>
        /// A single shared formatter backs every ToString call that passes no provider; replacing
        /// Formatter affects all instances.
        /// </summary>
        static DigitalInfoSize()
        {
            Formatter = new DigitalInfoSizeFormat();
        }

        private DigitalInfoSize()
        {
            Value = 0M;
            Unit = DigitalInfoUnit.Byte;
            ByteSize = 0M;
        }

        /// <summary>
        /// ByteSize is kept alongside Value so conversions always start from bytes; 2 KB stores
        /// Value 2 and ByteSize 2048.
        /// </summary>
        private DigitalInfoSize(decimal value, DigitalInfoUnit unit)
        {
            Value = value;
            Unit = unit;
            ByteSize = (decimal)unit * value;
        }

        /// <summary>
        /// Create digital storage size from amount of bytes
        /// </summary>
        /// <param name="byteSize">Amount of bytes</param>
        /// <returns>Digital storage size in bytes</returns>
        public static DigitalInfoSize FromBytes(decimal byteSize)
        {
            return new DigitalInfoSize(byteSize, DigitalInfoUnit.Byte);
        }

        /// <summary>
        /// Create digital storage size from amount of kilobytes
        /// </summary>
        /// <param name="kilobyteSize">Amount of kilobytes</param>
        /// <returns>Digital storage size in kilobytes</returns>
        public static DigitalInfoSize FromKilobytes(decimal kilobyteSize)
        {
            return new DigitalInfoSize(kilobyteSize, DigitalInfoUnit.Kilobyte);
        }

        /// <summary>
        /// Create digital storage size from amount of megabytes
        /// </summary>
        /// <param name="megabyteSize">Amount of megabytes</param>
        /// <returns>Digital storage size in megabytes</returns>
        public static DigitalInfoSize FromMegabytes(decimal megabyteSize)
        {
            return new DigitalInfoSize(megabyteSize, DigitalInfoUnit.Megabyte);
        }

        /// <summary>
        /// Create digital storage size from amount of gigabytes
        /// </summary>
        /// <param name="gigabyteSize">Amount of gigabytes</param>
        /// <returns>Digital storage size in gigabytes</returns>
        public static DigitalInfoSize FromGigabytes(decimal gigabyteSize)
        {
            return new DigitalInfoSize(gigabyteSize, DigitalInfoUnit.Gigabyte);
        }

        /// <summary>
        /// Create digital storage size from amount of terabytes
        /// </summary>
        /// <param name="terabyteSize">Amount of terabytes</param>
        /// <returns>Digital storage size in terabytes</returns>
        public static DigitalInfoSize FromTerabytes(decimal terabyteSize)
        {
            return new DigitalInfoSize(terabyteSize, DigitalInfoUnit.Terabyte);
        }

        /// <summary>
        /// Create digital storage size from amount of petabytes
        /// </summary>
        /// <param name="petabyteSize">Amount of petabytes</param>
        /// <returns>Digital storage size in petabytes</returns>
        public static DigitalInfoSize FromPetabytes(decimal petabyteSize)
        {
            return new DigitalInfoSize(petabyteSize, DigitalInfoUnit.Petabyte);
        }

        /// <summary>
        /// Create digital storage size from amount of bytes 
        /// and then change it to the size with unit of unit from
        /// the highest to the lowest size unit
        /// </summary>
        /// <param name="byteSize">Byte size</param>
        /// <returns>Digital storage size with unit of the highest to the lowest size unit</returns>
        public static DigitalInfoSize FromBytesToUnitWithShortestSize(decimal byteSize)
        {
            return FromBytes(byteSize).ToUnitWithShortestSize();            
        }

        /// <summary>
        /// The format in which digital size is stored
        /// </summary>
        public static IFormatProvider Formatter { get; set; }

        /// <summary>
        /// Byte size. Byte is the smallest digital storage unit.
        /// </summary>
        private decimal ByteSize { get; set; }

        /// <summary>
        /// The value of digital storage size
        /// </summary>
        public decimal Value { get; private set; }

        /// <summary>
        /// Current digital size unit
        /// </summary>
        public DigitalInfoUnit Unit { get; private set; }

        private DigitalInfoSize ToUnit(DigitalInfoUnit unit)
        {
            DigitalInfoSize retSize = new DigitalInfoSize();
            retSize.Unit = unit;
            // Decimal division keeps fractions; 1536 bytes to kilobytes gives Value 1.5.
            retSize.Value = this.ByteSize / (decimal)unit;
            retSize.ByteSize = this.ByteSize;

            return retSize;
        }

        /// <summary>
        /// Change digital storage size to the unit (value)
        /// from highest to the lowest unit
        /// </summary>
        /// <returns>Digital info size from highest to the lowest size unit</returns>
        public DigitalInfoSize ToUnitWithShortestSize()
        {
            // Checked from the largest unit down, so the first unit not larger than the byte count
            // wins; 1536 bytes gives 1.5 KB.
            foreach (var unit in new List<DigitalInfoUnit> { 
                DigitalInfoUnit.Petabyte, 
                DigitalInfoUnit.Terabyte, 
                DigitalInfoUnit.Gigabyte,
                DigitalInfoUnit.Megabyte, 
                DigitalInfoUnit.Kilobyte 
                })
            {
                decimal unitByteSize = (decimal)unit;
                // Sizes below one kilobyte, including zero and negative sizes, match no unit and
                // end up in bytes.
                if (this.ByteSize >= unitByteSize)
                {
                    return new DigitalInfoSize() { Unit = unit, Value = (this.ByteSize / unitByteSize), ByteSize = this.ByteSize };
                }
            }

            return this.ToBytes();
        }

        /// <summary>
        /// Change digital storage size to bytes (value)
        /// </summary>
        /// <returns>Digital storage size in bytes</returns>
        public DigitalInfoSize ToBytes()
        {
            return new DigitalInfoSize()
            {
                Unit = DigitalInfoUnit.Byte,
                Value = ByteSize,
                ByteSize = ByteSize
            };
        }

        /// <summary>
        /// Change digital storage size to kilobytes
        /// </summary>
        /// <returns>Digital storage size in kilobytes</returns>
        public DigitalInfoSize ToKilobytes()
        {
            return ToUnit(DigitalInfoUnit.Kilobyte);
        }

        /// <summary>
        /// Change digital storage size to megabytes
        /// </summary>
        /// <returns>Digital storage size in megabytes</returns>
        public DigitalInfoSize ToMegabytes()
        {
            return ToUnit(DigitalInfoUnit.Megabyte);
        }

        /// <summary>
        /// Change digital storage size to gigabytes
        /// </summary>
        /// <returns>Digital storage size in gigabytes</returns>
        public DigitalInfoSize ToGigabytes()
        {
            return ToUnit(DigitalInfoUnit.Gigabyte);
        }

        /// <summary>
        /// Change digital storage size to terabytes
        /// </summary>
        /// <returns>Digital storage size in terabytes</returns>
        public DigitalInfoSize ToTerabytes()
        {
            return ToUnit(DigitalInfoUnit.Terabyte);
        }

        /// <summary>
        /// Change digital storage size to petabytes
        /// </summary>
        /// <returns>Digital storage size in petabytes</returns>
        public DigitalInfoSize ToPetabytes()
        {
            return ToUnit(DigitalInfoUnit.Petabyte);
        }

        public static DigitalInfoSize operator +(DigitalInfoSize x1, DigitalInfoSize x2)
        {
            // Operands must share a unit, even though the arithmetic itself runs on byte counts;
            // the result keeps the left operand's unit.
            if (x1.Unit != x2.Unit)
            {
                throw new Exception("Digital size is not the same unit");
            }

            // 1 KB plus 512 bytes would be rejected, but 1 KB plus 1 KB gives ByteSize 2048 and
            // Value 2.
            return DigitalInfoSize.FromBytes(x1.ByteSize + x2.ByteSize).ToUnit(x1.Unit);
        }

        public static DigitalInfoSize operator -(DigitalInfoSize x1, DigitalInfoSize x2)
        {
            if (x1.Unit != x2.Unit)
            {
                throw new Exception("Digital size is not the same unit");
            }

            return DigitalInfoSize.FromBytes(x1.ByteSize - x2.ByteSize).ToUnit(x1.Unit);
        }

        public static DigitalInfoSize operator /(DigitalInfoSize x1, DigitalInfoSize x2)
        {
            if (x1.Unit != x2.Unit)
            {
                throw new Exception("Digital size is not the same unit");
            }

            // Dividing byte counts gives a plain ratio, which is then treated as a byte count; 2
            // KB divided by 1 KB yields 1 byte shown as about 0.00098 KB. A zero right operand
            // throws DivideByZeroException.
            return DigitalInfoSize.FromBytes(x1.ByteSize / x2.ByteSize).ToUnit(x1.Unit);
        }

        public static DigitalInfoSize operator *(DigitalInfoSize x1, DigitalInfoSize x2)
        {
            if (x1.Unit != x2.Unit)
            {
                throw new Exception("Digital size is not the same unit");
            }

            // Multiplying byte counts squares the unit; 2 KB times 2 KB gives 4194304 bytes, or
            // 4096 KB. Large sizes can throw OverflowException from decimal.
            return DigitalInfoSize.FromBytes(x1.ByteSize * x2.ByteSize).ToUnit(x1.Unit);
        }

        public override string ToString()
        {
            return ToString(null, Formatter);
        }

        public string ToString(string format)
        {
            return ToString(format, Formatter);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        /// <summary>
        /// A null provider, or one that does not supply a DigitalInfoSizeFormat, such as a culture,
        /// falls back to the static Formatter, and an empty format becomes "{0}",
        /// which sends this object through the provider with no format and so uses its default
        /// pattern.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (formatProvider == null || !(formatProvider.GetFormat(typeof(ICustomFormatter)) is DigitalInfoSizeFormat))
            {
                formatProvider = Formatter;
            }

            if (String.IsNullOrEmpty(format))
            {
                format = "{0}";
            }

            // Here format is a whole composite pattern such as "{0:#0.0} {0:u}", not a single
            // format specifier as in IFormattable.
            return String.Format(formatProvider, format, this);
        }
    }
}
