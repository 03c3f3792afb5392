/*
 * Describes one Drive account row. The constructor derives a rounded usage percentage from the
 * used value and Maximum, and a parenthesised size label whose unit depends on how large the value
 * is. Number keeps the number the caller passed.
 */
using System;
using System.Windows;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Drawing.Imaging;
using System.Data.Common;
using System.Windows.Controls;

namespace Ads
{
    public class GoogleDriveExtension: ViewModelBase
	{
        private string _driveEmail;
        public string DriveEmail { get => _driveEmail; set { _driveEmail = value; OnPropertyChanged("DriveEmail"); } }

		private double _valueUsed;
		public double ValueUsed { get => _valueUsed; set { _valueUsed = value; OnPropertyChanged("ValueUsed"); } }

		private double _percentDouble;
		public double PercentDouble { get => _percentDouble; set { _percentDouble = value; OnPropertyChanged("PercentDouble"); } }

		private string _percent;
		public string Percent { get => _percent; set { _percent = value; OnPropertyChanged("Percent"); } }

		private string _mbValue;
		public string MbValue { get => _mbValue; set { _mbValue = value; OnPropertyChanged("MbValue"); } }

		public int Number { get; set; }

		/// <summary>
		/// The constructor reads this as the divisor for the percentage, so only the initializer
		/// value takes part, and changes made after construction do not update Percent.
		/// </summary>
		public double Maximum { get; set; } = 15032385536;

		public GoogleDriveExtension(string driveEmail, long valueUsed, int number)
		{
			DriveEmail = driveEmail;
			ValueUsed = valueUsed;
			// The result is rounded to a whole percent: a used value of 7516192768 gives 50 and
			// Percent "50%". Values above Maximum give more than 100.
			PercentDouble = Math.Round(ValueUsed / Maximum * 100);
			Percent = PercentDouble.ToString() + "%";
			// Values above 1073741824 are converted with the Gb unit and all others with the Mb
			// unit, and each label is wrapped in parentheses.
			if (valueUsed > 1073741824)
			{
				MbValue = "(" + AUnitUtils.ToSize(valueUsed, AUnitUtils.SizeUnits.Gb).ToString() + " Gb)";
			}
			else
			{
				MbValue = "(" + AUnitUtils.ToSize(valueUsed, AUnitUtils.SizeUnits.Mb).ToString() + " Mb)";
			}
			Number = number;
        }
	}
}
