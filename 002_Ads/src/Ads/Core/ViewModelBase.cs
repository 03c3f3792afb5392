using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ads
{
    /// <summary>Base of the view models and bindable rows: raises PropertyChanged.</summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Tells the bindings that a property changed ("" or null: all of them).</summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
