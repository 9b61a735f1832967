namespace WelriTec {
    partial class LibSearchResults {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibSearchResults));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.overPanel = new System.Windows.Forms.Panel();
            this.container = new FenbeNor.DoubleBufferedPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.description = new System.Windows.Forms.Label();
            this.searchFind = new System.Windows.Forms.Button();
            this.filter = new System.Windows.Forms.TextBox();
            this.overPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // overPanel
            // 
            this.overPanel.AutoScroll = true;
            this.overPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.overPanel.Controls.Add(this.container);
            this.overPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.overPanel.Location = new System.Drawing.Point(3, 43);
            this.overPanel.Name = "overPanel";
            this.overPanel.Size = new System.Drawing.Size(769, 448);
            this.overPanel.TabIndex = 1;
            this.overPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.overPanel_Scroll);
            this.overPanel.Resize += new System.EventHandler(this.overPanel_Resize);
            // 
            // container
            // 
            this.container.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.container.Location = new System.Drawing.Point(0, 0);
            this.container.Name = "container";
            this.container.Size = new System.Drawing.Size(643, 387);
            this.container.TabIndex = 0;
            this.container.Paint += new System.Windows.Forms.PaintEventHandler(this.container_Paint);
            this.container.MouseClick += new System.Windows.Forms.MouseEventHandler(this.container_MouseClick);
            this.container.MouseLeave += new System.EventHandler(this.container_MouseLeave);
            this.container.MouseMove += new System.Windows.Forms.MouseEventHandler(this.container_MouseMove);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.overPanel, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(775, 494);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.description);
            this.panel1.Controls.Add(this.searchFind);
            this.panel1.Controls.Add(this.filter);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(769, 34);
            this.panel1.TabIndex = 0;
            // 
            // description
            // 
            this.description.AutoSize = true;
            this.description.Location = new System.Drawing.Point(244, 11);
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(0, 13);
            this.description.TabIndex = 5;
            // 
            // searchFind
            // 
            this.searchFind.BackgroundImage = global::WelriTec.Properties.Resources.search1;
            this.searchFind.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.searchFind.Location = new System.Drawing.Point(210, 3);
            this.searchFind.Name = "searchFind";
            this.searchFind.Size = new System.Drawing.Size(27, 27);
            this.searchFind.TabIndex = 4;
            this.searchFind.UseVisualStyleBackColor = true;
            this.searchFind.Click += new System.EventHandler(this.searchFind_Click);
            // 
            // filter
            // 
            this.filter.Location = new System.Drawing.Point(5, 7);
            this.filter.Name = "filter";
            this.filter.Size = new System.Drawing.Size(199, 20);
            this.filter.TabIndex = 3;
            this.filter.TextChanged += new System.EventHandler(this.filter_TextChanged);
            this.filter.Enter += new System.EventHandler(this.filter_Enter);
            this.filter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.filter_KeyDown);
            // 
            // LibSearchResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(774, 495);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(437, 285);
            this.Name = "LibSearchResults";
            this.Text = "Wyszukiwanie symboli";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LibSearchResults_FormClosing);
            this.overPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Panel overPanel;
        private FenbeNor.DoubleBufferedPanel container;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox filter;
        private System.Windows.Forms.Button searchFind;
        private System.Windows.Forms.Label description;
    }
}
