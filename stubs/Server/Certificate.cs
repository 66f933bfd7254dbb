// Stand-in for the school server's TLS certificate: a self-signed certificate for localhost, made at first start and reused.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JalraTro.Server
{
    /// <summary>
    /// Unlike a certificate from a public authority, this one is self-signed for localhost and the
    /// loopback address and marked as its own CA, so a client must trust localhost.pem before
    /// validation passes.
    /// </summary>
    public static class Certificate
    {
        /// <summary>
        /// Loads localhost.pfx from the folder, or makes it (with localhost.pem beside it) when it
        /// is missing or expired.
        /// </summary>
        public static X509Certificate2 LoadOrCreate(string folder)
        {
            string pfxPath = Path.Combine(folder, "localhost.pfx");
            string pemPath = Path.Combine(folder, "localhost.pem");
            if (File.Exists(pfxPath) && File.Exists(pemPath))
            {
                X509Certificate2 existing = X509CertificateLoader.LoadPkcs12FromFile(pfxPath, null);
                if (existing.NotAfter > DateTime.Now.AddDays(1))
                {
                    return existing;
                }
            }

            Directory.CreateDirectory(folder);
            using (RSA rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.KeyCertSign, true));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                var names = new SubjectAlternativeNameBuilder();
                names.AddDnsName("localhost");
                names.AddIpAddress(IPAddress.Loopback);
                request.CertificateExtensions.Add(names.Build());

                using (X509Certificate2 created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5)))
                {
                    byte[] pfx = created.Export(X509ContentType.Pfx);
                    File.WriteAllBytes(pfxPath, pfx);
                    File.WriteAllText(pemPath, created.ExportCertificatePem() + "\n");
                    return X509CertificateLoader.LoadPkcs12(pfx, null);
                }
            }
        }
    }
}
