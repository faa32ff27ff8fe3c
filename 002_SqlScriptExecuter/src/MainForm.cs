/*
 * Builds one window whose text boxes feed calls to DBManager and BackUpRestore, and whose status
 * label reports each result. The constructor sets default values, puts each action on an
 * auto-sized button in a top flow panel, pairs each label with its box in a two-column table, then
 * adds the controls. Each click handler reads the boxes when it runs, so edits count from the next
 * click. Connect and Back up pass the connection box's text. The script, query and version
 * handlers pass no connection string to DBManager. The grid and the status label are the only
 * outputs.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace SqlScriptExecuter
{
    /// <summary>
    /// The tool's one window: connect with a connection string, run a script file, run a query and
    /// see its rows, read the database version, back up a database and show the Windows version.
    /// </summary>
    public class MainForm : Form
    {
        private TextBox txtConnection = new TextBox();
        private TextBox txtQuery = new TextBox();
        private TextBox txtDbName = new TextBox();
        private TextBox txtBackupPath = new TextBox();
        private DataGridView grid = new DataGridView();
        private Label lblStatus = new Label();

        public MainForm()
        {
            Text = "SqlScriptExecuter";
            Width = 800;
            Height = 600;

            // Default target: the local SQL Server Express instance, signed in with Windows
            // authentication.
            txtConnection.Text = @"Server=.\sqlexpress;Integrated Security=true";
            txtQuery.Multiline = true;
            txtQuery.ScrollBars = ScrollBars.Vertical;
            txtQuery.Height = 80;
            txtDbName.Text = "Dehyari2";
            // Path.GetTempPath gives the current user's temp folder, ending with a directory
            // separator.
            txtBackupPath.Text = Path.GetTempPath();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            lblStatus.Dock = DockStyle.Bottom;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.Add(MakeButton("Connect", Connect_Click));
            buttons.Controls.Add(MakeButton("Run script file...", RunScriptFile_Click));
            buttons.Controls.Add(MakeButton("Run query", RunQuery_Click));
            buttons.Controls.Add(MakeButton("Database version", Version_Click));
            buttons.Controls.Add(MakeButton("Back up", BackUp_Click));
            buttons.Controls.Add(MakeButton("Windows version", WindowsVersion_Click));

            TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddField(fields, "Connection string", txtConnection);
            AddField(fields, "Query", txtQuery);
            AddField(fields, "Database to back up", txtDbName);
            AddField(fields, "Backup folder", txtBackupPath);

            // Docking works from the last-added control back to the first. So the status label
            // takes the bottom edge, fields take the top, buttons sit below the fields, and the
            // grid, added first with Fill, gets what is left. Reordering these adds changes the
            // layout.
            Controls.Add(grid);
            Controls.Add(buttons);
            Controls.Add(fields);
            Controls.Add(lblStatus);
        }

        private static Button MakeButton(string text, EventHandler click)
        {
            Button b = new Button { Text = text, AutoSize = true };
            b.Click += click;
            return b;
        }

        /// <summary>
        /// The panel has two columns and fills row by row. So each call puts the label in column 0
        /// and the box in column 1; adding a single control would shift every later pair by one
        /// cell.
        /// </summary>
        private static void AddField(TableLayoutPanel panel, string label, Control box)
        {
            box.Dock = DockStyle.Fill;
            panel.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(box);
        }

        private void Connect_Click(object sender, EventArgs e)
        {
            // SetupDatabase's bool decides only the status text; nothing else on the form changes.
            lblStatus.Text = DBManager.SetupDatabase(txtConnection.Text) ? "Connected." : "Not connected.";
        }

        private void RunScriptFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "SQL scripts (*.sql)|*.sql|All files (*.*)|*.*" })
            {
                // Cancelling the dialog returns before anything runs, so the status label keeps
                // its old text.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                // File.ReadAllText loads the whole file into one string, and RunScript receives it
                // in one call.
                lblStatus.Text = DBManager.RunScript(File.ReadAllText(dialog.FileName))
                    ? "Script ran: " + dialog.FileName : "Script stopped with an error.";
            }
        }

        private void RunQuery_Click(object sender, EventArgs e)
        {
            // A null result sets DataSource to null, which empties the grid and shows "No rows."
            // An empty table shows "0 rows." instead.
            DataTable rows = DBManager.RunScriptWithReturnData(txtQuery.Text);
            grid.DataSource = rows;
            lblStatus.Text = rows == null ? "No rows." : rows.Rows.Count + " rows.";
        }

        private void Version_Click(object sender, EventArgs e)
        {
            Version version = DBManager.GetDBVersion();
            lblStatus.Text = version == null ? "No database version." : "Database version: " + version;
        }

        private void BackUp_Click(object sender, EventArgs e)
        {
            // A new BackUpRestore is made on each click and gets the database name, folder and
            // connection string exactly as typed.
            bool done = new BackUpRestore().BackUp(txtDbName.Text, txtBackupPath.Text, txtConnection.Text);
            lblStatus.Text = done ? "Backed up " + txtDbName.Text + "." : "Backup failed.";
        }

        private void WindowsVersion_Click(object sender, EventArgs e)
        {
            lblStatus.Text = new BackUpRestore().GetWindowsVersion();
        }
    }
}
