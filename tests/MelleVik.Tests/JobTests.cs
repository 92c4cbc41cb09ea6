using System;
using System.IO;
using Penneo;
using Xunit;

namespace MelleVik.Tests
{
    /// <summary>One test a job of JOBS.md, called as a COM client calls Signature.</summary>
    public class JobTests : Client
    {
        [Fact]
        public void Connect_LaterCallsReachTheServiceAtThatEndpoint()
        {
            // This is the error text left by Initialize in the Client constructor.
            Assert.Equal("", error);
            var caseFile = Ok(Sig.CreateCaseFile("Lease", out error));
            // A direct lookup through the test's own connector finds the title, which shows that
            // Signature stored the case file at this endpoint.
            Assert.Equal("Lease", new Query(Service).Find<Penneo.CaseFile>(caseFile.Id.Value).Title);

            _ISignature elsewhere = new Signature();
            // Stores are keyed by the exact endpoint string, so the added "/other" gives an empty
            // store, and the same id is not found there.
            elsewhere.Initialize("key", "secret", Endpoint + "/other", out error);
            Assert.Null(elsewhere.GetCaseFile(caseFile.Id.Value, out error));
            Assert.Contains("KeyNotFoundException", error);
        }

        [Fact]
        public void CaseFiles_CreateFindAndSend()
        {
            var (caseFile, _, signer, _) = NewCase();
            var found = Ok(Sig.GetCaseFile(caseFile.Id.Value, out error));
            Assert.Equal("Lease", found.Title);

            // Sending the case file sends the signer's request, which writes a log entry for that
            // signer. Before the send the log is empty, so a non-null Id proves the entry was
            // written.
            Sig.SendCaseFile(found, out error);
            Ok();
            Assert.NotNull(Ok(Sig.LatestSignerEventLog(signer, out error)).Id);
        }

        [Fact]
        public void Documents_HoldTheirPdf()
        {
            var (_, document, _, _) = NewCase();
            // The document is read back from the service rather than taken from the local copy, so
            // this checks the type that was stored.
            Assert.Equal("signable", Ok(Sig.GetDocument(document.Id.Value, out error)).Type);

            var copy = Path.GetTempFileName();
            Sig.SaveDocumentPdf(document, copy, out error);
            Ok();
            // The service keeps the bytes it read when the document was created, so the saved copy
            // must equal the source PDF byte for byte.
            Assert.Equal(File.ReadAllBytes(Pdf), File.ReadAllBytes(copy));
        }

        [Fact]
        public void Signers_CreateAndFind()
        {
            var (caseFile, _, signer, _) = NewCase();
            Assert.Equal("Ada Lund", Ok(Sig.GetSigner(caseFile, signer.Id.Value, out error)).Name);
        }

        [Fact]
        public void SignatureLines_TakeTheSignerAndOrder()
        {
            var (_, document, signer, line) = NewCase();
            // NewCase gave this line order 1. A second SetSigner with order 2 must replace it, and
            // reading the line back shows the new order and the signer's id.
            Sig.SetSigner(signer, line, 2, out error);
            Ok();
            var found = Ok(Sig.GetSignatureLine(document, line.Id.Value, out error));
            Assert.Equal(("Tenant", 2, signer.Id), (found.Role, found.SignOrder, found.SignerId));
        }

        [Fact]
        public void SigningRequests_FillSendAndLink()
        {
            var (_, _, signer, _) = NewCase();
            // Arguments in order: email, subject, text, reminder interval, success URL, fail URL.
            // The tuple below checks that each one reached its own property.
            Ok(Sig.CreateSigningRequest(signer, "ada@example.com", "Please sign", "The lease", 3,
                "http://localhost/ok", "http://localhost/fail", out error));
            var request = Ok(Sig.GetSigningRequest(signer, out error));
            Assert.Equal(("ada@example.com", "Please sign", "The lease", 3, "http://localhost/ok", "http://localhost/fail"),
                (request.Email, request.EmailSubject, request.EmailText, request.ReminderInterval, request.SuccessUrl,
                    request.FailUrl));

            Sig.SendRequest(request, out error);
            Ok();
            Assert.Equal(Endpoint + "/signing/" + request.Id, Ok(Sig.GetRequestLink(request, out error)));
        }

        [Fact]
        public void SignerEventLog_ByNumberFirstLatestAndReminders()
        {
            var (_, _, signer, _) = NewCase();
            // Sending logs entry 1, type 1, at now. The two RecordEvent calls below add entry 2 at
            // now minus one day and entry 3 at now plus one day.
            Sig.SendRequest(Sig.GetSigningRequest(signer, out error), out error);
            var now = DateTime.Now;
            // Entries recorded out of time order: the log keeps their order, the rest sort by time.
            var earliest = Service.RecordEvent(signer, 5, now.AddDays(-1));
            var reminder = Service.RecordEvent(signer, 5, now.AddDays(1));

            // Numbers count from 1 in log order, so number 2 is the earliest entry even though it
            // is older than entry 1.
            Assert.Equal(earliest.Id, Ok(Sig.GetSignerEventLog(signer, 2, out error)).Id);
            // Sorted by time, the earliest entry at minus one day comes before the Sent entry made
            // at now.
            Assert.Equal(earliest.Id, Ok(Sig.FirstSignerEventLogID(signer, out error)));
            Assert.Equal(reminder.Id, Ok(Sig.LatestSignerEventLog(signer, out error)).Id);
            // The latest entry is the type-5 reminder at plus one day, and both type-5 entries are
            // counted, giving 2.
            Assert.Equal(reminder.Id, Ok(Sig.GetSignerReminderStatus(signer, out var reminders, out error)).Id);
            Assert.Equal(2, reminders);

            var signed = Service.RecordEvent(signer, 3, now.AddDays(2));
            // Once a type-3 entry at plus two days is the latest, the reminder count comes back as
            // 0.
            Assert.Equal(signed.Id, Ok(Sig.GetSignerReminderStatus(signer, out reminders, out error)).Id);
            Assert.Equal(0, reminders);
        }

        [Fact]
        public void Validations_SendLinkStatusPdfAndLog()
        {
            var validation = Ok(Sig.CreateValidation("Ada Lund", "ada@example.com", "Validate", "Please validate",
                "Identity check", out error));
            // Read before sending, this value must differ from the status read after
            // SendValidation.
            var newStatus = Ok(Sig.GetValidationStatus(validation, out error));
            Sig.SendValidation(validation, out error);
            Ok();
            Assert.NotEqual(newStatus, Ok(Sig.GetValidationStatus(validation, out error)));
            Assert.Equal("Identity check", Ok(Sig.GetValidation(validation.Id.Value, out error)).Title);
            Assert.Equal(Endpoint + "/validation/" + validation.Id, Ok(Sig.GetValidationLink(validation, out error)));

            // Entry 1 is the one SendValidation logged, and it carries the time of sending.
            Assert.NotNull(Ok(Sig.GetValidationEventLog(validation, 1, out error)).EventTime);
            // An entry one hour ahead becomes the latest entry by time.
            var opened = Service.RecordEvent(validation, 3, DateTime.Now.AddHours(1));
            Assert.Equal(opened.Id, Ok(Sig.LatestValidationEventLog(validation, out error)).Id);

            string pdf = Path.GetTempFileName(), pdfFile = Path.GetTempFileName();
            Sig.SaveValidationPdf(validation, pdf, out error);
            Ok();
            Sig.SaveValidationPdfFile(validation, pdfFile, out error);
            Ok();
            var text = File.ReadAllText(pdf);
            Assert.StartsWith("%PDF-", text);
            // The title and name appear as PDF text operands written in the form "(text) Tj".
            // Neither contains parentheses or backslashes, so no escaping shows in them.
            Assert.Contains("(Identity check) Tj", text);
            Assert.Contains("(Ada Lund) Tj", text);
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(pdfFile));
        }

        [Fact]
        public void Lists_CountThenItemsByNumber()
        {
            var (caseFile, document, signer, line) = NewCase();
            // MetaData is set by others at the service: MelleVik only searches by it.
            var matter = new Penneo.CaseFile("Matter") {MetaData = "M-1"};
            // Persisting through the test's connector sets MetaData directly, giving "M-1" exactly
            // one match.
            matter.Persist(Service);
            new Penneo.CaseFile("Other matter") {MetaData = "M-2"}.Persist(Service);
            var client = new Penneo.Validation("Ada Lund", "ada@example.com") {MetaData = "C-7"};
            client.Persist(Service);
            // This validation is made without "C-7", so the search below must not count it.
            Sig.CreateValidation("Bo Lund", "bo@example.com", "Validate", "Text", "Other client", out error);
            var annex = Sig.CreateDocument(caseFile, "Annex", Pdf, out error);

            // Each list call returns a count and keeps the list it found. The matching No call
            // then reads item n of that list, counting from 1.
            Assert.Equal(1, Ok(Sig.GetCaseFiles("M-1", out error)));
            Assert.Equal(matter.Id, Ok(Sig.GetCaseFileNo(1, out error)).Id);
            Assert.Equal(2, Ok(Sig.GetDocuments(caseFile, out error)));
            // The list holds NewCase's document and the annex in creation order, so item 2 is the
            // annex.
            Assert.Equal(annex.Id, Ok(Sig.GetDocumentNo(2, out error)).Id);
            Assert.Equal(1, Ok(Sig.GetSigners(caseFile, out error)));
            Assert.Equal(signer.Id, Ok(Sig.GetSignerNo(1, out error)).Id);
            Assert.Equal(1, Ok(Sig.GetSignatureLines(document, out error)));
            Assert.Equal(line.Id, Ok(Sig.GetSignatureLineNo(1, out error)).Id);
            Assert.Equal(1, Ok(Sig.GetValidations("C-7", out error)));
            Assert.Equal(client.Id, Ok(Sig.GetValidationNo(1, out error)).Id);
        }

        [Fact]
        public void Mappings_MakeFlatCopies()
        {
            var (caseFile, document, signer, line) = NewCase();
            Sig.CreateSigningRequest(signer, "ada@example.com", "Sign", "Text", 3, "ok", "fail", out error);
            // A fixed time of 14:05:09 lets the flat hours, minutes and seconds be checked. It is
            // the signer's first log entry.
            Service.RecordEvent(signer, 5, new DateTime(2026, 12, 1, 14, 5, 9));
            var validation = Sig.CreateValidation("Ada Lund", "ada@example.com", "Subject", "Text", "Title", out error);

            // The case file is read back so that Created is the value the service stored.
            var flatCase = new Mappings.CaseFile().MapPeneoCaseFile(Sig.GetCaseFile(caseFile.Id.Value, out error));
            Assert.Equal(("Lease", caseFile.Id.Value, caseFile.Created), (flatCase.Title, flatCase.ID, flatCase.Created));
            var flatDocument = new Mappings.Document().MapPeneoDoc(document);
            Assert.Equal(("Lease contract", "signable", Pdf, document.Id.Value),
                (flatDocument.Title, flatDocument.Type, flatDocument.PdfFile, flatDocument.ID));
            var flatSigner = new Mappings.Signer().MapPeneoSigner(signer);
            Assert.Equal(("Ada Lund", signer.Id.Value), (flatSigner.Name, flatSigner.ID));
            var flatLine = new Mappings.SignatureLine().MapPeneoSignatureLine(line);
            Assert.Equal(("Tenant", 1, line.Id.Value), (flatLine.Role, flatLine.SignOrder, flatLine.ID));
            var flatRequest = new Mappings.SigningRequest().MapPeneoSigningRequest(Sig.GetSigningRequest(signer, out error));
            Assert.Equal(("ada@example.com", "Sign", "Text", 3, "ok", "fail"),
                (flatRequest.Email, flatRequest.EmailSubject, flatRequest.EmailText, flatRequest.ReminderInterval,
                    flatRequest.SuccessUrl, flatRequest.FailUrl));
            var flatEntry = new Mappings.LogEntry().MapPeneoLogEntry(Sig.GetSignerEventLog(signer, 1, out error));
            Assert.Equal((5, 14, 5, 9), (flatEntry.EventType, flatEntry.EventHours, flatEntry.EventMinutes,
                flatEntry.EventSeconds));
            var flatValidation = new Mappings.Validation().MapPeneoValidation(validation);
            Assert.Equal(("Ada Lund", "ada@example.com", "Subject", "Text", "Title", validation.Id.Value),
                (flatValidation.Name, flatValidation.Email, flatValidation.EmailSubject, flatValidation.EmailText,
                    flatValidation.Title, flatValidation.ID));
        }

        [Fact]
        public void Dispose_EachClass()
        {
            // Signature and every mapping class are IDisposable, and one Dispose call each must
            // not throw.
            IDisposable[] all =
            {
                new Signature(), new Mappings.CaseFile(), new Mappings.Document(), new Mappings.LogEntry(),
                new Mappings.SignatureLine(), new Mappings.Signer(), new Mappings.SigningRequest(),
                new Mappings.Validation()
            };
            foreach (var each in all)
            {
                each.Dispose();
            }
        }
    }
}
