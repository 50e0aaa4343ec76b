namespace ViewerControls
{
    partial class ButtonsControl
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.BCDScan = new ViewerControls.BCDScanControl();
            this.RenderMode = new ViewerControls.RenderModeControl();
            this.Zoom = new ViewerControls.ZoomControl();
            this.VolumeOverview = new ViewerControls.VolumeOverviewControl();
            this.Moving = new ViewerControls.MoveControl();
            this.GateMode = new ViewerControls.GateModeControl();
            this.OriginSystem = new ViewerControls.OriginSystemControl();
            this.Cursor = new ViewerControls.CursorControl();
            this.Defect = new ViewerControls.DefectControl();
            this.Curve = new ViewerControls.CurveControl();
            this.ScreenShot = new ViewerControls.ScreenShotControl();
            this.SuspendLayout();
            // 
            // BCDScan
            // 
            this.BCDScan.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BCDScan.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.BCDScan.Location = new System.Drawing.Point(10, 0);
            this.BCDScan.Name = "BCDScan";
            this.BCDScan.Size = new System.Drawing.Size(220, 63);
            this.BCDScan.TabIndex = 0;
            // 
            // RenderMode
            // 
            this.RenderMode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RenderMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.RenderMode.Location = new System.Drawing.Point(240, 0);
            this.RenderMode.Name = "RenderMode";
            this.RenderMode.Size = new System.Drawing.Size(135, 63);
            this.RenderMode.TabIndex = 1;
            // 
            // Zoom
            // 
            this.Zoom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Zoom.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Zoom.Location = new System.Drawing.Point(385, 0);
            this.Zoom.Name = "Zoom";
            this.Zoom.Size = new System.Drawing.Size(90, 63);
            this.Zoom.TabIndex = 2;
            // 
            // VolumeOverview
            // 
            this.VolumeOverview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.VolumeOverview.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.VolumeOverview.Location = new System.Drawing.Point(485, 0);
            this.VolumeOverview.Name = "VolumeOverview";
            this.VolumeOverview.Size = new System.Drawing.Size(45, 63);
            this.VolumeOverview.TabIndex = 3;
            // 
            // Moving
            // 
            this.Moving.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Moving.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Moving.Location = new System.Drawing.Point(540, 0);
            this.Moving.Name = "Moving";
            this.Moving.Size = new System.Drawing.Size(45, 63);
            this.Moving.TabIndex = 4;
            // 
            // GateMode
            // 
            this.GateMode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.GateMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.GateMode.Location = new System.Drawing.Point(595, 0);
            this.GateMode.Name = "GateMode";
            this.GateMode.Size = new System.Drawing.Size(45, 63);
            this.GateMode.TabIndex = 5;
            // 
            // OriginSystem
            // 
            this.OriginSystem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OriginSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.OriginSystem.Location = new System.Drawing.Point(650, 0);
            this.OriginSystem.Name = "OriginSystem";
            this.OriginSystem.Size = new System.Drawing.Size(45, 63);
            this.OriginSystem.TabIndex = 6;
            // 
            // Cursor
            // 
            this.Cursor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Cursor.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Cursor.Location = new System.Drawing.Point(705, 0);
            this.Cursor.Name = "Cursor";
            this.Cursor.Size = new System.Drawing.Size(135, 63);
            this.Cursor.TabIndex = 7;
            // 
            // Defect
            // 
            this.Defect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Defect.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Defect.Location = new System.Drawing.Point(850, 0);
            this.Defect.Name = "Defect";
            this.Defect.Size = new System.Drawing.Size(135, 63);
            this.Defect.TabIndex = 8;
            // 
            // Curve
            // 
            this.Curve.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Curve.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Curve.Location = new System.Drawing.Point(995, 0);
            this.Curve.Name = "Curve";
            this.Curve.Size = new System.Drawing.Size(45, 63);
            this.Curve.TabIndex = 9;
            // 
            // ScreenShot
            // 
            this.ScreenShot.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ScreenShot.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ScreenShot.Location = new System.Drawing.Point(1050, 0);
            this.ScreenShot.Name = "ScreenShot";
            this.ScreenShot.Size = new System.Drawing.Size(45, 63);
            this.ScreenShot.TabIndex = 10;
            // 
            // ButtonsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ScreenShot);
            this.Controls.Add(this.Curve);
            this.Controls.Add(this.Defect);
            this.Controls.Add(this.Cursor);
            this.Controls.Add(this.OriginSystem);
            this.Controls.Add(this.GateMode);
            this.Controls.Add(this.Moving);
            this.Controls.Add(this.VolumeOverview);
            this.Controls.Add(this.Zoom);
            this.Controls.Add(this.RenderMode);
            this.Controls.Add(this.BCDScan);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ButtonsControl";
            this.Size = new System.Drawing.Size(1100, 63);
            this.SizeChanged += new System.EventHandler(this.ButtonsControl_SizeChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private BCDScanControl BCDScan;
        private RenderModeControl RenderMode;
        private ZoomControl Zoom;
        private VolumeOverviewControl VolumeOverview;
        private MoveControl Moving;
        private GateModeControl GateMode;
        private OriginSystemControl OriginSystem;
        private CursorControl Cursor;
        private DefectControl Defect;
        private ScreenShotControl ScreenShot;
        private CurveControl Curve;
    }
}
