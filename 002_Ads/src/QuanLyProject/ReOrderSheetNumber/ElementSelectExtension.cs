/*
 * Bindable summary of one element: its category, the category's name, and its writable parameters
 * sorted by definition name, for a list to choose from.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads;

public class ElementSelectExtension : ViewModelBase
{
    public ElementSelectExtension(Element element)
    {
        Category = element.Category;
        CategoryName = Category.Name;
        // Read-only parameters are dropped and the rest are ordered by name, so the list offers
        // only parameters a value can be written to.
        var parameters = ParameterUtils.GetElementParameters(element, true)
            .Where(p => !p.IsReadOnly).OrderBy(p => p.Definition.Name).ToList();
        AllParameter = new ObservableCollection<Parameter>(parameters);
    }

    private Category _category;
    private string _categoryName;
    public Category Category
    {
        get => _category;
        set { _category = value; OnPropertyChanged(EncodeHelper.Base64DecryptFromString("Q2F0ZWdvcnk=")); }
    }
    public string CategoryName
    {
        get => _categoryName;
        set { _categoryName = value; OnPropertyChanged(EncodeHelper.Base64DecryptFromString("Q2F0ZWdvcnlOYW1l")); }
    }
    public ObservableCollection<Parameter> AllParameter { get; set; } = new();
}
