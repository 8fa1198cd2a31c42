/*
 * Exercises the project workflow end to end through a real ContentForm and its grid. Each test
 * writes .resx files into its own temporary folder and drives ProjectManager. The tests then check
 * the grid rows and the project's dictionaries. Edits go through the grid's editing control just
 * as a user's would. Dispose empties the static events and deletes the folder, and the tests run
 * one at a time, so each test sees only its own form.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

// ProjectManager's events are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Localizer.Tests
{
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path keeps each test's files apart, and Dispose deletes the
        /// folder recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private readonly ContentForm form;

        private readonly DataGridView grid;

        public JobTests()
        {
            Directory.CreateDirectory(this.folder);
            this.form = new ContentForm();
            this.form.Show();
            this.grid = this.form.dgrdResourceView;
        }

        public void Dispose()
        {
            // ContentForm never unsubscribes, so the events are emptied for the next test's form.
            foreach (string name in new[] { "OnViewed", "OnClearViewed", "OnMatched" })
            {
                // A field-like event is backed by a private static field with the same name, so
                // setting that field to null removes every handler.
                typeof(ProjectManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }

            this.form.Dispose();
            Directory.Delete(this.folder, true);
        }

        private string WriteResx(string name, params object[] keysAndValues)
        {
            string fileName = Path.Combine(this.folder, name);
            using (ResXResourceWriter writer = new ResXResourceWriter(fileName))
            {
                // Arguments alternate key and value, so the count must be even. A value that is
                // not a string is written as an object resource.
                for (int i = 0; i < keysAndValues.Length; i += 2)
                {
                    writer.AddResource((string)keysAndValues[i], keysAndValues[i + 1]);
                }
            }

            return fileName;
        }

        private void OpenSample()
        {
            // Three resources, one of them an integer, so a correct load yields two grid rows.
            ProjectManager.Open(WriteResx("Strings.resx", "Hello", "Hello", "Bye", "Goodbye", "Count", 5));
        }

        private void Edit(int row, string text)
        {
            // Column 3 is the editable value column. Making it current is needed before BeginEdit
            // can create the editing control.
            this.grid.CurrentCell = this.grid.Rows[row].Cells[3];
            this.grid.BeginEdit(true);
            this.grid.EditingControl.Text = text;
            // EndEdit commits the typed text to the cell, which is when the form records the edit.
            this.grid.EndEdit();
        }

        /// <summary>
        /// Columns are read as strings, so the modified flag appears as "True" or "False".
        /// </summary>
        private string[] Row(int row)
        {
            DataGridViewCellCollection cells = this.grid.Rows[row].Cells;
            return new[] { (string)cells[0].Value, (string)cells[1].Value, (string)cells[2].Value, (string)cells[3].Value };
        }

        [Fact]
        public void OpenShowsEachStringResource()
        {
            OpenSample();

            Assert.Equal(new[] { "名称", "是否已修改", "值", "可修改值" },
                new[] { this.grid.Columns[0].HeaderText, this.grid.Columns[1].HeaderText, this.grid.Columns[2].HeaderText, this.grid.Columns[3].HeaderText });
            // Two rows, not three: the integer "Count" resource never reaches the grid.
            Assert.Equal(2, this.grid.Rows.Count);
            Assert.Equal(new[] { "Hello", "False", "Hello", "Hello" }, Row(0));
            Assert.Equal(new[] { "Bye", "False", "Goodbye", "Goodbye" }, Row(1));
        }

        [Fact]
        public void OpenOfAnUnreadableFileThrowsAndKeepsTheGrid()
        {
            OpenSample();
            string fileName = Path.Combine(this.folder, "Broken.resx");
            File.WriteAllText(fileName, "not a resx");

            // The broken file throws out of Open itself, and afterwards both the grid and
            // CurrentProject still hold the sample's two entries.
            Assert.ThrowsAny<Exception>(() => ProjectManager.Open(fileName));
            Assert.Equal(2, this.grid.Rows.Count);
            Assert.Equal(2, ProjectManager.CurrentProject.resourcesdictionary.Count);
        }

        [Fact]
        public void EditRecordsTheNewValueButNotAnEmptiedCell()
        {
            OpenSample();

            Edit(0, "Hi");
            // The empty edit on "Bye" is checked further down: its entity keeps "Goodbye" and
            // stays unmodified.
            Edit(1, "");

            Assert.Equal(new[] { "Hello", "True", "Hello", "Hi" }, Row(0));
            StringEntity edited = ProjectManager.CurrentProject.newResourcesdictionary["Hello"];
            Assert.True(edited.IsModified);
            Assert.Equal("Hi", edited.Value);
            Assert.True(ProjectManager.CurrentProject.IsModified);

            // A value edited back to the original is kept in the entity too.
            Edit(0, "Hello");
            Assert.Equal("Hello", ProjectManager.CurrentProject.newResourcesdictionary["Hello"].Value);

            Assert.Equal("False", Row(1)[1]);
            StringEntity emptied = ProjectManager.CurrentProject.newResourcesdictionary["Bye"];
            Assert.False(emptied.IsModified);
            Assert.Equal("Goodbye", emptied.Value);
        }

        [Fact]
        public void ImportMatchesByKey()
        {
            OpenSample();
            // An emptied cell is not recorded, so its row shows "" while still unflagged.
            Edit(1, "");

            // "Bye" keeps its original value, and "Other" has no matching key in the project.
            ProjectManager.Import(WriteResx("Strings.zh.resx", "Hello", "你好", "Bye", "Goodbye", "Other", "其他"));

            Assert.Equal(new[] { "Hello", "True", "Hello", "你好" }, Row(0));
            Assert.Equal("你好", ProjectManager.CurrentProject.newResourcesdictionary["Hello"].Value);
            Assert.True(ProjectManager.CurrentProject.IsModified);
            // Importing "Goodbye" overwrites the emptied cell but leaves the row unflagged,
            // because the value equals the original. No row is added for "Other".
            Assert.Equal(new[] { "Bye", "False", "Goodbye", "Goodbye" }, Row(1));
            Assert.False(ProjectManager.CurrentProject.newResourcesdictionary["Bye"].IsModified);
            Assert.Equal(2, this.grid.Rows.Count);

            // A later import that sets the value back to the original is kept in the entity too.
            ProjectManager.Import(WriteResx("Strings.en.resx", "Hello", "Hello"));
            // Only the value is checked here; the flag after restoring the original is not
            // asserted.
            Assert.Equal("Hello", Row(0)[3]);
            Assert.Equal("Hello", ProjectManager.CurrentProject.newResourcesdictionary["Hello"].Value);
        }

        [Fact]
        public void CloseClearsTheRows()
        {
            OpenSample();

            ProjectManager.Close();

            Assert.Empty(this.grid.Rows);
        }

        [Fact]
        public void MainWindowHoldsTheContentFormAsItsDocument()
        {
            using (MainForm main = new MainForm())
            {
                // With DocumentStyle.DockingWindow, the content form shown in the constructor
                // becomes the panel's active document.
                Assert.Same(main.contentForm, main.dockPanel.ActiveDocument);
                Assert.Equal(DockState.Document, main.contentForm.DockState);
            }
        }
    }
}
