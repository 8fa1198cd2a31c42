/*
 * Shows a project's string resources in a four-column grid and records user edits and imported
 * values into the project's edited dictionary. Events raised through ProjectManager drive it: a
 * view event rebuilds columns and rows from CurrentProject, a clear event empties the rows, and a
 * match event pushes key/value pairs into the editable column through Match. Typed edits arrive
 * through CellEndEdit. Both paths write a changed StringEntity back into newResourcesdictionary,
 * set the flag cell to red "True" and set the project's IsModified. Read parses comma-separated
 * lines into Entity records keyed by line position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Localizer
{
    /// <summary>
    /// HideOnClose in InitializeComponent makes closing hide this pane instead of disposing it.
    /// </summary>
    public class ContentForm : DockContent
    {
        /// <summary>
        /// A single red-text style instance, assigned to the flag cell (column 1) of each modified
        /// row.
        /// </summary>
        private DataGridViewCellStyle style = new DataGridViewCellStyle();

        private string nodeText = string.Empty;

        /// <summary>
        /// Columns are built in code by OnResView: 0 name, 1 modified flag text, 2 original value,
        /// 3 editable value. Match and CellEndEdit find cells by these positions.
        /// </summary>
        public DataGridView dgrdResourceView;

        public ContentForm()
        {
            // InitializeComponent must run first so the grid exists before any handler subscribed
            // below can touch it.
            InitializeComponent();

            this.style.ForeColor = System.Drawing.Color.Red;

            ProjectManager.OnViewed += new Action<object>(ProjectManager_OnViewed);
            ProjectManager.OnClearViewed += new Action<object>(ProjectManager_OnClearViewed);

            ProjectManager.OnMatched += new Action<object, Dictionary<object, object>>(ProjectManager_OnMatched);
        }

        /// <summary>
        /// Removes rows but keeps the columns, so a later match finds the column layout but no rows
        /// to update.
        /// </summary>
        private void ProjectManager_OnClearViewed(object projectfile)
        {
            this.dgrdResourceView.Rows.Clear();
        }

        /// <summary>
        /// Builds the four columns, syncs the edited dictionary with the originals, then adds one
        /// row per original key in the dictionary's enumeration order.
        /// </summary>
        private void OnResView()
        {
            DataGridViewTextBoxColumn name = new DataGridViewTextBoxColumn();

            name.Width = 220;
            name.HeaderText = "名称";
            name.ReadOnly = true;

            DataGridViewTextBoxColumn ischanged = new DataGridViewTextBoxColumn();

            ischanged.Width = 120;
            ischanged.HeaderText = "是否已修改";
            ischanged.ReadOnly = true;

            DataGridViewTextBoxColumn value = new DataGridViewTextBoxColumn();

            value.Width = 360;
            value.HeaderText = "值";
            value.ReadOnly = true;

            DataGridViewTextBoxColumn newValue = new DataGridViewTextBoxColumn();

            newValue.Width = 360;
            // Only this column is left editable, so CellEndEdit fires only here, which its
            // ColumnIndex - 1 and ColumnIndex - 2 offsets rely on.
            newValue.HeaderText = "可修改值";

            this.dgrdResourceView.Columns.AddRange(new DataGridViewColumn[] { name, ischanged, value, newValue });

            // Rows come from this original dictionary, so the edited dictionary must hold every
            // one of its keys or the lookups below throw KeyNotFoundException.
            Dictionary<string, StringEntity> resourcesdictionary = ProjectManager.CurrentProject.resourcesdictionary;

            // The edited set is cleared and filled from the originals only when it is empty or its
            // count differs; once the counts match, earlier edits are kept.
            if (ProjectManager.CurrentProject.newResourcesdictionary.Count <= 0
                || ProjectManager.CurrentProject.newResourcesdictionary.Count != resourcesdictionary.Count)
            {
                ProjectManager.CurrentProject.newResourcesdictionary.Clear();

                foreach (var item in resourcesdictionary)
                {
                    // StringEntity is a struct, so each Add stores a copy; later edits to the
                    // edited set leave the originals untouched.
                    ProjectManager.CurrentProject.newResourcesdictionary.Add(item.Key, item.Value);
                }
            }

            // Counts the rows added in this pass, so Rows[index] is the row just added when the
            // grid starts with no rows.
            int index = 0;

            foreach (var item in resourcesdictionary.Keys)
            {
                // The flag text comes from bool.ToString, "True" or "False", the same "True" that
                // Match and AddNewResourceDllAndExe write later.
                this.dgrdResourceView.Rows.Add(new object[] {
                        item,
                        ProjectManager.CurrentProject.newResourcesdictionary[item].IsModified.ToString(),
                        resourcesdictionary[item].Value,
                        ProjectManager.CurrentProject.newResourcesdictionary[item].Value
                    });
                if (ProjectManager.CurrentProject.newResourcesdictionary[item].IsModified)
                {
                    this.dgrdResourceView.Rows[index].Cells[1].Style = style;
                }

                index++;
            }
        }

        /// <summary>
        /// Columns.Clear comes first so repeated views do not stack extra column sets. Any
        /// exception from OnResView, such as a missing key, is shown in a message box instead of
        /// leaving the handler.
        /// </summary>
        private void ProjectManager_OnViewed(object pf)
        {
            this.dgrdResourceView.Columns.Clear();

            try
            {
                OnResView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Fixes the layout passed to Match: key column 0, original column 2, editable column 3.
        /// Each key and value is turned into a string with ToString.
        /// </summary>
        private void ProjectManager_OnMatched(object projectfile, Dictionary<object, object> reader)
        {
            foreach (var item in reader)
            {
                Match(0, 2, 3, item.Key.ToString(), item.Value.ToString());
            }
        }

        /// <summary>
        /// Scans every row for the key and skips rows whose editable cell already equals the value,
        /// so importing the same pair again changes nothing. E.g. original "OK", editable "OK",
        /// import "Yes": the cell becomes "Yes", which differs from the original, so the entity is
        /// flagged and the project is marked modified.
        /// </summary>
        private void Match(int keyIndex, int valueIndex, int newValueIndex, string key, string value)
        {
            StringEntity entity;

            foreach (DataGridViewRow datarow in this.dgrdResourceView.Rows)
            {
                if (datarow.Cells[keyIndex].Value.ToString() != key)
                {
                    continue;
                }

                if (Convert.ToString(datarow.Cells[newValueIndex].Value) == value)
                {
                    continue;
                }

                datarow.Cells[newValueIndex].Value = value;

                // An imported value equal to the original is stored in the entity, but its flag is
                // left as it was.
                if (!object.Equals(datarow.Cells[valueIndex].Value, datarow.Cells[newValueIndex].Value))
                {
                    // Read, change and reassign: the dictionary indexer returns a copy of the
                    // struct, so without the reassignment below the change would be lost.
                    entity = ProjectManager.CurrentProject.newResourcesdictionary[datarow.Cells[keyIndex].Value.ToString()];
                    entity.IsModified = true;
                    entity.Value = datarow.Cells[newValueIndex].Value.ToString();

                    ProjectManager.CurrentProject.newResourcesdictionary[datarow.Cells[keyIndex].Value.ToString()] = entity;

                    // newValueIndex - 2 is the flag column: 3 - 2 = 1 with the layout passed by
                    // ProjectManager_OnMatched.
                    datarow.Cells[newValueIndex - 2].Style = style;
                    datarow.Cells[newValueIndex - 2].Value = "True";

                    ProjectManager.CurrentProject.IsModified = true;
                }
                else
                {
                    entity = ProjectManager.CurrentProject.newResourcesdictionary[datarow.Cells[keyIndex].Value.ToString()];
                    entity.Value = value;
                    ProjectManager.CurrentProject.newResourcesdictionary[datarow.Cells[keyIndex].Value.ToString()] = entity;
                }
            }
        }

        private void ResourceView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // A cell left empty ends with a null or empty value and is not recorded as an edit.
            if (string.IsNullOrEmpty(Convert.ToString(this.dgrdResourceView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value)))
            {
                return;
            }

            // Compares with the cell to the left, which for editable column 3 is the original
            // value in column 2.
            if (!object.Equals(this.dgrdResourceView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value,
                this.dgrdResourceView.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].Value))
            {
                AddNewResourceDllAndExe(e);
            }
            else
            {
                // A value edited back to the original is stored in the entity; its flag is left as it was.
                StringEntity entity = ProjectManager.CurrentProject.newResourcesdictionary[this.dgrdResourceView.Rows[e.RowIndex].Cells[0].Value.ToString()];
                entity.Value = this.dgrdResourceView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                ProjectManager.CurrentProject.newResourcesdictionary[this.dgrdResourceView.Rows[e.RowIndex].Cells[0].Value.ToString()] = entity;
            }
        }

        /// <summary>
        /// Does the same as Match's changed branch, for a typed edit. It copies, flags and
        /// reassigns the struct entity, sets the flag column (ColumnIndex - 2 = 1) to red "True",
        /// and marks the project modified.
        /// </summary>
        private void AddNewResourceDllAndExe(DataGridViewCellEventArgs e)
        {
            StringEntity entity = ProjectManager.CurrentProject.newResourcesdictionary[this.dgrdResourceView.Rows[e.RowIndex].Cells[0].Value.ToString()];
            entity.IsModified = true;
            entity.Value = this.dgrdResourceView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            ProjectManager.CurrentProject.newResourcesdictionary[this.dgrdResourceView.Rows[e.RowIndex].Cells[0].Value.ToString()] = entity;
            this.dgrdResourceView.Rows[e.RowIndex].Cells[e.ColumnIndex - 2].Style = style;
            this.dgrdResourceView.Rows[e.RowIndex].Cells[e.ColumnIndex - 2].Value = "True";

            ProjectManager.CurrentProject.IsModified = true;
        }

        /// <summary>
        /// Each line gives one Entity: six comma-terminated fields (Assembly, Uid, Category,
        /// Readability, Modifiability, Comment), then the rest of the line as Content, which may
        /// itself contain commas. E.g. "a,b,c,True,False,d,x,y" gives Content "x,y". A line with
        /// fewer than six commas throws, an empty line too, and fields 3 and 4 must parse with
        /// bool.Parse.
        /// </summary>
        private Dictionary<int, Entity> Read(Stream stream)
        {
            Dictionary<int, Entity> result = new Dictionary<int, Entity>();
            // Disposing the StreamReader also closes the stream passed in.
            using (StreamReader sr = new StreamReader(stream))
            {
                string line;
                int index = 0;
                do
                {
                    line = sr.ReadLine();
                    if (line == null)
                    {
                        break;
                    }

                    Entity entity = new Entity();
                    int p = 0;

                    for (int i = 0; i <= 6; i++)
                    {
                        string s = "";

                        if (i == 6)
                        {
                            s = line.Substring(p);
                        }
                        else
                        {
                            int commaIndex = line.IndexOf(',', p);
                            if (commaIndex == -1)
                            {
                                throw new Exception("index == -1");
                            }

                            s = line.Substring(p, commaIndex - p);
                            p = commaIndex + 1;
                        }

                        if (i == 0)
                        {
                            entity.Assembly = s;
                        }
                        else if (i == 1)
                        {
                            entity.Uid = s;
                        }
                        else if (i == 2)
                        {
                            entity.Category = s;
                        }
                        else if (i == 3)
                        {
                            entity.Readability = bool.Parse(s);
                        }
                        else if (i == 4)
                        {
                            entity.Modifiability = bool.Parse(s);
                        }
                        else if (i == 5)
                        {
                            entity.Comment = s;
                        }
                        else if (i == 6)
                        {
                            entity.Content = s;
                        }
                    }

                    entity.Index = index;
                    // Index is incremented after use, so keys and Index run 0, 1, 2 with no gaps.
                    // The loop ends when ReadLine returns null.
                    result.Add(index++, entity);

                } while (line != null);
            }

            return result;
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets DockContent
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dgrdResourceView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgrdResourceView)).BeginInit();
            this.SuspendLayout();
            // 
            // dgrdResourceView
            // 
            this.dgrdResourceView.AllowUserToAddRows = false;
            this.dgrdResourceView.AllowUserToResizeRows = false;
            this.dgrdResourceView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgrdResourceView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrdResourceView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrdResourceView.Location = new System.Drawing.Point(5, 5);
            this.dgrdResourceView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgrdResourceView.Name = "dgrdResourceView";
            this.dgrdResourceView.RowHeadersVisible = false;
            this.dgrdResourceView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgrdResourceView.RowTemplate.Height = 23;
            this.dgrdResourceView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrdResourceView.Size = new System.Drawing.Size(1078, 872);
            this.dgrdResourceView.TabIndex = 0;
            this.dgrdResourceView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.ResourceView_CellEndEdit);
            // 
            // ContentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1088, 882);
            this.Controls.Add(this.dgrdResourceView);
            this.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.HideOnClose = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ContentForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.Text = "内容";
            ((System.ComponentModel.ISupportInitialize)(this.dgrdResourceView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Starts null; Dispose disposes it only once it has been set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
