// Stand-in for a DockPanelSuite theme package (none is served here). DockPanel refuses to show
// content under its own internal default theme, so this theme only hands on the default theme's
// factories; it draws nothing of its own.
using WeifenLuo.WinFormsUI.Docking;

namespace Localizer
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            using (DockPanel panel = new DockPanel())
            {
                DockPanelExtender defaults = panel.Theme.Extender;

                this.Extender.DockPaneFactory = defaults.DockPaneFactory;
                this.Extender.DockPaneSplitterControlFactory = defaults.DockPaneSplitterControlFactory;
                this.Extender.WindowSplitterControlFactory = defaults.WindowSplitterControlFactory;
                this.Extender.FloatWindowFactory = defaults.FloatWindowFactory;
                this.Extender.DockWindowFactory = defaults.DockWindowFactory;
                this.Extender.DockPaneCaptionFactory = defaults.DockPaneCaptionFactory;
                this.Extender.DockPaneStripFactory = defaults.DockPaneStripFactory;
                this.Extender.AutoHideStripFactory = defaults.AutoHideStripFactory;
                this.Extender.AutoHideWindowFactory = defaults.AutoHideWindowFactory;
                this.Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
                this.Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
                this.Extender.DockOutlineFactory = defaults.DockOutlineFactory;
                this.Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
            }
        }
    }
}
