namespace Ads
{
    /// <summary>One tool of an account's usage: its ribbon name and how often the account used it.</summary>
    public class ToolExtension
    {
        public string Name { get; }

        public int Count { get; }

        public ToolExtension(ItemRibbonExtension item, int count)
        {
            Name = item.NameTreeView;
            Count = count;
        }
    }
}
