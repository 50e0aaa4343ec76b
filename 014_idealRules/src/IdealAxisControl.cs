/*
 * Draws an axis ruler into an off-screen bitmap with a ScalePainter and copies that bitmap to the
 * screen on each paint, rebuilding it only when isValidBuffer is false. The setters that change
 * appearance or range clear the flag and call Invalidate, so the next OnPaint redraws the buffer.
 * The edge given as orientation decides which control dimension the value range spans, while the
 * scale is drawn facing the opposite edge. GetCurrentValue and GetCurrentPosition map linearly
 * between pixels and values. Each buffer rebuild that draws the scale raises OnScaleRedrawn
 * asynchronously.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace idealRules
{
	public class IdealAxisControl : UserControl
	{
		public event Action OnScaleRedrawn;

		private SolidBrush backColor;
		private SolidBrush axisColor;

		/// <summary>
		/// While false, the buffer is only filled with the axis colour: no border, no scale and no
		/// OnScaleRedrawn.
		/// </summary>
		private bool IsRendering = true;

		private ObjectAlignment orientation;
		
		private ScalePainter scale;
		private Bitmap buffer;
		private bool isValidBuffer;
		private bool drawBorder;
		private bool scaleVisible;
		private bool showMinMax;

		/// <summary>
		/// When true, the border rectangle is drawn one pixel narrower and one pixel shorter.
		/// </summary>
		private bool decreaseBorders;

		private double minValue;
		private double maxValue;
		
		private bool flip;

		private System.ComponentModel.IContainer components;

		public IdealAxisControl (ObjectAlignment ort)
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque
					| ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			InitializeComponent();
			// Must be set before Init, since InitScale reads it to orient the scale and choose the
			// label direction.
			orientation =	ort;
			Init();
		}

		private void Init()
		{
			isValidBuffer = false;
			drawBorder = true;
			backColor = new SolidBrush(Color.White);
			axisColor = new SolidBrush(Color.White);
			scaleVisible = true;
			InitScale();
			this.Dock = DockStyle.Fill;
		}

		private void InitScale()
		{
			scale = new ScalePainter();

			scale.SetDisplayedMinMaxValues(0, 100);
			scale.Unit = "";

			scale.ScaleOrientation = RevertAxisOrientation(orientation);

			// Label direction is decided once here, not when Orientation is later changed.
			if (IsVertical())
				scale.LabelsOrientationVertical = true;
		}

		/// <summary>
		/// Maps an edge to its opposite, for example Left to Right; any other value throws
		/// ArgumentException.
		/// </summary>
		public static ObjectAlignment RevertAxisOrientation(ObjectAlignment ort)
		{
			switch (ort)
			{
				case ObjectAlignment.Bottom: return ObjectAlignment.Top;
				case ObjectAlignment.Top: return ObjectAlignment.Bottom;
				case ObjectAlignment.Right: return ObjectAlignment.Left;
				case ObjectAlignment.Left: return ObjectAlignment.Right;
				default: throw new ArgumentException();
			}
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// The brush is null until Init runs, so an earlier call is skipped.
			if (backColor != null)
				backColor.Color = this.BackColor;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			isValidBuffer = false;
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
            // With ControlStyles.Opaque no background is erased, so the whole visible area comes
            // from the buffer.
            if (!this.Visible)
                return;
			if (!isValidBuffer) PaintToBuffer();
			e.Graphics.DrawImage(buffer, 0, 0);
		}

		private void PaintToBuffer()
		{
            // The old bitmap is released first, then a new one sized to the current control is
            // created with the resolution of the screen Graphics.
            if (buffer != null) buffer.Dispose();
            Graphics painter = this.CreateGraphics();
			buffer = new Bitmap(Width, Height, painter);
			painter.Dispose();

			Rectangle bounds = this.ClientRectangle;
            painter = Graphics.FromImage(buffer);

			if (!IsRendering)
				painter.FillRectangle(axisColor, GetAxisBorders(bounds));
			else
				PaintNew(painter, bounds);
            
			painter.Dispose();

			isValidBuffer = true;
		}

		private bool IsVertical()
		{
			return Orientation == ObjectAlignment.Right || Orientation == ObjectAlignment.Left;
		}

		public ObjectAlignment Orientation
		{
			get { return orientation; }
			set
			{
				orientation = value;
				scale.ScaleOrientation = RevertAxisOrientation(orientation);
			}
		}

		private bool PaintNew(Graphics painter, Rectangle bounds)
		{
			bool repeatPaint = false;
			painter.FillRectangle(axisColor, GetAxisBorders(bounds));

			PaintBorder(painter, GetAxisBorders(bounds));
			scale.DrawScale(painter, GetAxisBorders(bounds), scaleVisible, showMinMax);

			RiseScaleRedrawnAsync();

			return repeatPaint;
		}

		private void RiseScaleRedrawnAsync()
		{
			// BeginInvoke runs the handlers asynchronously, so they may execute off the UI thread
			// while painting continues.
			var act = OnScaleRedrawn;
			if (act != null)
				act.BeginInvoke(null, null);
		}

		/// <summary>
		/// Takes effect at the next buffer rebuild; this setter does not call Invalidate.
		/// </summary>
		public bool DecreaseBorders
		{
			set { decreaseBorders = value; }
		}


		private void PaintBorder(System.Drawing.Graphics painter, System.Drawing.Rectangle borders)
		{
			// DrawRectangle covers width + 1 by height + 1 pixels, so shrinking by one keeps the
			// right and bottom lines inside the area. For example, width 26 draws columns 0 to 26
			// unless it is shrunk to 25.
			if (decreaseBorders)
			{
				borders.Width = borders.Width - 1;
				borders.Height = borders.Height - 1;
			}
			
			if (drawBorder)
				painter.DrawRectangle(Pens.Black, borders);
		}

		private Rectangle GetAxisBorders(Rectangle bounds)
		{
			// The rectangle starts at (0, 0). Left and Right trim one pixel of height, Bottom
			// trims one pixel of width, and Top keeps the full size; for example, a 26 x 358 left
			// axis gets 26 x 357.
			Rectangle borders = new Rectangle();
			switch (Orientation)
			{
				case ObjectAlignment.Left:
					borders.Width = bounds.Width;
					borders.Height = bounds.Height - 1;
					break;
				case ObjectAlignment.Bottom:
					borders.Height = bounds.Height;
					borders.Width = bounds.Width - 1;
					break;
				case ObjectAlignment.Right:
					borders.Height = bounds.Height - 1;
					borders.Width = bounds.Width;
					break;
				case ObjectAlignment.Top:
					borders.Width = bounds.Width;
					borders.Height = bounds.Height;
					break;
			}
			return borders;
		}


		public Color AxisColor
		{
			get { return axisColor.Color; }
			set
			{
				axisColor.Color = value;
				isValidBuffer = false;
				Invalidate();
			}
		}

		public Color ScaleColor
		{
			set
			{
				scale.ScaleColor = value;
				isValidBuffer = false;
				Invalidate();
			}
		}

		public string Unit
		{
			set
			{
				scale.Unit = value;
				isValidBuffer = false;
				Invalidate();
			}
		}



		public void SetMinMaxValueWithoutRendering(double min, double max)
		{
			minValue = min;
			maxValue = max;
			// Reassigning FlipAxis pushes the new range to the scale in the current order; that
			// setter also clears the buffer flag and invalidates.
			FlipAxis = flip;
		}

		public void SetMinMaxValue(double min, double max)
		{
			SetMinMaxValueWithoutRendering(min, max);
			isValidBuffer = false;
			Invalidate();
		}

		public double MaxValue { get { return maxValue; } }

		public double MinValue { get { return minValue; } }
		public UserControl Control { get { return this; } }

		public int[] GetTickPositions_px()
		{
			return scale.GetTickSpacing();
		}

		public double[] GetTickPositions_units()
		{
			return scale.GetTickValues();
		}

		public bool ScaleVisible
		{
			set
			{
				scaleVisible = value;
				isValidBuffer = false;
				Invalidate();
			}
		}

		public bool FlipAxis
		{
			get { return flip; }
			set
			{
				flip = value;

				// A flipped axis passes max first; for example, min 0 and max 10 give (10, 0).
				if (value)
					scale.SetDisplayedMinMaxValues(maxValue, minValue);
				else
					scale.SetDisplayedMinMaxValues(minValue, maxValue);

				isValidBuffer = false;
				Invalidate();
			}
		}

		public double GetCurrentValue(int screenPosition)
		{
			// Position 0 maps to minValue whatever FlipAxis is set to, using the width for
			// horizontal axes and the height for vertical ones. For example, width 200, range 0 to
			// 10 and position 50 give 2.5.
			if (orientation == ObjectAlignment.Top || orientation == ObjectAlignment.Bottom)
			{
				double interval = maxValue - minValue;
				double max = this.Width;
				return minValue + (interval / max) * (screenPosition);
			}
			else if (orientation == ObjectAlignment.Left || orientation == ObjectAlignment.Right)
			{
				double interval = maxValue - minValue;
				double max = this.Height;
				return minValue + (interval / max) * (screenPosition);
			}
			else throw new Exception();
		}

		public int GetCurrentPosition(double scaleValue)
		{
			if (orientation == ObjectAlignment.Top || orientation == ObjectAlignment.Bottom)
			{
				double interval = maxValue - minValue;
				// Inverse of GetCurrentValue with rounding: on that same axis, value 2.5 gives
				// position 50.
				return (int)Math.Round(Width / interval * (scaleValue - minValue));
			}
			else if (orientation == ObjectAlignment.Left || orientation == ObjectAlignment.Right)
			{
				double interval = maxValue - minValue;
				return (int)Math.Round(Height / interval * (scaleValue - minValue));
			}
			else throw new Exception();
		}

		/// <summary>
		/// ShowMinMax and DrawBorder do not invalidate; the change shows at the next buffer
		/// rebuild.
		/// </summary>
		public bool ShowMinMax
		{
			set { showMinMax = value; }
		}

		public bool DrawBorder
		{
			set { drawBorder = value; }
        }

        public void StopRender()
		{
			// With rendering off, the control still repaints, drawing only the axis colour.
			IsRendering = false;
			isValidBuffer = false;
			Invalidate();
		}

		public void StartRender()
		{
			IsRendering = true;
			isValidBuffer = false;
			Invalidate();
		}

		public void Render()
		{
			// Forces a buffer rebuild, for example after using setters that do not invalidate.
			isValidBuffer = false;
			Invalidate();
		}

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
			// IdealAxisControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "IdealAxisControl";
			this.Size = new System.Drawing.Size(26, 358);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
