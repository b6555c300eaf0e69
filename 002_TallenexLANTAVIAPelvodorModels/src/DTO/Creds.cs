namespace Tallenex.LANTAVIA.Pelvodor.Models.DTO
{
    using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
    using System.IO;

    public class Creds
    {
        public string Eml;
        public string Ky;

        public static Creds GetCreds()
        {
            Creds creds = null;
            try
            {
                var path = Path.Combine(Path.GetTempPath(), "Lantavia.json");
                if (File.Exists(path))
                {
                    var fac = new NewtonsoftJsonSerializer();
                    var json = File.ReadAllText(path);
                    creds = fac.Deserialize<Creds>(json);
                }
            }
            catch
            {

            }

            return creds;
        }

        public void WriteCreds()
        {
            try
            {
                var path = Path.Combine(Path.GetTempPath(), "Lantavia.json");
                var fac = new NewtonsoftJsonSerializer();
                var json = fac.Serialize(this);
                File.WriteAllText(path, json);
            }
            catch { 
                
            }            
        }
    }
}
