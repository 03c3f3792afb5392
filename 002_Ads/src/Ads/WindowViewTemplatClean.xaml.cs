/*
 * Code-behind for a view-template cleaning panel that passes user input to a
 * ViewTemplateCleanViewModel. Enter in SearchView and clicks on UnUsedCb both reload templates
 * with the model's IsUnUsed flag, XoaClick deletes the selected templates, and a tree click flips
 * selection for the whole selected set. The ViewModel field is filled only by the
 * DataContext-changed handler, so the other handlers need that to have run with a matching
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

namespace Ads
{
    /// <summary>
    /// Interaction logic for WindowViewTemplatClean.xaml
    /// </summary>
    public partial class ViewTemplateCleanControl : UserControl
    {
        public ViewTemplateCleanViewModel ViewModel;
        public ViewTemplateCleanControl()
        {
            InitializeComponent();
            // Theme brushes are taken from SettingBusiness.Color once, when the control is built.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }

        private void SearchView_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (SearchView != null)
            {
                if (e.Key == Key.Return)
                {
                    ViewModel.LoadViewTemplates(ViewModel.IsUnUsed);
                }
            }
        }

        /// <summary>
        /// Every selected item gets the inverse of the first item's IsSelected, so the whole set
        /// moves together. For example, if three items are all unselected, all three become
        /// selected; if only the first is selected, all become unselected.
        /// </summary>
        private void TreeView_OnClickRNV(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedViewTemplatesExtension != null)
            {
                var firstItem = ViewModel.SelectedViewTemplatesExtension.FirstOrDefault();
                if (firstItem != null)
                {
                    bool val = firstItem.IsSelected;
                    foreach (var item in ViewModel.SelectedViewTemplatesExtension)
                    {
                        // A failure setting one item is swallowed so that the loop goes on with
                        // the others.
                        try
                        {
                            item.IsSelected = !val;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.DeleteSelectedViewTemplates();
        }

        private void ViewCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext yields a null ViewModel, while a DataContext of any other type
            // makes this cast throw.
            ViewModel = (ViewTemplateCleanViewModel) DataContext;
        }

        private void UnUsedCb_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadViewTemplates(ViewModel.IsUnUsed);
        }
    }
}
