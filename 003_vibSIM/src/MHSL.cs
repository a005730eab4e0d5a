using System;
using System.Windows.Forms;

namespace vibSIM
{
    /// <summary>
    /// The UI culture is copied from Application.CurrentCulture before the main window is built, so
    /// resource lookups see that culture.
    /// </summary>
    static class MHSL
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and text rendering must be set before any window is created.
            Application.EnableVisualStyles();
            // false selects GDI-based TextRenderer drawing for controls that support it.
            Application.SetCompatibleTextRenderingDefault(false);
            // force UI to use application's cultureinfo
            System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
            // Create data and load default data resources
            vibSIMData.MainWindow = new FMain();            
            // run
            Application.Run(vibSIMData.MainWindow);
        }
    }
}
