using System.Windows;

namespace Ads
{
    public partial class AToolAccountWindow : Window
    {
        public AToolAccountWindow(AToolAccountViewModel viewModel)
        {
            InitializeComponent();
            Icon = new AConstraint(null).IconWindow;
            DataContext = viewModel;
        }
    }
}
