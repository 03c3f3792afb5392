/*
 * Plain holder for lintel settings: a radio-button index, a category string, a link flag and an
 * extension string, with an empty constructor as well.
 */
using System;

namespace Ads
{
	public class SettingLintel
	{
		public int Index { get; set; }
		public string Category { get; set; }
		public bool IsLinkChecked { get; set; }
		public string Extension { get; set; }

		public SettingLintel(int radioButtonIndex, string category, bool isLinkChecked, string extension)
		{
			Index = radioButtonIndex;
			Category = category;
			IsLinkChecked = isLinkChecked;
			Extension = extension;
		}

		public SettingLintel()
		{
		}
	}
}
