// An example of a COM client's part: it creates MelleVik.Signature, calls it only through
// _ISignature, sends a case file for signing and prints the signing link.
// Usage: example PDF "Signer name" signer@example.com [key secret endpoint]
using System;
using MelleVik;
using MelleVik.Mappings;

static class Program
{
    static int Main(string[] args)
    {
        // The PDF path, signer name and signer email are required; key, secret and endpoint are
        // optional. Fewer than three arguments exits with code 2.
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: example PDF \"Signer name\" signer@example.com [key secret endpoint]");
            return 2;
        }

        // Gives args[i] when it was passed, else the fallback. With four arguments, Arg(3, "key")
        // gives the fourth one and Arg(4, "secret") gives "secret".
        string Arg(int i, string fallback) => args.Length > i ? args[i] : fallback;
        // An empty error text means the call succeeded. A failure is only printed, so later calls
        // still run with whatever the failed call returned.
        void Report(string call, string text)
        {
            if (text != "")
            {
                Console.WriteLine(call + " failed: " + text);
            }
        }

        _ISignature signature = new Signature();
        // Initialize must run before any other call, because every later call uses the connection
        // it makes.
        signature.Initialize(Arg(3, "key"), Arg(4, "secret"), Arg(5, "http://localhost/penneo"), out var error);
        Report("Initialize", error);
        var caseFile = signature.CreateCaseFile("Contract", out error);
        Report("CreateCaseFile", error);
        var document = signature.CreateDocument(caseFile, "Contract", args[0], out error);
        Report("CreateDocument", error);
        var signer = signature.CreateSigner(caseFile, args[1], out error);
        Report("CreateSigner", error);
        var line = signature.CreateSignatureLine(document, "Signer", out error);
        Report("CreateSignatureLine", error);
        signature.SetSigner(signer, line, 1, out error);
        Report("SetSigner", error);
        // After the subject and text come the reminder interval, 3, and then the success and fail
        // URLs, both empty here.
        var request = signature.CreateSigningRequest(signer, args[2], "Please sign the contract",
            "Please open the link and sign the contract.", 3, "", "", out error);
        Report("CreateSigningRequest", error);
        // Sending sends the signing request of each signer in the case file, so the request has to
        // be filled in first.
        signature.SendCaseFile(caseFile, out error);
        Report("SendCaseFile", error);
        var link = signature.GetRequestLink(request, out error);
        Report("GetRequestLink", error);
        Console.WriteLine("Signing link: " + link);

        // The mapping is skipped only when no case file object came back at all.
        if (caseFile != null)
        {
            _ICaseFile mapper = new MelleVik.Mappings.CaseFile();
            var flat = mapper.MapPeneoCaseFile(caseFile);
            Console.WriteLine($"Case file {flat.ID}: \"{flat.Title}\", status {flat.Status}, created {flat.Created:u}, sent {flat.SendAt:u}");
        }

        // Returns 0 even when some call reported an error; only the usage path returns another
        // code.
        return 0;
    }
}
