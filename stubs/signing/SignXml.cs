// Stand-in: replaces the maker's internal XML signing step (not available here) so that
// src/AB_VersionCheck.xml can be signed with the public test key of this folder.
// Signs an XML file in place with an enveloped XML-DSig signature (KeyInfo holds the certificate).
// Build: mcs -r:System.Security.dll -r:Mono.Security.dll SignXml.cs
// Usage: mono SignXml.exe <cert.cer> <key.pvk> <file.xml>
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Mono.Security.Authenticode;

static class SignXml
{
    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("Usage: mono SignXml.exe <cert.cer> <key.pvk> <file.xml>");
            return 1;
        }
        var cert = new X509Certificate2(args[0]);
        var key = PrivateKey.CreateFromFile(args[1]).RSA;

        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.Load(args[2]);

        var signedXml = new SignedXml(doc) { SigningKey = key };
        var reference = new Reference { Uri = "" };
        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
        signedXml.AddReference(reference);
        var keyInfo = new KeyInfo();
        keyInfo.AddClause(new KeyInfoX509Data(cert));
        signedXml.KeyInfo = keyInfo;
        signedXml.ComputeSignature();

        doc.DocumentElement.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
        doc.Save(args[2]);
        Console.WriteLine("Signed " + args[2]);
        return 0;
    }
}
