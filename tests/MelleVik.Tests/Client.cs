using System;
using System.IO;
using MelleVik;
using Penneo;
using Xunit;

namespace MelleVik.Tests
{
    /// <summary>
    /// A COM client's side: a Signature reached through _ISignature, connected to an endpoint of
    /// this test's own, and a connector to the same endpoint for what the service side does.
    /// </summary>
    public abstract class Client : IDisposable
    {
        protected readonly string Endpoint = "http://localhost/penneo/" + Guid.NewGuid();
        protected readonly string Pdf = Path.GetFullPath("contract.pdf");
        protected readonly _ISignature Sig = new Signature();
        protected readonly PenneoConnector Service;
        protected string error;

        protected Client()
        {
            Sig.Initialize("key", "secret", Endpoint, out error);
            Service = new PenneoConnector("key", "secret", Endpoint);
        }

        /// <summary>A case file holding one document, one signer and one signature line.</summary>
        protected (Penneo.CaseFile, Penneo.Document, Penneo.Signer, Penneo.SignatureLine) NewCase()
        {
            var caseFile = Sig.CreateCaseFile("Lease", out error);
            var document = Sig.CreateDocument(caseFile, "Lease contract", Pdf, out error);
            var signer = Sig.CreateSigner(caseFile, "Ada Lund", out error);
            var line = Sig.CreateSignatureLine(document, "Tenant", out error);
            Sig.SetSigner(signer, line, 1, out error);
            return (caseFile, document, signer, line);
        }

        /// <summary>Asserts that the call just made reported no error, and hands on its result.</summary>
        protected T Ok<T>(T result)
        {
            Ok();
            return result;
        }

        protected void Ok()
        {
            Assert.Equal("", error);
        }

        public void Dispose()
        {
            ((IDisposable)Sig).Dispose();
        }
    }
}
