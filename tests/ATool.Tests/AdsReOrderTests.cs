using System.Linq;
using System.Runtime.Serialization;
using Ads;
using Autodesk.Revit.DB;
using Xunit;

namespace ATool.Tests
{
    public class AdsReOrderTests
    {
        private static ReOrderHandler Handler(RevitDocument revit, string startNum, string step)
        {
            var viewModel = (ReOrderViewModel)FormatterServices.GetUninitializedObject(typeof(ReOrderViewModel));
            viewModel.UiDoc = revit.UiDoc;
            viewModel.Doc = revit.Document;
            viewModel.StartNum = startNum;
            viewModel.Step = step;
            return new ReOrderHandler { ViewModel = viewModel };
        }

        [Fact]
        public void NumbersThePickedElementsInOrderWithTheStepMovingAsideAValueAnotherElementHolds()
        {
            var revit = new RevitDocument();
            var boxes = Enumerable.Range(0, 4).Select(i =>
            {
                var box = revit.AddBox(i, 0, i + 1, 1);
                box.AddParameter("Comments", StorageType.String, i == 3 ? "C03" : "", BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
                box.AddParameter("Mark", StorageType.String, "");
                return box;
            }).ToList();
            var handler = Handler(revit, "01", "2");
            var viewModel = handler.ViewModel;
            viewModel.SetCurrentElement(boxes[0]);
            viewModel.Prefix = "C";
            viewModel.Suffix = "";

            // what each pick of ReOrderHandler.Execute does (its loop waits on the WPF keyboard)
            using (var transaction = new Transaction(revit.Document))
            {
                foreach (var element in boxes.Take(3))
                {
                    transaction.Start("Đánh số thứ tự tự động");
                    handler.SetDuplicateParameters(element, transaction);
                    ParameterUtils.SetValue(ParameterUtils.GetElementParameters(element, true)
                        .FirstOrDefault(p => p.Id.Equals(viewModel.SelectedParameter.Id)), viewModel.Prefix + viewModel.StartNum + viewModel.Suffix);
                    viewModel.StartNum = handler.GetNewNumber();
                    transaction.Commit();
                }
            }

            Assert.Equal("Comments", viewModel.SelectedParameter.Definition.Name);
            Assert.Equal(new[] { "C01", "C03", "C05" }, boxes.Take(3).Select(b => b.LookupParameter("Comments").AsString()));
            Assert.Matches("^AT[0-9]{2}$", boxes[3].LookupParameter("Comments").AsString());
            Assert.Equal("07", viewModel.StartNum);
        }

        [Theory]
        [InlineData(true, "1", "1", "2")]
        [InlineData(true, "08", "1", "09")]
        [InlineData(true, "09", "3", "12")]
        [InlineData(false, "A", "2", "C")]
        [InlineData(false, "Z", "1", "A")]
        [InlineData(false, "z", "1", "a")]
        public void TheNextValueTakesTheStepKeepsALeadingZeroAndLettersRollOverAtZ(bool isNumber, string start, string step, string next)
        {
            var handler = Handler(new RevitDocument(), start, step);

            Assert.Equal(next, isNumber ? handler.GetNewNumber() : handler.GetNewText().ToString());
        }
    }
}
