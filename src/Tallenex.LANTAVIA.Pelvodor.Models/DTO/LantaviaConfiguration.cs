/*
 * Keeps the selected segment UUID, classifier ID and table ID between sessions as plain JSON in
 * LantaviaWindowConfiguration.json in the temp folder. GetConfig loads the file, and WriteConfig
 * saves the current object over it.
 */
namespace Tallenex.LANTAVIA.Pelvodor.Models.DTO
{
    using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
    using System.IO;

    public class LantaviaConfiguration
    {
        public string SelectedSegmentUUID { get; set; }

        public int SelectedClassifierID { get; set; }

        public int SelectedTableID { get; set; }

        public static LantaviaConfiguration GetConfig()
        {
            LantaviaConfiguration wincfg = null;
            try
            {
                string path = Path.Combine(Path.GetTempPath(), "LantaviaWindowConfiguration.json");
                if (File.Exists(path))
                {
                    NewtonsoftJsonSerializer serializer = new NewtonsoftJsonSerializer();
                    var json = File.ReadAllText(path);
                    wincfg = serializer.Deserialize<LantaviaConfiguration>(json);
                }
            }
            catch { }

            // A missing, unreadable or invalid file gives a new instance with a null UUID and both
            // IDs 0, so GetConfig never returns null.
            if (wincfg == null)
            {
                wincfg = new LantaviaConfiguration();
            }

            return wincfg;
        }

        public void WriteConfig()
        {
            // Write errors are swallowed, so a failed save goes unnoticed by the caller.
            try
            {
                string path = Path.Combine(Path.GetTempPath(), "LantaviaWindowConfiguration.json");
                NewtonsoftJsonSerializer serializer = new NewtonsoftJsonSerializer();
                var json = serializer.Serialize(this);
                File.WriteAllText(path, json);
            }
            catch { }
        }
    }
}
