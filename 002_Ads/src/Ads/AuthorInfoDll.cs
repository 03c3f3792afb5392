namespace Ads
{
    /// <summary>The author shown in the title of the windows.</summary>
    public static class AuthorInfoDll
    {
        public static string GetAuthorName() => "ATool";
    }
}
