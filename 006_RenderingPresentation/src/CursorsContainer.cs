using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Dictionary;

using RenderingPresentation;

namespace RenderingPresentation {
	/// <summary>
	/// Interactive overlay state: either one of the plain cursors (single or double) or one
	/// defect-measurement mode is active at a time, selected by defectType; DefectNone means the
	/// plain cursors are in use.
	/// </summary>
	public class CursorsContainer {
		/// <summary>
		/// Width of display area [px]
		/// </summary>
		public int Width;
		/// <summary>
		/// Height of display area [px]
		/// </summary>
		public int Height;
		/// <summary>
		/// Axis with scales
		/// </summary>
		public IdealAxisContainer Axis;
		/// <summary>
		/// Access database of defects
		/// </summary>
		public DefectsContainer Defects;

		/// <summary>
		/// Type of cursors (careful - non-defect)
		/// </summary>
		CursorTypeEnum cursorType = CursorTypeEnum.SingleCursor;
		/// <summary>
		/// Type of defects
		/// </summary>
		DefectTypeEnum defectType = DefectTypeEnum.DefectNone;

		/// <summary>
		/// Show cursor
		/// </summary>
		bool showCursor;
		/// <summary>
		/// Cursor type
		/// </summary>
		protected __CursorTypeEnum _cursorType = __CursorTypeEnum.None;
		/// <summary>
		/// Setter for <see cref="showCursor"/>
		/// </summary>
		public bool ShowCursor {
			set { showCursor = value; }
		}

		/// <summary>
		/// Synchronize cursor with companion product
		/// </summary>
		bool synchronizeCursor = false;
		/// <summary>
		/// Positioning of single cursor
		/// </summary>
		bool dragSingleCursor = false;
		/// <summary>
		/// Single cursor coordinates in pixels
		/// </summary>
		Point singleCursorPosition = new Point(0, 0);
		/// <summary>
		/// One of the ends of the dual cursor is being dragged
		/// </summary>
		DoubleCursorEnum dragDoubleCursor = DoubleCursorEnum.None;
		/// <summary>
		/// Coordinates of the double cursor in pixels
		/// </summary>
		Rectangle doubleCursorPosition = new Rectangle(0, 0, 1, 1);

		/// <summary>
		/// Keys of the label being dragged in each defect dictionary; 0 means no drag, so defect
		/// keys are expected to be positive.
		/// </summary>
		int dragCenterLabel = 0;
		int dragDefectDistanceLabel = 0;
		int dragDefectSizeLabel = 0;
		int dragCurveLabel = 0;

		/// <summary>
		/// Transfer single cursor to cursor tool
		/// </summary>
		public void SetSingleCursors() {
			// Switching type wipes all cursors and defects, including curves; calling with the
			// current type keeps everything.
			if (cursorType != CursorTypeEnum.SingleCursor) {
				cursorType = CursorTypeEnum.SingleCursor;
				ClearCursors(true);
			}
		}
		/// <summary>
		/// Transfer dual cursor to cursor tool
		/// </summary>
		public void SetDoubleCursors() {
			if (cursorType != CursorTypeEnum.DoubleCursor) {
				cursorType = CursorTypeEnum.DoubleCursor;
				ClearCursors(true);
			}
		}

		/// <summary>
		/// Transfer tool to cursor mode
		/// </summary>
		public void SetDefectToNone() {
			// Every mode switch clears all measurements including curves, so results from one mode
			// never survive into another.
			if (defectType != DefectTypeEnum.DefectNone) {
				defectType = DefectTypeEnum.DefectNone;
				ClearCursors(true);
			}
		}
		/// <summary>
		/// Transfer tool to mode "Center defect detection"
		/// </summary>
		public void SetDefectToCenter() {
			if (defectType != DefectTypeEnum.DefectCenter) {
				defectType = DefectTypeEnum.DefectCenter;
				ClearCursors(true);
			}
		}
		/// <summary>
		/// Transfer tool to mode "Distance between defects detection"
		/// </summary>
		public void SetDefectToDistance() {
			if (defectType != DefectTypeEnum.DefectDistance) {
				defectType = DefectTypeEnum.DefectDistance;
				ClearCursors(true);
			}
		}
		/// <summary>
		/// Transfer tool to mode "Defects size detection"
		/// </summary>
		public void SetDefectToSize() {
			if (defectType != DefectTypeEnum.DefectSize) {
				defectType = DefectTypeEnum.DefectSize;
				ClearCursors(true);
			}
		}
		/// <summary>
		/// Transfer tool to mode "Curve measurement"
		/// </summary>
		public void SetDefectToCurve() {
			if (defectType != DefectTypeEnum.DefectCurve) {
				defectType = DefectTypeEnum.DefectCurve;
				ClearCursors(true);
			}
		}
		/// <summary>
		/// Clear cursors when a defect detection mode is active
		/// </summary>
		/// <param name="clearCurves"></param>
		public void ClearDefectCursors(bool clearCurves) {
			// Plain cursor mode has nothing to clear here, so the visible cursor survives this
			// call.
			if (defectType != DefectTypeEnum.DefectNone) {
				ClearCursors(clearCurves);
			}
		}

		/// <summary>
		/// Clear cursors information
		/// </summary>
		/// <param name="clearCurves"></param>
		public void ClearCursors(bool clearCurves) {
			// Hiding the cursor is followed by an empty value so listeners stop showing stale
			// coordinates.
			showCursor = false;
			dragSingleCursor = false;
			dragDoubleCursor = DoubleCursorEnum.None;
			if (CursorValueChanging != null) {
				CursorValueChanging("");
			}

			dragCenterLabel = 0;
			detectedCenterDefects.Clear();

			dragDefectDistanceLabel = 0;
			detectedDefectDistances.Clear();

			dragDefectSizeLabel = 0;
			detectedDefectSizes.Clear();

			dragCurveLabel = 0;
			// Curves are kept unless asked, so ClearDefectCursors(false) can drop point
			// measurements while leaving finished curves.
			if (clearCurves) {
				detectedCurveDefects.Clear();
			}
		}
		/// <summary>
		/// Show current cursor
		/// </summary>
		/// <param name="gr">Graphics</param>
		public void DrawCursors(Graphics gr) {
			// Only the active mode is drawn; data from other modes is not kept anyway because
			// switching clears it.
			switch (defectType) {
				case DefectTypeEnum.DefectCenter:
					DrawDefectCenter(gr);
					break;
				case DefectTypeEnum.DefectDistance:
					DrawDefectDistance(gr);
					break;
				case DefectTypeEnum.DefectSize:
					DrawDefectSize(gr);
					break;
				case DefectTypeEnum.DefectCurve:
					DrawDefectCurve(gr);
					break;
				case DefectTypeEnum.DefectNone:
					if (showCursor) {
						switch (cursorType) {
							case CursorTypeEnum.SingleCursor:
								DrawSingleCursor(gr);
								break;
							case CursorTypeEnum.DoubleCursor:
								DrawDoubleCursor(gr);
								break;
						}
					}
					break;
			}
		}

		protected Brush brushText = new SolidBrush(Color.DimGray);
		protected Brush brushPoint = new SolidBrush(Color.DimGray);
		protected Pen penLine = new Pen(new SolidBrush(Color.DimGray), 2.0f);
		protected Pen penCursor = new Pen(new SolidBrush(Color.Black), 2.0f);

		Font fontCursor = new Font("Century Gothic", 13.3f, FontStyle.Bold, GraphicsUnit.Pixel);
		Brush brushCursor = new SolidBrush(Color.Black);
		Brush brushLabel = new SolidBrush(Color.FromArgb(170, Color.White));

		/// <summary>
		/// Colour of the cursor lines
		/// </summary>
		public Color ColorCursorLine {
			set { penCursor = new Pen(new SolidBrush(value), 2.0f); }
		}
		/// <summary>
		/// Colour of the cursor values
		/// </summary>
		public Color ColorCursorLabel {
			set { brushCursor = new SolidBrush(value); }
		}
		/// <summary>
		/// Background of the labels; cursor values have none, so it shares the defect labels' background
		/// </summary>
		public Color ColorCursorLabelBackground {
			set { brushLabel = new SolidBrush(value); }
		}
		/// <summary>
		/// Colour of the defect points and of the curves
		/// </summary>
		public Color ColorDefectPoint {
			set { brushPoint = new SolidBrush(value); }
		}
		/// <summary>
		/// Colour of the defect label texts
		/// </summary>
		public Color ColorDefectLabel {
			set { brushText = new SolidBrush(value); }
		}
		/// <summary>
		/// Colour of the lines from a label to its defect, of distances and of size frames
		/// </summary>
		public Color ColorDefectConnectionLine {
			set { penLine = new Pen(new SolidBrush(value), 2.0f); }
		}
		/// <summary>
		/// Background of the defect labels
		/// </summary>
		public Color ColorDefectLabelBackground {
			set { brushLabel = new SolidBrush(value); }
		}
		/// <summary>
		/// Scale of the label font, 1 for 13.3 pixels
		/// </summary>
		public float FontScale {
			set { fontCursor = new Font(fontCursor.FontFamily, 13.3f * value, FontStyle.Bold, GraphicsUnit.Pixel); }
		}

		Dictionary<int, DefectCenter> detectedCenterDefects = new Dictionary<int, DefectCenter>();
		Dictionary<int, DistanceDescription> detectedDefectDistances = new Dictionary<int, DistanceDescription>();
		Dictionary<int, SizeDescription> detectedDefectSizes = new Dictionary<int, SizeDescription>();
		Dictionary<int, CurveDescription> detectedCurveDefects = new Dictionary<int, CurveDescription>();

		/// <summary>
		/// Connector from a label rectangle to its target, drawn from the rectangle edge so the
		/// line does not cross the text.
		/// </summary>
		protected class Line {
			public Point p1, p2;

			/// <summary>
			/// A point inside the label gets no connector; null tells the caller to skip drawing.
			/// </summary>
			public static Line GetConnectionLine(Rectangle rect, Point p) {
				if (rect.Contains(p)) {
					return null;
				}
				var result = new Line();
				result.p1 = p;
				result.p2 = GetIntersectionRectanglePoint(rect, p);
				return result;
            }
			public static Line GetConnectionLine(Rectangle rect1, Rectangle rect2) {
				var center1 = new Point(rect1.Left + rect1.Width / 2, rect1.Top + rect1.Height / 2);
				var center2 = new Point(rect2.Left + rect2.Width / 2, rect2.Top + rect2.Height / 2);
				// Overlapping or nested rectangles get no connector, since the edge intersection
				// would be undefined.
				if (rect1.Contains(rect2)) {
					return null;
				}
				if (rect2.Contains(rect1)) {
					return null;
				}
				if (rect1.IntersectsWith(rect2)) {
					return null;
				}
				var result = new Line();
				// Each end sits on its own rectangle's border, aimed at the other rectangle's
				// centre.
				result.p1 = GetIntersectionRectanglePoint(rect1, center2);
				result.p2 = GetIntersectionRectanglePoint(rect2, center1);
				return result;
            }

			/// <summary>
			/// Finds where the segment from p to the rectangle centre crosses the border, testing
			/// left, right, top and bottom edges in turn. Example: rect (0,0,10,10), p (-10,5):
			/// centre (5,5), y = 5 + 10*0/15 = 5, result (0,5). Integer division truncates the
			/// crossing point.
			/// </summary>
			static Point GetIntersectionRectanglePoint(Rectangle rect, Point p) {
				var center = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
				// p is outside the rectangle here, so when p.X is at or left of Left the centre
				// lies strictly to the right and the divisor is non-zero.
				if (p.X <= rect.Left) {
					int x = rect.Left;
					int y = p.Y + (rect.Left - p.X) * (center.Y - p.Y) / (center.X - p.X);
					if (rect.Top <= y && y <= rect.Bottom) {
						return new Point(x, y);
                    }
				}
				if (p.X >= rect.Right) {
					int x = rect.Right;
					int y = p.Y + (p.X - rect.Right) * (center.Y - p.Y) / (p.X - center.X);
					if (rect.Top <= y && y <= rect.Bottom) {
						return new Point(x, y);
					}
				}
				if (p.Y <= rect.Top) {
					var y = rect.Top;
					var x = p.X + (rect.Top - p.Y) * (center.X - p.X) / (center.Y - p.Y);
					if (rect.Left <= x && x <= rect.Right) {
						return new Point(x, y);
					}
				}
				if (p.Y >= rect.Bottom) {
					var y = rect.Bottom;
					var x = p.X + (p.Y - rect.Bottom) * (center.X - p.X) / (p.Y - center.Y);
					if (rect.Left <= x && x <= rect.Right) {
						return new Point(x, y);
					}
				}
				// Reached only when no edge test matches, for example when p lies inside the
				// rectangle; callers check Contains first.
				throw new Exception();
			}
		}

		/// <summary>
		/// Background is semi-transparent white (alpha 170) so the text stays readable over the
		/// image.
		/// </summary>
		void DrawLabel(Graphics gr, LabelDescription label, Point distance) {
			gr.FillRectangle(brushLabel, label.form);
			gr.DrawString(label.text, fontCursor, brushText, label.form.X, label.form.Y);
			Line conn = Line.GetConnectionLine(label.form, distance);
			if (conn != null) {
				gr.DrawLine(penLine, conn.p1, conn.p2);
			}
        }
		void DrawLabel(Graphics gr, LabelDescription label, Rectangle size) {
			gr.FillRectangle(brushLabel, label.form);
			gr.DrawString(label.text, fontCursor, brushText, label.form.X, label.form.Y);
			Line conn = Line.GetConnectionLine(label.form, size);
			if (conn != null) {
				gr.DrawLine(penLine, conn.p1, conn.p2);
			}
		}

		/// <summary>
		/// Double click functions (including toggle cursors on/off)
		/// </summary>
		/// <param name="location">Mouse position</param>
		public void MouseDoubleClick(Point location) {
			// Each defect mode handles the double click on its own and returns, so the cursor
			// toggle below runs only in DefectNone.
			switch (defectType) {
				case DefectTypeEnum.DefectCenter:
					MouseDoubleClickDefectCenter(location);
					return;
				case DefectTypeEnum.DefectDistance:
					MouseDoubleClickDefectDistance(location);
					return;
				case DefectTypeEnum.DefectSize:
					MouseDoubleClickDefectSize(location);
					return;
				case DefectTypeEnum.DefectCurve:
					MouseDoubleClickDefectCurve(location);
					return;
				case DefectTypeEnum.DefectNone:
					// Toggling also stops any drag in progress so a hidden cursor cannot keep
					// following the mouse.
					showCursor = !showCursor;
					dragSingleCursor = false;
					dragDoubleCursor = DoubleCursorEnum.None;

					if (showCursor) {
						switch (cursorType) {
							case CursorTypeEnum.SingleCursor:
								MouseDoubleClickSingleCursor(location);
								break;
							case CursorTypeEnum.DoubleCursor:
								MouseDoubleClickDoubleCursor(location);
								break;
						};
						if (CursorValueChanging != null) {
							CursorValueChanging(CursorValue);
						}
					} else if (CursorValueChanging != null) {
						CursorValueChanging("");
					}
					// Show/hide is passed to the companion display only when synchronisation is
					// on.
					if (synchronizeCursor && CursorShowing != null) {
						CursorShowing(showCursor);
					}
					break;
			}
		}
		/// <summary>
		/// Press down mouse
		/// </summary>
		/// <param name="location">Mouse position</param>
		public void MouseDown(Point location) {
			switch (defectType) {
				case DefectTypeEnum.DefectCenter:
					MouseDownDefectCenter(location);
					return;
				case DefectTypeEnum.DefectDistance:
					MouseDownDefectDistance(location);
					return;
				case DefectTypeEnum.DefectSize:
					MouseDownDefectSize(location);
					return;
				case DefectTypeEnum.DefectCurve:
					MouseDownDefectCurve(location);
					return;
				case DefectTypeEnum.DefectNone:
					if (showCursor) {
						if (cursorType == CursorTypeEnum.DoubleCursor) {
							MouseDownDoubleCursor(location);
						}
					}
					break;
			}
		}
		/// <summary>
		/// Raise mouse button
		/// </summary>
		public void MouseUp() {
			// All releases run whatever the mode, because each only resets its own drag state.
			MouseUpDoubleCursor();
			MouseUpDefectCenter();
			MouseUpDefectDistance();
			MouseUpDefectSize();
			MouseUpDefectCurve();
		}
		/// <summary>
		/// Move cursor
		/// </summary>
		/// <param name="location">New position [px]</param>
		public void MouseMove(System.Drawing.Point location, out Cursor cursorToShow, out bool toRefresh) {
			// Each branch must set both out values; the shared fallback at the end covers
			// DefectNone with the cursor hidden.
			switch (defectType) {
				case DefectTypeEnum.DefectCenter:
					MouseMoveDefectCenter(location, out cursorToShow, out toRefresh);
					return;
				case DefectTypeEnum.DefectDistance:
					MouseMoveDefectDistance(location, out cursorToShow, out toRefresh);
					return;
				case DefectTypeEnum.DefectSize:
					MouseMoveDefectSize(location, out cursorToShow, out toRefresh);
					return;
				case DefectTypeEnum.DefectCurve:
					MouseMoveDefectCurve(location, out cursorToShow, out toRefresh);
					return;
				case DefectTypeEnum.DefectNone:
					if (showCursor) {
						switch (cursorType) {
							case CursorTypeEnum.SingleCursor:
								MouseMoveSingleCursor(location, out cursorToShow, out toRefresh);
								break;
							case CursorTypeEnum.DoubleCursor:
								MouseMoveDoubleCursor(location, out cursorToShow, out toRefresh);
								break;
							default:
								cursorToShow = Cursors.Default;
								break;
						}
						if (CursorValueChanging != null) {
							CursorValueChanging(CursorValue);
						}
						// While the cursor is visible, every move repaints and re-reports the
						// value, even without a drag.
						toRefresh = true;
						return;
					}
					break;
			}
			cursorToShow = Cursors.Default;
			toRefresh = false;
		}

		/// <summary>
		/// Enable cursor synchronization
		/// </summary>
		/// <param name="enable">True - enable</param>
		/// <returns>True - cursor is showing</returns>
		public bool SynchronizeCursor(bool enable) {
			// Returns the current visibility so the caller can bring the companion into the same
			// state.
			synchronizeCursor = enable;
			return showCursor;
		}
		/// <summary>
		/// Shows if cursor is showing in display
		/// </summary>
		public event Action<bool> CursorShowing;

		protected string CursorValueX {
			get {
				switch (cursorType) {
					case CursorTypeEnum.SingleCursor:
						// Single cursor shows absolute world coordinates, rounded to 2 decimals.
						return Math.Round(Axis.GetValueX(singleCursorPosition.X), 2).ToString();
					case CursorTypeEnum.DoubleCursor:
						// Double cursor shows the span in world units: pixel width times scale.
						// Example: width 50 px at 0.2 per px gives 10.
						return Math.Round(Axis.DisplayToWorldX * doubleCursorPosition.Width, 2).ToString();
					default:
						return "";
				}
			}
		}

		protected string CursorValueY {
			get {
				switch (cursorType) {
					case CursorTypeEnum.SingleCursor:
						return Math.Round(Axis.GetValueY(singleCursorPosition.Y), 2).ToString();
					case CursorTypeEnum.DoubleCursor:
						return Math.Round(Axis.DisplayToWorldY * doubleCursorPosition.Height, 2).ToString();
					default:
						return "";
				}
			}
		}

		public string CursorValue {
			get {
				return "(" + CursorValueX + ", " + CursorValueY + ")";
			}
		}

		/// <summary>
		/// Shows coordinates of cursor
		/// </summary>
		public event Action<string> CursorValueChanging;

		/// <summary>
		/// Enable a single cursor
		/// </summary>
		public void SwitchSingleDragging() {
			// Single cursor drag is a toggle (no MouseDown handling), so it is switched on and off
			// explicitly.
			if (showCursor && cursorType == CursorTypeEnum.SingleCursor) {
				dragSingleCursor = !dragSingleCursor;
			}
		}
		/// <summary>
		/// Reset X coordinate of single cursor
		/// </summary>
		public void ResetSingleCursorX() {
			// Centres the X coordinate in the display; Width / 2 truncates for odd widths.
			singleCursorPosition = new Point(Width / 2, singleCursorPosition.Y);
		}
		/// <summary>
		/// Reset Y coordinate of single cursor
		/// </summary>
		public void ResetSingleCursorY() {
			singleCursorPosition = new Point(singleCursorPosition.X, Height / 2);
		}
		/// <summary>
		/// Set X coordinate of single cursor
		/// </summary>
		public double SingleCursorX {
			set {
				// Converts a world value to a pixel position through Axis, for values coming from
				// a synchronised companion.
				singleCursorPosition = new Point(Axis.GetPositionX(value), singleCursorPosition.Y);
			}
		}
		/// <summary>
		/// Set Y coordinate of single cursor
		/// </summary>
		public double SingleCursorY {
			set {
				singleCursorPosition = new Point(singleCursorPosition.X, Axis.GetPositionY(value));
			}
		}
		/// <summary>
		/// Draw a single cursor
		/// </summary>
		/// <param name="gr"></param>
		void DrawSingleCursor(Graphics gr) {
			gr.DrawLine(penCursor, new Point(singleCursorPosition.X, 0), new Point(singleCursorPosition.X, Height));
			gr.DrawLine(penCursor, new Point(0, singleCursorPosition.Y), new Point(Width, singleCursorPosition.Y));

			int X = 0, Y = 0;
			// The readout goes on the side facing the display centre so it stays on screen; 50 and
			// 25 px are the room kept for the text.
			if (singleCursorPosition.X > Width / 2) {
				X = singleCursorPosition.X - 50;
			} else {
				X = singleCursorPosition.X + 4;
			}
			if (singleCursorPosition.Y > Height / 2) {
				Y = singleCursorPosition.Y - 25;
			} else {
				Y = singleCursorPosition.Y + 4;
			}
			// X readout sits 20 px above the bottom edge, Y readout 50 px from the right edge.
			gr.DrawString(CursorValueX, fontCursor, brushCursor, X, Height - 20);
			gr.DrawString(CursorValueY, fontCursor, brushCursor, Width - 50, Y);
			// Raised on every repaint, so listeners get notified as often as the display redraws.
			if (CursorValueChanging != null) {
				CursorValueChanging(CursorValue);
			}
		}
		/// <summary>
		/// Double Click on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDoubleClickSingleCursor(Point location) {
			singleCursorPosition = location;
			// Assumes a SingleCursorChanging handler is attached while synchronisation is on; it
			// is called without a null check.
			if (synchronizeCursor) {
				SingleCursorChanging(Axis.GetValueX(singleCursorPosition.X), Axis.GetValueY(singleCursorPosition.Y));
			}
		}
		/// <summary>
		/// Move single cursor
		/// </summary>
		/// <param name="location"></param>
		void MouseMoveSingleCursor(Point location, out Cursor cursorToShow, out bool toRefresh) {
			cursorToShow = Cursors.Default;
			if (dragSingleCursor) {
				toRefresh = true;
				singleCursorPosition = location;
				if (synchronizeCursor) {
					SingleCursorChanging(Axis.GetValueX(location.X), Axis.GetValueY(location.Y));
				}
			} else {
				toRefresh = false;
			}
		}
		/// <summary>
		/// Shows coordinates of cursor
		/// </summary>
		public event Action<double, double> SingleCursorChanging;

		/// <summary>
		/// Moving one edge keeps the opposite edge fixed by recomputing the width or height.
		/// Example: Left 10, Right 60, new left 20 gives width 40.
		/// </summary>
		void SetDoubleCursorLeft(int newVal) {
			doubleCursorPosition = new Rectangle(
				newVal, doubleCursorPosition.Top,
				doubleCursorPosition.Right - newVal, doubleCursorPosition.Height
			);
		}
		void SetDoubleCursorTop(int newVal) {
			doubleCursorPosition = new Rectangle(
				doubleCursorPosition.Left, newVal,
				doubleCursorPosition.Width, doubleCursorPosition.Bottom - newVal
			);
		}
		void SetDoubleCursorRight(int newVal) {
			doubleCursorPosition = new Rectangle(
				doubleCursorPosition.Left, doubleCursorPosition.Top,
				newVal - doubleCursorPosition.Left, doubleCursorPosition.Height
			);
		}
		void SetDoublrCursorBottom(int newVal) {
			doubleCursorPosition = new Rectangle(
				doubleCursorPosition.Left, doubleCursorPosition.Top,
				doubleCursorPosition.Width, newVal - doubleCursorPosition.Top
			);
		}
		/// <summary>
		/// Set X coordinate dual cursor
		/// </summary>
		public void ResetDoubleCursorX() {
			// Puts the vertical lines at one third and two thirds of the width.
			doubleCursorPosition = new Rectangle(
				Width / 3, doubleCursorPosition.Y,
				Width / 3, doubleCursorPosition.Height
			);
		}
		/// <summary>
		/// Set Y coordinate dual cursor
		/// </summary>
		public void ResetDoubleCursorY() {
			doubleCursorPosition = new Rectangle(
				doubleCursorPosition.X, Height / 3,
				doubleCursorPosition.Width, Height / 3
			);
		}
		/// <summary>
		/// Left side of a double cursor
		/// </summary>
		public double DoubleCursorLeft {
			set {
				SetDoubleCursorLeft(Axis.GetPositionX(value));
			}
		}
		/// <summary>
		/// Right side of a double cursor
		/// </summary>
		public double DoubleCursorRight {
			set {
				SetDoubleCursorRight(Axis.GetPositionX(value));
			}
		}
		/// <summary>
		/// Top side of a double cursor
		/// </summary>
		public double DoubleCursorTop {
			set {
				SetDoubleCursorTop(Axis.GetPositionY(value));
			}
		}
		/// <summary>
		/// Bottom side of a double cursor
		/// </summary>
		public double DoublrCursorBottom {
			set {
				SetDoublrCursorBottom(Axis.GetPositionY(value));
			}
		}
		/// <summary>
		/// Draw a double cursor
		/// </summary>
		/// <param name="gr"></param>
		void DrawDoubleCursor(Graphics gr) {
			gr.DrawLine(penCursor,
				new Point(doubleCursorPosition.Left, 0),
				new Point(doubleCursorPosition.Left, Height)
			);
			gr.DrawLine(penCursor,
				new Point(doubleCursorPosition.Right, 0),
				new Point(doubleCursorPosition.Right, Height)
			);

			gr.DrawLine(penCursor,
				new Point(0, doubleCursorPosition.Top),
				new Point(Width, doubleCursorPosition.Top)
			);
			gr.DrawLine(penCursor,
				new Point(0, doubleCursorPosition.Bottom),
				new Point(Width, doubleCursorPosition.Bottom)
			);

			int X = 0, Y = 0;
			// The readout goes inside the span when it is at least 50 px wide, else right of it if
			// that fits on screen, else left of it.
			if (doubleCursorPosition.Width >= 50) {
				X = doubleCursorPosition.Left + 4;
			} else if (doubleCursorPosition.Right <= Width - 50) {
				X = doubleCursorPosition.Right + 4;
			} else {
				X = doubleCursorPosition.Left - 50;
			}
			if (doubleCursorPosition.Height >= 25) {
				Y = doubleCursorPosition.Top + 4;
			} else if (doubleCursorPosition.Bottom <= Height - 25) {
				Y = doubleCursorPosition.Bottom + 4;
			} else {
				Y = doubleCursorPosition.Top - 25;
			}
			gr.DrawString(CursorValueX, fontCursor, brushCursor, X, Height - 20);
			gr.DrawString(CursorValueY, fontCursor, brushCursor, Width - 50, Y);
			if (CursorValueChanging != null) {
				CursorValueChanging(CursorValue);
			}
		}
		/// <summary>
		/// Double click on displayin area
		/// </summary>
		/// <param name="location"></param>
		void MouseDoubleClickDoubleCursor(Point location) {
			// Starts as a box of about 50x50 px around the click, clipped to stay 5 px inside the
			// display.
			doubleCursorPosition = MouseLocationToRectangle(location);
			// All four edges are sent so the companion receives the whole new box.
			if (synchronizeCursor) {
				DoubleCursorChanging(DoubleCursorEnum.Left, Axis.GetValueX(doubleCursorPosition.Left));
				DoubleCursorChanging(DoubleCursorEnum.Right, Axis.GetValueX(doubleCursorPosition.Right));
				DoubleCursorChanging(DoubleCursorEnum.Top, Axis.GetValueY(doubleCursorPosition.Top));
				DoubleCursorChanging(DoubleCursorEnum.Bottom, Axis.GetValueY(doubleCursorPosition.Bottom));
			}
		}
		/// <summary>
		/// Drag a dual cursor (determine the end being moved)
		/// </summary>
		/// <param name="location"></param>
		void MouseDownDoubleCursor(Point location) {
			// Each test uses a ±5 px grab band; later tests overwrite earlier ones, so at a corner
			// the vertical lines (Left, then Right) take priority.
			if (location.Y >= doubleCursorPosition.Top - 5 && location.Y <= doubleCursorPosition.Top + 5) {
				dragDoubleCursor = DoubleCursorEnum.Top;
			}
			if (location.Y >= doubleCursorPosition.Bottom - 5 && location.Y <= doubleCursorPosition.Bottom + 5) {
				dragDoubleCursor = DoubleCursorEnum.Bottom;
			}
			if (location.X >= doubleCursorPosition.Left - 5 && location.X <= doubleCursorPosition.Left + 5) {
				dragDoubleCursor = DoubleCursorEnum.Left;
			}
			if (location.X >= doubleCursorPosition.Right - 5 && location.X <= doubleCursorPosition.Right + 5) {
				dragDoubleCursor = DoubleCursorEnum.Right;
			}
		}
		/// <summary>
		/// Free the certain end of a dual cursor
		/// </summary>
		void MouseUpDoubleCursor() {
			dragDoubleCursor = DoubleCursorEnum.None;
		}
		/// <summary>
		/// Drag a dual cursor 
		/// </summary>
		/// <param name="location"></param>
		void MouseMoveDoubleCursor(Point location, out Cursor cursorToShow, out bool toRefresh) {
			switch (dragDoubleCursor) {
				case DoubleCursorEnum.None: {
					toRefresh = false;
					// Hover only picks the resize cursor shape; nothing moves until MouseDown sets
					// an edge.
					if (
						(location.Y >= doubleCursorPosition.Top - 5 && location.Y <= doubleCursorPosition.Top + 5) ||
						(location.Y >= doubleCursorPosition.Bottom - 5 && location.Y <= doubleCursorPosition.Bottom + 5)
					) {
						cursorToShow = Cursors.SizeNS;
						return;
					};
					if (
						(location.X >= doubleCursorPosition.Left - 5 && location.X <= doubleCursorPosition.Left + 5) ||
						(location.X >= doubleCursorPosition.Right - 5 && location.X <= doubleCursorPosition.Right + 5)
					){
						cursorToShow = Cursors.SizeWE;
						return;
					};
					cursorToShow = Cursors.Default;
					return;
				}
				case DoubleCursorEnum.Top: {
					cursorToShow = Cursors.SizeNS;
					int Y = location.Y;
					// Each edge is clamped to the display and kept at least 1 px from the opposite
					// edge, so width and height stay positive.
					if (Y < 0) {
						Y = 0;
					}
					if (Y >= doubleCursorPosition.Bottom) {
						Y = doubleCursorPosition.Bottom - 1;
					}
					SetDoubleCursorTop(Y);
					if (synchronizeCursor) {
						DoubleCursorChanging(DoubleCursorEnum.Top, Axis.GetValueY(Y));
					}
					break;
				}
				case DoubleCursorEnum.Bottom: {
					cursorToShow = Cursors.SizeNS;
					int Y = location.Y;
					if (Y <= doubleCursorPosition.Top) {
						Y = doubleCursorPosition.Top + 1;
					}
					if (Y > Height) {
						Y = Height;
					}
					SetDoublrCursorBottom(Y);
					if (synchronizeCursor) {
						DoubleCursorChanging(DoubleCursorEnum.Bottom, Axis.GetValueY(Y));
					}
					break;
				}
				case DoubleCursorEnum.Left: {
					cursorToShow = Cursors.SizeWE;
					int X = location.X;
					if (X < 0) {
						X = 0;
					}
					if (X >= doubleCursorPosition.Right) {
						X = doubleCursorPosition.Right - 1;
					}
					SetDoubleCursorLeft(X);
					if (synchronizeCursor) {
						DoubleCursorChanging(DoubleCursorEnum.Left, Axis.GetValueX(X));
					}
					break;
				}
				case DoubleCursorEnum.Right: {
					cursorToShow = Cursors.SizeWE;
					int X = location.X;
					if (X <= doubleCursorPosition.Left) {
						X = doubleCursorPosition.Left + 1;
					}
					if (X > Width) {
						X = Width;
					}
					SetDoubleCursorRight(X);
					if (synchronizeCursor) {
						DoubleCursorChanging(DoubleCursorEnum.Right, Axis.GetValueX(X));
					}
					break;
				}
				// Every DoubleCursorEnum value is handled above, so this is reached only with an
				// unexpected value.
				default:
					throw new Exception();
			}
			toRefresh = true;
		}
		/// <summary>
		/// Set up dual cursors coordinates
		/// </summary>
		/// <param name="mouseLocation"></param>
		/// <returns></returns>
		Rectangle MouseLocationToRectangle(Point mouseLocation) {
			// Example: click (10,100) on a 400 px wide display gives left 5, right 35, top 75,
			// bottom 125.
			int left = Math.Max(5, mouseLocation.X - 25);
			int right = Math.Min(Width - 5, mouseLocation.X + 25);
			int top = Math.Max(5, mouseLocation.Y - 25);
			int bottom = Math.Min(Height - 5, mouseLocation.Y + 25);
			return new Rectangle(left, top, right - left, bottom - top);
		}
		/// <summary>
		/// Shows coordinates of dual cursor ends
		/// </summary>
		public event Action<DoubleCursorEnum, double> DoubleCursorChanging;

		#region Defects detection: Center
		/// <summary>
		/// Draw defects center
		/// </summary>
		/// <param name="gr"></param>
		void DrawDefectCenter(Graphics gr) {
			// Each centre gets a 6 px dot, with the label linked to it by a connector.
			foreach (var defect in detectedCenterDefects) {
				gr.FillEllipse(brushPoint,
					defect.Value.center.X - 3, defect.Value.center.Y - 3,
					6, 6
				);
				DrawLabel(gr, defect.Value.label, defect.Value.center);
			}
		}
		/// <summary>
		/// Double click on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDoubleClickDefectCenter(Point location) {
			dragCenterLabel = 0;
			AnalyseDefectCenter(location);
		}
		/// <summary>
		/// Press mouse button on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDownDefectCenter(Point location) {
			foreach (var defect in detectedCenterDefects) {
				Rectangle rect = defect.Value.label.form;
				// No break, so when labels overlap the last matching one in enumeration order is
				// dragged.
				if (rect.Contains(location)) {
					dragCenterLabel = defect.Key;
				}
			}
		}
		/// <summary>
		/// Raise mouse button
		/// </summary>
		void MouseUpDefectCenter() {
			dragCenterLabel = 0;
		}
		/// <summary>
		/// Move cursor
		/// </summary>
		/// <param name="location">Mouse position</param>
		void MouseMoveDefectCenter(System.Drawing.Point location, out Cursor cursorToShow, out bool toRefresh) {
			if (dragCenterLabel == 0) {
				toRefresh = false;
				foreach (var defect in detectedCenterDefects) {
					Rectangle rect = defect.Value.label.form;
					if (rect.Contains(location)) {
						cursorToShow = Cursors.Hand;
						return;
					}
				}
				cursorToShow = Cursors.Default;
			} else {
				toRefresh = true;
				cursorToShow = Cursors.Hand;
				// Moves the label's top-left corner to the mouse; the connector is recomputed on
				// the next draw.
				var label = detectedCenterDefects[dragCenterLabel];
				// Works only if label.form is a field, since Rectangle is a struct and a property
				// would return a copy.
				label.label.form.X = location.X;
				label.label.form.Y = location.Y;
			}
		}
		/// <summary>
		/// Detect closest defect
		/// </summary>
		/// <param name="mouseLocation"></param>
		void AnalyseDefectCenter(Point mouseLocation) {
			// Double-clicking a label deletes that measurement; returning right after Remove keeps
			// the loop from running on after the collection changes.
			foreach (var defect in detectedCenterDefects) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					detectedCenterDefects.Remove(defect.Key);
					return;
                }
            }
			Point center;
			// Key 0 means no stored defect was found; the point then gets a fresh key one above
			// the largest in use.
			int defectKey = Defects.FindDefectCenter(mouseLocation, out center);
			if (defectKey == 0) {
				int defectMax = 0;
				foreach (var key in detectedCenterDefects.Keys) {
					defectMax = Math.Max(defectMax, key);
                }
				defectKey = defectMax + 1;
			}
			// A defect already marked is not added again, so each stored defect gets only one
			// centre label.
			if (!detectedCenterDefects.ContainsKey(defectKey)) {
				var label = new LabelDescription {
					font = fontCursor
				};
				label.value = CenterValue(center);
				label.ComputeForm(center);
				detectedCenterDefects.Add(defectKey, new DefectCenter {
					center = center,
					label = label
				});
			}
		}
		/// <summary>
		/// Create text description for defect center
		/// </summary>
		/// <param name="center"></param>
		/// <returns></returns>
		string CenterValue(System.Drawing.Point center) {
			double x = Math.Round(Axis.GetValueX(center.X), 2);
			double y = Math.Round(Axis.GetValueY(center.Y), 2);
			return Axis.XYLabel.XLabel + " = " + x.ToString() + "; " + Axis.XYLabel.YLabel + " = " + y.ToString();
		}
		/// <summary>
		/// Create LabelDescription for defect center
		/// </summary>
		/// <param name="mouseLocation"></param>
		/// <returns></returns>
		LabelDescription DefectCenterLabel(Point mouseLocation) {
			foreach (var defect in detectedCenterDefects) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					return defect.Value.label;
				}
			}
			return null;
		}
		#endregion
		#region Defects detection: Distance
		/// <summary>
		/// Draw distance between defects
		/// </summary>
		/// <param name="gr"></param>
		void DrawDefectDistance(Graphics gr) {
			foreach (var defect in detectedDefectDistances) {
				gr.FillEllipse(brushPoint,
					defect.Value.position1.X - 3, defect.Value.position1.Y - 3,
					6, 6
				);
				if (defect.Value.isFull) {
					gr.FillEllipse(brushPoint,
						defect.Value.position2.X - 3, defect.Value.position2.Y - 3,
						6, 6
					);
					gr.DrawLine(penLine, defect.Value.position1, defect.Value.position2);
					DrawLabel(gr, defect.Value.label, defect.Value.center);
				}
			}
		}
		/// <summary>
		/// Double Click on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDoubleClickDefectDistance(Point location) {
			dragDefectDistanceLabel = 0;
			AnalyseDefectDistance(location);
		}
		/// <summary>
		/// Press mouse button on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDownDefectDistance(Point location) {
			foreach (var defect in detectedDefectDistances) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(location)) {
					dragDefectDistanceLabel = defect.Key;
				}
			}
		}
		/// <summary>
		/// Raise mouse button
		/// </summary>
		void MouseUpDefectDistance() {
			dragDefectDistanceLabel = 0;
		}
		/// <summary>
		/// Move mouse
		/// </summary>
		/// <param name="location"></param>
		/// <param name="cursorToShow"></param>
		/// <param name="toRefresh"></param>
		void MouseMoveDefectDistance(System.Drawing.Point location, out Cursor cursorToShow, out bool toRefresh) {
			if (dragDefectDistanceLabel == 0) {
				toRefresh = false;
				foreach (var defect in detectedDefectDistances) {
					Rectangle rect = defect.Value.label.form;
					if (rect.Contains(location)) {
						cursorToShow = Cursors.Hand;
						return;
					}
				}
				cursorToShow = Cursors.Default;
			} else {
				toRefresh = true;
				cursorToShow = Cursors.Hand;
				var label = detectedDefectDistances[dragDefectDistanceLabel];
				label.label.form.X = location.X;
				label.label.form.Y = location.Y;
			}
		}
		/// <summary>
		/// Detect closest defect
		/// </summary>
		/// <param name="mouseLocation"></param>
		void AnalyseDefectDistance(Point mouseLocation) {
			foreach (var defect in detectedDefectDistances) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					detectedDefectDistances.Remove(defect.Key);
					return;
				}
			}
			Point center;
			// The returned key is ignored; only the centre point is used.
			Defects.FindDefectCenter(mouseLocation, out center);
			DistanceDescription partial = null;
			// At most one distance is left half-built: the first click stores position1, the next
			// click completes it.
			foreach (var defect in detectedDefectDistances) {
				if (!defect.Value.isFull) {
					partial = defect.Value;
					break;
				}
			}
			if (partial == null) {
				int defectMax = 0;
				foreach (var key in detectedDefectDistances.Keys) {
					defectMax = Math.Max(defectMax, key);
				}
				defectMax++;
				detectedDefectDistances.Add(
					defectMax,
					new DistanceDescription {
						isFull = false,
						position1 = center,
						label = new LabelDescription {
							font = fontCursor
						}
					}
				);
			} else {
				partial.isFull = true;
				partial.position2 = center;
				// The label is sized and placed only once both ends are known; half-built entries
				// are not drawn with a label.
				partial.label.value = DistanceValue(partial.position1, partial.position2);
				partial.label.ComputeForm(partial.center);
			}
		}
		/// <summary>
		/// Compute distance
		/// </summary>
		/// <param name="position1"></param>
		/// <param name="position2"></param>
		/// <returns></returns>
		string DistanceValue(System.Drawing.Point position1, System.Drawing.Point position2) {
			// Each axis is scaled separately before Pythagoras, so non-square pixels are measured
			// correctly. Example: dx 30 px at 0.1 and dy 40 px at 0.1 give 3 and 4, so 5.
			double x = Axis.DisplayToWorldX * Math.Abs(position1.X - position2.X);
			double y = Axis.DisplayToWorldY * Math.Abs(position1.Y - position2.Y);
			double distance = Math.Sqrt(x * x + y * y);
			return Math.Round(distance, 2).ToString();
		}
		/// <summary>
		/// Create LabelDescription for distance between defects
		/// </summary>
		/// <param name="mouseLocation"></param>
		LabelDescription DefectDistanceLabel(Point mouseLocation) {
			foreach (var defect in detectedDefectDistances) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					return defect.Value.label;
				}
			}
			return null;
		}

		#endregion
		#region Defects detection: Size
		/// <summary>
		/// Draw defect size
		/// </summary>
		/// <param name="gr"></param>
		void DrawDefectSize(Graphics gr) {
			foreach (var defect in detectedDefectSizes) {
				gr.DrawRectangle(penLine, defect.Value.sizeForm);
				DrawLabel(gr, defect.Value.label, defect.Value.sizeForm);
			}
		}
		/// <summary>
		/// Double Click on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDoubleClickDefectSize(Point location) {
			dragDefectSizeLabel = 0;
			AnalyseDefectSize(location);
		}
		/// <summary>
		/// Press mouse button on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDownDefectSize(Point location) {
			foreach (var defect in detectedDefectSizes) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(location)) {
					dragDefectSizeLabel = defect.Key;
				}
			}
		}
		/// <summary>
		/// Raise mouse button
		/// </summary>
		void MouseUpDefectSize() {
			dragDefectSizeLabel = 0;
		}
		/// <summary>
		/// Move mouse
		/// </summary>
		/// <param name="location"></param>
		/// <param name="cursorToShow"></param>
		/// <param name="toRefresh"></param>
		void MouseMoveDefectSize(System.Drawing.Point location, out Cursor cursorToShow, out bool toRefresh) {
			if (dragDefectSizeLabel == 0) {
				toRefresh = false;
				foreach (var defect in detectedDefectSizes) {
					Rectangle rect = defect.Value.label.form;
					if (rect.Contains(location)) {
						cursorToShow = Cursors.Hand;
						return;
					}
				}
				cursorToShow = Cursors.Default;
			} else {
				toRefresh = true;
				cursorToShow = Cursors.Hand;
				var label = detectedDefectSizes[dragDefectSizeLabel];
				label.label.form.X = location.X;
				label.label.form.Y = location.Y;
			}
		}
		/// <summary>
		/// Detect closest defect
		/// </summary>
		/// <param name="mouseLocation"></param>
		void AnalyseDefectSize(Point mouseLocation) {
			foreach (var defect in detectedDefectSizes) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					detectedDefectSizes.Remove(defect.Key);
					return;
				}
			}
			Rectangle sizeForm;
			int defectKey = Defects.FindDefectSize(mouseLocation, out sizeForm);
			// Unlike centre mode, a click that finds no defect (key 0) adds nothing.
			if (defectKey != 0 && !detectedDefectSizes.ContainsKey(defectKey)) {
				var label = new LabelDescription {
					font = fontCursor
				};
				label.value = SizeValue(sizeForm);
				// The label starts 2 px inside the defect's top-left corner.
				label.ComputeForm(new Point(sizeForm.Left + 2, sizeForm.Top + 2));
				detectedDefectSizes.Add(defectKey, new SizeDescription {
					sizeForm = sizeForm,
					label = label
				});
			}
		}
		/// <summary>
		/// Create text description for defect size
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		string SizeValue(Rectangle rect) {
			// Example: 40x20 px box at 0.5 per px gives "(20 x 10)".
			double x = Math.Round(Axis.DisplayToWorldX * rect.Width, 2);
			double y = Math.Round(Axis.DisplayToWorldY * rect.Height, 2);
			return "(" + x.ToString() + " x " + y.ToString() + ")";
		}
		/// <summary>
		/// Create LabelDescription for defect size
		/// </summary>
		/// <param name="mouseLocation"></param>
		/// <returns></returns>
		LabelDescription DefectSizeLabel(Point mouseLocation) {
			foreach (var defect in detectedDefectSizes) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					return defect.Value.label;
				}
			}
			return null;
		}

		#endregion
		#region Defects detection: Curve
		/// <summary>
		/// Expose curves to drawing
		/// </summary>
		public List<CurveDescription> CurvesToExport {
			get {
				// Returns a new list, so callers cannot add or remove curves; the descriptions
				// themselves are shared.
				return detectedCurveDefects.Values.ToList();
			}
		}
		/// <summary>
		/// Draw Curve
		/// </summary>
		/// <param name="gr"></param>
		void DrawDefectCurve(Graphics gr) {
			foreach (var defect in detectedCurveDefects) {
				foreach (Point centerPoint in defect.Value.positionsPX) {
					gr.FillEllipse(brushPoint,
						centerPoint.X - 3, centerPoint.Y - 3,
						6, 6
					);
				}
				// Fitted curve pixels and the label exist only after CurveFinish; before that only
				// the clicked points are drawn.
				if (defect.Value.isFull) {
					foreach (Point curvePoint in defect.Value.curve) {
						gr.FillRectangle(brushPoint,
							curvePoint.X, curvePoint.Y, // X[px], Y[px]
							1, 1
						);
					}
					DrawLabel(gr, defect.Value.label, defect.Value.center);
				}
			}
		}
		/// <summary>
		/// Double Click on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDoubleClickDefectCurve(Point location) {
			dragCurveLabel = 0;
			AnalyseDefectCurve(location);
		}
		/// <summary>
		/// Press mouse button on display area
		/// </summary>
		/// <param name="location"></param>
		void MouseDownDefectCurve(Point location) {
			foreach (var defect in detectedCurveDefects) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(location)) {
					dragCurveLabel = defect.Key;
				}
			}
		}
		/// <summary>
		/// Raise mouse button
		/// </summary>
		void MouseUpDefectCurve() {
			dragCurveLabel = 0;
		}
		/// <summary>
		/// Move mouse
		/// </summary>
		/// <param name="location"></param>
		/// <param name="cursorToShow"></param>
		/// <param name="toRefresh"></param>
		void MouseMoveDefectCurve(System.Drawing.Point location, out Cursor cursorToShow, out bool toRefresh) {
			if (dragCurveLabel == 0) {
				toRefresh = false;
				foreach (var defect in detectedCurveDefects) {
					Rectangle rect = defect.Value.label.form;
					if (rect.Contains(location)) {
						cursorToShow = Cursors.Hand;
						return;
					}
				}
				cursorToShow = Cursors.Default;
			} else {
				toRefresh = true;
				cursorToShow = Cursors.Hand;
				var label = detectedCurveDefects[dragCurveLabel];
				label.label.form.X = location.X;
				label.label.form.Y = location.Y;
			}
		}
		/// <summary>
		/// Detect closest defect
		/// </summary>
		/// <param name="mouseLocation"></param>
		void AnalyseDefectCurve(Point mouseLocation) {
			foreach (var defect in detectedCurveDefects) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					detectedCurveDefects.Remove(defect.Key);
					return;
				}
			}
			// Curve points are taken at the raw click position and are not snapped to a defect.
			Point center = mouseLocation;
			CurveDescription partial = null;
			foreach (var defect in detectedCurveDefects) {
				if (!defect.Value.isFull) {
					partial = defect.Value;
					break;
				}
			}
			// Clicks are ignored until CurveStart has opened a curve.
			if (partial != null) {
				partial.positionsPX.Add(center);

				// Pixel and world lists are appended together, so they always hold the same number
				// of points.
				var physicalPoint = new PointF(
					Axis.GetValueX(center.X),
					Axis.GetValueY(center.Y)
				);
				partial.positionsMM.Add(physicalPoint);
			}
		}
		/// <summary>
		/// Start curve
		/// </summary>
		public void CurveStart() {
			// New curve key is one above the largest in use, so keys stay positive and unique.
			int defectMax = 0;
			foreach (var key in detectedCurveDefects.Keys) {
				defectMax = Math.Max(defectMax, key);
			}
			defectMax++;
			detectedCurveDefects.Add(
				defectMax,
				new CurveDescription {
					isFull = false,
					positionsPX = new List<Point>(),
					positionsMM = new List<PointF>(),
					label = new LabelDescription {
						font = fontCursor
					}
				}
			);
		}
		/// <summary>
		/// Remove last element of curve
		/// </summary>
		public bool CurveRemove() {
			CurveDescription partial = null;
			foreach (var defect in detectedCurveDefects) {
				if (!defect.Value.isFull) {
					partial = defect.Value;
					break;
				}
			}
			if (partial != null) {
				// RemoveAt throws on an empty list; the context menu enables removal only when at
				// least one point exists.
				partial.positionsPX.RemoveAt(partial.positionsPX.Count - 1);
				partial.positionsMM.RemoveAt(partial.positionsMM.Count - 1);
				return true;
			} else {
				return false;
			}
		}
		/// <summary>
		/// Finish curve and calculate it
		/// </summary>
		/// <returns></returns>
		public bool CurveFinish() {
			CurveDescription partial = null;
			foreach (var defect in detectedCurveDefects) {
				if (!defect.Value.isFull) {
					partial = defect.Value;
					break;
				}
			}
			if (partial != null) {
				partial.isFull = true;

				// World units per pixel on each axis, so the curve length comes out in world
				// units.
				float stepX = Axis.DisplayToWorldX;
				float stepY = Axis.DisplayToWorldY;

				float length = CurveAnalysis.CreateCurve(partial.positionsPX, stepX, stepY, out partial.curve, out partial.polynoms);
				string labelValue = "L = " + Math.Round(length, 2).ToString();

				// A fresh label replaces the empty one made by CurveStart.
				partial.label = new LabelDescription {
					font = fontCursor
				};
				partial.label.value = labelValue;
				partial.label.ComputeForm(partial.center);
				return true;
			} else {
				return false;
			}
		}
		/// <summary>
		/// Set LabelDescription for curve
		/// </summary>
		/// <param name="mouseLocation"></param>
		/// <returns></returns>
		LabelDescription DefectCurveLabel(Point mouseLocation) {
			foreach (var defect in detectedCurveDefects) {
				Rectangle rect = defect.Value.label.form;
				if (rect.Contains(mouseLocation)) {
					return defect.Value.label;
				}
			}
			return null;
		}
		/// <summary>
		/// Obtain valid flags for context menu
		/// </summary>
		/// <returns></returns>
		CurveMenuInfo GetCurveMenuInfo() {
			CurveDescription partial = null;
			foreach (var defect in detectedCurveDefects) {
				if (!defect.Value.isFull) {
					partial = defect.Value;
					break;
				}
			}
			if (partial == null) {
				return new CurveMenuInfo {
					toStart = (detectedCurveDefects.Count < 5),
					toFinish = false,
					toRemove = false,
					toExport = (detectedCurveDefects.Count > 0)
				};
			} else {
				return new CurveMenuInfo {
					toStart = false,
					toFinish = (partial.positionsPX.Count > 1),
					toRemove = (partial.positionsPX.Count > 0),
					toExport = false
				};
			}
		}
		/// <summary>
		/// Container for curve menu information
		/// </summary>
		public class CurveMenuInfo {
			public bool toStart;
			public bool toFinish;
			public bool toRemove;
			public bool toExport;
		}
		#endregion
		/// <summary>
		/// Create label and menu for context menu
		/// </summary>
		/// <param name="mouseLocation"></param>
		/// <param name="ld"></param>
		/// <param name="cmi"></param>
		public void ContextMenuInfo(Point mouseLocation, out LabelDescription ld, out CurveMenuInfo cmi) {
			// Plain cursor mode yields null for both outputs.
			ld = null;
			cmi = null;
			switch (defectType) {
				case DefectTypeEnum.DefectCenter:
					ld = DefectCenterLabel(mouseLocation);
					break;
				case DefectTypeEnum.DefectDistance:
					ld = DefectDistanceLabel(mouseLocation);
					break;
				case DefectTypeEnum.DefectSize:
					ld = DefectSizeLabel(mouseLocation);
					break;
				case DefectTypeEnum.DefectCurve:
					ld = DefectCurveLabel(mouseLocation);
					cmi = GetCurveMenuInfo();
					break;
			}
		}

		/// <summary>
		/// Resets internal variables
		/// </summary>
		public void Reset() {
			// Clears everything including curves, then returns to a hidden single cursor with no
			// defect mode and no synchronisation.
			ClearCursors(true);
			synchronizeCursor = false;
			cursorType = CursorTypeEnum.SingleCursor;
			defectType = DefectTypeEnum.DefectNone;
		}

		/// <summary>
		/// Types of cursors
		/// </summary>
		enum CursorTypeEnum {
			SingleCursor = 0,
			DoubleCursor = 1,
		}
		/// <summary>
		/// Types of defect detection
		/// </summary>
		enum DefectTypeEnum {
			DefectNone = 0,
			DefectCenter = 1,
			DefectDistance = 2,
			DefectSize = 3,
			DefectCurve = 4,
		}
		/// <summary>
		/// Combined cursor and defect types
		/// </summary>
		protected enum __CursorTypeEnum {
			None = 0,
			Single = 1,
			Double = 2,
			DefectCenter = 3,
			DefectDistance = 4,
			DefectSize = 5,
			Curve = 6,
		}
	}
}
