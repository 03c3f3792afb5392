using System;

namespace TELRANOR
{
    public static class GDUnitUtils
    {
        public enum SizeUnits
        {
            Byte, Kb, Mb, Gb, Tb
        }

        /// <summary>Bytes in the given unit, rounded to 2 decimals.</summary>
        public static string ToSize(double value, SizeUnits unit)
        {
            return (value / Math.Pow(1024, (int)unit)).ToString("0.00");
        }
    }
}
