/*
 * Tests DBManager's script jobs against a local SQL Server Express instance. Each test first calls
 * Connect to set up the shared connection. Most tests then run Dehyari2Script, which rebuilds the
 * Dehyari2 database with a two-row AppInfo table, so every test starts from the same version row
 * whatever order xUnit picks. Scripts are cut into batches at GO lines. The tests check that
 * batches run in order, that a failing batch stops the run, that rows come back as a DataTable,
 * and that the version is read or absent. They also cover a login failure and BackUpRestore
 * writing a backup file. The Database collection keeps these tests from running at the same time
 * as other classes that share the server.
 */
using System;
using System.Data;
using System.IO;
using SqlScriptExecuter;
using Xunit;

namespace WaterBilling.Tests
{
    /// <summary>SqlScriptExecuter's jobs through the SQL Server stand-in.</summary>
    [Collection("Database")]
    public class ScriptExecuterTests
    {
        /// <summary>
        /// Admin login with integrated security and no database name. BackUp appends its own
        /// Initial Catalog to it.
        /// </summary>
        private const string Admin = @"Server=.\sqlexpress;Integrated Security=true";

        private const string Dehyari2Script =
            "DROP DATABASE IF EXISTS Dehyari2\r\nGO\r\n" +
            "CREATE DATABASE Dehyari2\r\nGO\r\n" +
            "CREATE TABLE Dehyari2.AppInfo (property VARCHAR(50) PRIMARY KEY, value VARCHAR(100))\r\nGO\r\n" +
            "INSERT INTO Dehyari2.AppInfo VALUES ('Version', '2.1.0.0'), ('Name', 'دهیاری')\r\nGO\r\n";

        /// <summary>
        /// This is the first step of every test. If SetupDatabase fails, the text of any box it
        /// showed inside the MessageBoxes scope becomes the assertion message, so the cause is
        /// visible in the test result.
        /// </summary>
        private static void Connect()
        {
            using (var boxes = new MessageBoxes())
                Assert.True(DBManager.SetupDatabase(Admin), boxes.AllText);
        }

        [Fact]
        public void RunScript_RunsEveryBatch_AndTheVersionIsRead()
        {
            Connect();
            Assert.True(DBManager.RunScript(Dehyari2Script));
            Assert.Equal(new Version(2, 1, 0, 0), DBManager.GetDBVersion());
        }

        [Fact]
        public void RunScriptWithReturnData_ShowsTheRows()
        {
            Connect();
            Assert.True(DBManager.RunScript(Dehyari2Script));
            DataTable rows = DBManager.RunScriptWithReturnData("SELECT property, value FROM Dehyari2..AppInfo ORDER BY property");
            Assert.Equal(2, rows.Rows.Count);
            // ORDER BY property puts Name before Version, so row 0 holds the Persian name value.
            // The check also shows that non-ASCII text survives the round trip.
            Assert.Equal("دهیاری", rows.Rows[0]["value"]);
        }

        [Fact]
        public void RunScript_StopsAtTheFailingBatch_AndShowsItsError()
        {
            Connect();
            Assert.True(DBManager.RunScript(Dehyari2Script));
            using (var boxes = new MessageBoxes())
            {
                Assert.False(DBManager.RunScript(
                    "SELECT * FROM Dehyari2.NoSuchTable\r\nGO\r\nUPDATE Dehyari2.AppInfo SET value = '9.9.9.9' WHERE property = 'Version'\r\nGO\r\n"));
                Assert.Contains("NoSuchTable", boxes.AllText, StringComparison.OrdinalIgnoreCase);
            }
            Assert.Equal(new Version(2, 1, 0, 0), DBManager.GetDBVersion());
        }

        [Fact]
        public void RunScript_SplitsOnlyOnGoLines_WithCrLfOrLf()
        {
            Connect();
            Assert.True(DBManager.RunScript(Dehyari2Script));
            using (var boxes = new MessageBoxes())
            {
                // The CREATE TABLE batch spans two lines, so a split at every line break would
                // tear it apart. This script also ends with a GO that has no newline after it.
                Assert.True(DBManager.RunScript("CREATE TABLE Dehyari2.Cargo\r\n(id INT)\r\nGO\r\nINSERT INTO Dehyari2.Cargo VALUES (1)\r\nGO"), boxes.AllText);
                // Lowercase go with bare LF endings must split the same way. Rows 1, 2 and 3 from
                // the two calls give the three rows counted below.
                Assert.True(DBManager.RunScript("INSERT INTO Dehyari2.Cargo VALUES (2)\ngo\nINSERT INTO Dehyari2.Cargo VALUES (3)\ngo\n"), boxes.AllText);
            }
            DataTable rows = DBManager.RunScriptWithReturnData("SELECT id FROM Dehyari2.Cargo ORDER BY id");
            Assert.Equal(3, rows.Rows.Count);
        }

        [Fact]
        public void GetDBVersion_IsNull_WhenTheDatabaseIsAbsent()
        {
            Connect();
            Assert.True(DBManager.RunScript("DROP DATABASE IF EXISTS Dehyari2\r\nGO\r\n"));
            // When the database is gone, GetDBVersion returns null rather than a version.
            Assert.Null(DBManager.GetDBVersion());
        }

        [Fact]
        public void SetupDatabase_WithAWrongPassword_ShowsTheLoginError()
        {
            Connect();
            DBManager.GetDBVersion(); // closes the shared connection, so the next connection string is used
            using (var boxes = new MessageBoxes())
            {
                // This is a SQL login with a wrong password. The box must carry the program's own
                // connect-failure text and SQL Server's login-failed error number 18456.
                Assert.False(DBManager.SetupDatabase(@"Server=.\sqlexpress;User ID=WaterBillingUser;Password=wrong"));
                Assert.Contains("Fail to connect to SQL Server Express", boxes.AllText);
                Assert.Contains("18456", boxes.AllText);
            }
        }

        [Fact]
        public void BackUp_WritesTheDatabaseThroughItsBackUpDBProcedure()
        {
            // The folder name is unique per run, so a file left over from an earlier backup cannot
            // satisfy the NotEmpty check.
            string folder = Path.Combine(Path.GetTempPath(), "wb-backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The folder is passed with a trailing separator. The connection string names
            // WaterBillingV2 as its catalog, the database the backup is taken from.
            Assert.True(new BackUpRestore().BackUp("WaterBillingV2", folder + Path.DirectorySeparatorChar, Admin + ";Initial Catalog=WaterBillingV2"));
            Assert.NotEmpty(Directory.GetFiles(folder));
        }
    }
}
