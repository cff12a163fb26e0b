/*
 * Loads the saved exclusions and recent windows into the exclusions dialog, and only when it
 * closes with OK stores its cleaned exclusions and saves the settings.
 */
using System;
using System.Windows.Forms;

namespace Centra
{
    internal static class Program
    {
        [STAThread]
        internal static void Main()
        {
            var settings = Properties.Settings.Default;
            using var dlg = new ExclusionsDialog(settings.Exclusions, settings.RecentWindows);
            if (dlg.ShowDialog() != DialogResult.OK) return;
            settings.Exclusions = dlg.GetExclusions();
            settings.Save();
        }
    }
}
