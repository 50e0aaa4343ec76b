namespace ViewerControls
{
	partial class TextEnterForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MarginPanel = new System.Windows.Forms.Panel();
			this.CenterPanel = new System.Windows.Forms.Panel();
			this.CancelButton = new System.Windows.Forms.Button();
			this.OKButton = new System.Windows.Forms.Button();
			this.EnterTextBox = new System.Windows.Forms.TextBox();
			this.MarginPanel.SuspendLayout();
			this.CenterPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// MarginPanel
			// 
			this.MarginPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.MarginPanel.Controls.Add(this.CenterPanel);
			this.MarginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MarginPanel.Location = new System.Drawing.Point(0, 0);
			this.MarginPanel.Name = "MarginPanel";
			this.MarginPanel.Size = new System.Drawing.Size(150, 180);
			this.MarginPanel.TabIndex = 0;
			// 
			// CenterPanel
			// 
			this.CenterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.CenterPanel.Controls.Add(this.CancelButton);
			this.CenterPanel.Controls.Add(this.OKButton);
			this.CenterPanel.Controls.Add(this.EnterTextBox);
			this.CenterPanel.Location = new System.Drawing.Point(10, 10);
			this.CenterPanel.Name = "CenterPanel";
			this.CenterPanel.Size = new System.Drawing.Size(130, 160);
			this.CenterPanel.TabIndex = 0;
			// 
			// CancelButton
			// 
			this.CancelButton.Location = new System.Drawing.Point(16, 115);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(100, 23);
			this.CancelButton.TabIndex = 2;
			this.CancelButton.Text = "Cancel";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// OKButton
			// 
			this.OKButton.Location = new System.Drawing.Point(16, 62);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(100, 25);
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// EnterTextBox
			// 
			this.EnterTextBox.Location = new System.Drawing.Point(16, 14);
			this.EnterTextBox.Name = "EnterTextBox";
			this.EnterTextBox.Size = new System.Drawing.Size(100, 24);
			this.EnterTextBox.TabIndex = 0;
			// 
			// TextEnterForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(150, 180);
			this.Controls.Add(this.MarginPanel);
			this.Font = new System.Drawing.Font("Century Gothic", 13.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TextEnterForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.MarginPanel.ResumeLayout(false);
			this.CenterPanel.ResumeLayout(false);
			this.CenterPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel MarginPanel;
		private System.Windows.Forms.Panel CenterPanel;
		private System.Windows.Forms.TextBox EnterTextBox;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelButton;
	}
}
