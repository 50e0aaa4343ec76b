namespace ViewerControls
{
    partial class MenuControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.QuickAboutPictureBox = new System.Windows.Forms.PictureBox();
            this.QuickReloadPictureBox = new System.Windows.Forms.PictureBox();
            this.QuickLoadPictureBox = new System.Windows.Forms.PictureBox();
            this.IWPictureBox = new System.Windows.Forms.PictureBox();
            this.BGPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.QuickAboutPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuickReloadPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuickLoadPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IWPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // QuickAboutPictureBox
            // 
            this.QuickAboutPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.QuickAboutPictureBox.Image = global::ViewerControls.Properties.Resources.About_small;
            this.QuickAboutPictureBox.Location = new System.Drawing.Point(5, 12);
            this.QuickAboutPictureBox.Name = "QuickAboutPictureBox";
            this.QuickAboutPictureBox.Size = new System.Drawing.Size(25, 20);
            this.QuickAboutPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.QuickAboutPictureBox.TabIndex = 3;
            this.QuickAboutPictureBox.TabStop = false;
            this.QuickAboutPictureBox.Click += new System.EventHandler(this.QuickAboutPictureBox_Click);
            // 
            // QuickReloadPictureBox
            // 
            this.QuickReloadPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.QuickReloadPictureBox.Enabled = false;
            this.QuickReloadPictureBox.Image = global::ViewerControls.Properties.Resources.Reload;
            this.QuickReloadPictureBox.Location = new System.Drawing.Point(118, 49);
            this.QuickReloadPictureBox.Name = "QuickReloadPictureBox";
            this.QuickReloadPictureBox.Size = new System.Drawing.Size(25, 20);
            this.QuickReloadPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.QuickReloadPictureBox.TabIndex = 2;
            this.QuickReloadPictureBox.TabStop = false;
            this.QuickReloadPictureBox.Click += new System.EventHandler(this.QuickReloadPictureBox_Click);
            // 
            // QuickLoadPictureBox
            // 
            this.QuickLoadPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.QuickLoadPictureBox.Image = global::ViewerControls.Properties.Resources.QuickLoad;
            this.QuickLoadPictureBox.Location = new System.Drawing.Point(118, 12);
            this.QuickLoadPictureBox.Name = "QuickLoadPictureBox";
            this.QuickLoadPictureBox.Size = new System.Drawing.Size(25, 20);
            this.QuickLoadPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.QuickLoadPictureBox.TabIndex = 1;
            this.QuickLoadPictureBox.TabStop = false;
            this.QuickLoadPictureBox.Click += new System.EventHandler(this.QuickLoadPictureBox_Click);
            // 
            // IWPictureBox
            // 
            this.IWPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.IWPictureBox.Image = global::ViewerControls.Properties.Resources.IVconcreteButtonNormal;
            this.IWPictureBox.InitialImage = null;
            this.IWPictureBox.Location = new System.Drawing.Point(43, 7);
            this.IWPictureBox.Name = "IWPictureBox";
            this.IWPictureBox.Size = new System.Drawing.Size(66, 66);
            this.IWPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.IWPictureBox.TabIndex = 0;
            this.IWPictureBox.TabStop = false;
            this.IWPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RalnonoPictureBox_MouseClick);
            this.IWPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IWPictureBox_MouseDown);
            this.IWPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.IWPictureBox_MouseMove);
            this.IWPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.IWPictureBox_MouseUp);
            // 
            // BGPanel
            // 
            this.BGPanel.BackgroundImage = global::ViewerControls.Properties.Resources.BackgroundMenuGrayDouble;
            this.BGPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BGPanel.Location = new System.Drawing.Point(0, 0);
            this.BGPanel.Name = "BGPanel";
            this.BGPanel.Size = new System.Drawing.Size(148, 83);
            this.BGPanel.TabIndex = 4;
            this.BGPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BGPanel_MouseMove);
            // 
            // MenuControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ViewerControls.Properties.Resources.BackgroundMenuGrayDouble;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.QuickAboutPictureBox);
            this.Controls.Add(this.QuickReloadPictureBox);
            this.Controls.Add(this.QuickLoadPictureBox);
            this.Controls.Add(this.IWPictureBox);
            this.Controls.Add(this.BGPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.Name = "MenuControl";
            this.Size = new System.Drawing.Size(148, 83);
            ((System.ComponentModel.ISupportInitialize)(this.QuickAboutPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuickReloadPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuickLoadPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IWPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel BGPanel;
        private System.Windows.Forms.PictureBox IWPictureBox;
        private System.Windows.Forms.PictureBox QuickLoadPictureBox;
        private System.Windows.Forms.PictureBox QuickReloadPictureBox;
        private System.Windows.Forms.PictureBox QuickAboutPictureBox;
    }
}
