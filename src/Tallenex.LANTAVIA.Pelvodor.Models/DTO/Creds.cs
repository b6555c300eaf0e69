/*
 * Stores two string fields in Lantavia.json in the user's temp folder, encrypted with DPAPI for
 * the current user. WriteCreds serializes the object to JSON and writes the protected bytes.
 * GetCreds reverses these steps: it reads the file, unprotects it, decodes UTF-8 and deserializes.
 */
namespace Tallenex.LANTAVIA.Pelvodor.Models.DTO
{
    using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class Creds
    {
        public string Eml;
        public string Ky;

        public static Creds GetCreds()
        {
            // Stays null when the file is missing or when reading, decryption or deserialization
            // throws, so callers must check for null.
            Creds creds = null;
            try
            {
                var path = Path.Combine(Path.GetTempPath(), "Lantavia.json");
                if (File.Exists(path))
                {
                    var serializer = new NewtonsoftJsonSerializer();
                    var json = Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(path), null, DataProtectionScope.CurrentUser));
                    creds = serializer.Deserialize<Creds>(json);
                }
            }
            catch
            {

            }

            return creds;
        }

        public void WriteCreds()
        {
            // Any failure is swallowed, so the caller gets no sign that nothing was saved.
            try
            {
                var path = Path.Combine(Path.GetTempPath(), "Lantavia.json");
                var serializer = new NewtonsoftJsonSerializer();
                var json = serializer.Serialize(this);
                // Encrypted with the current user's key, so other users cannot read the file.
                File.WriteAllBytes(path, ProtectedData.Protect(Encoding.UTF8.GetBytes(json), null, DataProtectionScope.CurrentUser));
            }
            catch { 
                
            }            
        }
    }
}
