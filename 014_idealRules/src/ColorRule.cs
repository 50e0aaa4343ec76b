/*
 * Shows a colour-map bitmap stretched across a narrow strip, draws a percentage ScalePainter scale
 * over it, and lets the user pick a colour map from a right-click menu. FillContextMenu always
 * puts "Default" first, then one item per known map name, then the edit entry last.
 * SetAvailableColorMaps rebuilds the menu, and UpdateCurrentIndex keeps the check mark on the map
 * at menu position index + 1. A click on any item is reported through ContextMenuClicked as
 * (default chosen, edit chosen, map index). Derived classes change the scale range and unit by
 * overriding CustomizeScaleUnits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dictionary;

namespace idealRules
{
	public class ColorRule : UserControl
	{
		private Bitmap bm = null;

		private string[] colorMapsNames;
		/// <summary>
		/// Invoked with (clicked item is Default, clicked item is the edit entry, item position
		/// minus one); for a map item, the third value is its index in colorMapsNames.
		/// </summary>
		public Action<bool, bool, int> ContextMenuClicked;

		private string _edit;
		
		protected ScalePainter scale;
		protected bool isValidBuffer;
		/// <summary>
		/// Index into colorMapsNames of the checked map; its menu item sits one position later
		/// because of the leading Default item.
		/// </summary>
		private int currentIndex;

		public ColorRule()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
					| ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			_edit = Dictionary.Languages.Application.GuiResource.Edit;

			InitializeComponent();
			InitContextMenu();
			// InitScale comes last and calls the virtual CustomizeScaleUnits, so a derived
			// override runs before the derived constructor body.
			InitScale();
		}

		private void InitContextMenu()
		{
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			contextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStrip_ItemClicked);
			FillContextMenu();
		}

		private void InitScale()
		{
			scale = new ScalePainter();
			scale.ScaleOrientation = ObjectAlignment.Left;
			scale.LabelsOrientationVertical = false;
			scale.UnitAtLastLabel = true;

			CustomizeScaleUnits();
		}
		
		protected virtual void CustomizeScaleUnits()
		{
			// The arguments are given high then low, the order IdealAxisControl.FlipAxis uses for
			// a flipped axis, so this scale runs from 100 to 0.
			scale.SetDisplayedMinMaxValues(100, 0);
			scale.Unit = "%";
		}

		public void SetImage(Bitmap img)
		{
			bm = img;
			isValidBuffer = false;
			Invalidate();
		}

		public Size GetImageSize()
		{
			// Matches the destination rectangle in DrawImage, which starts at x = 1 and is two
			// pixels narrower than the control.
			return new Size(Width-2, Height);
		}

		private void FillContextMenu()
		{
			contextMenuStrip.Items.Clear();
			contextMenuStrip.Items.Add("Default");
			if (colorMapsNames != null)
			{
				for (int i = 0; i < colorMapsNames.Length; i++)
					contextMenuStrip.Items.Add(colorMapsNames[i]);
            }
			contextMenuStrip.Items.Add(_edit + "...");
		}

		private void AssignAvailableColorNames(string[] newNames)
		{
			// The names are copied element by element, so later changes to the caller's array do
			// not alter the menu. Null or empty input leaves colorMapsNames null, and the menu
			// holds only Default and the edit entry.
			int n = newNames == null ? 0 : newNames.Count();
			if (n > 0)
			{
                colorMapsNames = new string[n];
				for (int i = 0; i < n; i++)
					colorMapsNames[i] = newNames[i];
			}
			else
				colorMapsNames = null;
        }

		public void SetAvailableColorMaps(string[] newNames, int newIndex)
		{
			AssignAvailableColorNames(newNames);
            FillContextMenu();
            UpdateCurrentIndex(newIndex);
		}

		public void UpdateCurrentIndex(int newIndex)
		{
			// The old item is unchecked only if its position still exists after a rebuild. The new
			// position newIndex + 1 must exist, so newIndex -1 checks Default. For example, with
			// maps A and B, newIndex 1 checks item 2, which is B.
			if (currentIndex + 1 < contextMenuStrip.Items.Count)
				((ToolStripMenuItem)contextMenuStrip.Items[currentIndex + 1]).Checked = false;
			currentIndex = newIndex;
			((ToolStripMenuItem)contextMenuStrip.Items[newIndex + 1]).Checked = true;
		}

		private void ColorRule_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				contextMenuStrip.Show(this, new Point(0, 0));
		}

		private void contextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// index stays 0 if the clicked item is not found, which reports it as Default. For
			// example, with maps A and B the menu is Default, A, B, edit; clicking B gives (false,
			// false, 1), and clicking edit gives (false, true, 2).
			int index = 0;
			int n = contextMenuStrip.Items.Count;
			for (int i = 0; i < n; i++)
			{
				var item = contextMenuStrip.Items[i];
				if (item.Equals(e.ClickedItem))
				{
					index = i;
					break;
				}
			}
			// Copying to a local keeps a handler removed between the check and the call from
			// causing a null invocation.
			var act = ContextMenuClicked;
			if (act != null)
				act(index == 0, index == n - 1, index - 1);
		}

		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{

		}

		private void ColorRule_Resize(object sender, EventArgs e)
		{
			isValidBuffer = false;
			Invalidate();
		}

        private void DrawImage(Graphics g)
        {
            // Nothing is drawn when no image is set; otherwise the whole bitmap is scaled to fill
            // the strip.
            if (bm != null)
                g.DrawImage(bm, new Rectangle(1, 0, this.Width - 2, this.Height),
                    new Rectangle(0, 0, bm.Width, bm.Height), GraphicsUnit.Pixel);
        }

        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

            Rectangle drawArea = this.ClientRectangle;
            // The scale area is inset to start at (2, 1) and is two pixels shorter than the
            // control.
            drawArea.Height -= 2;
            drawArea.Location = new Point(2, 1);

            DrawImage(e.Graphics);

            scale.DrawScale(e.Graphics, drawArea, true, false);

			isValidBuffer = true;
		}
		
		public UserControl Control { get { return this; } }

		public virtual void UpdateGui()
		{
			// Rebuilds the menu using the edit label read once in the constructor.
			FillContextMenu();
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// contextMenuStrip was created with components as its container, so it is disposed
			// here.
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
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(153, 26);
			// 
			// ColorRule
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ColorRule";
			this.Size = new System.Drawing.Size(52, 394);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ColorRule_MouseClick);
			this.Resize += new System.EventHandler(this.ColorRule_Resize);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
