/*
 * A bindable row for a planned sheet, holding its number, name, chosen title block type and a
 * delete flag, where each setter raises a change notification. Both constructors collect every
 * title block type in the document as the row's choice list. The first constructor picks the first
 * type found. The second picks the type whose name matches a given one and proposes the sheet
 * number that follows a given one. If the lookup fails, an error message is shown and the list is
 * left empty, and SheetItems starts empty on every row.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
namespace Ads
{
    public class CreateSheetExtension : ViewModelBase
    {
        #region"Khởi tạo fuild"

        public string _sheetNumber;
        public string _sheetName;
        public FamilySymbol _titleBlocks;
        public List<FamilySymbol> ListTitleBlocks { get; set; }

        public ObservableCollection<CreateSheetExtension> SheetItems { get; set; }
        public bool _delete;

        #endregion

        #region"Khởi tạo property"
        public string SheetNumber
        {
            get => _sheetNumber;
            set
            {
                _sheetNumber = value;
                OnPropertyChanged(nameof(SheetNumber));
            }
        }
        public string SheetName
        {
            get => _sheetName;
            set
            {
                _sheetName = value;
                OnPropertyChanged(nameof(SheetName));
            }
        }
        public FamilySymbol TitleBlocks
        {
            get => _titleBlocks;
            set
            {
                _titleBlocks = value;
                OnPropertyChanged(nameof(TitleBlocks));
            }
        }
        public bool Delete
        {
            get => _delete;
            set
            {
                _delete = value;
                OnPropertyChanged(nameof(Delete));
            }
        }
        #endregion

        #region"Hàm tạo của class"

        public CreateSheetExtension(Document doc)
        {
            SheetItems = new ObservableCollection<CreateSheetExtension>();
            try
            {
                ListTitleBlocks = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_TitleBlocks)
                 .Cast<FamilySymbol>().ToList();
                // If the document has no title block types, indexing the empty list throws, so the
                // catch path runs and TitleBlocks stays null.
                TitleBlocks = ListTitleBlocks[0];
            }
            catch
            {
                MessageBox.Show(string.Empty, AToolLanguage.GetString(string.Empty),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                ListTitleBlocks = new List<FamilySymbol>();
            }

            SheetNumber = string.Empty;
            SheetName = string.Empty;
            Delete = false;
        }

        public CreateSheetExtension(Document doc, string sheetNumber, FamilySymbol titleblock)
        {
            SheetItems = new ObservableCollection<CreateSheetExtension>();
            try
            {
                ListTitleBlocks = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_TitleBlocks)
                 .Cast<FamilySymbol>().ToList();
                // FirstOrDefault gives null when no name matches, and a null titleblock throws
                // here and lands in the catch.
                TitleBlocks = ListTitleBlocks.FirstOrDefault(t => t.Name.Equals(titleblock.Name));

            }
            catch
            {
                MessageBox.Show(string.Empty, AToolLanguage.GetString(string.Empty),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                ListTitleBlocks = new List<FamilySymbol>();
            }
            try
            {
                // The last two characters are read as the sequence and incremented, with a zero
                // added when the old value is below 9. Example: "A-105" gives 5, base "A-1" and
                // next 6, so "A-106". "A-109" gives 9, which takes the else branch and yields
                // "A-1" + "10" = "A-110".
                var itemNumber = Convert.ToInt32(sheetNumber.Substring(sheetNumber.Length - 2));
                string number = sheetNumber.Remove(sheetNumber.Length - 2, 2);
                var n = itemNumber + 1;
                if (itemNumber < 9)
                {
                    SheetNumber = number + "0" + n;
                }
                else
                {
                    SheetNumber = number + n;
                }
            }
            catch (Exception )
            {
                // A number shorter than two characters, a non-numeric ending or a null number
                // throws, and the proposed number is left empty.
                SheetNumber = string.Empty;
            }

            SheetName = string.Empty;
            Delete = false;
        }



        #endregion
    }
}
