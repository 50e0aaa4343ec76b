namespace RenderingPresentation
{
    partial class RenderWindow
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.Titel = new System.Windows.Forms.Label();
            this.DrawingArea = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.DrawingArea)).BeginInit();
            this.SuspendLayout();
            // 
            // Titel
            // 
            this.Titel.Dock = System.Windows.Forms.DockStyle.Top;
            this.Titel.Font = new System.Drawing.Font("Century Gothic", 17.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Titel.Location = new System.Drawing.Point(0, 0);
            this.Titel.Name = "Titel";
            this.Titel.Size = new System.Drawing.Size(748, 20);
            this.Titel.TabIndex = 0;
            this.Titel.Text = "Volume";
            this.Titel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DrawingArea
            // 
            this.DrawingArea.BackColor = System.Drawing.Color.White;
            this.DrawingArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DrawingArea.Location = new System.Drawing.Point(0, 20);
            this.DrawingArea.Name = "DrawingArea";
            this.DrawingArea.Size = new System.Drawing.Size(720, 400);
            this.DrawingArea.TabIndex = 1;
            this.DrawingArea.TabStop = false;
            // 
            // RenderWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.DrawingArea);
            this.Controls.Add(this.Titel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "RenderWindow";
            this.Size = new System.Drawing.Size(748, 448);
            ((System.ComponentModel.ISupportInitialize)(this.DrawingArea)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.Label Titel;
        protected System.Windows.Forms.PictureBox DrawingArea;
    }
}
