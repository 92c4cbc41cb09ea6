/*
 * Exposes the Penneo object model to COM callers through one stateful facade. Initialize must run
 * first: it builds the connector and query that every other call passes to the library. Each call
 * runs its work through Safe.Execute, so failures never throw. Instead they return null, 0, an
 * empty string or an empty log entry, and put the exception text in the error out parameter.
 * Lookups work in two steps: a Get…s call stores a list in a field and returns its count, and the
 * matching Get…No call then picks one item by its 1-based position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik
{
    /// <summary>
    /// Runs a callback and turns any exception into text, so COM callers get a string instead of an
    /// exception crossing the boundary.
    /// </summary>
    internal static class Safe
    {
        /// <summary>
        /// wraps the command and returns any error as text
        /// </summary>
        /// <param name="cmd"></param>
        public static void Execute(out string errorMessage, Action cmd)

        {
            // errorMessage is assigned on both paths, so the length check below always has a value
            // to read.
            try
            {
                // The empty string is assigned only after cmd returns, so any exception skips it
                // and falls into the catch.
                cmd();
                errorMessage = "";
            }
            catch (Exception e)
            {
                // ToString carries the exception type, message and stack trace, not just the
                // message.
                errorMessage = e.ToString();
            }

            // The text is capped so callers receive a bounded string. For example, a
            // 3000-character trace comes back as its first 1023 characters; a 1024-character one
            // is left whole.
            if (errorMessage.Length > 1024)
            {
                errorMessage = errorMessage.Substring(0, 1023);
            }
        }

        /// <summary>
        /// Same contract as the void overload, but it also returns the callback's value. If cmd
        /// throws, the result stays default(T), such as null or 0.
        /// </summary>
        public static T Execute<T>(out string errorMessage, Func<T> cmd)
        {
            T result = default(T);
            try
            {
                result = cmd();
                errorMessage = "";
            }
            catch (Exception e)
            {
                errorMessage = e.ToString();
            }

            if (errorMessage.Length > 1024)
            {
                errorMessage = errorMessage.Substring(0, 1023);
            }

            return result;
        }
    }

    /// <summary>
    /// This wraps the penneo object model and makes it accessible as COM
    /// 
    /// </summary>
    [ProgId("MelleVik"), Guid("C9900F08-1AC4-4469-B540-17E721A0ED18"), ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(_ISignature))]
    [ComVisible(true)]
    public class Signature : IDisposable, _ISignature
    {
        // collections of penneo objects...
        IEnumerable<Penneo.CaseFile> myCaseFiles;
        /// <summary>
        /// Each list field is filled by its Get…s count method and read by the matching Get…No
        /// method. A later count call replaces the stored list.
        /// </summary>
        IEnumerable<Penneo.Document> myDocuments;
        IEnumerable<Penneo.Signer> mySigners;
        IEnumerable<Penneo.SignatureLine> mySignatureLines;
        IEnumerable<Penneo.Validation> myValidations;

        /// <summary>
        /// Both are set by Initialize; until it succeeds they are null, and every call that uses
        /// them reports an error.
        /// </summary>
        Penneo.PenneoConnector con;
        Penneo.Query query;

        public void Initialize(string apiKey, string apiSecret, string endPoint, out string error)
        {
            // Sets TLS 1.2 process-wide before the connector is built, so its HTTPS calls
            // negotiate that protocol. It runs outside Safe.Execute, so a failure here would throw
            // to the caller.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            
            Safe.Execute(out error, () =>
            {
                
                con = new PenneoConnector(apiKey, apiSecret, endPoint);
                query = new Query(con);
            });
        }

        /// <summary>
        /// Builds a case file with the given title and persists it. If persisting fails, the object
        /// built so far is still returned together with the error text.
        /// </summary>
        public CaseFile CreateCaseFile(string Title, out string error)
        {
            CaseFile myCaseFile = null;

            Safe.Execute(out error, () =>
            {
                myCaseFile = new Penneo.CaseFile(Title);
                myCaseFile.Persist(con);
            });

            return myCaseFile;
        }

        public Document CreateDocument(CaseFile myCaseFile, string Title, string pdfFile, out string error)
        {
            Document myDocument = null;

            Safe.Execute(out error, () =>
            {
                // The document is made signable before the single Persist, so the saved record
                // already carries that setting.
                myDocument = new Penneo.Document(myCaseFile, Title, pdfFile);
                myDocument.MakeSignable();
                myDocument.Persist(con);
            });
            return myDocument;
        }

        public Signer CreateSigner(CaseFile myCaseFile, string Name, out string error)
        {
            Signer mySigner = null;
            Safe.Execute(out error, () =>
            {
                mySigner = new Penneo.Signer(myCaseFile, Name);
                mySigner.Persist(con);
            });
            return mySigner;
        }

        /// <summary>
        /// ID is a 1-based position in the log as the service returns it, not sorted and not an
        /// entry id. For example, ID 1 reads element 0. Out of range sets the error and yields a
        /// new empty log entry.
        /// </summary>
        public LogEntry GetSignerEventLog(Penneo.Signer mySigner, int ID, out string error)
        {
            LogEntry myLogEntry = null;
            Safe.Execute(out error, () =>
            {
                var lstEventLogs = mySigner.GetEventLog(con).ToArray();
                myLogEntry = lstEventLogs[ID - 1];
            });
            if (myLogEntry == null)
            {
                return new Penneo.LogEntry();
            }

            return myLogEntry;
        }

        /// <summary>
        /// Sorts the log by EventTime ascending and returns the earliest entry's Id. It returns 0
        /// when the log is empty or the call fails.
        /// </summary>
        public int FirstSignerEventLogID(Signer mySigner, out string error)
        {
            LogEntry myLogEntry = null;
            Safe.Execute(out error, () =>
            {
                IEnumerable<LogEntry> LogEntries = mySigner.GetEventLog(con);
                myLogEntry = LogEntries.OrderBy(x => x.EventTime).FirstOrDefault();
            });
            return myLogEntry?.Id ?? 0;
        }

        /// <summary>
        /// Sorting ascending and taking the last element gives the entry with the greatest
        /// EventTime. An empty log or a failure yields a new empty log entry.
        /// </summary>
        public LogEntry LatestSignerEventLog(Signer mySigner, out string error)
        {
            LogEntry myLogEntry = null;
            Safe.Execute(out error, () =>
            {
                IEnumerable<LogEntry> LogEntries = mySigner.GetEventLog(con);
                myLogEntry = LogEntries.OrderBy(x => x.EventTime).LastOrDefault();
            });
            if (myLogEntry == null)
            {
                return new Penneo.LogEntry();
            }

            return myLogEntry;
        }

        /// <summary>
        /// Starts from the latest log entry. If its EventType is not 3, it switches to the latest
        /// entry of type 5 and counts all type-5 entries into ReminderNo. For example, types
        /// [1,5,5,2] with type 2 latest return the later type-5 entry and ReminderNo 2. When the
        /// latest is type 3, ReminderNo stays 0.
        /// </summary>
        public LogEntry GetSignerReminderStatus(Signer mySigner, out int ReminderNo, out string error)
        {
            int rNo = 0;
            LogEntry myLogEntry = null;
            Safe.Execute(out error, () =>
            {
                IEnumerable<LogEntry> LogEntries = mySigner.GetEventLog(con);
                myLogEntry = LogEntries.OrderBy(x => x.EventTime).LastOrDefault();
                if (myLogEntry.EventType != 3)
                {
                    myLogEntry = LogEntries.OrderBy(x => x.EventTime).Where(y => (y.EventType == 5)).LastOrDefault();
                    rNo = LogEntries.Where(y => (y.EventType == 5)).Count();
                }
            });
            // rNo is copied here because an out parameter cannot be assigned inside the lambda.
            ReminderNo = rNo;

            if (myLogEntry == null)
            {
                return new Penneo.LogEntry();
            }

            return myLogEntry;
        }

        public SignatureLine CreateSignatureLine(Document myDocument, string Role, out string error)
        {
            SignatureLine mySignatureLine = null;
            Safe.Execute(out error, () =>
            {
                mySignatureLine = new Penneo.SignatureLine(myDocument, Role);
                mySignatureLine.Persist(con);
            });
            return mySignatureLine;
        }

        /// <summary>
        /// The signer is linked and the order is set before Persist, so one save stores both.
        /// </summary>
        public void SetSigner(Signer mySigner, SignatureLine mySignatureLine, int Order, out string error)
        {
            Safe.Execute(out error, () =>
            {
                mySignatureLine.SetSigner(con, mySigner);
                mySignatureLine.SignOrder = Order;
                mySignatureLine.Persist(con);
            });
        }

        /// <summary>
        /// Fetches the signer's existing signing request rather than making a new one, overwrites
        /// its email and URL fields, and persists it. Sending is a separate step through
        /// SendRequest.
        /// </summary>
        public SigningRequest CreateSigningRequest(Signer mySigner, string eMail, string EmailSubject, string EmailText,
            int ReminderInterval, string SuccessUrl, string FailUrl, out string error)
        {
            SigningRequest mySigningRequest = null;
            Safe.Execute(out error, () =>
            {
                mySigningRequest = mySigner.GetSigningRequest(con);
                mySigningRequest.Email = eMail;
                mySigningRequest.EmailSubject = EmailSubject;
                mySigningRequest.EmailText = EmailText;
                mySigningRequest.ReminderInterval = ReminderInterval;
                mySigningRequest.SuccessUrl = SuccessUrl;
                mySigningRequest.FailUrl = FailUrl;
                mySigningRequest.Persist(con);
            });
            return mySigningRequest;
        }


        public void SendRequest(SigningRequest mySigningRequest, out string error)
        {
            Safe.Execute(out error, () => { mySigningRequest.Send(con); });
        }

        public void SendCaseFile(CaseFile myCaseFile, out string error)
        {
            Safe.Execute(out error, () => { myCaseFile.Send(con); });
        }

        /// <summary>
        /// Returns an empty string when the link cannot be fetched; the error text tells that case
        /// apart.
        /// </summary>
        public string GetRequestLink(SigningRequest mySigningRequest, out string error)
        {

            string link = string.Empty;
            Safe.Execute(out error, () => { link = mySigningRequest.GetLink(con); });
            return link;
        }

        public void SaveDocumentPdf(Document myDocument, string Path, out string error)
        {
            Safe.Execute(out error, () => { myDocument.SavePdf(con, Path); });
        }

        /// <summary>
        /// Sets the subject, text and title on a new validation before the single Persist, so they
        /// are saved with it.
        /// </summary>
        public Validation CreateValidation(string Name, string Email, string Subject, string Text, string Title,
            out string error)
        {
            Validation myValidation = null;
            Safe.Execute(out error, () =>
            {
                myValidation = new Penneo.Validation(Name, Email);
                myValidation.EmailSubject = Subject;
                myValidation.EmailText = Text;
                myValidation.Title = Title;
                myValidation.Persist(con);
            });
            return myValidation;
        }

        /// <summary>
        /// Same 1-based positional lookup as GetSignerEventLog, but over a validation's log.
        /// </summary>
        public LogEntry GetValidationEventLog(Validation myValidation, int ID, out string error)
        {
            LogEntry myLogEntry = null;
            Safe.Execute(out error, () =>
            {
                var lstEventLogs = myValidation.GetEventLog(con).ToArray();
                myLogEntry = lstEventLogs[ID - 1];
            });
            if (myLogEntry == null)
            {
                return new Penneo.LogEntry();
            }

            return myLogEntry;
        }

        public void SendValidation(Validation myValidation, out string error)
        {
            Safe.Execute(out error, () => { myValidation.Send(con); });
        }

        public string GetValidationLink(Validation myValidation, out string error)
        {
            string link = string.Empty;
            Safe.Execute(out error, () => { link = myValidation.GetLink(con); });
            return link;
        }

        /// <summary>
        /// Lets the library save the PDF to Path itself, unlike SaveValidationPdfFile, which
        /// fetches the bytes and writes them here.
        /// </summary>
        public void SaveValidationPdf(Validation myValidation, string Path, out string error)
        {
            Safe.Execute(out error, () => { myValidation.SavePdf(con, Path); });
        }

        public void SaveValidationPdfFile(Validation myValidation, string Path, out string error)
        {
            Safe.Execute(out error, () =>
            {
                var pdf = myValidation.GetPdf(con);
                // WriteAllBytes creates the file or overwrites an existing one at Path.
                System.IO.File.WriteAllBytes(Path, pdf);
            });
        }

        /// <summary>
        /// The status enum is returned as its integer value. A failure also gives 0, so the error
        /// text is the only way to tell that apart from a real status of 0.
        /// </summary>
        public int GetValidationStatus(Validation myValidation, out string error)
        {
            int stat = 0;
            Safe.Execute(out error, () =>
            {
                stat = (int)myValidation.GetStatus();
            });
            return stat;
        }

        /// <summary>
        /// Sorts descending and takes the first entry, which is the latest. Unlike the signer
        /// version, it returns null when the log is empty or the call fails.
        /// </summary>
        public LogEntry LatestValidationEventLog(Validation myValidation, out string error)
        {
            LogEntry myLogEntry = null;
            Safe.Execute(out error, () =>
            {
                IEnumerable<LogEntry> LogEntries = myValidation.GetEventLog(con);
                myLogEntry = LogEntries.OrderByDescending(x => x.EventTime).FirstOrDefault();
            });
            return myLogEntry;
        }

        public CaseFile GetCaseFile(int ID, out string error)
        {
            CaseFile myCaseFile = null;
            Safe.Execute(out error, () => { myCaseFile = query.Find<CaseFile>(ID); });
            return myCaseFile;
        }

        /// <summary>
        /// Finds case files whose MetaData equals MatterNo and stores them for GetCaseFileNo. If
        /// the query throws, the field keeps the list from the previous call, so the count returned
        /// is for that earlier list.
        /// </summary>
        public int GetCaseFiles(string MatterNo, out string error)
        {
            Safe.Execute(out error,
                () =>
                {
                    myCaseFiles = query.FindBy<CaseFile>(new Dictionary<string, object>
                            {{"MetaData", MatterNo}},
                        null);
                });
            if (myCaseFiles == null)
            {
                return 0;
            }

            return myCaseFiles.Count();
        }

        /// <summary>
        /// ID is 1-based within the list stored by GetCaseFiles, so ID 1 is the first match.
        /// Calling this before GetCaseFiles, or with an out-of-range ID, sets the error and returns
        /// null.
        /// </summary>
        public CaseFile GetCaseFileNo(int ID, out string error)
        {
            CaseFile myCaseFile = null;
            Safe.Execute(out error,
                () =>
                {
                    var clist = myCaseFiles.ToArray();
                    myCaseFile = clist[ID - 1];
                });

            return myCaseFile;
        }

        public Document GetDocument(int ID, out string error)
        {
            Document myDocument = null;
            Safe.Execute(out error, () => { myDocument = query.Find<Document>(ID); });
            return myDocument;
        }

        /// <summary>
        /// Stores the case file's documents for GetDocumentNo and returns how many there are.
        /// </summary>
        public int GetDocuments(CaseFile Case, out string error)
        {
            Safe.Execute(out error, () =>
            {
                myDocuments = Case.GetDocuments(con);
            });
            if (myDocuments == null)
            {
                return 0;
            }

            return myDocuments.Count();
        }

        /// <summary>
        /// Reads from the list stored by the last GetDocuments call, by 1-based position.
        /// </summary>
        public Document GetDocumentNo(int ID, out string error)
        {
            Document myDocument = null;
            Safe.Execute(out error,
                () =>
                {
                    var dlist = myDocuments.ToArray();
                    myDocument = dlist[ID - 1];
                });

            return myDocument;
        }

        /// <summary>
        /// ID here is passed to the service lookup for that case file, not a position in the list
        /// stored by GetSigners.
        /// </summary>
        public Signer GetSigner(CaseFile casefile, int ID, out string error)
        {
            Signer mySigner = null;
            Safe.Execute(out error, () => { mySigner = casefile.FindSigner(con, ID); });
            return mySigner;
        }
        public int GetSigners(CaseFile Case, out string error)
        {
            Safe.Execute(out error, () =>
            {
                mySigners = Case.GetSigners(con);
            });
            if (mySigners == null)
            {
                return 0;
            }

            return mySigners.Count();
        }

        /// <summary>
        /// Reads from the list stored by the last GetSigners call, by 1-based position.
        /// </summary>
        public Signer GetSignerNo(int ID, out string error)
        {
            Signer mySigner = null;
            Safe.Execute(out error,
                () =>
                {
                    var slist = mySigners.ToArray();
                    mySigner = slist[ID - 1];
                });

            return mySigner;
        }

        /// <summary>
        /// ID is passed to the document's signature-line lookup, unlike the positional
        /// GetSignatureLineNo.
        /// </summary>
        public SignatureLine GetSignatureLine(Document doc, int ID, out string error)
        {
            SignatureLine mySignatureLine = null;
            Safe.Execute(out error, () => { mySignatureLine = doc.FindSignatureLine(con, ID); });
            return mySignatureLine;
        }
        public int GetSignatureLines(Document doc, out string error)
        {
            Safe.Execute(out error, () =>
            {
                mySignatureLines = doc.GetSignatureLines(con);
            });
            if (mySignatureLines == null)
            {
                return 0;
            }

            return mySignatureLines.Count();
        }

        /// <summary>
        /// Reads from the list stored by the last GetSignatureLines call, by 1-based position.
        /// </summary>
        public SignatureLine GetSignatureLineNo(int ID, out string error)
        {
            SignatureLine mySignatureLine = null;
            Safe.Execute(out error,
                () =>
                {
                    var lslist = mySignatureLines.ToArray();
                    mySignatureLine = lslist[ID - 1];
                });

            return mySignatureLine;
        }

        public SigningRequest GetSigningRequest(Signer signer, out string error)
        {
            SigningRequest mySigningRequest = null;
            Safe.Execute(out error, () => { mySigningRequest = signer.GetSigningRequest(con); });
            return mySigningRequest;
        }

        public Validation GetValidation(int ID, out string error)
        {
            Validation myValidation = null;
            Safe.Execute(out error, () => { myValidation = query.Find<Validation>(ID); });
            return myValidation;
        }

        /// <summary>
        /// Finds validations whose MetaData equals ClientNo and stores them for GetValidationNo. A
        /// failed query leaves the earlier list in place.
        /// </summary>
        public int GetValidations(string ClientNo, out string error)
        {
            Safe.Execute(out error,
                () =>
                {
                    myValidations = query.FindBy<Validation>(new Dictionary<string, object>
                            {{"MetaData", ClientNo}},
                        null);
                });
            if (myValidations == null)
            {
                return 0;
            }

            return myValidations.Count();
        }

        /// <summary>
        /// Reads from the list stored by the last GetValidations call, by 1-based position.
        /// </summary>
        public Validation GetValidationNo(int ID, out string error)
        {
            Validation myValidation = null;
            Safe.Execute(out error,
                () =>
                {
                    var vlist = myValidations.ToArray();
                    myValidation = vlist[ID - 1];
                });

            return myValidation;
        }

        ///<summary>
        ///Disposes any disposable objects stored..
        ///</summary>
        public void Dispose()
        {
            // Dispose(bool) has an empty body, so in practice this only stops the finalizer from
            // running later. The connector and stored lists are left to the garbage collector.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        //when you have nothing to dispose...
        // ReSharper disable once UnusedParameter.Local
        void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Signifies need to clear unmanaged resources
        /// </summary>
        ~Signature()
        {
            // Runs only if Dispose was never called, and reaches the same empty method.
            Dispose(false);
        }
    }
}
