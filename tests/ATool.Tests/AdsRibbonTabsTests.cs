using System.Linq;
using Ads;
using Autodesk.Windows;
using Xunit;

namespace ATool.Tests
{
    public class AdsRibbonTabsTests
    {
        [Fact]
        public void ListsOnlyAddInTabsAndShowsOrHidesThem()
        {
            var ribbon = ComponentManager.Ribbon = new RibbonControl();
            RibbonTab Tab(string id, bool visible = true)
            {
                var tab = new RibbonTab { Id = id, Title = id, IsVisible = visible };
                ribbon.Tabs.Add(tab);
                return tab;
            }
            Tab("Modify"); Tab("View"); Tab("Manage"); Tab("Systems MEP");
            var ads = Tab("Tools add-in");
            var other = Tab("Other add-in", false);
            var viewModel = new TabVisibleViewModel(new RevitDocument().CommandData.Application);

            Assert.Equal(new[] { "Tools add-in", "Other add-in" }, viewModel.Tabs.Select(t => t.Title));
            Assert.Equal(new[] { false, true }, viewModel.Tabs.Select(t => t.IsHide));
            viewModel.Tabs[0].IsHide = true;
            viewModel.Tabs[1].IsHide = false;
            viewModel.Apply();

            Assert.False(ads.IsVisible);
            Assert.True(other.IsVisible);
        }
    }
}
