namespace Ads
{
    /// <summary>The author shown in the title of the tool windows.</summary>
    public static class AuthorInfoDll
    {
        public static string GetAuthorName() => "ATool";
    }
}
