/*
 * Holds one license offer for binding in a view. The constructor sets the tier name, month count,
 * unit price and unit, and derives a numeric type code from the tier name and a formatted price
 * label. Each setter raises a property-change notification. GetCost is called afterwards to
 * multiply the unit price by a quantity, and for business offers also by a user count. It stores
 * the raw total in CostNumberQr and a formatted string with the unit in Cost.
 */
namespace Ads;

public class LicenseTypeExtension : ViewModelBase
{
    private string _typeName;
    private int _monthNumber;
    private string _cost;
    private double _costNumber;
    private string _unit;
    private string _costName;
    private string _type;
    private double _costNumberQr;
    public string TypeName
    {
        get => _typeName;
        set
        {
            _typeName = value;
            // Maps a known tier name to its type code, e.g. "BASIC" sets Type to "2". Matching is
            // case-sensitive, and an unlisted name leaves Type at its previous value, which is
            // null on the first set.
            switch (TypeName)
            {
                case "TRIAL":
                    Type = "1";
                    break;
                case "BASIC":
                    Type = "2";
                    break;
                case "PROFESSIONAL":
                    Type = "3";
                    break;
                case "OPERATION":
                    Type = "99";
                    break;
            }
            OnPropertyChanged(nameof(TypeName));
        }
    }

    public string Type
    {
        get => _type;
        set
        {
            _type = value;
            OnPropertyChanged(nameof(Type));
        }
    }

    public int MonthNumber
    {
        get => _monthNumber;
        set
        {
            _monthNumber = value;
            OnPropertyChanged(nameof(MonthNumber));
        }
    }

    public string Cost
    {
        get => _cost;
        set
        {
            _cost = value;
            OnPropertyChanged(nameof(Cost));
        }
    }

    public string CostName
    {
        get => _costName;
        set
        {
            _costName = value;
            OnPropertyChanged(nameof(CostName));
        }
    }

    public double CostNumber
    {
        get => _costNumber;
        set
        {
            _costNumber = value;
            OnPropertyChanged(nameof(CostNumber));
        }
    }
    
    public double CostNumberQr
    {
        get => _costNumberQr;
        set
        {
            _costNumberQr = value;
            OnPropertyChanged(nameof(CostNumberQr));
        }
    }

    public string Unit
    {
        get => _unit;
        set
        {
            _unit = value;
            OnPropertyChanged(nameof(Unit));
        }
    }

    public LicenseTypeExtension(string typeName, int monthNumber, double cost, string unit, bool isBusiness = false)
    {
        TypeName = typeName;
        MonthNumber = monthNumber;
        CostNumber = cost;
        Unit = unit;
        if (isBusiness)
        {
            // Business offers rewrite the unit label by replacing the "Tháng" literal with
            // "Người/Tháng". CostName below is built from the unit argument, so only Unit carries
            // the replaced text.
            Unit = Unit.Replace("Tháng", "Người/Tháng");
        }
        // The "0,0" format adds group separators and forces at least two digits, e.g. 150000
        // becomes "150,000" (separator per current culture) and 5 becomes "05".
        CostName = $"{CostNumber:0,0}" + unit;
    }

    public void GetCost(int number, bool isBusiness = false, double userCount = 0)
    {
        // The total is unit price times number, then times userCount for business offers, e.g.
        // 100000 × 3 × 5 users = 1500000. With the default userCount of 0, a business total is 0.
        var cost = CostNumber * number;
        if (isBusiness)
        {
            cost *= userCount;
        }
        CostNumberQr = cost;
        Cost = $"{cost:0,0}{Unit}";
    }
}
