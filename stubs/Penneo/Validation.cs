// Stand-in for the Penneo .NET SDK's validation and the service's side of it. Its PDF is a small
// one that the stand-in makes from the validation's title and name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Penneo
{
    public enum ValidationStatus
    {
        New = 0,
        Sent = Entity.Sent
    }

    public class Validation : Entity
    {
        public Validation(string name, string email)
        {
            Name = name;
            Email = email;
        }

        public string Name { get; set; }
        public string Email { get; set; }
        public string EmailSubject { get; set; }
        public string EmailText { get; set; }
        public string Title { get; set; }
        public string MetaData { get; set; }
        public int? Status { get; set; }

        public ValidationStatus GetStatus()
        {
            return (ValidationStatus)(Status ?? 0);
        }

        /// <summary>Marks the validation sent and adds that to its event log.</summary>
        public void Send(PenneoConnector con)
        {
            con.Service.Find<Validation>(Id);
            Status = Sent;
            Persist(con);
            con.Service.Log(this, Sent, DateTime.Now);
        }

        public string GetLink(PenneoConnector con)
        {
            return $"{con.Service.Endpoint}/validation/{con.Service.Find<Validation>(Id).Id}";
        }

        public IEnumerable<LogEntry> GetEventLog(PenneoConnector con)
        {
            return con.Service.ChildrenOf<LogEntry>(this);
        }

        public void SavePdf(PenneoConnector con, string path)
        {
            File.WriteAllBytes(path, GetPdf(con));
        }

        /// <summary>A one-page PDF with the validation's title and name, as the service holds them.</summary>
        public byte[] GetPdf(PenneoConnector con)
        {
            var held = con.Service.Find<Validation>(Id);
            var text = new StringBuilder("BT /F1 14 Tf 72 770 Td");
            foreach (var line in new[] {held.Title, held.Name})
            {
                text.Append(" (").Append(line?.Replace(@"\", @"\\").Replace("(", @"\(").Replace(")", @"\)"))
                    .Append(") Tj 0 -20 Td");
            }

            text.Append(" ET");
            var objects = new[]
            {
                "<</Type/Catalog/Pages 2 0 R>>",
                "<</Type/Pages/Kids[3 0 R]/Count 1>>",
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 4 0 R>>>>/Contents 5 0 R>>",
                "<</Type/Font/Subtype/Type1/BaseFont/Helvetica/Encoding/WinAnsiEncoding>>",
                $"<</Length {text.Length}>>\nstream\n{text}\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append($"{offset:D10} 00000 n \n");
            }

            pdf.Append($"trailer\n<</Size {objects.Length + 1}/Root 1 0 R>>\nstartxref\n{xref}\n%%EOF\n");
            // One byte a character, so the offsets above are byte offsets.
            return Encoding.GetEncoding("ISO-8859-1").GetBytes(pdf.ToString());
        }
    }
}
