/*
 * Shows one scan image (B, C or D type) in a window with a title strip, an x scale along the top
 * and a y scale down the left, and lets the user turn, flip and annotate it. IdealAxisContainer
 * holds the scales and the orientation state, and each paint reads that state to make a turned
 * copy of the scan bitmap and, when defects are on, of the defect bitmap, which DefectsContainer
 * filters before it is drawn. CursorsContainer owns cursors, labels and curves: mouse events on
 * the drawing area go to it, its change events are passed on through this window's own events, and
 * most public setters here forward a value to it and then repaint. Context menus on the title and
 * on the drawing area drive turning, labelling, curve editing and the choice of defect centre
 * algorithm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenderingPresentation
{
	public class ScanWindow : RenderWindow
	{
		/// <summary>
		/// Holds the scale controls, the axis ranges and the turn and flip state; rotationNumber,
		/// isHFlipped and isVFlipped below read it, so RotateBitmap and the scales always follow
		/// the same orientation.
		/// </summary>
		protected IdealAxisContainer axisContainer;

		/// <summary>
		/// When set to Proportional, every turn or reset from the title menu refits the drawing
		/// area through SetProjectionScale; any other value leaves the area where it was.
		/// </summary>
		public ZoomTypeEnum ZoomType;

		/// <summary>
		/// Both bitmaps are owned here once handed to SetBitmaps: they are disposed when replaced
		/// or in Reset, and each paint draws only turned copies of them.
		/// </summary>
		protected Bitmap scanBitmap, defectBitmap;

		/// <summary>
		/// Gates both the defect overlay in DrawingArea_Paint and the defect algorithm section of
		/// the drawing area menu; only the SetDefectTo methods change it.
		/// </summary>
		protected bool _isDefectOn;

		private ScanType scanType = ScanType.CScan;

		/// <summary>
		/// Width in pixels of the scale strips: the y scale takes this many columns on the left and
		/// the x scale this many rows under the title, so the drawing area starts at
		/// (scaleThickness, Titel.Height + scaleThickness).
		/// </summary>
		protected int scaleThickness = 25;

		/// <summary>
		/// Used in GetCurrentImage for the 2-pixel black frame round the exported image.
		/// </summary>
		protected Pen penCursor = new Pen(new SolidBrush(Color.Black), 2);

		private ContextMenuStrip RotateContextMenu;
		private ToolStripMenuItem RotateClockwiseItem;
		private ToolStripMenuItem RotateAnticlockwiseItem;
		private ToolStripMenuItem FlipHorizontalItem;
		private ToolStripMenuItem FlipVerticalItem;
		private ToolStripMenuItem ResetAllItem;
		/// <summary>
		/// Checked only when the title is right-clicked; when false the turn and flip menu never
		/// opens, though ResetRotation still works.
		/// </summary>
		public bool RotationEnabled = true;

		protected DefectsContainer defectsContainer;

		protected CursorsContainer cursorsContainer;

		private ContextMenuStrip DrawingAreaContextMenu;
		private ToolStripMenuItem LabelOnItem;
		private ToolStripMenuItem LabelOffItem;
		/// <summary>
		/// Filled by ShowDrawingAreaContextMenu each time the drawing area menu opens; the label
		/// menu handlers act on whichever label was under the mouse at that moment.
		/// </summary>
		private LabelDescription currentLabel = null;
		/// <summary>
		/// One dialog instance is reused for every label rename, so its text box is set to the
		/// current name before each showing.
		/// </summary>
		ViewerControls.TextEnterForm labelNameDialog = new ViewerControls.TextEnterForm();
		private ToolStripMenuItem CurveStartItem;
		private ToolStripMenuItem CurveFinishItem;
		private ToolStripMenuItem CurveRemovePointItem;
		private ToolStripMenuItem CurveExportItem;

		private ToolStripMenuItem GeomItem;
		private ToolStripMenuItem WeightItem;
		private ToolStripMenuItem MaxItem;

		public ScanWindow(ScanType type, string xlabel, string ylabel, bool drawWatermark = false)
			: base (drawWatermark)
		{
			// The scan type must be stored before SetTitel, which picks text and colour from it.
			scanType = type;
			SetTitel();

			axisContainer = new IdealAxisContainer(scaleThickness, xlabel, ylabel);

			// The scale controls are created inside the axis container but hosted by this window,
			// so they are added to this window's own controls.
			foreach (Control c in axisContainer.Controls)
			{
				this.Controls.Add(c);
			}

			// Scales and drawing area are first laid out for the whole window with no projection
			// scale; SetProjectionScale can later shrink and centre the area.
			axisContainer.PlaceScales(this.Width, this.Height, Titel.Height);

			PlaceDrawingArea();


			InitializeRotateContextMenu();

			InitializeDrawingAreaContextMenu();

			// A threshold of 0 and the Geom algorithm are the starting state;
			// InitializeDefectContextMenu disables GeomItem to match that choice.
			defectsContainer = new DefectsContainer();
			defectsContainer.DefectSizeThreshold = 0;
			defectsContainer.DefectAlgorithm = MassCenterEnum.Geom;

			// The cursor container gets references to the axis and defect containers so it can map
			// pixels to axis values and place defect marks.
			cursorsContainer = new CursorsContainer();
			cursorsContainer.Axis = axisContainer;
			cursorsContainer.Defects = defectsContainer;
			cursorsContainer.CursorShowing += CursorsContainer_CursorShowing;
			cursorsContainer.SingleCursorChanging += CursorsContainer_SingleCursorChanging;
			cursorsContainer.DoubleCursorChanging += CursorsContainer_DoubleCursorChanging;
			cursorsContainer.CursorValueChanging += CursorsContainer_CursorValueChanging;

			// Must come after both containers exist, since it copies the drawing area size into
			// each of them.
			UpdateContainersWorkingSize();

			Titel.MouseClick += Titel_MouseClick;

			DrawingArea.Paint += DrawingArea_Paint;

			DrawingArea.MouseDoubleClick += DrawingArea_MouseDoubleClick;
			DrawingArea.MouseClick += DrawingArea_MouseClick;
			DrawingArea.MouseMove += DrawingArea_MouseMove;
			DrawingArea.MouseDown += DrawingArea_MouseDown;
			DrawingArea.MouseUp += DrawingArea_MouseUp;
		}

		/// <summary>
		/// Picks a fixed English title and a colour per scan type; any other value leaves an empty
		/// white title. UpdateGuiLanguage later replaces only the text, so the colour set here
		/// stays.
		/// </summary>
		protected void SetTitel()
		{
			string text = "";
			Color color = Color.White;

			switch (scanType)
			{
				case (ScanType.BScan):
					text = "B-Scan";
					color = Color.Red;
					break;
				case (ScanType.CScan):
					text = "C-Scan";
					color = Color.Green;
					break;
				case (ScanType.DScan):
					text = "D-Scan";
					color = Color.Blue;
					break;
			}
			this.Titel.Text = text;
			this.Titel.ForeColor = color;
		}
		/// <summary>
		/// Replaces the title and menu texts with the current language resources; the colour from
		/// SetTitel is kept, and the texts set at menu creation are only the starting values until
		/// this is called.
		/// </summary>
		public void UpdateGuiLanguage()
		{
			switch (scanType)
			{
				case (ScanType.BScan):
					Titel.Text = Dictionary.Languages.Process.GuiResource.BScan;
					break;
				case (ScanType.CScan):
					Titel.Text = Dictionary.Languages.Process.GuiResource.CScan;
					break;
				case (ScanType.DScan):
					Titel.Text = Dictionary.Languages.Process.GuiResource.DScan;
					break;
			}

			RotateClockwiseItem.Text = Dictionary.Languages.Process.GuiResource.RotateClockwise;
			RotateAnticlockwiseItem.Text = Dictionary.Languages.Process.GuiResource.RotateAnticlockwise;
			FlipHorizontalItem.Text = Dictionary.Languages.Process.GuiResource.FlipHorizontal;
			FlipVerticalItem.Text = Dictionary.Languages.Process.GuiResource.FlipVertical;
			ResetAllItem.Text = Dictionary.Languages.Process.GuiResource.ResetAll;

			LabelOnItem.Text = Dictionary.Languages.Process.GuiResource.SetLabel;
			LabelOffItem.Text = Dictionary.Languages.Process.GuiResource.RemoveLabel;

			CurveStartItem.Text = DictionaryAdv.Languages.GuiResource.StartCurve;
			CurveFinishItem.Text = DictionaryAdv.Languages.GuiResource.FinishCurve;
			CurveRemovePointItem.Text = DictionaryAdv.Languages.GuiResource.RemoveLastPoint;
			CurveExportItem.Text = DictionaryAdv.Languages.GuiResource.ExportCurves;
		}

		/// <summary>
		/// Width left for the drawing area after the y scale strip on the left.
		/// </summary>
		protected int MaxWidth
		{
			get
			{
				return (this.Width - scaleThickness);
			}
		}

		/// <summary>
		/// Height left for the drawing area after the title strip and the x scale strip under it.
		/// </summary>
		protected int MaxHeight
		{
			get
			{
				return (this.Height - Titel.Height - scaleThickness);
			}
		}

		/// <summary>
		/// Turns a start and length per axis into the two ends passed to the axis container,
		/// swapping the ends when that axis is flipped. For example, with Xstart 10 and Xlength 50,
		/// xflip false gives Xmax 10 and Xmin 60, while xflip true gives Xmax 60 and Xmin 10.
		/// </summary>
		public void SetSizes(bool xflip, double Xstart, double Xlength, bool yflip, double Ystart, double Ylength)
		{
			double Xmax = xflip ? Xstart + Xlength : Xstart;
			double Xmin = xflip ? Xstart : Xstart + Xlength;

			double Ymax = yflip ? Ystart + Ylength : Ystart;
			double Ymin = yflip ? Ystart : Ystart + Ylength;

			this.axisContainer.SetSizes(Xmax, Xmin, Ymax, Ymin);
		}

		/// <summary>
		/// Fills all the room left of and below the scales; SetProjectionWhole uses this form,
		/// SetProjectionScale uses the one taking a rectangle.
		/// </summary>
		protected void PlaceDrawingArea()
		{
			DrawingArea.Location = new Point(scaleThickness, Titel.Height + scaleThickness);
			DrawingArea.Size = new Size(MaxWidth, MaxHeight);
		}

		/// <summary>
		/// Places the drawing area exactly at the given rectangle, in window coordinates.
		/// </summary>
		protected void PlaceDrawingArea(Rectangle rectangle)
		{
			DrawingArea.Location = rectangle.Location;
			DrawingArea.Size = rectangle.Size;
		}

		/// <summary>
		/// Must follow every change of the drawing area size, because both containers work in
		/// drawing area pixels and keep their own copy of its size.
		/// </summary>
		protected void UpdateContainersWorkingSize()
		{
			defectsContainer.Width = DrawingArea.Width;
			defectsContainer.Height = DrawingArea.Height;

			cursorsContainer.Width = DrawingArea.Width;
			cursorsContainer.Height = DrawingArea.Height;
		}

		/// <summary>
		/// Takes the larger ratio of axis size to available pixels, so that the same units per
		/// pixel on both axes makes the whole scan fit into the area on its tighter side.
		/// </summary>
		public double ComputeProjectionScale()
		{
			double scaleX = axisContainer.SizeX / MaxWidth;
			double scaleY = axisContainer.SizeY / MaxHeight;

			return Math.Max(scaleX, scaleY);
		}

		/// <summary>
		/// The scales are laid out for the scale first, then the drawing area is sized to the axis
		/// extent at that scale and centred in the free room. For example, at scale 1.0 with SizeX
		/// 200 and MaxWidth 400, w is 200 and the area starts 25 + (400 - 200) / 2 = 125 pixels
		/// from the left.
		/// </summary>
		public void SetProjectionScale(double scale)
		{
			axisContainer.PlaceScales(this.Width, this.Height, Titel.Height, scale);

			// Truncated to whole pixels, so the area can be up to one pixel smaller than the exact
			// axis extent.
			int w = (int)((double)axisContainer.SizeX / scale);
			int h = (int)((double)axisContainer.SizeY / scale);

			// Half of the spare width and height goes on each side, which centres the area below
			// and right of the scale strips.
			PlaceDrawingArea(new Rectangle(
				scaleThickness + (MaxWidth - w) / 2,
				Titel.Height + scaleThickness + (MaxHeight - h) / 2,
				w, h));

			UpdateContainersWorkingSize();
		}

		public void SetProjectionWhole()
		{
			axisContainer.PlaceScales(this.Width, this.Height, Titel.Height);

			PlaceDrawingArea();

			UpdateContainersWorkingSize();
		}

		/// <summary>
		/// Builds a snapshot of the title, the corner label, both scales and the drawing area in
		/// the same layout as on screen, cut to the width of the drawing area plus the y scale
		/// strip, and framed with penCursor.
		/// </summary>
		public Bitmap GetCurrentImage()
		{
			// After SetProjectionScale the drawing area can be narrower than MaxWidth, so the
			// export size follows the current area and not the window.
			int width = scaleThickness + DrawingArea.Width;
			int height = Titel.Height + scaleThickness + DrawingArea.Height;

			Bitmap drawingAreaImage = new Bitmap(DrawingArea.Width, DrawingArea.Height);
			DrawingArea.DrawToBitmap(drawingAreaImage, DrawingArea.ClientRectangle);

			Bitmap xScaleImage = axisContainer.GetXScaleImage();
			Bitmap yScaleImage = axisContainer.GetYScaleImage();
			Bitmap labelImage = axisContainer.GetXYLabelImage();
			// Drawing the whole window into a bitmap of the title's size keeps only the top
			// Titel.Height rows, where the title sits.
			Bitmap titelImage = new Bitmap(Titel.Width, Titel.Height);
			this.DrawToBitmap(titelImage, Titel.ClientRectangle);

			Bitmap titelImageResize = new Bitmap(width, Titel.Height);
			Graphics gTitel = Graphics.FromImage(titelImageResize);
			// Takes a band of the export width from the middle of the window's title row, so a
			// centred title stays centred in the narrower image; with a window 500 wide and width
			// 325 the band starts at x 87.
			gTitel.DrawImage(titelImage,
				new Rectangle(0, 0, width, Titel.Height),
				new Rectangle((this.Width - width) / 2, 0, width, Titel.Height),
				GraphicsUnit.Pixel);

			Bitmap bmp = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(bmp);

			g.DrawImage(titelImageResize, 0, 0, titelImageResize.Width, titelImageResize.Height);

			g.DrawImage(labelImage, 0, Titel.Height, labelImage.Width, labelImage.Height);

			g.DrawImage(xScaleImage, scaleThickness, Titel.Height, xScaleImage.Width, xScaleImage.Height);

			g.DrawImage(yScaleImage, 0, Titel.Height + scaleThickness, yScaleImage.Width, yScaleImage.Height);

			g.DrawImage(drawingAreaImage, scaleThickness, Titel.Height + scaleThickness, drawingAreaImage.Width, drawingAreaImage.Height);

			// The frame is drawn one pixel inside the right and bottom edges so it stays within
			// the bitmap.
			g.DrawRectangle(penCursor, new Rectangle(0, 0, width - 1, height - 1));

			return bmp;
		}

		/// <summary>
		/// Disposes the bitmaps held so far and takes ownership of the new ones; callers must not
		/// dispose or reuse what they pass in, since Reset or the next call disposes it.
		/// </summary>
		public void SetBitmaps(Bitmap scanBmp, Bitmap defectBmp)
		{
			if (scanBitmap != null)
			{
				scanBitmap.Dispose();
			}
			if (defectBitmap != null)
			{
				defectBitmap.Dispose();
			}
			// References are cleared before collection so the disposed bitmaps are no longer
			// reachable when GC.Collect runs.
			scanBitmap = null;
			defectBitmap = null;
			GC.Collect();

			scanBitmap = scanBmp;
			defectBitmap = defectBmp;

			DrawingAreaRefresh();
		}

		/// <summary>
		/// Write-only: the threshold goes to the defect container, which uses it when it processes
		/// the defect bitmap on the next paint.
		/// </summary>
		public int DefectSizeThreshold
		{
			set
			{
				defectsContainer.DefectSizeThreshold = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Width of the defect bitmap as RotateBitmap outputs it: an odd number of quarter turns
		/// swaps width and height, so a 400 by 300 bitmap with rotationNumber 1 gives 300.
		/// </summary>
		private int defectBitmapWidth
		{
			get
			{
				if (rotationNumber % 2 == 0)
				{
					return defectBitmap.Width;
				}
				else
				{
					return defectBitmap.Height;
				}
			}
		}

		/// <summary>
		/// Height counterpart of defectBitmapWidth, with the same swap for odd quarter turns.
		/// </summary>
		private int defectBitmapHeight
		{
			get
			{
				if (rotationNumber % 2 == 0)
				{
					return defectBitmap.Height;
				}
				else
				{
					return defectBitmap.Width;
				}
			}
		}

		/// <summary>
		/// Paints in layers: scan, then the defect overlay when enabled, then cursors and labels,
		/// then the watermark on top.
		/// </summary>
		private void DrawingArea_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				// Without a scan bitmap nothing is drawn at all, not even cursors or the
				// watermark.
				if (scanBitmap == null)
				{
					return;
				}

				DrawScanBitmap(e.Graphics);

				// The overlay needs both the defect mode switched on and a defect bitmap present;
				// either alone draws nothing extra.
				if (_isDefectOn)
				{
					if (defectBitmap != null)
					{
						DrawDefectBitmap(e.Graphics);
					}
				}

				// Cursors are drawn after the images so they stay visible over the scan and the
				// defects.
				cursorsContainer.DrawCursors(e.Graphics);

				DrawWatermark(e.Graphics);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceError(ex.Message);
				System.Diagnostics.Trace.TraceError(ex.StackTrace);

				// After a failure both references are dropped, so every later paint returns at the
				// null check until SetBitmaps supplies new bitmaps.
				scanBitmap = null;
				defectBitmap = null;
				GC.Collect();
			}
		}


		/// <summary>
		/// The turned copy is stretched over the whole client area, so the image always fills the
		/// drawing area whatever its pixel size; the using block frees the copy after each paint.
		/// </summary>
		private void DrawScanBitmap(Graphics gr)
		{
			using (Bitmap rotatedBitmap = RotateBitmap(scanBitmap))
			{
				gr.DrawImage(rotatedBitmap, DrawingArea.ClientRectangle);
			}
		}

		/// <summary>
		/// The defect container filters the turned copy into a new bitmap, and both are freed after
		/// drawing; the centres are drawn after the overlay so they appear on top of it.
		/// </summary>
		private void DrawDefectBitmap(Graphics gr)
		{
			using (Bitmap rotatedBitmap = RotateBitmap(defectBitmap))
			using (Bitmap bm = defectsContainer.ProcessBitmap(rotatedBitmap))
			{
				gr.DrawImage(bm, DrawingArea.ClientRectangle);

				defectsContainer.DrawDefectCenters(gr);
			}
		}

		/// <summary>
		/// Returns a new bitmap that the caller must dispose, turned by rotationNumber quarter
		/// turns and flipped as the axis container says. A value outside 0 to 3 returns an
		/// unchanged copy.
		/// </summary>
		private Bitmap RotateBitmap(Bitmap bmp)
		{
			Bitmap rb = new Bitmap(bmp);

			// libgdiplus (Mono) leaves RotateNoneFlipX and Rotate180FlipX (a Y flip) undone, so
			// those flips are made of two quarter turns with an X flip between them.
			if (rotationNumber == 0)
			{
				// Mirror case: horizontal flip only at no turn.
				if (isHFlipped && !isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate90FlipX);
					rb.RotateFlip(RotateFlipType.Rotate90FlipNone);
					return rb;
				}
				if (!isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate270FlipX);
					rb.RotateFlip(RotateFlipType.Rotate90FlipNone);
					return rb;
				}
				// A horizontal plus a vertical flip equals a half turn, so both flips at no turn
				// become one 180 degree turn.
				if (isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate180FlipNone);
					return rb;
				}
				return rb;
			}

			// One quarter turn; with both flips the half turn adds to it, 90 + 180 = 270.
			if (rotationNumber == 1)
			{
				if (isHFlipped && !isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate90FlipX);
					return rb;
				}
				if (!isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate270FlipX);
					return rb;
				}
				// Both flips add a half turn to the quarter turn, giving 270.
				if (isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate270FlipNone);
					return rb;
				}
				// No flips: the plain quarter turn.
				rb.RotateFlip(RotateFlipType.Rotate90FlipNone);
				return rb;
			}

			// Half turn case; here the flips are again built from two rotations each, as at no
			// turn.
			if (rotationNumber == 2)
			{
				if (isHFlipped && !isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate270FlipX);
					rb.RotateFlip(RotateFlipType.Rotate90FlipNone);
					return rb;
				}
				if (!isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate90FlipX);
					rb.RotateFlip(RotateFlipType.Rotate90FlipNone);
					return rb;
				}
				// Both flips add a half turn to the half turn, 180 + 180 = 360, which is no turn
				// at all.
				if (isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.RotateNoneFlipNone);
					return rb;
				}
				rb.RotateFlip(RotateFlipType.Rotate180FlipNone);
				return rb;
			}

			// Three quarter turns; both flips give 270 + 180 = 450, that is 90.
			if (rotationNumber == 3)
			{
				if (isHFlipped && !isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate270FlipX);
					return rb;
				}
				if (!isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate90FlipX);
					return rb;
				}
				if (isHFlipped && isVFlipped)
				{
					rb.RotateFlip(RotateFlipType.Rotate90FlipNone);
					return rb;
				}
				rb.RotateFlip(RotateFlipType.Rotate270FlipNone);
				return rb;
			}
			// Reached only for a rotationNumber outside 0 to 3.
			return rb;
		}


		/// <summary>
		/// Read straight from the axis container at every use, so a turn there takes effect on the
		/// next paint without any copy here.
		/// </summary>
		private int rotationNumber
		{
			get
			{
				return axisContainer.rotationNumber;
			}
		}

		private bool isHFlipped
		{
			get
			{
				return axisContainer.isHFlipped;
			}
		}

		private bool isVFlipped
		{
			get
			{
				return axisContainer.isVFlipped;
			}
		}

		/// <summary>
		/// Builds the title menu once; its item texts are replaced later by UpdateGuiLanguage.
		/// </summary>
		private void InitializeRotateContextMenu()
		{
			RotateClockwiseItem = new ToolStripMenuItem();
			RotateClockwiseItem.Image = Properties.Resources.RCW;
			RotateClockwiseItem.Name = "RotateClockwiseItem";
			RotateClockwiseItem.Size = new System.Drawing.Size(150, 25);
			RotateClockwiseItem.Text = "Rotate clockwise";
			RotateClockwiseItem.Click += RotateClockwiseItem_Click;

			RotateAnticlockwiseItem = new ToolStripMenuItem();
			RotateAnticlockwiseItem.Image = Properties.Resources.RAW;
			RotateAnticlockwiseItem.Name = "RotateAnticlockwiseItem";
			RotateAnticlockwiseItem.Size = new System.Drawing.Size(150, 25);
			RotateAnticlockwiseItem.Text = "Rotate anticlockwise";
			RotateAnticlockwiseItem.Click += RotateAnticlockwiseItem_Click;

			FlipHorizontalItem = new ToolStripMenuItem();
			FlipHorizontalItem.Name = "FlipHorizontalItem";
			FlipHorizontalItem.Size = new System.Drawing.Size(150, 25);
			FlipHorizontalItem.Text = "Flip horizontal";
			FlipHorizontalItem.Click += FlipHorizontalItem_Click;
			FlipHorizontalItem.Image = Properties.Resources.FH;

			FlipVerticalItem = new ToolStripMenuItem();
			FlipVerticalItem.Image = Properties.Resources.FV;
			FlipVerticalItem.Name = "FlipVerticalItem";
			FlipVerticalItem.Size = new System.Drawing.Size(150, 25);
			FlipVerticalItem.Text = "Flip vertical";
			FlipVerticalItem.Click += FlipVerticalItem_Click;

			ResetAllItem = new ToolStripMenuItem();
			ResetAllItem.Image = Properties.Resources.Reset;
			ResetAllItem.Name = "ResetAllItem";
			ResetAllItem.Size = new System.Drawing.Size(150, 25);
			ResetAllItem.Text = "Reset all";
			ResetAllItem.Click += ResetAllItem_Click;

			RotateContextMenu = new ContextMenuStrip();
			RotateContextMenu.Items.Add(RotateClockwiseItem);
			RotateContextMenu.Items.Add(RotateAnticlockwiseItem);
			RotateContextMenu.Items.Add(FlipHorizontalItem);
			RotateContextMenu.Items.Add(FlipVerticalItem);
			RotateContextMenu.Items.Add(ResetAllItem);
			RotateContextMenu.Name = "RotateContextMenu";
			RotateContextMenu.Size = new System.Drawing.Size(150, 75);
		}

		/// <summary>
		/// Only a right click on the title opens the turn and flip menu, at the click point
		/// relative to the title.
		/// </summary>
		private void Titel_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (this.RotationEnabled)
					RotateContextMenu.Show(Titel, e.Location);
			}
		}

		/// <summary>
		/// Cursors and curves are cleared before the axes turn; after the turn a proportional zoom
		/// is recomputed from the axis sizes as they now are, and Refresh repaints at once.
		/// </summary>
		private void RotateClockwiseItem_Click(object sender, EventArgs e)
		{
			ClearCursors(true);
			axisContainer.RotateClockwise();

			// Other zoom types keep the drawing area where it is.
			if (ZoomType == ZoomTypeEnum.Proportional)
			{
				SetProjectionScale(ComputeProjectionScale());
			}

			this.Refresh();
		}

		private void RotateAnticlockwiseItem_Click(object sender, EventArgs e)
		{
			ClearCursors(true);
			axisContainer.RotateAnticlockwise();

			if (ZoomType == ZoomTypeEnum.Proportional)
			{
				SetProjectionScale(ComputeProjectionScale());
			}

			this.Refresh();
		}

		/// <summary>
		/// Unlike a turn, a flip leaves the projection scale and the area placement as they are.
		/// </summary>
		private void FlipHorizontalItem_Click(object sender, EventArgs e)
		{
			ClearCursors(true);
			axisContainer.FlipHorizontal();
			this.Refresh();
		}

		private void FlipVerticalItem_Click(object sender, EventArgs e)
		{
			ClearCursors(true);
			axisContainer.FlipVertical();
			this.Refresh();
		}

		/// <summary>
		/// Same order as the turn handlers: clear, reset orientation, refit when proportional,
		/// repaint.
		/// </summary>
		private void ResetAllItem_Click(object sender, EventArgs e)
		{
			ClearCursors(true);
			axisContainer.ResetRotation();

			if (ZoomType == ZoomTypeEnum.Proportional)
			{
				SetProjectionScale(ComputeProjectionScale());
			}

			this.Refresh();
		}

		/// <summary>
		/// Resets only the axis orientation: it neither clears cursors, refits the area nor
		/// repaints, unlike the title menu's reset.
		/// </summary>
		public void ResetRotation()
		{
			axisContainer.ResetRotation();
		}


		/// <summary>
		/// Creates the item sets once; ShowDrawingAreaContextMenu chooses which of them the menu
		/// shows each time.
		/// </summary>
		private void InitializeDrawingAreaContextMenu()
		{
			InitializeLabelMenuContext();
			InitializeCurveContextMenu();
			InitializeDefectContextMenu();

			DrawingAreaContextMenu = new ContextMenuStrip();
			DrawingAreaContextMenu.Name = "DrawingAreaContextMenu";
			DrawingAreaContextMenu.Size = new System.Drawing.Size(150, 75);
		}

		/// <summary>
		/// The menu is rebuilt on every opening from what lies under the mouse: a label section, a
		/// curve section, then the defect section when defects are on, with separators after the
		/// first two.
		/// </summary>
		private void ShowDrawingAreaContextMenu(Point mouseLocation)
		{
			// Items are cleared first so the shared item objects never appear twice.
			DrawingAreaContextMenu.Items.Clear();

			CursorsContainer.CurveMenuInfo curve;
			// currentLabel is stored in the field here, which is what the label click handlers use
			// afterwards.
			cursorsContainer.ContextMenuInfo(mouseLocation, out currentLabel, out curve);

			if (currentLabel != null)
			{
				ShowLabelMenu(currentLabel);
				DrawingAreaContextMenu.Items.Add(new ToolStripSeparator());
			}

			if (curve != null)
			{
				ShowCurveMenu(curve);
				DrawingAreaContextMenu.Items.Add(new ToolStripSeparator());
			}

			ShowDefectMenu();


			// Shown even when no section was added, in which case the menu has no items.
			DrawingAreaContextMenu.Show(DrawingArea, mouseLocation);
		}



		private void InitializeLabelMenuContext()
		{
			LabelOnItem = new ToolStripMenuItem();
			LabelOnItem.Name = "LabelOnItem";
			LabelOnItem.Size = new System.Drawing.Size(150, 25);
			LabelOnItem.Text = "Set label";
			LabelOnItem.Click += LabelOnItem_Click;

			LabelOffItem = new ToolStripMenuItem();
			LabelOffItem.Name = "LabelOffItem";
			LabelOffItem.Size = new System.Drawing.Size(150, 25);
			LabelOffItem.Text = "Remove label";
			LabelOffItem.Click += LabelOffItem_Click;
			LabelOffItem.Enabled = false;
		}

		/// <summary>
		/// Prefills the dialog with the current name and renames only on OK; the label form is
		/// recomputed at its present location so its size follows the new text.
		/// </summary>
		private void LabelOnItem_Click(object sender, EventArgs e)
		{
			labelNameDialog.TextBoxText = currentLabel.name;
			labelNameDialog.ShowDialog();
			if (labelNameDialog.DialogResult == DialogResult.OK)
			{
				currentLabel.name = labelNameDialog.TextBoxText;
				currentLabel.ComputeForm(currentLabel.form.Location);
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// An empty name counts as no label; ShowLabelMenu uses the same test to enable the remove
		/// item.
		/// </summary>
		private void LabelOffItem_Click(object sender, EventArgs e)
		{
			currentLabel.name = "";
			currentLabel.ComputeForm(currentLabel.form.Location);
			DrawingArea.Invalidate();
		}

		/// <summary>
		/// Remove is enabled only when the label has a non-empty name.
		/// </summary>
		protected void ShowLabelMenu(LabelDescription ld)
		{
			LabelOffItem.Enabled = ld.name != "";

			DrawingAreaContextMenu.Items.AddRange(new ToolStripItem[]{
				LabelOnItem,
				LabelOffItem,
			});
		}



		/// <summary>
		/// All curve items except start begin disabled; ShowCurveMenu sets each one from the cursor
		/// container's state whenever the curve section is shown.
		/// </summary>
		private void InitializeCurveContextMenu()
		{
			CurveStartItem = new ToolStripMenuItem();
			CurveStartItem.Name = "CurveStartItem";
			CurveStartItem.Size = new System.Drawing.Size(150, 25);
			CurveStartItem.Text = "Start curve";
			CurveStartItem.Click += CurveStartItem_Click;

			CurveFinishItem = new ToolStripMenuItem();
			CurveFinishItem.Name = "CurveFinishItem";
			CurveFinishItem.Size = new System.Drawing.Size(150, 25);
			CurveFinishItem.Text = "Finish curve";
			CurveFinishItem.Click += CurveFinishItem_Click;

			CurveRemovePointItem = new ToolStripMenuItem();
			CurveRemovePointItem.Name = "CurveRemovePointItem";
			CurveRemovePointItem.Size = new System.Drawing.Size(150, 25);
			CurveRemovePointItem.Text = "Remove last point";
			CurveRemovePointItem.Click += CurveRemovePointItem_Click;

			CurveExportItem = new ToolStripMenuItem();
			CurveExportItem.Name = "CurveExportItem";
			CurveExportItem.Size = new System.Drawing.Size(150, 25);
			CurveExportItem.Text = "Export curves";
			CurveExportItem.Click += CurveExportItem_Click;

			CurveFinishItem.Enabled = false;
			CurveRemovePointItem.Enabled = false;
			CurveExportItem.Enabled = false;
		}

		private void CurveStartItem_Click(Object sender, EventArgs e)
		{
			cursorsContainer.CurveStart();
		}

		/// <summary>
		/// The container reports whether anything changed, and the area repaints only then.
		/// </summary>
		private void CurveRemovePointItem_Click(Object sender, EventArgs e)
		{
			if (cursorsContainer.CurveRemove())
				DrawingArea.Invalidate();
		}

		private void CurveFinishItem_Click(Object sender, EventArgs e)
		{
			if (cursorsContainer.CurveFinish())
				DrawingArea.Invalidate();
		}

		/// <summary>
		/// Raised with the cursor container's curves when the export item is clicked; with no
		/// subscriber the click does nothing.
		/// </summary>
		public event Action<System.Collections.Generic.List<CurveDescription>> CurveExporting;

		private void CurveExportItem_Click(Object sender, EventArgs e)
		{
			if (CurveExporting != null)
				CurveExporting(cursorsContainer.CurvesToExport);
		}

		/// <summary>
		/// Each item's enabled state comes from the flags the cursor container reported for the
		/// mouse position.
		/// </summary>
		protected void ShowCurveMenu(CursorsContainer.CurveMenuInfo cmi)
		{
			CurveStartItem.Enabled = cmi.toStart;
			CurveFinishItem.Enabled = cmi.toFinish;
			CurveRemovePointItem.Enabled = cmi.toRemove;
			CurveExportItem.Enabled = cmi.toExport;

			DrawingAreaContextMenu.Items.AddRange(new ToolStripItem[]{
				CurveStartItem,
				CurveFinishItem,
				CurveRemovePointItem,
				CurveExportItem,
			});
		}



		/// <summary>
		/// The three items act as a choice of one: the active algorithm's item is disabled and the
		/// other two are enabled.
		/// </summary>
		private void InitializeDefectContextMenu()
		{
			GeomItem = new ToolStripMenuItem();
			GeomItem.Name = "GeomItem";
			GeomItem.Size = new System.Drawing.Size(150, 25);
			GeomItem.Text = "Geometry";
			GeomItem.Click += GeomItem_Click;

			WeightItem = new ToolStripMenuItem();
			WeightItem.Name = "WeightItem";
			WeightItem.Size = new System.Drawing.Size(150, 25);
			WeightItem.Text = "Weight";
			WeightItem.Click += WeightItem_Click;

			MaxItem = new ToolStripMenuItem();
			MaxItem.Name = "MaxItem";
			MaxItem.Size = new System.Drawing.Size(150, 25);
			MaxItem.Text = "Maximum";
			MaxItem.Click += MaxItem_Click;

			GeomItem.Enabled = false;
		}

		/// <summary>
		/// Switches the centre algorithm, clears cursors but keeps curves, since defect marks can
		/// move with the algorithm, and repaints.
		/// </summary>
		private void GeomItem_Click(object sender, EventArgs e)
		{
			GeomItem.Enabled = false;
			WeightItem.Enabled = true;
			MaxItem.Enabled = true;

			defectsContainer.DefectAlgorithm = MassCenterEnum.Geom;

			ClearCursors(false);

			DrawingArea.Invalidate();
		}

		private void WeightItem_Click(object sender, EventArgs e)
		{
			GeomItem.Enabled = true;
			WeightItem.Enabled = false;
			MaxItem.Enabled = true;

			defectsContainer.DefectAlgorithm = MassCenterEnum.Weight;

			ClearCursors(false);

			DrawingArea.Invalidate();
		}

		private void MaxItem_Click(object sender, EventArgs e)
		{
			GeomItem.Enabled = true;
			WeightItem.Enabled = true;
			MaxItem.Enabled = false;

			defectsContainer.DefectAlgorithm = MassCenterEnum.Max;

			ClearCursors(false);

			DrawingArea.Invalidate();
		}

		/// <summary>
		/// The algorithm choice is offered only while the defect overlay is on.
		/// </summary>
		protected void ShowDefectMenu()
		{
			if (_isDefectOn)
			{
				DrawingAreaContextMenu.Items.AddRange(new ToolStripItem[]{
					GeomItem,
					WeightItem,
					MaxItem,
				});
			}
		}



		/// <summary>
		/// The cursor events below pass the container's events on unchanged; each one does nothing
		/// when nobody has subscribed.
		/// </summary>
		public event Action<bool> CursorShowing;

		private void CursorsContainer_CursorShowing(bool toShow)
		{
			if (CursorShowing != null)
				CursorShowing(toShow);
		}

		public event Action<double, double> SingleCursorChanging;

		private void CursorsContainer_SingleCursorChanging(double x, double y)
		{
			if (SingleCursorChanging != null)
				SingleCursorChanging(x, y);
		}

		public event Action<DoubleCursorEnum, double> DoubleCursorChanging;

		private void CursorsContainer_DoubleCursorChanging(DoubleCursorEnum side, double value)
		{
			if (DoubleCursorChanging != null)
				DoubleCursorChanging(side, value);
		}

		public event Action<string> CursorValueChanging;

		private void CursorsContainer_CursorValueChanging(string newValue)
		{
			if (CursorValueChanging != null)
				CursorValueChanging( newValue);
		}

		public string CursorValueString
		{
			get
			{
				return cursorsContainer.CursorValue;
			}
		}

		public void SetSingleCursors()
		{
			cursorsContainer.SetSingleCursors();
			DrawingArea.Invalidate();
		}

		public void SetDoubleCursors()
		{
			cursorsContainer.SetDoubleCursors();
			DrawingArea.Invalidate();
		}

		/// <summary>
		/// Switches the overlay off and tells the cursor container; the other SetDefectTo methods
		/// switch it on with their own cursor mode.
		/// </summary>
		public void SetDefectToNone()
		{
			this._isDefectOn = false;

			cursorsContainer.SetDefectToNone();

			DrawingArea.Invalidate();
		}

		public void SetDefectToCenter()
		{
			this._isDefectOn = true;

			cursorsContainer.SetDefectToCenter();

			DrawingArea.Invalidate();
		}

		public void SetDefectToDistance()
		{
			this._isDefectOn = true;

			cursorsContainer.SetDefectToDistance();

			DrawingArea.Invalidate();
		}

		public void SetDefectToSize()
		{
			this._isDefectOn = true;

			cursorsContainer.SetDefectToSize();

			DrawingArea.Invalidate();
		}

		public void SetDefectToCurve()
		{
			this._isDefectOn = true;

			cursorsContainer.SetDefectToCurve();

			DrawingArea.Invalidate();
		}

		/// <summary>
		/// Both clear methods pass the flag on, where true also removes curves, and then repaint.
		/// </summary>
		public void ClearDefectCursors(bool clearCurves)
		{
			cursorsContainer.ClearDefectCursors(clearCurves);

			DrawingArea.Invalidate();
		}

		public void ClearCursors(bool clearCurves)
		{
			cursorsContainer.ClearCursors(clearCurves);

			DrawingArea.Invalidate();
		}

		public bool SynchronizeCursor(bool enable)
		{
			return cursorsContainer.SynchronizeCursor(enable);
		}

		public void ShowCursor(bool toShow)
		{
			cursorsContainer.ShowCursor = toShow;
			DrawingArea.Invalidate();
		}

		public void ResetSingleCursorX()
		{
			cursorsContainer.ResetSingleCursorX();
			DrawingArea.Invalidate();
		}

		public void ResetSingleCursorY()
		{
			cursorsContainer.ResetSingleCursorY();

			DrawingArea.Invalidate();
		}

		/// <summary>
		/// Resets both axes of the single cursor and then repaints once.
		/// </summary>
		public void ResetSingleCursor()
		{
			cursorsContainer.ResetSingleCursorX();
			cursorsContainer.ResetSingleCursorY();

			DrawingArea.Invalidate();
		}

		/// <summary>
		/// This and the following cursor and colour setters are write-only: each stores the value
		/// in the cursor container and invalidates, so the change shows on the next paint.
		/// </summary>
		public double SingleCursorX
		{
			set
			{
				cursorsContainer.SingleCursorX = value;
				DrawingArea.Invalidate();
			}
		}

		public double SingleCursorY
		{
			set
			{
				cursorsContainer.SingleCursorY = value;
				DrawingArea.Invalidate();
			}
		}

		public void ResetDoubleCursorX()
		{
			cursorsContainer.ResetDoubleCursorX();

			DrawingArea.Invalidate();
		}

		public void ResetDoubleCursorY()
		{
			cursorsContainer.ResetDoubleCursorY();

			DrawingArea.Invalidate();
		}

		public void ResetDoubleCursor()
		{
			cursorsContainer.ResetDoubleCursorX();
			cursorsContainer.ResetDoubleCursorY();

			DrawingArea.Invalidate();
		}

		public double DoubleCursorLeft
		{
			set
			{
				cursorsContainer.DoubleCursorLeft = value;
				DrawingArea.Invalidate();
			}
		}

		public double DoubleCursorRight
		{
			set
			{
				cursorsContainer.DoubleCursorRight = value;
				DrawingArea.Invalidate();
			}
		}

		public double DoubleCursorTop
		{
			set
			{
				cursorsContainer.DoubleCursorTop = value;
				DrawingArea.Invalidate();
			}
		}

		public double DoublrCursorBottom
		{
			set
			{
				cursorsContainer.DoublrCursorBottom = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Colour of the cursor lines.
		/// </summary>
		public Color ColorCursorLine
		{
			set
			{
				cursorsContainer.ColorCursorLine = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Colour of the cursor values.
		/// </summary>
		public Color ColorCursorLabel
		{
			set
			{
				cursorsContainer.ColorCursorLabel = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Background of the labels (shared with the defect labels).
		/// </summary>
		public Color ColorCursorLabelBackground
		{
			set
			{
				cursorsContainer.ColorCursorLabelBackground = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Colour of the defect points and of the curves.
		/// </summary>
		public Color ColorDefectPoint
		{
			set
			{
				cursorsContainer.ColorDefectPoint = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Colour of the defect label texts.
		/// </summary>
		public Color ColorDefectLabel
		{
			set
			{
				cursorsContainer.ColorDefectLabel = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Colour of the label connectors, distances and size frames.
		/// </summary>
		public Color ColorDefectConnectionLine
		{
			set
			{
				cursorsContainer.ColorDefectConnectionLine = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Background of the defect labels.
		/// </summary>
		public Color ColorDefectLabelBackground
		{
			set
			{
				cursorsContainer.ColorDefectLabelBackground = value;
				DrawingArea.Invalidate();
			}
		}

		/// <summary>
		/// Scale of the label font; labels made from now on take it.
		/// </summary>
		public float FontScale
		{
			set
			{
				cursorsContainer.FontScale = value;
				DrawingArea.Invalidate();
			}
		}



		/// <summary>
		/// Only a left double click reaches the cursor container.
		/// </summary>
		private void DrawingArea_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			cursorsContainer.MouseDoubleClick(e.Location);
			DrawingArea.Invalidate();
		}

		/// <summary>
		/// A left click toggles single cursor dragging; a right click opens the menu built for that
		/// point.
		/// </summary>
		private void DrawingArea_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				cursorsContainer.SwitchSingleDragging();
			}

			if (e.Button == MouseButtons.Right)
			{
				ShowDrawingAreaContextMenu(e.Location);
			}
		}

		/// <summary>
		/// Only the left button starts an action in the cursor container, while MouseUp below
		/// passes on any button.
		/// </summary>
		private void DrawingArea_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				cursorsContainer.MouseDown(e.Location);
			}
		}

		private void DrawingArea_MouseUp(object sender, MouseEventArgs e)
		{
			cursorsContainer.MouseUp();
		}

		/// <summary>
		/// The container chooses the mouse pointer shape for the position, which is applied to the
		/// whole window, and asks for a repaint only when something moved.
		/// </summary>
		private void DrawingArea_MouseMove(object sender, MouseEventArgs e)
		{
			cursorsContainer.MouseMove(e.Location, out Cursor mouseCursor, out bool doRefresh);

			Cursor = mouseCursor;

			// Refresh paints at once, so dragging is seen without waiting for a later paint.
			if (doRefresh)
				DrawingArea.Refresh();
		}



		/// <summary>
		/// Clears the base window first, then disposes and drops both bitmaps, resets axes and
		/// cursors, and repaints; after this the paint handler draws nothing until SetBitmaps is
		/// called.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			if (scanBitmap != null)
			{
				scanBitmap.Dispose();
			}
			scanBitmap = null;
			if (defectBitmap != null)
			{
				defectBitmap.Dispose();
			}
			defectBitmap = null;

			// Resetting the axes here also resets the orientation that RotateBitmap reads.
			axisContainer.Reset();

			cursorsContainer.Reset();

			DrawingArea.Invalidate();
		}
	}
}
