namespace Torvoto.Box.Client.Desktop
{
    partial class EzvizForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EzvizForm));
            this.pictureBoxEzvizViewer = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonVoice = new System.Windows.Forms.Button();
            this.buttonControl = new System.Windows.Forms.Button();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.buttonOptionsShow = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEzvizViewer)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxEzvizViewer
            // 
            this.pictureBoxEzvizViewer.BackgroundImage = global::Torvoto.Box.Client.Desktop.Properties.Resources.videogo_icon;
            this.pictureBoxEzvizViewer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxEzvizViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxEzvizViewer.InitialImage = global::Torvoto.Box.Client.Desktop.Properties.Resources.device_other;
            this.pictureBoxEzvizViewer.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxEzvizViewer.Name = "pictureBoxEzvizViewer";
            this.pictureBoxEzvizViewer.Size = new System.Drawing.Size(800, 488);
            this.pictureBoxEzvizViewer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxEzvizViewer.TabIndex = 0;
            this.pictureBoxEzvizViewer.TabStop = false;
            this.pictureBoxEzvizViewer.DoubleClick += new System.EventHandler(this.pictureBoxEzvizViewer_DoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonVoice);
            this.panel1.Controls.Add(this.buttonControl);
            this.panel1.Controls.Add(this.buttonPlay);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(150, 50);
            this.panel1.TabIndex = 1;
            // 
            // buttonVoice
            // 
            this.buttonVoice.BackColor = System.Drawing.Color.Transparent;
            this.buttonVoice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonVoice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonVoice.ForeColor = System.Drawing.Color.Transparent;
            this.buttonVoice.Image = global::Torvoto.Box.Client.Desktop.Properties.Resources.preview_voice_btn_sel_9;
            this.buttonVoice.Location = new System.Drawing.Point(104, 14);
            this.buttonVoice.Name = "buttonVoice";
            this.buttonVoice.Size = new System.Drawing.Size(75, 81);
            this.buttonVoice.TabIndex = 3;
            this.buttonVoice.UseVisualStyleBackColor = false;
            this.buttonVoice.Visible = false;
            this.buttonVoice.Click += new System.EventHandler(this.buttonVoice_Click);
            // 
            // buttonControl
            // 
            this.buttonControl.BackColor = System.Drawing.Color.Transparent;
            this.buttonControl.BackgroundImage = global::Torvoto.Box.Client.Desktop.Properties.Resources.ptz_bg;
            this.buttonControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonControl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonControl.FlatAppearance.BorderSize = 0;
            this.buttonControl.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonControl.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonControl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonControl.ForeColor = System.Drawing.Color.Transparent;
            this.buttonControl.Location = new System.Drawing.Point(354, 4);
            this.buttonControl.Name = "buttonControl";
            this.buttonControl.Size = new System.Drawing.Size(92, 100);
            this.buttonControl.TabIndex = 2;
            this.buttonControl.UseVisualStyleBackColor = false;
            this.buttonControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonControl_MouseDown);
            this.buttonControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonControl_MouseUp);
            // 
            // buttonPlay
            // 
            this.buttonPlay.BackColor = System.Drawing.Color.Transparent;
            this.buttonPlay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonPlay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonPlay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPlay.ForeColor = System.Drawing.Color.Transparent;
            this.buttonPlay.Image = global::Torvoto.Box.Client.Desktop.Properties.Resources.preview_play_btn_sel_9;
            this.buttonPlay.Location = new System.Drawing.Point(12, 13);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(75, 81);
            this.buttonPlay.TabIndex = 1;
            this.buttonPlay.UseVisualStyleBackColor = false;
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // buttonOptionsShow
            // 
            this.buttonOptionsShow.AutoSize = true;
            this.buttonOptionsShow.BackColor = System.Drawing.Color.Transparent;
            this.buttonOptionsShow.BackgroundImage = global::Torvoto.Box.Client.Desktop.Properties.Resources.playback_more_up1;
            this.buttonOptionsShow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonOptionsShow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonOptionsShow.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonOptionsShow.FlatAppearance.BorderSize = 0;
            this.buttonOptionsShow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonOptionsShow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonOptionsShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOptionsShow.ForeColor = System.Drawing.Color.Transparent;
            this.buttonOptionsShow.Location = new System.Drawing.Point(0, 477);
            this.buttonOptionsShow.Name = "buttonOptionsShow";
            this.buttonOptionsShow.Size = new System.Drawing.Size(800, 11);
            this.buttonOptionsShow.TabIndex = 0;
            this.buttonOptionsShow.UseVisualStyleBackColor = false;
            this.buttonOptionsShow.Click += new System.EventHandler(this.buttonOptionsShow_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.buttonOptionsShow);
            this.splitContainer1.Panel1.Controls.Add(this.pictureBoxEzvizViewer);
            this.splitContainer1.Panel1MinSize = 350;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2Collapsed = true;
            this.splitContainer1.Panel2MinSize = 20;
            this.splitContainer1.Size = new System.Drawing.Size(800, 488);
            this.splitContainer1.SplitterDistance = 350;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 2;
            this.splitContainer1.TabStop = false;
            // 
            // EzvizForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 488);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(600, 430);
            this.Name = "EzvizForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "视频预览";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEzvizViewer)).EndInit();
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBoxEzvizViewer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonOptionsShow;
        private System.Windows.Forms.Button buttonPlay;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonControl;
        private System.Windows.Forms.Button buttonVoice;
    }
}
