using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Ads
{
    /// <summary>Visible when the value is a non-empty text.</summary>
    public class ViewConvertorVis : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    /// <summary>Visible when the value is empty (a hint shown over an empty box).</summary>
    public class EmptyConvertorVis : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value?.ToString()) ? Visibility.Visible : Visibility.Collapsed;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? Visibility.Visible : Visibility.Collapsed;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Visibility v && v == Visibility.Visible;
    }

    public class OppositeBoolToVisConvetor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? Visibility.Collapsed : Visibility.Visible;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Visibility v && v != Visibility.Visible;
    }

    /// <summary>Visible when the list has items.</summary>
    public class ListObjToVisConvetor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is System.Collections.IEnumerable list && list.GetEnumerator().MoveNext() ? Visibility.Visible : Visibility.Collapsed;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    /// <summary>An image path that does not exist gives no image instead of an error.</summary>
    public class AToolNullImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string path && System.IO.File.Exists(path) ? path : null;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    /// <summary>Attached AccentColor: the colour name becomes the element's PrimaryHueMidBrush.</summary>
    public static class MudThemeExtention
    {
        public static readonly DependencyProperty AccentColorProperty = DependencyProperty.RegisterAttached(
            "AccentColor", typeof(string), typeof(MudThemeExtention), new PropertyMetadata(null, OnAccentColorChanged));

        public static string GetAccentColor(DependencyObject element) => (string)element.GetValue(AccentColorProperty);
        public static void SetAccentColor(DependencyObject element, string value) => element.SetValue(AccentColorProperty, value);

        private static void OnAccentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element && e.NewValue is string color && !string.IsNullOrEmpty(color))
                element.Resources["PrimaryHueMidBrush"] = new BrushConverter().ConvertFromString(color);
        }
    }
}
