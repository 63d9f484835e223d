namespace OpenCVStudio_v0
{
    partial class MainForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip1 = new ToolTip(components);
            statusMain = new StatusStrip();
            toolStripStatusLabelInfo = new ToolStripStatusLabel();
            toolMain = new ToolStrip();
            btnNewProject = new ToolStripButton();
            btnOpenProject = new ToolStripButton();
            btnSaveProject = new ToolStripButton();
            btnRun = new ToolStripButton();
            toolStripButtonabout = new ToolStripButton();
            propertyGridBlock = new PropertyGrid();
            splitter1 = new Splitter();
            splitter2 = new Splitter();
            splitter3 = new Splitter();
            splitter4 = new Splitter();
            panel1 = new Panel();
            splitContainer1 = new SplitContainer();
            pictureBoxPreviewL = new PictureBox();
            pictureBoxPreviewR = new PictureBox();
            panelPipeline = new Panel();
            splitter5 = new Splitter();
            treeViewBlocks = new TreeView();
            statusMain.SuspendLayout();
            toolMain.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxPreviewL).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxPreviewR).BeginInit();
            SuspendLayout();
            // 
            // statusMain
            // 
            statusMain.ImageScalingSize = new Size(24, 24);
            statusMain.Items.AddRange(new ToolStripItem[] { toolStripStatusLabelInfo });
            statusMain.Location = new Point(0, 992);
            statusMain.Name = "statusMain";
            statusMain.Size = new Size(1898, 32);
            statusMain.TabIndex = 1;
            statusMain.Text = "statusStrip1";
            // 
            // toolStripStatusLabelInfo
            // 
            toolStripStatusLabelInfo.Name = "toolStripStatusLabelInfo";
            toolStripStatusLabelInfo.Size = new Size(118, 25);
            toolStripStatusLabelInfo.Text = "информация";
            // 
            // toolMain
            // 
            toolMain.ImageScalingSize = new Size(24, 24);
            toolMain.Items.AddRange(new ToolStripItem[] { btnNewProject, btnOpenProject, btnSaveProject, btnRun, toolStripButtonabout });
            toolMain.Location = new Point(0, 0);
            toolMain.Name = "toolMain";
            toolMain.Size = new Size(1898, 137);
            toolMain.TabIndex = 3;
            toolMain.Text = "toolStrip1";
            // 
            // btnNewProject
            // 
            btnNewProject.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btnNewProject.Image = Properties.Resources.newprj;
            btnNewProject.ImageScaling = ToolStripItemImageScaling.None;
            btnNewProject.ImageTransparentColor = Color.Magenta;
            btnNewProject.Name = "btnNewProject";
            btnNewProject.Size = new Size(132, 132);
            btnNewProject.Text = "Создать новый проект";
            btnNewProject.ToolTipText = "Создать новый проект";
            btnNewProject.Click += btnNewProject_Click;
            // 
            // btnOpenProject
            // 
            btnOpenProject.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btnOpenProject.Image = Properties.Resources.open;
            btnOpenProject.ImageScaling = ToolStripItemImageScaling.None;
            btnOpenProject.ImageTransparentColor = Color.Magenta;
            btnOpenProject.Name = "btnOpenProject";
            btnOpenProject.Size = new Size(132, 132);
            btnOpenProject.Text = "Открыть проект";
            btnOpenProject.ToolTipText = "Открыть проект";
            btnOpenProject.Click += btnOpenProject_Click;
            // 
            // btnSaveProject
            // 
            btnSaveProject.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btnSaveProject.Image = Properties.Resources.save;
            btnSaveProject.ImageScaling = ToolStripItemImageScaling.None;
            btnSaveProject.ImageTransparentColor = Color.Magenta;
            btnSaveProject.Name = "btnSaveProject";
            btnSaveProject.Size = new Size(132, 132);
            btnSaveProject.Text = "сохранить проект";
            btnSaveProject.ToolTipText = "Сохранить проект";
            btnSaveProject.Click += btnSaveProject_Click;
            // 
            // btnRun
            // 
            btnRun.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btnRun.Image = Properties.Resources.run;
            btnRun.ImageScaling = ToolStripItemImageScaling.None;
            btnRun.ImageTransparentColor = Color.Magenta;
            btnRun.Name = "btnRun";
            btnRun.Size = new Size(132, 132);
            btnRun.Text = "Выполнить";
            btnRun.ToolTipText = "запустить";
            btnRun.Click += btnRun_Click;
            // 
            // toolStripButtonabout
            // 
            toolStripButtonabout.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonabout.Image = Properties.Resources.abaut;
            toolStripButtonabout.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButtonabout.ImageTransparentColor = Color.Magenta;
            toolStripButtonabout.Name = "toolStripButtonabout";
            toolStripButtonabout.Size = new Size(132, 132);
            toolStripButtonabout.Text = "О Программе";
            toolStripButtonabout.Click += toolStripButtonabout_Click;
            // 
            // propertyGridBlock
            // 
            propertyGridBlock.BackColor = SystemColors.Control;
            propertyGridBlock.Dock = DockStyle.Right;
            propertyGridBlock.Location = new Point(1479, 137);
            propertyGridBlock.Name = "propertyGridBlock";
            propertyGridBlock.Size = new Size(419, 855);
            propertyGridBlock.TabIndex = 6;
            // 
            // splitter1
            // 
            splitter1.Dock = DockStyle.Bottom;
            splitter1.Location = new Point(0, 988);
            splitter1.Name = "splitter1";
            splitter1.Size = new Size(1479, 4);
            splitter1.TabIndex = 8;
            splitter1.TabStop = false;
            // 
            // splitter2
            // 
            splitter2.Location = new Point(0, 137);
            splitter2.Name = "splitter2";
            splitter2.Size = new Size(4, 851);
            splitter2.TabIndex = 9;
            splitter2.TabStop = false;
            // 
            // splitter3
            // 
            splitter3.Dock = DockStyle.Right;
            splitter3.Location = new Point(1475, 137);
            splitter3.Name = "splitter3";
            splitter3.Size = new Size(4, 851);
            splitter3.TabIndex = 10;
            splitter3.TabStop = false;
            // 
            // splitter4
            // 
            splitter4.Dock = DockStyle.Bottom;
            splitter4.Location = new Point(4, 984);
            splitter4.Name = "splitter4";
            splitter4.Size = new Size(1471, 4);
            splitter4.TabIndex = 13;
            splitter4.TabStop = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(splitContainer1);
            panel1.Controls.Add(panelPipeline);
            panel1.Controls.Add(splitter5);
            panel1.Controls.Add(treeViewBlocks);
            panel1.Controls.Add(splitter4);
            panel1.Controls.Add(splitter3);
            panel1.Controls.Add(splitter2);
            panel1.Controls.Add(splitter1);
            panel1.Controls.Add(propertyGridBlock);
            panel1.Controls.Add(toolMain);
            panel1.Controls.Add(statusMain);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(1898, 1024);
            panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(421, 640);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(pictureBoxPreviewL);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(pictureBoxPreviewR);
            splitContainer1.Size = new Size(1054, 344);
            splitContainer1.SplitterDistance = 520;
            splitContainer1.TabIndex = 18;
            // 
            // pictureBoxPreviewL
            // 
            pictureBoxPreviewL.Dock = DockStyle.Fill;
            pictureBoxPreviewL.Location = new Point(0, 0);
            pictureBoxPreviewL.Name = "pictureBoxPreviewL";
            pictureBoxPreviewL.Size = new Size(520, 344);
            pictureBoxPreviewL.TabIndex = 0;
            pictureBoxPreviewL.TabStop = false;
            // 
            // pictureBoxPreviewR
            // 
            pictureBoxPreviewR.Dock = DockStyle.Fill;
            pictureBoxPreviewR.Location = new Point(0, 0);
            pictureBoxPreviewR.Name = "pictureBoxPreviewR";
            pictureBoxPreviewR.Size = new Size(530, 344);
            pictureBoxPreviewR.TabIndex = 0;
            pictureBoxPreviewR.TabStop = false;
            // 
            // panelPipeline
            // 
            panelPipeline.Dock = DockStyle.Top;
            panelPipeline.Location = new Point(421, 137);
            panelPipeline.Name = "panelPipeline";
            panelPipeline.Size = new Size(1054, 503);
            panelPipeline.TabIndex = 17;
            // 
            // splitter5
            // 
            splitter5.Location = new Point(417, 137);
            splitter5.Name = "splitter5";
            splitter5.Size = new Size(4, 847);
            splitter5.TabIndex = 16;
            splitter5.TabStop = false;
            // 
            // treeViewBlocks
            // 
            treeViewBlocks.Dock = DockStyle.Left;
            treeViewBlocks.FullRowSelect = true;
            treeViewBlocks.HideSelection = false;
            treeViewBlocks.Location = new Point(4, 137);
            treeViewBlocks.Name = "treeViewBlocks";
            treeViewBlocks.Size = new Size(413, 847);
            treeViewBlocks.TabIndex = 15;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(10F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1898, 1024);
            Controls.Add(panel1);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "OpenCVStudio_v1";
            FormClosed += MainForm_FormClosed;
            statusMain.ResumeLayout(false);
            statusMain.PerformLayout();
            toolMain.ResumeLayout(false);
            toolMain.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBoxPreviewL).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxPreviewR).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private ToolTip toolTip1;
        private StatusStrip statusMain;
        private ToolStrip toolMain;
        private ToolStripButton btnNewProject;
        private ToolStripButton btnOpenProject;
        private ToolStripButton btnSaveProject;
        private ToolStripButton btnRun;
        private PropertyGrid propertyGridBlock;
        private Splitter splitter1;
        private Splitter splitter2;
        private Splitter splitter3;
        private Splitter splitter4;
        private Panel panel1;
        private Panel panelPipeline;
        private Splitter splitter5;
        private TreeView treeViewBlocks;
        private SplitContainer splitContainer1;
        private PictureBox pictureBoxPreviewL;
        private PictureBox pictureBoxPreviewR;
        private ToolStripStatusLabel toolStripStatusLabelInfo;
        private ToolStripButton toolStripButtonabout;
    }
}
