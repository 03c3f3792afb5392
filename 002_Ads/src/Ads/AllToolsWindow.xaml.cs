/*
 * Code-behind for the all-tools window. The constructor applies the theme, binds the given view
 * model and sets localized headers, and the search box forwards each text change to SearchAccount.
 * The two row buttons act on the grid's selected AllToolExtension. Export writes the grid's rows
 * to XML, opening a new panel element for each row whose Stt is not numeric and nesting the
 * numeric rows inside it.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using MaterialDesignThemes.Wpf;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Ads;


public partial class AllToolsWindow : Window
{
    /// <summary>
    /// This separate AConstraint instance is used only for the window icon.
    /// </summary>
    private readonly AConstraint _aConstraint = new AConstraint();
    private AllToolsViewModel _viewModel;

    public AllToolsWindow(AllToolsViewModel viewModel)
    {
        InitializeComponent();
        
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);

        // get data
        _viewModel = viewModel;
        // init
        DataContext = viewModel;
        // icon
        Icon = _aConstraint.IconWindow;
        // text
        TtAHeaderPanels.Header = AToolLanguage.GetString("AllTool_DataGrid_Header_Panel");
        TtAHeader.Header = AToolLanguage.GetString("AllTool_DataGrid_Header_Stt");
        TtADescription.Header = AToolLanguage.GetString("AllTool_DataGrid_Header_Description");
        TtNameColumn.Header = AToolLanguage.GetString("AllTool_DataGrid_Header_Name");
        HintAssist.SetHint(TextBoxSearch, AToolLanguage.GetString("AllTool_TextBox_Search"));
    }

    private void TextBoxSearch_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        var textBox = sender as TextBox;
        // A null sender cast gives null text, which the filter treats as "show everything".
        _viewModel.SearchAccount(textBox?.Text);
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // The dialog shows only for an AllToolExtension selection, and any exception is
            // swallowed.
            if (ADataGrid.SelectedItem is AllToolExtension item)
            {
                string message = $"{item.Description}\n" +
                                 $"{AToolLanguage.GetString("AllTool_DataGrid_Header_Description")}\n" +
                                 $"{item.LongDescription}";
                MessageBox.Show(message, AToolLanguage.GetString("AllTool_DataGrid_Header_Name"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                
            }
        }
        catch
        {
        }
    }

    private void ButtonOpen_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // The item's UrlGuid is passed on only when its UrlGuidName equals the localized
            // open-button text. A null UrlGuidName throws and is swallowed by the catch.
            if (ADataGrid.SelectedItem is AllToolExtension item &&
                item.UrlGuidName.Equals(AToolLanguage.GetString("AllTool_Source_Open_Button_Content")))
            {

                AProcess.Diagnostics(item.UrlGuid);
            }
        }
        catch
        {
        }
    }
    
    private void ExportData_OnClick(object sender, RoutedEventArgs e)
    {
        // hộp thoại save file xml
        var save = new System.Windows.Forms.SaveFileDialog
        {
            Filter = "XML Files (*.xml)|*.xml",
            Title = "Save XML File"
        };

        if (save.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            try
            {
                var fileName = save.FileName;

                // file xml setting
                var settings = new XmlWriterSettings
                {
                    Indent = true,
                    Encoding = Encoding.UTF8 // unicode
                };

                // Disposing the writer at the end of this block flushes and closes the file before
                // the success message appears.
                using (var writer = XmlWriter.Create(fileName, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Interface_Node");
                    // stt counts the panel elements opened so far. It is used only to know whether
                    // one is open and needs closing.
                    int stt = 0;
                    // ADataGrid.Items follows the grid's current view, so rows hidden by the
                    // search filter are not exported.
                    foreach (var item in ADataGrid.Items)
                    {
                        // Item_PushButton
                        if (item != null)
                        {
                            if (item is AllToolExtension node)
                            {
                                // This uses a current-culture parse. A numeric Stt such as "3"
                                // becomes a button element, while panel numbers that do not parse
                                // start a new panel. Buttons that come before any panel are
                                // written directly under the root.
                                if (double.TryParse(node.Stt, out var order))
                                {
                                    writer.WriteStartElement("Item_PushButton");
                                    writer.WriteElementString("Id", node.Stt ?? string.Empty);
                                    writer.WriteElementString("Icon", Path.GetFileName(node.IconPath ?? string.Empty));
                                    writer.WriteElementString("Name", node.Name ?? string.Empty);
                                    writer.WriteElementString("Description", node.Description ?? string.Empty);
                                    writer.WriteElementString("LongDescription", node.LongDescription ?? string.Empty);
                                    writer.WriteElementString("LicenseType", node.LicenseType ?? string.Empty);
                                    writer.WriteElementString("UrlGuid", node.UrlGuid ?? string.Empty);
                                    writer.WriteEndElement();
                                }
                                else
                                {
                                    // Item_Panel
                                    if (stt != 0)
                                    {
                                        writer.WriteEndElement();
                                    }

                                    writer.WriteStartElement("Item_Panel");
                                    // The panel's data goes into attributes, which must be written
                                    // before any child element of that panel.
                                    writer.WriteAttributeString("Order", node.Stt ?? string.Empty);
                                    writer.WriteAttributeString("Icon", Path.GetFileName(node.IconPath ?? string.Empty));
                                    writer.WriteAttributeString("Name", node.Name ?? string.Empty);
                                    stt++;
                                }
                            }
                        }
                    }

                    // The last open panel is closed, then the root, giving balanced elements even
                    // when the grid is empty.
                    if (stt != 0)
                    {
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }

                MessageBox.Show("File saved successfully!", "A Tools OBSAVEX",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"An error occurred while saving the file: {ex}", "A Tools OBSAVEX",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
