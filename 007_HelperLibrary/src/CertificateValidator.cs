/*
 * Certificate checks shaped as callbacks, one for SslStream-style validation and one for
 * LdapConnection server verification.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.DirectoryServices.Protocols;


namespace HelperLibrary
{
    public static class CertificateValidator
    {
        public static bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            return policyErrors == SslPolicyErrors.None;
        }

        public static bool ValidateActiveDirectoryRemoteCertificate(LdapConnection connection, X509Certificate certificate)
        {
            // A null certificate is rejected; otherwise it is wrapped as X509Certificate2 and
            // Verify builds and checks its chain under the default policy.
            return certificate != null && new X509Certificate2(certificate).Verify();
        }

    }
}
