namespace ViewerControls
{
    partial class VolumeMoveControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// function to the button left
        /// </summary>
        private System.Windows.Forms.Button leftButton;
        /// <summary>
        /// function to the button right
        /// </summary>
        private System.Windows.Forms.Button rightButton;
        /// <summary>
        /// function to the button up
        /// </summary>
        private System.Windows.Forms.Button upButton;
        /// <summary>
        /// function to the button up left
        /// </summary>
        private System.Windows.Forms.Button upLeftButton;
        /// <summary>
        /// function to the button up right
        /// </summary>
        private System.Windows.Forms.Button upRightButton;
        /// <summary>
        /// function to the button down
        /// </summary>
        private System.Windows.Forms.Button downButton;
        /// <summary>
        /// function to the button down left
        /// </summary>
        private System.Windows.Forms.Button downLeftButton;
        /// <summary>
        /// function to the button down right
        /// </summary>
        private System.Windows.Forms.Button downRightButton;
        /// <summary>
        /// function to the button zoom in
        /// </summary>
        private System.Windows.Forms.Button zoomInButton;
        /// <summary>
        /// function to the button zoom out
        /// </summary>
        private System.Windows.Forms.Button zoomOutButton;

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
            this.leftButton = new System.Windows.Forms.Button();
            this.rightButton = new System.Windows.Forms.Button();
            this.upButton = new System.Windows.Forms.Button();
            this.upLeftButton = new System.Windows.Forms.Button();
            this.upRightButton = new System.Windows.Forms.Button();
            this.downButton = new System.Windows.Forms.Button();
            this.downLeftButton = new System.Windows.Forms.Button();
            this.downRightButton = new System.Windows.Forms.Button();
            this.zoomInButton = new System.Windows.Forms.Button();
            this.zoomOutButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // leftButton
            // 
            this.leftButton.Location = new System.Drawing.Point(0, 50);
            this.leftButton.Name = "leftButton";
            this.leftButton.Size = new System.Drawing.Size(50, 50);
            this.leftButton.TabIndex = 0;
            this.leftButton.UseVisualStyleBackColor = true;
            this.leftButton.Paint += new System.Windows.Forms.PaintEventHandler(this.leftButton_Paint);
            this.leftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.leftButton_MouseDown);
            this.leftButton.MouseEnter += new System.EventHandler(this.leftButton_MouseEnter);
            this.leftButton.MouseLeave += new System.EventHandler(this.leftButton_MouseLeave);
            this.leftButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.leftButton_MouseUp);
            // 
            // rightButton
            // 
            this.rightButton.Location = new System.Drawing.Point(100, 50);
            this.rightButton.Name = "rightButton";
            this.rightButton.Size = new System.Drawing.Size(50, 50);
            this.rightButton.TabIndex = 1;
            this.rightButton.UseVisualStyleBackColor = true;
            this.rightButton.Paint += new System.Windows.Forms.PaintEventHandler(this.rightButton_Paint);
            this.rightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rightButton_MouseDown);
            this.rightButton.MouseEnter += new System.EventHandler(this.rightButton_MouseEnter);
            this.rightButton.MouseLeave += new System.EventHandler(this.rightButton_MouseLeave);
            this.rightButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rightButton_MouseUp);
            // 
            // upButton
            // 
            this.upButton.Location = new System.Drawing.Point(50, 0);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(50, 50);
            this.upButton.TabIndex = 2;
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Paint += new System.Windows.Forms.PaintEventHandler(this.upButton_Paint);
            this.upButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.upButton_MouseDown);
            this.upButton.MouseEnter += new System.EventHandler(this.upButton_MouseEnter);
            this.upButton.MouseLeave += new System.EventHandler(this.upButton_MouseLeave);
            this.upButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.upButton_MouseUp);
            // 
            // upLeftButton
            // 
            this.upLeftButton.Location = new System.Drawing.Point(0, 0);
            this.upLeftButton.Name = "upLeftButton";
            this.upLeftButton.Size = new System.Drawing.Size(50, 50);
            this.upLeftButton.TabIndex = 4;
            this.upLeftButton.UseVisualStyleBackColor = true;
            this.upLeftButton.Paint += new System.Windows.Forms.PaintEventHandler(this.upLeftButton_Paint);
            this.upLeftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.upLeftButton_MouseDown);
            this.upLeftButton.MouseEnter += new System.EventHandler(this.upLeftButton_MouseEnter);
            this.upLeftButton.MouseLeave += new System.EventHandler(this.upLeftButton_MouseLeave);
            this.upLeftButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.upLeftButton_MouseUp);
            // 
            // upRightButton
            // 
            this.upRightButton.Location = new System.Drawing.Point(100, 0);
            this.upRightButton.Name = "upRightButton";
            this.upRightButton.Size = new System.Drawing.Size(50, 50);
            this.upRightButton.TabIndex = 5;
            this.upRightButton.UseVisualStyleBackColor = true;
            this.upRightButton.Paint += new System.Windows.Forms.PaintEventHandler(this.upRightButton_Paint);
            this.upRightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.upRightButton_MouseDown);
            this.upRightButton.MouseEnter += new System.EventHandler(this.upRightButton_MouseEnter);
            this.upRightButton.MouseLeave += new System.EventHandler(this.upRightButton_MouseLeave);
            this.upRightButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.upRightButton_MouseUp);
            // 
            // downButton
            // 
            this.downButton.Location = new System.Drawing.Point(50, 100);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(50, 50);
            this.downButton.TabIndex = 3;
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Paint += new System.Windows.Forms.PaintEventHandler(this.downButton_Paint);
            this.downButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.downButton_MouseDown);
            this.downButton.MouseEnter += new System.EventHandler(this.downButton_MouseEnter);
            this.downButton.MouseLeave += new System.EventHandler(this.downButton_MouseLeave);
            this.downButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.downButton_MouseUp);
            // 
            // downLeftButton
            // 
            this.downLeftButton.Location = new System.Drawing.Point(0, 100);
            this.downLeftButton.Name = "downLeftButton";
            this.downLeftButton.Size = new System.Drawing.Size(50, 50);
            this.downLeftButton.TabIndex = 6;
            this.downLeftButton.UseVisualStyleBackColor = true;
            this.downLeftButton.Paint += new System.Windows.Forms.PaintEventHandler(this.downLeftButton_Paint);
            this.downLeftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.downLeftButton_MouseDown);
            this.downLeftButton.MouseEnter += new System.EventHandler(this.downLeftButton_MouseEnter);
            this.downLeftButton.MouseLeave += new System.EventHandler(this.downLeftButton_MouseLeave);
            this.downLeftButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.downLeftButton_MouseUp);
            // 
            // downRightButton
            // 
            this.downRightButton.Location = new System.Drawing.Point(100, 100);
            this.downRightButton.Name = "downRightButton";
            this.downRightButton.Size = new System.Drawing.Size(50, 50);
            this.downRightButton.TabIndex = 7;
            this.downRightButton.UseVisualStyleBackColor = true;
            this.downRightButton.Paint += new System.Windows.Forms.PaintEventHandler(this.downRightButton_Paint);
            this.downRightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.downRightButton_MouseDown);
            this.downRightButton.MouseEnter += new System.EventHandler(this.downRightButton_MouseEnter);
            this.downRightButton.MouseLeave += new System.EventHandler(this.downRightButton_MouseLeave);
            this.downRightButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.downRightButton_MouseUp);
            // 
            // zoomInButton
            // 
            this.zoomInButton.Location = new System.Drawing.Point(50, 50);
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.Size = new System.Drawing.Size(50, 25);
            this.zoomInButton.TabIndex = 8;
            this.zoomInButton.UseVisualStyleBackColor = true;
            this.zoomInButton.Paint += new System.Windows.Forms.PaintEventHandler(this.zoomInButton_Paint);
            this.zoomInButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.zoomInButton_MouseDown);
            this.zoomInButton.MouseEnter += new System.EventHandler(this.zoomInButton_MouseEnter);
            this.zoomInButton.MouseLeave += new System.EventHandler(this.zoomInButton_MouseLeave);
            this.zoomInButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.zoomInButton_MouseUp);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.Location = new System.Drawing.Point(50, 75);
            this.zoomOutButton.Name = "zoomOutButton";
            this.zoomOutButton.Size = new System.Drawing.Size(50, 25);
            this.zoomOutButton.TabIndex = 9;
            this.zoomOutButton.UseVisualStyleBackColor = true;
            this.zoomOutButton.Paint += new System.Windows.Forms.PaintEventHandler(this.zoomOutButton_Paint);
            this.zoomOutButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.zoomOutButton_MouseDown);
            this.zoomOutButton.MouseEnter += new System.EventHandler(this.zoomOutButton_MouseEnter);
            this.zoomOutButton.MouseLeave += new System.EventHandler(this.zoomOutButton_MouseLeave);
            this.zoomOutButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.zoomOutButton_MouseUp);
            // 
            // VolumeMoveControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.zoomOutButton);
            this.Controls.Add(this.zoomInButton);
            this.Controls.Add(this.downRightButton);
            this.Controls.Add(this.downLeftButton);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.upRightButton);
            this.Controls.Add(this.upLeftButton);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.rightButton);
            this.Controls.Add(this.leftButton);
            this.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 11F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "VolumeMoveControl";
            this.Resize += new System.EventHandler(this.VolumeMoveControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
