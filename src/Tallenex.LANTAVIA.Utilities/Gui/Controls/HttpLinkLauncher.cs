using System.Diagnostics;

namespace Tallenex.Gui.Controls
{
    /// <summary>
    /// Opens a web address in the user's default browser.
    /// </summary>
    public static class HttpLinkLauncher
    {
        public static void OpenLink(string link)
        {
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
        }
    }
}
