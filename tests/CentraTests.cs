/*
 * Tests drive ExclusionsDialog through its real WinForms controls. Helpers find controls
 * recursively by type and button text, and a polling timer answers the modal prompts that button
 * clicks open. The tests check the list contents after adding, editing, removing and cleaning
 * patterns, and check that Program.Main saves settings only on an OK close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Centra.Tests
{
    public class CentraTests
    {
        private static List<CenteredWindowInfo> Recent() => new List<CenteredWindowInfo>
        {
            new CenteredWindowInfo { When = new DateTime(2026, 12, 11, 8, 30, 5), Process = "gedit", Class = "gedit.Gedit", Title = "notes.txt" },
            new CenteredWindowInfo { When = new DateTime(2026, 12, 11, 8, 31, 0), Process = "xterm", Class = " ", Title = "bash" }
        };

        /// <summary>
        /// Checks a control's direct children first, then searches each child's subtree in order,
        /// and yields null when nothing matches.
        /// </summary>
        private static T Find<T>(Control root, Func<T, bool>? match = null) where T : Control =>
            root.Controls.OfType<T>().FirstOrDefault(c => match == null || match(c))
            ?? root.Controls.Cast<Control>().Select(c => Find(c, match)).FirstOrDefault(c => c != null);

        private static Button Button(Control root, string text) => Find<Button>(root, b => b.Text == text);

        private static string[] Patterns(Form dlg) => Find<ListBox>(dlg).Items.Cast<string>().ToArray();

        // Starts `start`, and once it shows a form that `pick` chooses, hands that form to `act`.
        private static void OnShown(Func<Form, bool> pick, Action<Form> act, Action start)
        {
            // Polls every 50 ms, so act runs only while start is still inside a message loop such
            // as a modal ShowDialog. Once start returns, the using disposes the timer.
            using var timer = new Timer { Interval = 50 };
            timer.Tick += (_, __) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(pick);
                if (form == null) return;
                // Stopping before act means act runs at most once, even if act pumps messages.
                timer.Stop();
                act(form);
            };
            timer.Start();
            start();
        }

        // Clicks `button` and answers the prompt it opens: OK with `answer`, or Cancel when null. Returns the prompt's caption and initial text.
        private static string Answer(Button button, string? answer)
        {
            var seen = "";
            // Any open form other than the main dialog is taken as the prompt.
            OnShown(f => f is not ExclusionsDialog, prompt =>
            {
                var tb = Find<TextBox>(prompt);
                // The caption and initial text are captured before the answer overwrites the text
                // box.
                seen = prompt.Text + "|" + tb.Text;
                if (answer != null) tb.Text = answer;
                Button(prompt, answer == null ? "Cancel" : "OK").PerformClick();
            }, button.PerformClick);
            return seen;
        }

        private static ExclusionsDialog Show(params string[] exclusions)
        {
            // The dialog is shown modelessly so the test can keep clicking it, and each test
            // disposes it with using.
            var dlg = new ExclusionsDialog(exclusions.ToList(), Recent());
            dlg.Show();
            return dlg;
        }

        [Fact]
        public void AddEntryAddsTrimmedTextButNotBlankOrCancel()
        {
            using var dlg = Show();
            var add = Button(dlg, "Add entry");
            // The answer "  calc  " is stored trimmed as "calc". The blank answer and the cancel
            // below add nothing.
            Assert.Equal("Enter exclusion pattern (matches in class or title):|", Answer(add, "  calc  "));
            Answer(add, "   ");
            Answer(add, null);
            Assert.Equal(new[] { "calc" }, Patterns(dlg));
        }

        [Fact]
        public void EditReplacesSelectedPatternOnlyWhenSelectedAndAnswered()
        {
            using var dlg = Show("a", "b");
            var edit = Button(dlg, "Edit…");
            // With no selection, no prompt appears, so seen keeps its empty start value.
            Assert.Equal("", Answer(edit, "x"));
            Find<ListBox>(dlg).SelectedIndex = 1;
            Answer(edit, " ");
            Answer(edit, null);
            Assert.Equal(new[] { "a", "b" }, Patterns(dlg));
            // The prompt starts with the selected pattern "b", and " b2 " replaces it trimmed.
            Assert.Equal("Edit pattern:|b", Answer(edit, " b2 "));
            Assert.Equal(new[] { "a", "b2" }, Patterns(dlg));
        }

        [Fact]
        public void RemoveDeletesSelectedPattern()
        {
            using var dlg = Show("a", "b");
            Find<ListBox>(dlg).SelectedIndex = 0;
            Button(dlg, "Remove").PerformClick();
            Assert.Equal(new[] { "b" }, Patterns(dlg));
        }

        [Fact]
        public void AddAboveAddsClassOfSelectedRecentWindowsSkippingBlank()
        {
            using var dlg = Show("a");
            var addAbove = Button(dlg, "Add above");
            // With no recent windows selected, nothing is added.
            addAbove.PerformClick();
            Assert.Equal(new[] { "a" }, Patterns(dlg));
            foreach (ListViewItem item in Find<ListView>(dlg).Items) item.Selected = true;
            addAbove.PerformClick();
            // Both rows are selected, but the second row's class is a single space, so only the
            // first row's class is added.
            Assert.Equal(new[] { "a", "gedit.Gedit" }, Patterns(dlg));
        }

        [Fact]
        public void GetExclusionsDropsBlanksAndDuplicatesIgnoringCase()
        {
            using var dlg = Show("calc", " ", "CALC", "gedit");
            // " " is dropped, and "CALC" counts as a duplicate of "calc" ignoring case, so the
            // first spelling is kept.
            Assert.Equal(new[] { "calc", "gedit" }, dlg.GetExclusions());
        }

        [Fact]
        public void ResourceManagerFindsItsResourceSet() =>
            Assert.NotNull(Properties.Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, false));

        [Fact]
        public void StartShowsSettingsAndSavesExclusionsOnCloseButNotOnCancel()
        {
            var settings = Properties.Settings.Default;
            // A case-duplicate pair is saved so that the later reload shows whether Main stored
            // the cleaned list.
            settings.Exclusions = new List<string> { "calc", "CALC" };
            settings.RecentWindows = Recent();
            settings.Save();
            string[] shown = null, rows = null;
            OnShown(f => f is ExclusionsDialog, dlg =>
            {
                shown = Patterns(dlg);
                rows = Find<ListView>(dlg).Items.Cast<ListViewItem>()
                    .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
                // Clicking Close must count as OK, since the reload then finds the deduplicated
                // list saved.
                Button(dlg, "Close").PerformClick();
            }, Program.Main);
            Assert.Equal(new[] { "calc", "CALC" }, shown);
            // Each row joins its subitems: the time as year-month-day hour:minute:second, then
            // process, class and title.
            Assert.Equal(new[] { "2026-12-11 08:30:05|gedit|gedit.Gedit|notes.txt", "2026-12-11 08:31:00|xterm| |bash" }, rows);
            settings.Reload();
            Assert.Equal(new[] { "calc" }, settings.Exclusions);
            Assert.Equal(2, settings.RecentWindows.Count);

            // This value is only set in memory. Closing the form directly gives no OK, so Main
            // skips saving and the reload restores "calc".
            settings.Exclusions = new List<string> { "unsaved" };
            OnShown(f => f is ExclusionsDialog, dlg => dlg.Close(), Program.Main);
            settings.Reload();
            Assert.Equal(new[] { "calc" }, settings.Exclusions);
        }
    }
}
