/*
 * Holds one settable boolean status; the parameterless constructor leaves it false.
 */
namespace Ads
{
    public class ColorTabSetting
    {
        public bool ColorTabStatus { get; set; }

        public ColorTabSetting(bool colorTabStatus)
        {
            ColorTabStatus = colorTabStatus;
        }

        public ColorTabSetting()
        {
        }
    }
}
