using System.Globalization;
using System.Text;

namespace Ads
{
    /// <summary>Text helpers of the family hub and the legend's parameter search.</summary>
    public static class OnlineFamilyLib
    {
        /// <summary>The text without Vietnamese accents (đ → d), for accent-insensitive search.</summary>
        public static string NormalizeText(string text)
        {
            var builder = new StringBuilder();
            foreach (var c in (text ?? "").Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(c == 'đ' ? 'd' : c == 'Đ' ? 'D' : c);
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
