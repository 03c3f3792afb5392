/*
 * Plain settings holder: chosen ceiling type name, one of three room-selection modes, and the base
 * offset.
 */
namespace Ads;

public class CreateCeilingFinishesSetting
{
    public string SelectedCeilingTypeName { get; set; }
    public bool RadioButtonPick { get; set; }
    public bool RadioButtonAll { get; set; }
    public bool RadioButtonParameter { get; set; }
    public double CeilingBaseOffsetValue { get; set; }
}
