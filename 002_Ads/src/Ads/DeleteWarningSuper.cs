/*
 * Failure preprocessor that lets a transaction commit without user prompts. It deletes every
 * warning, resolves every error through the failures accessor and counts the errors it resolves.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
namespace Ads
{
    public class DeleteWarningSuperTB : IFailuresPreprocessor
    {
        /// <summary>
        /// Counts resolved errors and is never reset, so it totals across every call on the same
        /// instance.
        /// </summary>
        public int NumberErr;
        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            FailureProcessingResult failureProcessingResult;
            var failureMessageAccessorList = failuresAccessor.GetFailureMessages();
            if (failureMessageAccessorList.Count != 0)
            {
                foreach (var failureMessageAccessor in failureMessageAccessorList)
                {
                    var failureSeverity = failureMessageAccessor.GetSeverity();
                    if (failureSeverity == FailureSeverity.Warning)
                        failuresAccessor.DeleteWarning(failureMessageAccessor);
                    else if (failureSeverity == FailureSeverity.Error)
                    {
                        failuresAccessor.ResolveFailure(failureMessageAccessor);
                        NumberErr++;
                    }
                }
                // Once any messages have been handled, ProceedWithCommit lets the commit go ahead;
                // with no messages, Continue leaves normal processing in place.
                failureProcessingResult = FailureProcessingResult.ProceedWithCommit;
            }
            else
                failureProcessingResult = FailureProcessingResult.Continue;
            return failureProcessingResult;
        }
    }
}
