// Stand-in for the Navisworks host (see README): the base class and attributes of a dock-pane
// plug-in. The host creates the plug-in, shows or hides its pane, and asks it for the pane's
// control.
using System;
using System.Windows.Forms;

namespace Autodesk.Navisworks.Api.Plugins
{
    public abstract class DockPanePlugin
    {
        /// <summary>
        /// Whether the host shows the pane.
        /// </summary>
        public bool Visible { get; set; }

        public abstract Control CreateControlPane();

        public abstract void DestroyControlPane(Control pane);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        public PluginAttribute(string name, string developerId)
        {
            Name = name;
            DeveloperId = developerId;
        }

        public string Name { get; }

        public string DeveloperId { get; }

        public string DisplayName { get; set; }

        public string ToolTip { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DockPanePluginAttribute : Attribute
    {
        public DockPanePluginAttribute(int preferredWidth, int preferredHeight)
        {
            PreferredWidth = preferredWidth;
            PreferredHeight = preferredHeight;
        }

        public int PreferredWidth { get; }

        public int PreferredHeight { get; }
    }
}
