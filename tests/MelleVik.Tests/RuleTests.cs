/*
 * The cases cover item numbers out of range, empty event logs, a missing PDF, a list read before
 * it was fetched, an unpersisted parent, records that belong to another parent, calls without
 * Initialize, and overlong error text. A failing call returns null, or a record whose Id is null,
 * and puts the exception's type name in error.
 */
using System;
using System.IO;
using Xunit;

namespace MelleVik.Tests
{
    /// <summary>The rules and error paths that the jobs rest on: each call reports, none throws.</summary>
    public class RuleTests : Client
    {
        [Fact]
        public void ItemNumbers_RunFromOne_ZeroAndPastTheEndGiveErrors()
        {
            var (caseFile, _, signer, _) = NewCase();
            Sig.SendCaseFile(caseFile, out error);
            // The case has one document, so both 0 and 2 are out of range.
            Assert.Equal(1, Sig.GetDocuments(caseFile, out error));

            foreach (var number in new[] {0, 2})
            {
                Assert.Null(Sig.GetDocumentNo(number, out error));
                Assert.Contains("IndexOutOfRangeException", error);
                // After SendCaseFile the signer's log holds one entry. The log call returns a
                // record with a null Id rather than null.
                Assert.Null(Sig.GetSignerEventLog(signer, number, out error).Id);
                Assert.Contains("IndexOutOfRangeException", error);
            }
        }

        [Fact]
        public void EmptyLogs_GiveTheirFallbacks()
        {
            var (_, _, signer, _) = NewCase();
            var validation = Sig.CreateValidation("Ada Lund", "ada@example.com", "Subject", "Text", "Title", out error);

            // With no entries, three calls return fallbacks without error: 0, a record with a null
            // Id, and null.
            Assert.Equal(0, Ok(Sig.FirstSignerEventLogID(signer, out error)));
            Assert.Null(Ok(Sig.LatestSignerEventLog(signer, out error)).Id);
            Assert.Null(Ok(Sig.LatestValidationEventLog(validation, out error)));
            // Reminder status is the one call here that reports an error on an empty log.
            Assert.Null(Sig.GetSignerReminderStatus(signer, out var reminders, out error).Id);
            Assert.Equal(0, reminders);
            Assert.Contains("NullReferenceException", error);
        }

        [Fact]
        public void MissingPdf_GivesErrorText()
        {
            var caseFile = Sig.CreateCaseFile("Lease", out error);
            Assert.Null(Sig.CreateDocument(caseFile, "Lease contract", Pdf + ".missing", out error));
            Assert.Contains("FileNotFoundException", error);
        }

        [Fact]
        public void ListRead_BeforeItWasFetched_GivesError()
        {
            // This Signature has not made any GetSigners call yet, so no list exists to read from.
            Assert.Null(Sig.GetSignerNo(1, out error));
            Assert.Contains("ArgumentNullException", error);
        }

        [Fact]
        public void UnsavedParent_CannotBePersisted()
        {
            var unsaved = new Penneo.CaseFile("Never persisted");
            // The service refuses to save a record whose parent has no id, and the call returns
            // the record unsaved.
            Assert.Null(Sig.CreateSigner(unsaved, "Ada Lund", out error).Id);
            Assert.Contains("was never persisted", error);
            Assert.Null(Sig.CreateDocument(unsaved, "Lease contract", Pdf, out error).Id);
            Assert.Contains("was never persisted", error);
        }

        [Fact]
        public void RecordsNotHeldOrNotTheirs_GiveErrors()
        {
            var (caseFile, document, _, _) = NewCase();
            var (_, otherDocument, otherSigner, otherLine) = NewCase();

            // A lookup checks the record's type as well as its id, so a document's id is not found
            // as a case file.
            Assert.Null(Sig.GetCaseFile(otherDocument.Id.Value, out error));
            Assert.Contains("KeyNotFoundException", error);
            // A signer is searched for only among this case file's own signers.
            Assert.Null(Sig.GetSigner(caseFile, otherSigner.Id.Value, out error));
            Assert.Contains("KeyNotFoundException", error);
            Assert.Null(Sig.GetSignatureLine(document, otherLine.Id.Value, out error));
            Assert.Contains("KeyNotFoundException", error);
        }

        [Fact]
        public void NotInitialized_EachCallReportsError()
        {
            _ISignature fresh = new Signature();
            // Without Initialize there is no connection, so each call reports a
            // NullReferenceException.
            Assert.Null(fresh.CreateCaseFile("Lease", out error).Id);
            Assert.Contains("NullReferenceException", error);
            Assert.Null(fresh.GetCaseFile(1, out error));
            Assert.Contains("NullReferenceException", error);
        }

        [Fact]
        public void LongErrorText_IsCutTo1023Characters()
        {
            var caseFile = Sig.CreateCaseFile("Lease", out error);
            // A path over 3000 characters makes System.IO throw an exception whose text is longer
            // than the 1023 characters kept. Only the start of the text survives, beginning with
            // the exception's full type name.
            var longPath = Path.Combine(Path.GetTempPath(), new string('x', 200), new string('y', 3000) + ".pdf");
            Sig.CreateDocument(caseFile, "Lease contract", longPath, out error);
            Assert.Equal(1023, error.Length);
            Assert.StartsWith("System.IO.", error);
        }
    }
}
