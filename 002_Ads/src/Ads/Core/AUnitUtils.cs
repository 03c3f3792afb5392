using System;

namespace Ads
{
    /// <summary>Unit conversions. Revit's internal length unit is the foot (304.8 mm).</summary>
    public static class AUnitUtils
    {
        public enum SizeUnits
        {
            Byte, Kb, Mb, Gb, Tb
        }

        private const double MmPerFoot = 304.8;

        private const double Tolerance = 1e-9;

        public static double MmToFeet(this double mm)
        {
            return mm / MmPerFoot;
        }

        public static double FeetToMm(double feet)
        {
            return feet * MmPerFoot;
        }

        public static double FeetToMeter(double feet)
        {
            return feet * MmPerFoot / 1000;
        }

        public static double MeterToFeet(double meter)
        {
            return meter * 1000 / MmPerFoot;
        }

        public static bool AlmostEqualTo(this double value, double other)
        {
            return Math.Abs(value - other) < Tolerance;
        }

        /// <summary>A byte count in the given unit, rounded to 2 decimals.</summary>
        public static double ToSize(double bytes, SizeUnits unit)
        {
            return Math.Round(bytes / Math.Pow(1024, (int)unit), 2);
        }

        public static double ToSize(this long bytes, SizeUnits unit)
        {
            return ToSize((double)bytes, unit);
        }
    }
}
