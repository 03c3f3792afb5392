// Stand-in: the first commit hides some of its own texts as Base64 literals handed to this helper. This stand-in
// decodes nothing: it answers one fixed placeholder for every argument, so the texts stay hidden.
namespace Ads
{
    public static class EncodeHelper
    {
        /// <summary>The fixed placeholder, whatever the argument.</summary>
        public static string Base64DecryptFromString(string base64)
        {
            return "(encoded text)";
        }
    }
}
