/*
 * Hosts a menu-driven window whose File menu opens, imports or closes a .resx resource file, with
 * one docked content form. The content form is created with the window and shown as a document in
 * the dock panel. Open and Import both go through RunOnResxFile: it asks for a file and hands the
 * chosen path to the matching ProjectManager method. Close calls ProjectManager directly.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Localizer
{
    public class MainForm : Form
    {
        public ContentForm contentForm = new ContentForm();

        public DockPanel dockPanel;

        public MainForm()
        {
            InitializeComponent();

            // The dock panel exists only after InitializeComponent has run, so the theme and the
            // Show call must come after it. The theme is assigned before any content is placed in
            // the panel.
            this.dockPanel.Theme = new PlainTheme();
            this.contentForm.Show(this.dockPanel);
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunOnResxFile(ProjectManager.Open);
        }

        private void ImportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunOnResxFile(ProjectManager.Import);
        }

        private void CloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectManager.Close();
        }

        /// <summary>
        /// 选择一个 .resx 文件并处理它；取消时什么都不做。
        /// </summary>
        private void RunOnResxFile(Action<string> action)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "资源文件 (*.resx)|*.resx";

                // Cancelling or closing the dialog returns here, so the action is never called
                // with an empty path.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Any exception from the action, such as a file that cannot be read, ends as a
                // message box instead of reaching the caller, and the dialog is still disposed by
                // the using block.
                try
                {
                    action(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        #region 设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.fileToolStripMenuItem });
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.openToolStripMenuItem,
                this.importToolStripMenuItem,
                this.closeToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "文件";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "打开…";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Text = "导入…";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.ImportToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Text = "关闭";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.CloseToolStripMenuItem_Click);
            // 
            // dockPanel
            // 
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.TabIndex = 1;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 900);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.menuStrip);
            this.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "Localizer";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
    }
}
