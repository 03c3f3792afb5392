/*
 * View model for the text-case tool: it holds the sample text, four radio flags and the text notes
 * to change. The constructor takes the current Revit selection, and ChangeTextCase asks the user
 * to pick notes only if that selection contained none. Both the preview (ChangeTextCaseMouseMove)
 * and Apply (ChangeTextCase) choose a case from the first radio flag that is true and pass the
 * text through ChangeText, which calls ToSentence or ToTitle for the two word-aware cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    public class TextCaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Current Revit Document
        /// </summary>
        public UIDocument UiDoc;
        /// <summary>
        /// Taken from UiDoc in the constructor and used for element lookups and transactions.
        /// </summary>
        public Document Doc;

        /// <summary>
        /// String dia
        /// </summary>
        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// These flags do not raise PropertyChanged; they are read only when a conversion runs, and
        /// when several are true the lowest-numbered one wins.
        /// </summary>
        public bool RadioBt1 { get; set; }
        public bool RadioBt2 { get; set; }
        public bool RadioBt3 { get; set; }
        public bool RadioBt4 { get; set; }
        public string ConvertText5 { get; set; } = AToolLanguage.GetString("Convert");
        public string Apply { get; set; } = AToolLanguage.GetString("Apply");

        /// <summary>
        /// Starts empty; it is filled from the initial selection or from the first pick, and then
        /// reused by every later Apply.
        /// </summary>
        public List<TextNote> TextNotes { get; set; } = new List<TextNote>();

        public TextCaseViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = UiDoc.Document;

            RadioBt1 = true;
            // With RadioBt1 preselected, the first preview turns this into "HELLO WORLD!".
            Text = "Hello World!";

            try
            {
                var selectedElementIds = uiDoc.Selection.GetElementIds().ToList();
                if (selectedElementIds.Any())
                {
                    // Keeps only TextNote instances from the selection; other selected elements
                    // are ignored.
                    TextNotes = new FilteredElementCollector(Doc, selectedElementIds).WhereElementIsNotElementType().OfClass(typeof(TextNote)).Cast<TextNote>().ToList();
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// The window's radio buttons are bound to RadioBt1..4: show the chosen case on the sample text
        /// </summary>
        internal void SaveRadioButtonSelection()
        {
            ChangeTextCaseMouseMove();
        }

        internal void ChangeTextCaseMouseMove()
        {
            try
            {
                // The result replaces Text itself, so each preview starts from the last converted
                // text rather than the original sample.
                if (RadioBt1)
                {
                    Text = ChangeText(Text, TextCase.Upper);
                }
                else if (RadioBt2)
                {
                    Text = ChangeText(Text, TextCase.Lower);
                }
                else if (RadioBt3)
                {
                    Text = ChangeText(Text, TextCase.Sentence);
                }
                else if (RadioBt4)
                {
                    Text = ChangeText(Text, TextCase.Title);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// An unlisted TextCase value returns the input unchanged; a null value throws, and the
        /// callers catch that.
        /// </summary>
        internal string ChangeText(string value, TextCase textCase)
        {
            string result = value;

            switch (textCase)
            {
                case TextCase.Upper:
                    // Invariant casing gives the same result whatever the machine's culture.
                    result = value.ToUpperInvariant();  // Chuyển toàn bộ thành chữ in hoa
                    break;
                case TextCase.Lower:
                    result = value.ToLowerInvariant();  // Chuyển toàn bộ thành chữ thường
                    break;
                case TextCase.Sentence:
                    result = ToSentence(value);
                    break;
                case TextCase.Title:
                    result = ToTitle(value);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Convert title
        /// </summary>
        public static string ToTitle(string input)
        {
            // Biểu thức chính quy để tìm từ
            string pattern = @"\b[\w']+\b";

            // Thay thế tất cả các từ với phiên bản đã được sửa đổi
            string formattedString = Regex.Replace(input, pattern, match => CapitalizeWord(match.Value));

            // Example: "hELLO o'NEIL" becomes "Hello O'neil".
            return formattedString;
        }

        /// <summary>
        /// Convert word
        /// </summary>
        public static string CapitalizeWord(string word)
        {
            // Kiểm tra và sửa chữ thường và chữ hoa bên trong từ
            char[] chars = word.ToCharArray();
            // True at the start of the word and after any separator, so the next letter or digit
            // is uppercased and the rest are lowercased.
            bool foundDigit = true;

            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (char.IsLetterOrDigit(c))
                {
                    if (foundDigit)
                    {
                        // A digit can take this first position, so "3RD" becomes "3rd".
                        chars[i] = char.ToUpper(c);
                        foundDigit = false;
                    }
                    else
                    {
                        chars[i] = char.ToLower(c);
                    }
                }
                else if (c != '\'' && c != '’')
                {
                    // Underscores count as word characters for the regex but as separators here,
                    // so "foo_bar" becomes "Foo_Bar"; straight and curly apostrophes do not reset,
                    // which keeps "don't" as "Don't".
                    foundDigit = true;
                }
            }

            return new string(chars);
        }

        /// <summary>
        /// Convert sentence
        /// </summary>
        public static string ToSentence(string input)
        {
            // Biểu thức chính quy để tìm dấu chấm và dấu hai chấm
            string pattern = @"(?<=[.])(\s+)";

            // Tách chuỗi thành các câu dựa trên dấu chấm
            string[] sentences = Regex.Split(input, pattern);

            // Xây dựng các câu mới
            for (int i = 0; i < sentences.Length; i++)
            {
                // The capturing group in the pattern makes Split return the whitespace runs as
                // separate elements, which are skipped here and restored by the Join. Example:
                // "hello WORLD. again" becomes "Hello world.", " ", "Again", then "Hello world.
                // Again".
                if (!string.IsNullOrWhiteSpace(sentences[i]))
                {
                    sentences[i] = CapitalizeSentence(sentences[i]);
                }
            }

            // Kết hợp các câu lại thành một chuỗi
            return string.Join("", sentences);
        }

        /// <summary>
        /// Convert sentence capital first char of first word
        /// </summary>
        public static string CapitalizeSentence(string sentence)
        {
            if (string.IsNullOrWhiteSpace(sentence))
                return sentence;

            // Kiểm tra và sửa chữ thường và chữ hoa bên trong câu
            char[] chars = sentence.ToCharArray();
            // Only a period starts a new sentence: the first letter after it is uppercased and
            // every other letter is lowercased, so proper nouns lose their capitals.
            bool foundLetter = true;

            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (char.IsLetter(c))
                {
                    if (foundLetter)
                    {
                        chars[i] = char.ToUpper(c);
                        foundLetter = false;
                    }
                    else
                    {
                        chars[i] = char.ToLower(c);
                    }
                }
                else if (c == '.')
                {
                    foundLetter = true; // Đặt lại cho câu tiếp theo
                }
            }

            return new string(chars);
        }

        /// <summary>
        /// Convert
        /// </summary>
        public void ChangeTextCase()
        {
            try
            {
                // Get Text
                try
                {
                    // Asks the user to pick notes only when the constructor found none in the
                    // selection; cancelling the pick throws, and the catch leaves without changing
                    // anything.
                    if (TextNotes.Any() == false)
                    {
                        List<Reference> refList = UiDoc.Selection.PickObjects(ObjectType.Element, new TextNoteSelectionFilter(), AToolLanguage.GetString("mes1")).ToList();
                        if (refList.Any())
                        {
                            // An element that is not a TextNote becomes null here, and its update
                            // then fails inside the per-note try below.
                            TextNotes = refList.Select(r => Doc.GetElement(r) as TextNote).ToList();
                        }
                    }
                }
                catch
                {
                    return;
                }

                if (TextNotes.Any())  
                {
                    // All notes are changed in one transaction; a note that fails is skipped, and
                    // the others are still committed.
                    using (Transaction t = new Transaction(Doc))
                    {
                        t.Start("Manage");

                        foreach (TextNote textNote in TextNotes)
                        {
                            try
                            {
                                if (RadioBt1)
                                {
                                    textNote.Text = ChangeText(textNote.Text, TextCase.Upper);
                                }
                                else if (RadioBt2)
                                {
                                    textNote.Text = ChangeText(textNote.Text, TextCase.Lower);
                                }
                                else if (RadioBt3)
                                {
                                    textNote.Text = ChangeText(textNote.Text, TextCase.Sentence);
                                }
                                else if (RadioBt4)
                                {
                                    textNote.Text = ChangeText(textNote.Text, TextCase.Title);
                                }
                            }
                            catch
                            {

                            }
                        }

                        t.Commit();
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.ToString());
            }
        }
    }
}
