/*
 * Shows a modal editor for a list of exclusion patterns next to a read-only list of recently
 * centered windows. The constructor copies the given exclusions into a list box and fills a
 * four-column list view from the recent entries; the passed-in list is only read, never written
 * back. Buttons add or edit patterns through the small Prompt dialog, remove selected entries, or
 * copy the Class column of selected recent rows into the patterns. After the dialog closes, the
 * caller collects the edited, cleaned list through GetExclusions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Centra
{
    /// <summary>
    /// Manage exclusions and view/add recent windows that were auto-centered.
    /// </summary>
    internal sealed class ExclusionsDialog : Form
    {
        private readonly ListBox _lstExclusions;
        private readonly ListView _lvRecent;
        private readonly Button _btnAdd, _btnEdit, _btnRemove, _btnAddFromRecent, _btnClose;

        public ExclusionsDialog(List<string> exclusions, IEnumerable<CenteredWindowInfo> recent)
        {
            Text = "Exclusions & Recent Windows";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(820, 460);
            MinimizeBox = MaximizeBox = false;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;

            // ----- Layout
            var split = new SplitContainer
            {
                Dock = DockStyle.Fill,
                Orientation = Orientation.Vertical
            };

            // The splitter is reset on Load and on every resize so the left pane stays at one
            // third; a split width of 800 gives (int)264.0 = 264, with the fraction truncated.
            Load += (_, __) => split.SplitterDistance = (int)(split.Width * 0.33); // left 1/3
            split.Resize += (_, __) => split.SplitterDistance = (int)(split.Width * 0.33);
            Controls.Add(split);

            // LEFT: Exclusions
            var tblLeft = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            tblLeft.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // A fixed 42-pixel row holds the buttons, and the list above takes all remaining
            // height.
            tblLeft.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            split.Panel1.Controls.Add(tblLeft);

            _lstExclusions = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            // Items are stored as strings, which GetExclusions relies on when it filters by type.
            foreach (var x in exclusions) _lstExclusions.Items.Add(x);
            tblLeft.Controls.Add(_lstExclusions, 0, 0);

            var leftButtons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight, Padding = new Padding(6) };
            _btnAdd = new Button { Text = "Add entry" };
            _btnEdit = new Button { Text = "Edit…" };
            _btnRemove = new Button { Text = "Remove" };
            leftButtons.Controls.AddRange(new Control[] { _btnAdd, _btnEdit, _btnRemove });
            tblLeft.Controls.Add(leftButtons, 0, 1);

            // RIGHT: Recent windows
            var tblRight = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            tblRight.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tblRight.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            split.Panel2.Controls.Add(tblRight);

            _lvRecent = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable
            };
            _lvRecent.Columns.Add("When", 120);
            _lvRecent.Columns.Add("Process", 120);
            _lvRecent.Columns.Add("Class", 120);
            _lvRecent.Columns.Add("Title", 240);
            tblRight.Controls.Add(_lvRecent, 0, 0);

            // Right-to-left flow puts the first added button, Close, at the far right, with "Add
            // above" to its left.
            var rightButtons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            // Its DialogResult closes the modal form on click without a Click handler.
            _btnClose = new Button { Text = "Close", DialogResult = DialogResult.OK };
            _btnAddFromRecent = new Button { Text = "Add above" };
            rightButtons.Controls.AddRange(new Control[] { _btnClose, _btnAddFromRecent });
            tblRight.Controls.Add(rightButtons, 0, 1);

            // Events
            _btnAdd.Click += (_, __) => AddPattern();
            _btnEdit.Click += (_, __) => EditSelectedPattern();
            _btnRemove.Click += (_, __) => RemoveSelectedPatterns();
            _btnAddFromRecent.Click += (_, __) => AddSelectedRecentToExclusions();

            // Accept Close via Enter
            AcceptButton = _btnClose;
            // Close serves as both accept and cancel button, so Enter and Escape both trigger it.
            CancelButton = _btnClose;

            // Populate recent
            foreach (var rw in recent)
            {
                // Subitem order matches the column headers; AddSelectedRecentToExclusions reads
                // index 2 as Class.
                _lvRecent.Items.Add(new ListViewItem(new[] {
                    rw.When.ToString("yyyy-MM-dd HH:mm:ss"),
                    rw.Process,
                    rw.Class,
                    rw.Title
                }));
            }
        }

        /// <summary>
        /// Skips non-string and blank entries, then removes duplicates case-insensitively, keeping
        /// the first occurrence and its casing: "Foo", "foo", " " gives ["Foo"].
        /// </summary>
        public List<string> GetExclusions()
        {
            var list = new List<string>();
            foreach (var o in _lstExclusions.Items)
                if (o is string s && !string.IsNullOrWhiteSpace(s))
                    list.Add(s);
            return list.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        private void AddPattern()
        {
            var s = Prompt("Enter exclusion pattern (matches in class or title):");
            // Prompt returns "" on cancel, so this one blank check covers both cancelling and
            // empty input.
            if (!string.IsNullOrWhiteSpace(s)) _lstExclusions.Items.Add(s.Trim());
        }

        private void EditSelectedPattern()
        {
            // The type pattern also fails when nothing is selected, because SelectedItem is then
            // null.
            if (_lstExclusions.SelectedItem is not string current) return;
            var s = Prompt("Edit pattern:", current);
            if (!string.IsNullOrWhiteSpace(s))
            {
                // The entry is replaced at its own index, so it keeps its position; a blank edit
                // leaves the old value in place.
                _lstExclusions.Items[_lstExclusions.SelectedIndex] = s.Trim();
            }
        }

        private void RemoveSelectedPatterns()
        {
            // Each removal shifts the later indices, so the loop always removes the first
            // remaining selected index until none are left.
            while (_lstExclusions.SelectedIndices.Count > 0)
                _lstExclusions.Items.RemoveAt(_lstExclusions.SelectedIndices[0]);
        }

        private void AddSelectedRecentToExclusions()
        {
            if (_lvRecent.SelectedItems.Count == 0) return;
            foreach (ListViewItem item in _lvRecent.SelectedItems)
            {
                // The class text is added untrimmed and may duplicate an existing entry;
                // GetExclusions removes such duplicates later.
                var cls = item.SubItems[2].Text; // Class
                if (!string.IsNullOrWhiteSpace(cls))
                    _lstExclusions.Items.Add(cls);
            }
        }

        /// <summary>
        /// Builds a throwaway modal form and returns the text box contents on OK, or "" on Cancel
        /// or any other close.
        /// </summary>
        private static string Prompt(string caption, string initial = "")
        {
            using var dlg = new Form
            {
                Text = caption,
                StartPosition = FormStartPosition.CenterParent,
                Size = new System.Drawing.Size(460, 160),
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MinimizeBox = false,
                MaximizeBox = false
            };
            var tb = new TextBox { Dock = DockStyle.Top, Text = initial };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 90 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, Width = 90 };

            var btns = new Panel { Dock = DockStyle.Bottom, Height = 46 };
            btns.Controls.Add(cancel);
            btns.Controls.Add(ok);
            dlg.Controls.Add(tb);
            dlg.Controls.Add(btns);

            dlg.AcceptButton = ok;
            dlg.CancelButton = cancel;

            // tb.Text is read before the using declaration disposes the dialog at method exit.
            return dlg.ShowDialog() == DialogResult.OK ? tb.Text : "";
        }

    }
}
