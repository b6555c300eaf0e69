/*
 * Saves and restores a WPF window's size and position through an XML file repository. The helper's
 * constructor applies the stored settings at once and hooks Closing to save the current size and
 * position. That event subscription keeps the helper reachable, which is why
 * SetWindowStatePersister can drop its local reference. The stored position is reused only while
 * the window would still overlap the virtual screen; otherwise the window is centered.
 * SetFormLocationByMouse centers a window on the mouse pointer and clamps it to that screen's
 * working area.
 */
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Implementations;
using Tallenex.Repository.Repositories.Implementations;
using System.Windows;
using System.Windows.Forms;

namespace Tallenex.LANTAVIA.CommonInterfaces.UI
{
    public class WindowStateSettings
    {
        /// <summary>
        /// These are WPF Size and Point values, in the same units as the window's Width, Height,
        /// Left and Top.
        /// </summary>
        public Size WindowSize { get; set; }
        public Point WindowLocation { get; set; }
    }
    public class WindowStateSettingsHelper
    {
        private IRepository<WindowStateSettings> _windowSettingsRep;
        private Window _window;

        public static void SetWindowStatePersister(string configName, Window window)
        {
            // configName is a file name, resolved to a full path through ApplicationDataUtils.
            var windowSettingsRepository = ConstructRepository(ApplicationDataUtils.GetFileFullPath(configName, FileExistsAction.None));
            var helper = new WindowStateSettingsHelper(window, windowSettingsRepository);
        }

        public WindowStateSettingsHelper(Window window, IRepository<WindowStateSettings> windowSettingsRep)
        {
            // With a null window nothing happens: no settings are applied and no save is hooked.
            if (window != null)
            {
                _window = window;
                _windowSettingsRep = windowSettingsRep;
                ApplySettings();
                _window.Closing += form_Closing;
            }
        }
        public void ApplySettings()
        {
            try
            {
                var settings = _windowSettingsRep.Load();
                if (settings != null)
                {
                    // Position is restored only inside this branch, so a stored location is
                    // ignored unless a size is stored with it.
                    if (!settings.WindowSize.IsEmpty)
                    {
                        _window.SizeToContent = SizeToContent.Manual;
                        _window.Width = settings.WindowSize.Width;
                        _window.Height = settings.WindowSize.Height;
                        // A window counts as off-screen when its right edge is at or left of the
                        // virtual screen's left edge, its bottom edge is at or above the top edge,
                        // or its top-left corner is at or past the right or bottom edge. For
                        // example, with the screen starting at 0 and a width of 800, X = -800 is
                        // centered but X = -799 keeps the stored position.
                        if (settings.WindowLocation.X <= SystemParameters.VirtualScreenLeft - settings.WindowSize.Width || settings.WindowLocation.Y <= SystemParameters.VirtualScreenTop - settings.WindowSize.Height || SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth <= settings.WindowLocation.X || SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight <= settings.WindowLocation.Y)
                        {
                            _window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        }
                        else
                        {
                            // Manual is required for Left and Top to take effect when the window
                            // first shows.
                            _window.WindowStartupLocation = WindowStartupLocation.Manual;
                            _window.Left = settings.WindowLocation.X;
                            _window.Top = settings.WindowLocation.Y;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_window != null)
                {
                    var settings = new WindowStateSettings();
                    settings.WindowSize = new Size(_window.Width, _window.Height);

                    settings.WindowLocation = new Point(_window.Left, _window.Top);
                    // Save errors are swallowed, and the close is never cancelled.
                    _windowSettingsRep.Save(settings);
                }
            }
            catch
            {
            }
        }
        public static IRepository<WindowStateSettings> ConstructRepository(string path)
        {
            var reader = new XmlFullReader<WindowStateSettings>(path);
            // No default-settings factory is given here, unlike the path settings repository.
            IRepository<WindowStateSettings> repository = new XmlFileRepository<WindowStateSettings>(path, reader);
            return repository;
        }

        public static void SetFormLocationByMouse(Window window)
        {
            // For example, with the mouse at (1000, 600) and a 400 x 300 window, the upper corner
            // starts at (800, 450).
            var upperCorner = CalcUpperCornerFromCenterPoint(Control.MousePosition, new System.Drawing.Size((int)window.Width, (int)window.Height));
            var screen = Screen.FromPoint(Control.MousePosition);
            // Clamps the window inside the working area of the screen under the mouse.
            if (upperCorner.X < screen.WorkingArea.Left)
            {
                upperCorner = new System.Drawing.Point(screen.WorkingArea.Left, upperCorner.Y);
            }
            else if (upperCorner.X + window.Width > screen.WorkingArea.Right)
            {
                // For example, with the working area's right edge at 1920 and a width of 400, a
                // corner X of 1700 is moved to 1520.
                upperCorner = new System.Drawing.Point(screen.WorkingArea.Right - (int)window.Width, upperCorner.Y);
            }

            if (upperCorner.Y < screen.WorkingArea.Top)
            {
                upperCorner = new System.Drawing.Point(upperCorner.X, screen.WorkingArea.Top);
            }
            else if (upperCorner.Y + window.Height > screen.WorkingArea.Bottom)
            {
                upperCorner = new System.Drawing.Point(upperCorner.X, screen.WorkingArea.Bottom - (int)window.Height);
            }
            window.Left = upperCorner.X;
            window.Top = upperCorner.Y;

        }
        public static System.Drawing.Point CalcUpperCornerFromCenterPoint(System.Drawing.Point center, System.Drawing.Size size)
        {
            // Integer division rounds toward zero, so a width of 401 moves the corner left by 200.
            return new System.Drawing.Point(center.X - size.Width / 2, center.Y - size.Height / 2);
        }
    }
}
