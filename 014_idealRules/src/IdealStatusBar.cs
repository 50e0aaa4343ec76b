/*
 * Paints a one-line status strip through the StatusBarBase PaintStatus hook: a coloured box
 * holding a bold title, the cursor status and a grey tracker text, placed left to right. Most
 * setters store the value, clear isValidBuffer and invalidate so the control repaints. The tracker
 * text is built from trackerStatusFormat and two or three floats, formatted with the invariant
 * culture.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace idealRules
{
	public class IdealStatusBar : StatusBarBase
	{
		private Font titleFont;
		private Font statusFont;

		private string title;
		private string status;

		private string trackerStatus;
		private string trackerStatusFormat;

		private StringFormat format;

		private SolidBrush color;
		private SolidBrush statusColor;
		private SolidBrush statusBrush;
        private SolidBrush trackerBrush;
		private bool borderVisible;
		private bool trackerStatusVisible;
		/// <summary>
		/// How many values TrackerPosition reads; only 2 and 3 produce text.
		/// </summary>
		private int infoCount;
		private System.ComponentModel.IContainer components;
		private object statusLock = new object();

		public IdealStatusBar()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque
					| ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint
                    | ControlStyles.OptimizedDoubleBuffer
                    , true);
			InitializeComponent();
			Init();
		}

		private void Init()
		{
			titleFont = new Font("Arial", 13.3f, FontStyle.Bold, GraphicsUnit.Pixel);
			statusFont = new Font("Arial", 10.67f, GraphicsUnit.Pixel);

			title = "";
			status = "";

			isValidBuffer = false;
			color = new SolidBrush(BackColor);
			statusColor = new SolidBrush(Color.LemonChiffon);
			statusBrush = new SolidBrush(Color.Black);
            trackerBrush = new SolidBrush(Color.FromArgb(100, 100, 100));
			format = new StringFormat();
			// Far line alignment puts the bottom of each text line at the y passed to DrawString,
			// so the strings sit along the lower edge of the box.
			format.LineAlignment = StringAlignment.Far;
			trackerStatusVisible = true;
			infoCount = 2;
			borderVisible = true;
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			if (color != null)
				color.Color = BackColor;
		}

		protected override void PaintStatus(Graphics painter, Rectangle bounds)
		{
			Rectangle borders = new Rectangle();
			// The inner box is one pixel narrower and two pixels shorter than the control, so
			// DrawRectangle's extra row and column stay inside; for example, 529 x 24 gives 528 x
			// 22.
			borders.Width = bounds.Width - 1;
			borders.Height = bounds.Height - 2;

			painter.FillRectangle(color, bounds);
			painter.FillRectangle(statusColor, borders);
			if (borderVisible)
				painter.DrawRectangle(Pens.Black, borders);

			PaintTitle(painter, borders);
		}

		private void PaintTitle(Graphics painter, Rectangle borders)
		{
			painter.DrawString(title, titleFont, statusBrush, 0, borders.Height - 1, format);
			// Each x is the sum of the earlier measured widths, each including a trailing space.
			// The tracker text is placed after the status width whether or not the status is
			// shown.
			SizeF titleSize = painter.MeasureString(title + " ", titleFont);
			if (statusVisible)
				painter.DrawString(status, statusFont, statusBrush, titleSize.Width, borders.Height - 2, format);
			if (trackerStatusVisible)
			{
				SizeF statusSize = painter.MeasureString(status + " ", statusFont);
				painter.DrawString(trackerStatus, statusFont, trackerBrush,
					titleSize.Width + statusSize.Width, borders.Height - 2, format);
			}
		}

		public string Title { get { return title; } set { title = value; isValidBuffer = false; Invalidate(); } }

		public string TrackerStatusFormat
		{
			set
			{
				// Ignored while the tracker is hidden, so the format must be set after the tracker
				// is made visible.
				if (trackerStatusVisible)
				{
					trackerStatusFormat = value;
					isValidBuffer = false;
					Invalidate();
                }
			}
		}

		public void ClearTrackerStatus()
		{
			trackerStatus = "";
            isValidBuffer = false;
			Invalidate();
        }

		public string CursorStatus { get { return status; } set { status = value; isValidBuffer = false; Invalidate(); } }

		public bool TrackerStatusVisible
		{
			set
			{
				trackerStatusVisible = value;
				// Hiding also clears the text, so old values do not reappear when the tracker is
				// shown again.
				if (!value)
					trackerStatus = "";
				isValidBuffer = false;
				Invalidate();
			}
		}

		public int TrackerPositionCount { get { return infoCount; } set { infoCount = value; } }

		public float[] TrackerPosition
		{
			set
			{
				// Needs a format and at least infoCount values. For example, format "X: {0:F1} Y:
				// {1:F1}" with {1.5, 2} gives "X: 1.5 Y: 2.0", with a point as the decimal
				// separator. It does not invalidate, so the text shows at the next repaint.
				if (trackerStatusVisible && trackerStatusFormat != null)
				{
					if (infoCount == 2)
						trackerStatus = String.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
							trackerStatusFormat, value[0], value[1]);
					if (infoCount == 3)
						trackerStatus = String.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
							trackerStatusFormat, value[0], value[1], value[2]);
				}
			}
		}


		public Color Color
		{
			// Only replaces the brush; the new colour appears at the next repaint.
			set { statusColor = new SolidBrush(value); }
		}

		public Color FontColor
		{
			set
			{
				// Status text and tracker text share the new colour.
				statusBrush = new SolidBrush(value);
                trackerBrush = new SolidBrush(value);
				isValidBuffer = false;
				Invalidate();
			}
		}

		/// <summary>
		/// Takes effect at the next repaint.
		/// </summary>
		public bool BorderVisible { set { borderVisible = value; } }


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
			this.SuspendLayout();
			// 
			// IdealStatusBar
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Margin = new System.Windows.Forms.Padding(1);
			this.Name = "IdealStatusBar";
			this.Size = new System.Drawing.Size(529, 24);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
