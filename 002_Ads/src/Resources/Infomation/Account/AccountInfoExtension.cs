/*
 * Represents one labelled value row for a bound view, with an icon, a visibility string and a
 * color. The five constructors differ only in how IsVisible and Color are chosen. IsVisible comes
 * from comparing Icon with an encoded literal or from a bool. Color comes from UpdateColor, from
 * an argument, or from the business-status rules. Only Value and Color raise change notifications,
 * so later changes to Type, Icon or IsVisible do not reach bindings.
 */
using System;
using System.Text;

namespace Ads;

public class AccountInfoExtension : ViewModelBase
{
    private string _value;

    private string _color;

    public string Type { get; set; }

    public string Value
    {
        get => _value;
        set
        {
            _value = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public string Icon { get; set; }

    public string Color
    {
        get => _color;
        set
        {
            _color = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public string IsVisible { get; set; }

    /// <summary>
    /// Field initialisers run before any constructor body, so this text is looked up once per
    /// instance, in whatever language AToolLanguage has at creation time.
    /// </summary>
    public string MuaGh { get; set; } = AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("")));

    public AccountInfoExtension(string type, string value, string icon)
    {
        Type = type;
        Value = value;
        Icon = icon;
        // Icon must be non-null here and in every other constructor that tests it, because Equals
        // is called on it.
        if (Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))))
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        // Color is derived from Value and Icon, so both must be set before this call.
        UpdateColor();
    }

    public AccountInfoExtension(string type, string value, string icon, bool isVisible)
    {
        Type = type;
        Value = value;
        Icon = icon;
        if (isVisible)
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        UpdateColor();
    }

    /// <summary>
    /// Takes the caller's color as given and skips UpdateColor.
    /// </summary>
    public AccountInfoExtension(string type, string value, string icon, bool isVisible, string color)
    {
        Type = type;
        Value = value;
        Icon = icon;
        if (isVisible)
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        Color = color;
    }

    /// <summary>
    /// Color is set only when isBusinessStatus is true and one of the three Icon and Value pairs
    /// matches; otherwise it stays null.
    /// </summary>
    public AccountInfoExtension(string type, string value, string icon, bool isVisible, bool isBusinessStatus)
    {
        Type = type;
        Value = value;
        Icon = icon;
        if (isVisible)
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        if (isBusinessStatus)
        {
            // The later two tests compare Value with localised text, so they match only if Value
            // was produced in the language active when this object is created.
            if (Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))))
            {
                Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            }
            else if (Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("")))))
            {
                Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            }
            else if (Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("")))))
            {
                Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            }
        }
    }

    /// <summary>
    /// Chooses IsVisible like the three-argument constructor but takes an explicit color instead of
    /// calling UpdateColor.
    /// </summary>
    public AccountInfoExtension(string type, string value, string icon, string color)
    {
        Type = type;
        Value = value;
        Icon = icon;
        if (Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))))
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else
        {
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        Color = color;
    }

    /// <summary>
    /// Tests run in order and the first match wins. A match on Value alone comes first, then four
    /// Icon and Value pairs, and any other combination takes the final default color. Value and
    /// Icon must be non-null, or Equals throws. The Value setter does not call this method, so a
    /// caller that changes Value later must call it again to keep Color in step.
    /// </summary>
    internal void UpdateColor()
    {
        if (Value.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))))
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else if ((Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")))))
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else if ((Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")))))
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else if ((Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")))))
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else if (Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))))
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else if ((Icon.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))) && Value.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("")))))
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
    }
}
