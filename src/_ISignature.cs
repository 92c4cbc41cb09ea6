/*
 * Declares the dual COM interface of the signing wrapper, through which COM clients create, send
 * and query Penneo case files, documents, signers, signature lines, signing requests and
 * validations. Every member ends with an out string error parameter. The parameters chain the
 * creation steps. CreateCaseFile yields the case file that CreateDocument and CreateSigner take,
 * and CreateSignatureLine takes a document. SetSigner then joins a signer to a line with an order,
 * and CreateSigningRequest takes the signer before SendRequest or SendCaseFile.
 */
using System;
using System.Runtime.InteropServices;
using Penneo;

namespace MelleVik
{
    [ComVisible(true)]


    [Guid("A3772A44-BE9F-4E6C-BBA5-E83711FAF2AC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ISignature
    {
        #region Wrapper methods (Necessary since Interop doesn't allow static method calls.

        /// <summary>
        /// Takes the API key, secret and endpoint; no other member receives credentials.
        /// </summary>
        [DispId(1)]
        void Initialize(string apiKey, string apiSecret, string endPoint, out string error);

        [DispId(2)]
        Penneo.CaseFile CreateCaseFile(string Title, out string error);

        [DispId(3)]
        Penneo.Document CreateDocument(Penneo.CaseFile myCaseFile, string Title, string pdfFile, out string error);

        [DispId(4)]
        Penneo.Signer CreateSigner(Penneo.CaseFile myCaseFile, string Name, out string error);

        [DispId(5)]
        Penneo.SignatureLine CreateSignatureLine(Penneo.Document myDocument, string Role, out string error);

        [DispId(6)]
        void SetSigner(Penneo.Signer mySigner, Penneo.SignatureLine mySignatureLine, int Order, out string error);

        /// <summary>
        /// ReminderInterval is the only numeric argument; the rest are strings for the email and
        /// the two redirect URLs.
        /// </summary>
        [DispId(7)]
        Penneo.SigningRequest CreateSigningRequest(Penneo.Signer mySigner, string eMail, string EmailSubject, string EmailText, int ReminderInterval, string SuccessUrl, string FailUrl, out string error);

        [DispId(8)]
        void SendRequest(Penneo.SigningRequest mySigningRequest, out string error);

        [DispId(9)]
        void SendCaseFile(Penneo.CaseFile myCaseFile, out string error);

        [DispId(10)]
        string GetRequestLink(Penneo.SigningRequest mySigningRequest, out string error);

        /// <summary>
        /// Unlike the case-file path, a validation is created from strings alone, with no parent
        /// object.
        /// </summary>
        [DispId(11)]
        Penneo.Validation CreateValidation(string Name, string Email, string Subject, string Text, string Title,  out string error);

        [DispId(12)]
        void SendValidation(Penneo.Validation myValidation, out string error);

        [DispId(13)]
        string GetValidationLink(Penneo.Validation myValidation, out string error);

        [DispId(14)]
        void SaveValidationPdf(Penneo.Validation myValidation, string Path, out string error);

        [DispId(15)]
        void SaveValidationPdfFile(Penneo.Validation myValidation, string Path, out string error);

        [DispId(16)]
        int GetValidationStatus(Penneo.Validation myValidation, out string error);

        /// <summary>
        /// GetCaseFile, GetDocument and GetValidation look up by int ID alone. GetSigner and
        /// GetSignatureLine also take the parent case file or document, and GetSigningRequest takes
        /// only the signer.
        /// </summary>
        [DispId(17)]
        Penneo.CaseFile GetCaseFile(int ID, out string error);

        [DispId(18)]
        Penneo.Document GetDocument(int ID, out string error);

        [DispId(19)]
        Penneo.Signer GetSigner(CaseFile casefile, int ID, out string error);

        [DispId(20)]
        Penneo.SignatureLine GetSignatureLine(Document doc, int ID, out string error);

        [DispId(21)]
        Penneo.SigningRequest GetSigningRequest(Signer signer, out string error);

        [DispId(22)]
        Penneo.Validation GetValidation(int ID, out string error);

        [DispId(23)]
        void SaveDocumentPdf(Document myDocument, string Path, out string error);

        [DispId(24)]
        LogEntry LatestValidationEventLog(Validation myValidation, out string error);

        [DispId(25)]
        LogEntry LatestSignerEventLog(Signer mySigner, out string error);

        /// <summary>
        /// Returns a LogEntry and hands back ReminderNo through a separate out parameter placed
        /// before error.
        /// </summary>
        [DispId(26)]
        LogEntry GetSignerReminderStatus(Signer mySigner, out int ReminderNo, out string error);

        [DispId(27)]
        LogEntry GetSignerEventLog(Signer mySigner, int ID, out string error);

        [DispId(28)]
        int FirstSignerEventLogID(Signer mySigner, out string error);

        [DispId(29)]
        LogEntry GetValidationEventLog(Validation myValidation, int ID, out string error);

        /// <summary>
        /// This and the other plural Get methods return an int rather than a list, and each has a
        /// matching ...No method that takes an int ID and returns one object. GetCaseFiles and
        /// GetValidations filter by a matter number string, and the others by a parent object.
        /// </summary>
        [DispId(30)]
        int GetCaseFiles(string MatterNo, out string error);

        [DispId(31)]
        CaseFile GetCaseFileNo(int ID, out string error);

        [DispId(32)]
        int GetDocuments(Penneo.CaseFile Case, out string error);

        [DispId(33)]
        Document GetDocumentNo(int ID, out string error);

        [DispId(34)]
        int GetSigners(Penneo.CaseFile Case, out string error);

        [DispId(35)]
        Signer GetSignerNo(int ID, out string error);

        [DispId(36)]
        int GetSignatureLines(Penneo.Document doc, out string error);

        [DispId(37)]
        SignatureLine GetSignatureLineNo(int ID, out string error);

        [DispId(38)]
        int GetValidations(string MatterNo, out string error);

        [DispId(39)]
        Validation GetValidationNo(int ID, out string error);

        #endregion
    }
}
