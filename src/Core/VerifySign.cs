/*
 * Identifies which of two configured certificates signed the running installer, and verifies
 * enveloped XML signatures of data files against one of them. Both checks read the static
 * Certificate and Certificate2 properties, so these must be set before either method is called.
 * Every exception is logged and turned into Unknown or Failure, so no caller sees one.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;

namespace DRAVEVIO.TELRINIA.ABInstaller.Core
{
    /// <summary>
    /// Which certificate signed the running installer.
    /// </summary>
    public enum VerifySignCertificate
    {
        Unknown,
        Internal,
        External
    }

    public enum VerifySignResult
    {
        Success,
        Failure
    }

    /// <summary>
    /// Checks the installer's Authenticode signer and the XML signatures of its data files.
    /// </summary>
    public static class VerifySign
    {
        /// <summary>
        /// The certificate of internal builds.
        /// </summary>
        public static X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// The certificate of released builds.
        /// </summary>
        public static X509Certificate2 Certificate2 { get; set; }

        public static VerifySignCertificate VerifyApplicationCertificate()
        {
            X509Certificate signer;
            try
            {
                // This throws when the file carries no Authenticode signature, and the catch maps
                // that to Unknown.
                signer = X509Certificate.CreateFromSignedFile(Utility.GetApplicationFullPath());
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("The installer carries no readable signature: " + ex.Message);
                return VerifySignCertificate.Unknown;
            }
            // The released-build certificate is tested first, so if both properties held the same
            // certificate the result would be External.
            if (null != Certificate2 && signer.Equals(Certificate2))
                return VerifySignCertificate.External;
            if (null != Certificate && signer.Equals(Certificate))
                return VerifySignCertificate.Internal;
            return VerifySignCertificate.Unknown;
        }

        /// <summary>
        /// Success only when the file's enveloped XML signature verifies with the internal or external certificate.
        /// </summary>
        public static VerifySignResult VerifySignature(string xmlFilePath, bool isInternal)
        {
            X509Certificate2 certificate = isInternal ? Certificate : Certificate2;
            if (null == certificate)
                return VerifySignResult.Failure;
            try
            {
                // Whitespace is kept because the signed digest covers the exact text, and
                // normalizing it would make an unchanged file fail.
                XmlDocument document = new XmlDocument { PreserveWhitespace = true };
                document.Load(xmlFilePath);
                XmlNodeList signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                // Zero signature elements and several both count as failure, so exactly one
                // signature is ever checked.
                if (1 != signatures.Count)
                    return VerifySignResult.Failure;
                SignedXml signedXml = new SignedXml(document);
                signedXml.LoadXml((XmlElement)signatures[0]);
                // With true as the second argument only the signature is checked against the
                // certificate's key, not the certificate's chain or validity.
                return signedXml.CheckSignature(certificate, true) ? VerifySignResult.Success : VerifySignResult.Failure;
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Signature check of " + xmlFilePath + " failed: " + ex.Message);
                return VerifySignResult.Failure;
            }
        }
    }
}
