// Stand-in for the Penneo .NET SDK's records: case files, documents, signers, signature lines,
// signing requests and log entries, with only the members that MelleVik uses. They are kept by the
// in-memory service in Service.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Penneo
{
    /// <summary>
    /// A record at the service. Persist gives a new record its id and creation time and keeps a
    /// copy of it; a record with a parent can be persisted only once its parent is.
    /// </summary>
    public abstract class Entity
    {
        internal const int Sent = 1;

        public int? Id { get; internal set; }
        public DateTime Created { get; internal set; }

        internal Entity Parent;

        public virtual void Persist(PenneoConnector con)
        {
            con.Service.Save(this);
        }

        internal Entity Copy()
        {
            return (Entity)MemberwiseClone();
        }
    }

    public class CaseFile : Entity
    {
        public CaseFile(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
        public string MetaData { get; set; }
        public DateTime? ExpireAt { get; set; }
        public DateTime? SendAt { get; set; }
        public int SignIteration { get; set; }
        public int? Status { get; set; }
        public int? VisibilityMode { get; set; }

        public IEnumerable<Document> GetDocuments(PenneoConnector con)
        {
            return con.Service.ChildrenOf<Document>(this);
        }

        public IEnumerable<Signer> GetSigners(PenneoConnector con)
        {
            return con.Service.ChildrenOf<Signer>(this);
        }

        public Signer FindSigner(PenneoConnector con, int id)
        {
            return GetSigners(con).FirstOrDefault(s => s.Id == id)
                   ?? throw new KeyNotFoundException($"Case file {Id} has no signer with id {id}.");
        }

        /// <summary>Sends every signer's signing request and marks the case file sent.</summary>
        public void Send(PenneoConnector con)
        {
            con.Service.Find<CaseFile>(Id);
            foreach (var signer in GetSigners(con))
            {
                signer.GetSigningRequest(con).Send(con);
            }

            Status = Sent;
            SendAt = DateTime.Now;
            Persist(con);
        }
    }

    public class Document : Entity
    {
        byte[] pdf;

        /// <summary>Reads the PDF at pdfFile; a missing file throws here.</summary>
        public Document(CaseFile caseFile, string title, string pdfFile)
        {
            Parent = caseFile ?? throw new ArgumentNullException(nameof(caseFile));
            Title = title;
            PdfFile = pdfFile;
            pdf = File.ReadAllBytes(pdfFile);
        }

        public string Title { get; set; }
        public string PdfFile { get; set; }
        public string Type { get; set; }
        public string DocumentId { get; set; }
        public string MetaData { get; set; }
        public int? Status { get; set; }
        public DateTime Completed { get; set; }
        public DateTime Modified { get; set; }

        public void MakeSignable()
        {
            Type = "signable";
        }

        public void SavePdf(PenneoConnector con, string path)
        {
            File.WriteAllBytes(path, con.Service.Find<Document>(Id).pdf);
        }

        public IEnumerable<SignatureLine> GetSignatureLines(PenneoConnector con)
        {
            return con.Service.ChildrenOf<SignatureLine>(this);
        }

        public SignatureLine FindSignatureLine(PenneoConnector con, int id)
        {
            return GetSignatureLines(con).FirstOrDefault(l => l.Id == id)
                   ?? throw new KeyNotFoundException($"Document {Id} has no signature line with id {id}.");
        }
    }

    public class Signer : Entity
    {
        public Signer(CaseFile caseFile, string name)
        {
            Parent = caseFile ?? throw new ArgumentNullException(nameof(caseFile));
            Name = name;
        }

        public string Name { get; set; }
        public string OnBehalfOf { get; set; }
        public string SocialSecurityNumber { get; set; }

        /// <summary>A new signer gets its one signing request at the service.</summary>
        public override void Persist(PenneoConnector con)
        {
            var isNew = Id == null;
            base.Persist(con);
            if (isNew)
            {
                new SigningRequest(this).Persist(con);
            }
        }

        public SigningRequest GetSigningRequest(PenneoConnector con)
        {
            return con.Service.ChildrenOf<SigningRequest>(this).Single();
        }

        public IEnumerable<LogEntry> GetEventLog(PenneoConnector con)
        {
            return con.Service.ChildrenOf<LogEntry>(this);
        }
    }

    public class SignatureLine : Entity
    {
        public SignatureLine(Document document, string role)
        {
            Parent = document ?? throw new ArgumentNullException(nameof(document));
            Role = role;
        }

        public string Role { get; set; }
        public string Conditions { get; set; }
        public DateTime SignedAt { get; set; }
        public int SignOrder { get; set; }

        /// <summary>The signer put on this line; Persist saves it.</summary>
        public int? SignerId { get; private set; }

        public void SetSigner(PenneoConnector con, Signer signer)
        {
            SignerId = con.Service.Find<Signer>(signer.Id).Id;
        }
    }

    public class SigningRequest : Entity
    {
        internal SigningRequest(Signer signer)
        {
            Parent = signer;
        }

        public string Email { get; set; }
        public string EmailSubject { get; set; }
        public string EmailText { get; set; }
        public int? ReminderInterval { get; set; }
        public string SuccessUrl { get; set; }
        public string FailUrl { get; set; }
        public string RejectReason { get; set; }
        public int? Status { get; set; }

        /// <summary>Marks the request sent and adds that to its signer's event log.</summary>
        public void Send(PenneoConnector con)
        {
            con.Service.Find<SigningRequest>(Id);
            Status = Sent;
            Persist(con);
            con.Service.Log(Parent, Sent, DateTime.Now);
        }

        public string GetLink(PenneoConnector con)
        {
            return $"{con.Service.Endpoint}/signing/{con.Service.Find<SigningRequest>(Id).Id}";
        }
    }

    public class LogEntry : Entity
    {
        public int EventType { get; set; }
        public DateTime? EventTime { get; set; }
    }
}
