using System.Windows.Forms;
using Autodesk.Navisworks.Api.Plugins;
using NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.UI;
using Tallenex.LANTAVIA.CommonInterfaces;
using Tallenex.LANTAVIA.Mui;
using Tallenex.LANTAVIA.Pelvodor.UI;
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
            // Created only so that their assemblies are loaded before WPF parses XAML naming them.
            new AcMuiHack();
            new LantaviaUiHack();
            new CommonInterfacesHack();
            PlatformInformation.Platform = CurrentPlatform.Navisworks;
            // The service's requests ("segments", "classifiers/...") are relative to its API root,
            // where sign-in posts "api/authenticate".
            var apiEndpoint = VendorInfoManager.GetInfinityClassifierWebUrl().TrimEnd('/') + "/api/";
            var viewModel = new UpsertPropertiesViewModel(apiEndpoint, this);
            var host = new WPFHost();
            host.WPFControl.Child = new UpsertPropertiesView { DataContext = viewModel };
            host.CreateControl();
            return host;
        }

        public override void DestroyControlPane(Control pane)
        {
            pane.Dispose();
        }
    }
}
