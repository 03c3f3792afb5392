using System.Linq;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsTextCaseTests
    {
        private static TextNote AddNote(RevitDocument revit, string text)
        {
            var note = revit.Document.AddElement(new TextNote());
            using (var t = new Transaction(revit.Document, "text"))
            {
                t.Start();
                note.Text = text;
                t.Commit();
            }
            return note;
        }

        [Fact]
        public void ChangesTheCaseOfTheSelectedTextNotes()
        {
            var revit = new RevitDocument();
            var first = AddNote(revit, "ground FLOOR plan. scale 1:100");
            var second = AddNote(revit, "section a-a");
            var other = AddNote(revit, "not selected");
            revit.Select(first, second);
            var viewModel = new TextCaseViewModel(revit.UiDoc) { RadioBt1 = false, RadioBt3 = true };

            viewModel.ChangeTextCase();

            Assert.Equal("Ground floor plan. Scale 1:100", first.Text);
            Assert.Equal("Section a-a", second.Text);
            Assert.Equal("not selected", other.Text);
        }

        [Fact]
        public void WithNoSelectionChangesOnlyThePickedTextNotesOrNothingWhenThePickIsCancelled()
        {
            var revit = new RevitDocument();
            var note = AddNote(revit, "door schedule");
            var box = revit.AddBox(0, 0, 1, 1);
            var viewModel = new TextCaseViewModel(revit.UiDoc);

            viewModel.ChangeTextCase();
            Assert.Equal("door schedule", note.Text);

            revit.UiDoc.Selection.Picks.Enqueue(new[] { note, box });
            viewModel.ChangeTextCase();
            Assert.Equal("DOOR SCHEDULE", note.Text);
            Assert.Equal(new[] { note }, viewModel.TextNotes);
        }

        [Theory]
        [InlineData(TextCase.Upper, "mr. o'neil's 2nd-floor", "MR. O'NEIL'S 2ND-FLOOR")]
        [InlineData(TextCase.Lower, "Ground FLOOR", "ground floor")]
        [InlineData(TextCase.Title, "the 2nd-floor PLAN, rev b", "The 2nd-Floor Plan, Rev B")]
        [InlineData(TextCase.Title, "DON'T open", "Don't Open")]
        [InlineData(TextCase.Sentence, "FIRST ONE.  second ONE.\rthird", "First one.  Second one.\rThird")]
        [InlineData(TextCase.Sentence, "ends here.", "Ends here.")]
        [InlineData(TextCase.Sentence, "", "")]
        public void CaseRules(TextCase textCase, string text, string expected)
        {
            var viewModel = new TextCaseViewModel(new RevitDocument().UiDoc);

            Assert.Equal(expected, viewModel.ChangeText(text, textCase));
        }
    }
}
