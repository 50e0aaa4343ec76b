namespace ViewerControls
{
	partial class SettingsPopupControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.LanguagePanel = new System.Windows.Forms.Panel();
            this.RussianRadio = new System.Windows.Forms.RadioButton();
            this.GermanRadio = new System.Windows.Forms.RadioButton();
            this.EnglishRadio = new System.Windows.Forms.RadioButton();
            this.DataPanel = new System.Windows.Forms.Panel();
            this.CompressCheck = new System.Windows.Forms.CheckBox();
            this.DefectPanel = new System.Windows.Forms.Panel();
            this.DefectLabel = new System.Windows.Forms.Label();
            this.ZeroPanel = new System.Windows.Forms.Panel();
            this.SensorPicture = new System.Windows.Forms.PictureBox();
            this.CenterPicture = new System.Windows.Forms.PictureBox();
            this.ObjectPicture = new System.Windows.Forms.PictureBox();
            this.DefectPicture = new System.Windows.Forms.PictureBox();
            this.CompressPicture = new System.Windows.Forms.PictureBox();
            this.RussianPicture = new System.Windows.Forms.PictureBox();
            this.GermanPicture = new System.Windows.Forms.PictureBox();
            this.EnglishPicture = new System.Windows.Forms.PictureBox();
            this.ObjectRadio = new System.Windows.Forms.RadioButton();
            this.CenterRadio = new System.Windows.Forms.RadioButton();
            this.SensorRadio = new System.Windows.Forms.RadioButton();
            this.LanguagePanel.SuspendLayout();
            this.DataPanel.SuspendLayout();
            this.DefectPanel.SuspendLayout();
            this.ZeroPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SensorPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CenterPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefectPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RussianPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GermanPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EnglishPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // LanguagePanel
            // 
            this.LanguagePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LanguagePanel.Controls.Add(this.RussianRadio);
            this.LanguagePanel.Controls.Add(this.RussianPicture);
            this.LanguagePanel.Controls.Add(this.GermanRadio);
            this.LanguagePanel.Controls.Add(this.GermanPicture);
            this.LanguagePanel.Controls.Add(this.EnglishRadio);
            this.LanguagePanel.Controls.Add(this.EnglishPicture);
            this.LanguagePanel.Location = new System.Drawing.Point(3, 3);
            this.LanguagePanel.Name = "LanguagePanel";
            this.LanguagePanel.Size = new System.Drawing.Size(140, 122);
            this.LanguagePanel.TabIndex = 0;
            // 
            // RussianRadio
            // 
            this.RussianRadio.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.RussianRadio.Location = new System.Drawing.Point(80, 80);
            this.RussianRadio.Name = "RussianRadio";
            this.RussianRadio.Size = new System.Drawing.Size(40, 40);
            this.RussianRadio.TabIndex = 5;
            this.RussianRadio.TabStop = true;
            this.RussianRadio.UseVisualStyleBackColor = true;
            this.RussianRadio.CheckedChanged += new System.EventHandler(this.RussianRadio_CheckedChanged);
            // 
            // GermanRadio
            // 
            this.GermanRadio.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.GermanRadio.Location = new System.Drawing.Point(80, 40);
            this.GermanRadio.Name = "GermanRadio";
            this.GermanRadio.Size = new System.Drawing.Size(40, 40);
            this.GermanRadio.TabIndex = 3;
            this.GermanRadio.TabStop = true;
            this.GermanRadio.UseVisualStyleBackColor = true;
            this.GermanRadio.CheckedChanged += new System.EventHandler(this.GermanRadio_CheckedChanged);
            // 
            // EnglishRadio
            // 
            this.EnglishRadio.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.EnglishRadio.Checked = true;
            this.EnglishRadio.Location = new System.Drawing.Point(80, 0);
            this.EnglishRadio.Name = "EnglishRadio";
            this.EnglishRadio.Size = new System.Drawing.Size(40, 40);
            this.EnglishRadio.TabIndex = 1;
            this.EnglishRadio.TabStop = true;
            this.EnglishRadio.UseVisualStyleBackColor = true;
            this.EnglishRadio.CheckedChanged += new System.EventHandler(this.EnglishRadio_CheckedChanged);
            // 
            // DataPanel
            // 
            this.DataPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DataPanel.Controls.Add(this.CompressCheck);
            this.DataPanel.Controls.Add(this.CompressPicture);
            this.DataPanel.Location = new System.Drawing.Point(4, 130);
            this.DataPanel.Name = "DataPanel";
            this.DataPanel.Size = new System.Drawing.Size(140, 42);
            this.DataPanel.TabIndex = 1;
            // 
            // CompressCheck
            // 
            this.CompressCheck.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.CompressCheck.Checked = true;
            this.CompressCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CompressCheck.Location = new System.Drawing.Point(80, 0);
            this.CompressCheck.Name = "CompressCheck";
            this.CompressCheck.Size = new System.Drawing.Size(40, 40);
            this.CompressCheck.TabIndex = 1;
            this.CompressCheck.UseVisualStyleBackColor = true;
            // 
            // DefectPanel
            // 
            this.DefectPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DefectPanel.Controls.Add(this.DefectLabel);
            this.DefectPanel.Controls.Add(this.DefectPicture);
            this.DefectPanel.Location = new System.Drawing.Point(3, 304);
            this.DefectPanel.Name = "DefectPanel";
            this.DefectPanel.Size = new System.Drawing.Size(140, 42);
            this.DefectPanel.TabIndex = 2;
            // 
            // DefectLabel
            // 
            this.DefectLabel.Location = new System.Drawing.Point(65, 0);
            this.DefectLabel.Name = "DefectLabel";
            this.DefectLabel.Size = new System.Drawing.Size(75, 40);
            this.DefectLabel.TabIndex = 1;
            this.DefectLabel.Text = "0";
            this.DefectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ZeroPanel
            // 
            this.ZeroPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ZeroPanel.Controls.Add(this.SensorRadio);
            this.ZeroPanel.Controls.Add(this.CenterRadio);
            this.ZeroPanel.Controls.Add(this.ObjectRadio);
            this.ZeroPanel.Controls.Add(this.SensorPicture);
            this.ZeroPanel.Controls.Add(this.CenterPicture);
            this.ZeroPanel.Controls.Add(this.ObjectPicture);
            this.ZeroPanel.Location = new System.Drawing.Point(3, 177);
            this.ZeroPanel.Name = "ZeroPanel";
            this.ZeroPanel.Size = new System.Drawing.Size(140, 122);
            this.ZeroPanel.TabIndex = 3;
            // 
            // SensorPicture
            // 
            this.SensorPicture.Image = global::ViewerControls.Properties.Resources.ZeroSensor;
            this.SensorPicture.Location = new System.Drawing.Point(5, 80);
            this.SensorPicture.Name = "SensorPicture";
            this.SensorPicture.Size = new System.Drawing.Size(60, 40);
            this.SensorPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.SensorPicture.TabIndex = 2;
            this.SensorPicture.TabStop = false;
            // 
            // CenterPicture
            // 
            this.CenterPicture.Image = global::ViewerControls.Properties.Resources.ZeroCenter1;
            this.CenterPicture.Location = new System.Drawing.Point(5, 40);
            this.CenterPicture.Name = "CenterPicture";
            this.CenterPicture.Size = new System.Drawing.Size(60, 40);
            this.CenterPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.CenterPicture.TabIndex = 1;
            this.CenterPicture.TabStop = false;
            // 
            // ObjectPicture
            // 
            this.ObjectPicture.Image = global::ViewerControls.Properties.Resources.ZeroObject;
            this.ObjectPicture.Location = new System.Drawing.Point(5, 0);
            this.ObjectPicture.Name = "ObjectPicture";
            this.ObjectPicture.Size = new System.Drawing.Size(60, 40);
            this.ObjectPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ObjectPicture.TabIndex = 0;
            this.ObjectPicture.TabStop = false;
            // 
            // DefectPicture
            // 
            this.DefectPicture.Image = global::ViewerControls.Properties.Resources.Defects1;
            this.DefectPicture.Location = new System.Drawing.Point(15, 0);
            this.DefectPicture.Name = "DefectPicture";
            this.DefectPicture.Size = new System.Drawing.Size(40, 40);
            this.DefectPicture.TabIndex = 0;
            this.DefectPicture.TabStop = false;
            // 
            // CompressPicture
            // 
            this.CompressPicture.Image = global::ViewerControls.Properties.Resources.Compress;
            this.CompressPicture.Location = new System.Drawing.Point(5, 0);
            this.CompressPicture.Name = "CompressPicture";
            this.CompressPicture.Size = new System.Drawing.Size(60, 40);
            this.CompressPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.CompressPicture.TabIndex = 0;
            this.CompressPicture.TabStop = false;
            // 
            // RussianPicture
            // 
            this.RussianPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RussianPicture.Image = global::ViewerControls.Properties.Resources.Russian;
            this.RussianPicture.Location = new System.Drawing.Point(5, 80);
            this.RussianPicture.Name = "RussianPicture";
            this.RussianPicture.Size = new System.Drawing.Size(60, 40);
            this.RussianPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.RussianPicture.TabIndex = 4;
            this.RussianPicture.TabStop = false;
            // 
            // GermanPicture
            // 
            this.GermanPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.GermanPicture.Image = global::ViewerControls.Properties.Resources.German;
            this.GermanPicture.Location = new System.Drawing.Point(5, 40);
            this.GermanPicture.Name = "GermanPicture";
            this.GermanPicture.Size = new System.Drawing.Size(60, 40);
            this.GermanPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.GermanPicture.TabIndex = 2;
            this.GermanPicture.TabStop = false;
            // 
            // EnglishPicture
            // 
            this.EnglishPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.EnglishPicture.Image = global::ViewerControls.Properties.Resources.English;
            this.EnglishPicture.Location = new System.Drawing.Point(5, 0);
            this.EnglishPicture.Name = "EnglishPicture";
            this.EnglishPicture.Size = new System.Drawing.Size(60, 40);
            this.EnglishPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.EnglishPicture.TabIndex = 0;
            this.EnglishPicture.TabStop = false;
            // 
            // ObjectRadio
            // 
            this.ObjectRadio.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ObjectRadio.Checked = true;
            this.ObjectRadio.Location = new System.Drawing.Point(80, 0);
            this.ObjectRadio.Name = "ObjectRadio";
            this.ObjectRadio.Size = new System.Drawing.Size(40, 40);
            this.ObjectRadio.TabIndex = 3;
            this.ObjectRadio.TabStop = true;
            this.ObjectRadio.UseVisualStyleBackColor = true;
            // 
            // CenterRadio
            // 
            this.CenterRadio.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.CenterRadio.Location = new System.Drawing.Point(80, 40);
            this.CenterRadio.Name = "CenterRadio";
            this.CenterRadio.Size = new System.Drawing.Size(40, 40);
            this.CenterRadio.TabIndex = 4;
            this.CenterRadio.TabStop = true;
            this.CenterRadio.UseVisualStyleBackColor = true;
            // 
            // SensorRadio
            // 
            this.SensorRadio.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.SensorRadio.Location = new System.Drawing.Point(80, 80);
            this.SensorRadio.Name = "SensorRadio";
            this.SensorRadio.Size = new System.Drawing.Size(40, 40);
            this.SensorRadio.TabIndex = 5;
            this.SensorRadio.TabStop = true;
            this.SensorRadio.UseVisualStyleBackColor = true;
            // 
            // SettingsPopupControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ZeroPanel);
            this.Controls.Add(this.DefectPanel);
            this.Controls.Add(this.DataPanel);
            this.Controls.Add(this.LanguagePanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SettingsPopupControl";
            this.Size = new System.Drawing.Size(147, 349);
            this.LanguagePanel.ResumeLayout(false);
            this.DataPanel.ResumeLayout(false);
            this.DefectPanel.ResumeLayout(false);
            this.ZeroPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SensorPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CenterPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefectPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RussianPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GermanPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EnglishPicture)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel LanguagePanel;
		private System.Windows.Forms.PictureBox EnglishPicture;
		private System.Windows.Forms.RadioButton EnglishRadio;
		private System.Windows.Forms.PictureBox GermanPicture;
		private System.Windows.Forms.RadioButton GermanRadio;
		private System.Windows.Forms.PictureBox RussianPicture;
		private System.Windows.Forms.RadioButton RussianRadio;
		private System.Windows.Forms.Panel DataPanel;
		private System.Windows.Forms.PictureBox CompressPicture;
		public System.Windows.Forms.CheckBox CompressCheck;
		private System.Windows.Forms.Panel DefectPanel;
		private System.Windows.Forms.PictureBox DefectPicture;
		public System.Windows.Forms.Label DefectLabel;
		private System.Windows.Forms.Panel ZeroPanel;
		private System.Windows.Forms.PictureBox SensorPicture;
		private System.Windows.Forms.PictureBox CenterPicture;
		private System.Windows.Forms.PictureBox ObjectPicture;
		private System.Windows.Forms.RadioButton SensorRadio;
		private System.Windows.Forms.RadioButton CenterRadio;
        private System.Windows.Forms.RadioButton ObjectRadio;
    }
}
