/*
 * Draws a triangular up or down button, clipped to its triangle, and raises UpDown events: Pressed
 * on left mouse down and then repeatedly while the button stays held inside the control, and
 * Released on left mouse up. Repetition uses a WinForms timer that starts at 500 ms and shortens
 * by 30% on each tick. Mouse events are also forwarded to an optional ICustomNudEditControl host
 * set through IParent, which converts them and gets click or double-click calls when the left
 * button is released over this window. Colours switch between normal, pressed (border and fill
 * swapped) and disabled looks.
 */
namespace SliceTrackBar
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Security.Permissions;

	public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);
	public delegate void ButtonsEditEventHandler(object sender, ButtonsEditEventArgs e);
	public class TriangleControl : System.Windows.Forms.UserControl
	{

		public enum TriangleDirection
		{
			Up = 0,    // Up Triangle
			Down = 1,  // Down Triangle
		}

		private TriangleDirection direction;
		/// <summary>
		/// Outline pen, 3 pixels wide; the style methods change its colour rather than replacing
		/// it.
		/// </summary>
		private Pen p = new Pen(Color.Red, 3);
		/// <summary>
		/// Rebuilt by OnResize and reused by every OnPaint.
		/// </summary>
		private GraphicsPath path = new GraphicsPath();
		private Color borderColor = Color.Aqua;
		private Color buttonColor = Color.DodgerBlue;
		/// <summary>
		/// May stay null; every forwarding call checks it first.
		/// </summary>
		private ICustomNudEditControl parent;

		public TriangleControl()
		{
			// Not selectable, so clicking the button does not move focus to it.
			this.SetStyle(System.Windows.Forms.ControlStyles.FixedWidth | System.Windows.Forms.ControlStyles.FixedHeight, true);
            this.SetStyle(ControlStyles.Selectable, false);
			InitializeComponent();
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer, true);
			// Builds the triangle path and clipping region for the 45x15 size set by
			// InitializeComponent.
			OnResize(EventArgs.Empty);

			NormalStyle();
		}

		public TriangleDirection Direction
		{
			set
			{
				if (value != direction)
				{
					direction = value;
					OnResize(EventArgs.Empty);
					Invalidate();
				}
			}
			get
			{
				return direction;
			}

		}

		public ICustomNudEditControl IParent
		{
			set
			{
				parent = value;
			}
		}

		/// <summary>
		/// True only while the auto-repeat timer exists and is running.
		/// </summary>
		internal bool IsUpdating => (timer != null) && timer.Enabled;
        #region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			LinearGradientMode brushMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			LinearGradientBrush heightbrush;
			// Translucent white over BackColor, brighter at the top for Up and at the bottom for
			// Down.
			if (direction == TriangleDirection.Up)
				heightbrush = new LinearGradientBrush(ClientRectangle
					, Color.FromArgb(150, Color.White)
					, Color.FromArgb(50, Color.White)
					, brushMode);
			else
				heightbrush = new LinearGradientBrush(ClientRectangle
					, Color.FromArgb(50, Color.White)
					, Color.FromArgb(150, Color.White)
					, brushMode);

			e.Graphics.FillPath(heightbrush, path);
			e.Graphics.DrawPath(p, path);
			heightbrush.Dispose();
			heightbrush = null;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (path != null)
			{
				path.Dispose();
			}
			path = new GraphicsPath();
			Point[] points = new Point[3];
			if (direction == TriangleDirection.Up)
			{
				// Up triangle: apex at top centre, base two pixels above the bottom; at 45x15 the
				// points are (22,1), (0,13), (45,13).
				points[0] = new Point(Width / 2, 1);
				points[1] = new Point(0, Height - 2);
				points[2] = new Point(this.Width, this.Height - 2);
			}
			else
			{
				// Down triangle: base two pixels below the top, apex at bottom centre; at 45x15
				// the apex is (22,14).
				points[0] = new Point(0, 2);
				points[1] = new Point(this.Width, 2);
				points[2] = new Point(this.Width / 2, this.Height - 1);
			}
			path.AddPolygon(points);
			// The region limits the window to the triangle, so the corners are neither painted nor
			// hit by the mouse.
			Region = new Region(path);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			mouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			NormalStyle();
			if (parent != null)
				parent._onMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			mouseDown(e);
			if (e.Button == MouseButtons.Left)
				BeginButtonPress(e);
			// Marks a double-click so that the matching left release calls the host's double-click
			// handlers instead of its click handler.
			if ((e.Clicks == 2) && e.Button == MouseButtons.Left)
				doubleClickFired = true;
			if (parent != null)
				parent._onMouseDown(parent.TranslateMouseEvent(this, e));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// While the button is held, leaving the client rectangle stops repetition; re-entering
			// restarts it at 500 ms, because StopTimer discarded the old timer.
			if (this.Capture)
			{
				if (this.ClientRectangle.Contains(e.X, e.Y))
					StartTimer();
				else
					StopTimer();
			}
			if (parent != null)
				parent._onMouseMove(parent.TranslateMouseEvent(this, e));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Restores the normal colours after the pressed look set in OnMouseDown.
			mouseEnter(e);
			if (e.Button == MouseButtons.Left)
				EndButtonPress();

			if (parent == null)
				return;

			if (e.Button == MouseButtons.Left)
			{
				Point p = PointToScreen(new Point(e.X, e.Y));
				// A release counts as a click only when the window under the release point is this
				// control.
				if (WinAPI.API.WindowFromPoint(p.X, p.Y) == this.Handle)
				{
					MouseEventArgs margs = parent.TranslateMouseEvent(this, e);
					if (!doubleClickFired)
					{
						parent._onClick(margs);
					}
					else
					{
						parent._onDoubleClick(margs);
						parent._onMouseDoubleClick(margs);
					}
				}
				// Cleared after every left release so the next click is treated as a single click
				// again.
				doubleClickFired = false;
			}
			parent._onMouseUp(parent.TranslateMouseEvent(this, e));
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			if (this.Enabled)
				NormalStyle();
			else
				DisabledStyle();
		}

		/// <summary>
		/// Changing either colour does not repaint; it takes effect at the next style change.
		/// </summary>
		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public Color ButtonColor
		{
			get { return buttonColor; }
			set { buttonColor = value; }
		}

		protected void NormalStyle()
		{
			p.Color = borderColor;
			BackColor = buttonColor;
			Refresh();
		}

		private void DisabledStyle()
		{
			p.Color = Color.LightGray;
			BackColor = Color.Gray;
			Invalidate();
		}

		protected void mouseEnter(EventArgs e)
		{
			p.Color = borderColor;
			BackColor = buttonColor;
			Refresh();
		}

		protected void mouseDown(MouseEventArgs e)
		{
			p.Color = buttonColor;
			BackColor = borderColor;
			Refresh();
		}


		#endregion

		public event ButtonEventHandler UpDown;
		/// <summary>
		/// While the control is disabled, no event is raised.
		/// </summary>
		protected virtual void OnUpDown(ButtonEventArgs.ActionType type)
		{
			if (this.Enabled)
			{
				if (UpDown != null)
					UpDown(this, new ButtonEventArgs(type));
			}
		}

		protected void StartTimer()
		{
			if (parent != null)
				parent.OnStartTimer();
			// The host is notified on every call, but a timer is created only if none exists, so
			// mouse moves inside the control do not reset the interval.
			if (timer == null)
			{
				timer = new System.Windows.Forms.Timer();
				timer.Tick += new System.EventHandler(TimerHandler);

				timerInterval = 500;
				timer.Interval = timerInterval;
				timer.Start();
			}
		}

		protected void StopTimer()
		{
			if (timer != null)
			{
				timer.Stop();
				// The timer is disposed rather than paused, so the next StartTimer begins again at
				// 500 ms.
				timer.Dispose();
				timer = null;
			}
			if (parent != null)
				parent.OnStopTimer();
		}

		private void EndButtonPress()
		{
			StopTimer();
			OnUpDown(ButtonEventArgs.ActionType.Released);
			Invalidate();
		}

		private void BeginButtonPress(MouseEventArgs e)
		{
			// One Pressed event fires at once; TimerHandler repeats it while the button is held.
			OnUpDown(ButtonEventArgs.ActionType.Pressed);
			StartTimer();
		}

		private void TimerHandler(object source, System.EventArgs args)
		{
			// If the mouse capture was lost, the press ends as if the button had been released.
			if (!this.Capture)
			{
				EndButtonPress();
				return;
			}
			OnUpDown(ButtonEventArgs.ActionType.Pressed);
			// Interval shrinks 500, 350, 245, 171, 119, 83 and so on; at 1 the integer step gives
			// 0, which a WinForms timer rejects, hence the floor of 1.
			timerInterval *= 7;
			timerInterval /= 10;
			if (timerInterval < 1)
			{
				timerInterval = 1;
			}
			timer.Interval = timerInterval;
		}

		private System.Windows.Forms.Timer timer;
		private int timerInterval;
		private bool doubleClickFired = false;

		#region Designer generated code
		private void InitializeComponent()
		{ 
			this.SuspendLayout();
			// 
			// TriangleControl
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.Name = "TriangleControl";
			this.Size = new System.Drawing.Size(45, 15);
			this.ResumeLayout(false);

		}
		#endregion
		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		#endregion
	}

	/// <summary>
	/// Payload of UpDown, telling handlers whether the button was pressed (also sent on each
	/// repeat) or released.
	/// </summary>
	public class ButtonEventArgs
	{
		public enum ActionType
		{
			Pressed = 0,
			Released = 1,
		}
		public ActionType actionType;

		public ButtonEventArgs(ActionType type)
		{
			actionType = type;
		}

	}
}
