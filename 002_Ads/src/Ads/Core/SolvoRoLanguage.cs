namespace Ads
{
    /// <summary>The same texts as AToolLanguage; a number key is looked up as "0x" and 8 hex digits.</summary>
    public class SolvoRoLanguage
    {
        public SolvoRoLanguage(AConstraint constraint)
        {
            _ = new AToolLanguage(constraint);
        }

        public static string GetString(string key)
        {
            return AToolLanguage.GetString(key);
        }

        public static string GetString(uint key)
        {
            return AToolLanguage.GetString("0x" + key.ToString("X8"));
        }
    }
}
