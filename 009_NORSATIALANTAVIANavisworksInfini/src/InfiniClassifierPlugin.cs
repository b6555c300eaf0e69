using System.Windows.Forms;
using Autodesk.Navisworks.Api.Plugins;
using NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.UI;
using Tallenex.LANTAVIA.AppInfo.ApplicationInfo;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier
{
    /// <summary>
    /// The dock pane that the host loads: it classifies the selected model items.
    /// </summary>
    [Plugin("LANTAVIA.InfiniClassifier", "NORSATIA", DisplayName = "PELVODOR LANTAVIA", ToolTip = "Classify the selected model items")]
    [DockPanePlugin(366, 796)]
    public class InfiniClassifierPlugin : DockPanePlugin
    {
        public override Control CreateControlPane()
        {
            PlatformInformation.Platform = CurrentPlatform.Navisworks;
            // The service's requests ("segments", "classifiers/...") are relative to this address.
            var apiEndpoint = VendorInfoManager.GetInfinityClassifierWebUrl().TrimEnd('/') + "/";
            var host = new WPFHost();
            host.WPFControl.Child = new UpsertPropertiesView { DataContext = new UpsertPropertiesViewModel(apiEndpoint, this) };
            host.CreateControl();
            return host;
        }

        public override void DestroyControlPane(Control pane)
        {
            pane.Dispose();
        }
    }
}
