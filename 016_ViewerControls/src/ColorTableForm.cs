/*
 * Lets the user pick, edit and save color tables: a list box of named tables feeds a color LUT
 * editor control, and edits made in the editor are written back into the highlighted list entry
 * and marked with an asterisk. A separator entry splits the list. Tables added with AddCTdefined
 * stay above it, and tables added with AddCTsystem or created by saving go below it. Callers add
 * tables and mark one as selected before the form is shown, and OnShown then loads that one into
 * the editor. Changes raise ColorTableChangingEvent, and closing reports the chosen table through
 * EditorClosingEvent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;


namespace ViewerControls
{
	public class ColorTableForm : Form
	{
		#region Variables...

        /// <summary>
        /// One list entry: a display name and its color blend, plus a backup of the blend taken
        /// when the entry first becomes modified, so that Reset can restore it.
        /// </summary>
        private class CLTs
        {
            public string name;
            private ColorBlend _colorBlend;

            public ColorBlend colorBlend;

            private bool _modified;

            public bool modified
            {
                get
                {
                    return _modified;
                }
                set
                {
                    // Only the false-to-true change stores the backup, so repeated edits keep the
                    // blend as it was before the first edit rather than the latest one.
                    if ((!_modified) && (value)) _colorBlend = colorBlend;
                    _modified = value;
                }
            }

            /// <summary>
            /// The list draws this text, so a trailing asterisk marks unsaved edits.
            /// </summary>
            public override string ToString()
            {
                if (modified)
                {
                    return name + "*";
                }
                else return name;
            }

            /// <summary>
            /// Restores the blend saved at the first edit and clears the flag; the context menu
            /// offers this only for modified entries, which have such a backup.
            /// </summary>
            public void Reset()
            {
                colorBlend = _colorBlend;
                modified = false;
            }
        }
		/// <summary>
		/// Set by the caller to pick the table shown on opening, and reassigned by a right-click to
		/// the entry under the mouse for the reset menu, so it need not match the highlighted list
		/// row.
		/// </summary>
		private CLTs selectedCLT;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem contextMenuItem;
		private System.ComponentModel.IContainer components;
		private Panel MarginPanel;
		private Panel CenterPanel;
		private Button CloseButton;
		private Button SaveButton;
		private Button OpenButton;
		private ListBox ColorTableList;
        private IDealColorLut.ColorLutControl ColorLut;

		/// <summary>
		/// Sentinel entry that divides the list; it is never kept selected and is the insertion
		/// anchor for AddCTdefined.
		/// </summary>
		private CLTs separator1 = new CLTs();

		#endregion

		#region Properties and methods...

		/// <summary>
		/// The separator is added before any table, so AddCTdefined always finds an anchor; the
		/// context menu is built here because UpdateGuiLanguage sets its text when the form is
		/// shown.
		/// </summary>
		public ColorTableForm()
		{
			this.InitializeComponent();
            InitializeColorLut();
            OpenButton.Visible = false;
            SaveButton.Location = new Point(315, 115);

            this.MarginPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_MouseDown);
            this.CenterPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_MouseDown);

            ColorLut.OnChanged += new System.EventHandler(this.ColorLut_OnChanged);
            this.separator1.name = "SEPARATOR1";

            this.ColorTableList.Items.Add(separator1);
            
            this.InitializeContextMenu();
        }
        
        /// <summary>
        /// Handles presses on both panels: mouse capture is released on each before the constructed
        /// window message is passed straight to the form's WndProc.
        /// </summary>
        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            CenterPanel.Capture = false;
            MarginPanel.Capture = false;
            Message msg = Message.Create(this.Handle, 0xA1, new IntPtr(0x2), IntPtr.Zero);
            this.WndProc(ref msg);
        }

		/// <summary>
		/// Language texts are applied and the caller's chosen table is loaded only once the form is
		/// on screen, after AddCTdefined and AddCTsystem calls have filled the list.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
            UpdateGuiLanguage();
			SelectColorTable();
		}

        public void UpdateGuiLanguage()
        {
            OpenButton.Text = Dictionary.Languages.Application.GuiResource.Open;
            SaveButton.Text = Dictionary.Languages.Application.GuiResource.Save;
            CloseButton.Text = Dictionary.Languages.Application.GuiResource.Close;
            contextMenuItem.Text = Dictionary.Languages.Process.GuiResource.ResetValues;
        }

        /// <summary>
        /// Rebuilt from the editor's current LUT data on every read, so it reflects unsaved edits.
        /// </summary>
        public ColorBlend ColorTable
        {
            get
            {
                return CLThelper.LutEntries2ColorBlend(ColorLut.GetLutData());
            }
        }

        /// <summary>
        /// The OnChanged handler is detached while loading so that any change notification from
        /// SetLutData does not reach ColorLut_OnChanged, which would mark the highlighted entry as
        /// modified.
        /// </summary>
        private void SetColorTable(IDealColorLut.LutEntries lutEntries)
        {
            ColorLut.OnChanged -= new System.EventHandler(this.ColorLut_OnChanged);
            ColorLut.SetLutData(lutEntries);
            ColorLut.OnChanged += new System.EventHandler(ColorLut_OnChanged);
        }

        private void SetColorTable(ColorBlend colorBlend)
        {
            SetColorTable(CLThelper.ColorBlend2LutEntries(colorBlend));
        }

		/// <summary>
		/// Inserting at the separator's index keeps these entries above it in call order: starting
		/// from [separator], adding A and then B gives [A, B, separator].
		/// </summary>
		public void AddCTdefined(string name, ColorBlend cb, bool selected)
		{
			CLTs item = new CLTs();
			item.name = name;
			item.colorBlend = cb;
            item.modified = false;
			int pos = ColorTableList.Items.IndexOf(this.separator1);
			ColorTableList.Items.Insert(pos, item);

			if (selected)
			{
				selectedCLT = item;
			}
		}

		/// <summary>
		/// Appended after the separator, in the lower section that SaveButton_Click searches and
		/// extends.
		/// </summary>
		public void AddCTsystem(string name, ColorBlend cb, bool selected)
		{
			CLTs item = new CLTs();
			item.name = name;
			item.colorBlend = cb;
            item.modified = false;
			ColorTableList.Items.Add(item);

			if (selected)
			{
				selectedCLT = item;
			}

		}

		/// <summary>
		/// Does nothing when no table was marked as selected. The SelectedIndexChanged handler is
		/// detached while the index is set, so the blend is not reloaded and
		/// ColorTableChangingEvent is not raised. currentIndex is set first so that a later click
		/// on the separator can fall back to this row.
		/// </summary>
		public void SelectColorTable()
		{
			if (selectedCLT == null) return;
            SetColorTable(selectedCLT.colorBlend);
			int index = ColorTableList.Items.IndexOf(selectedCLT);
			ColorTableList.SelectedIndexChanged -= new System.EventHandler(this.ColorTableList_SelectedIndexChanged);
			currentIndex = index;
			ColorTableList.SelectedIndex = index;
			ColorTableList.SelectedIndexChanged += new System.EventHandler(this.ColorTableList_SelectedIndexChanged);
			string title = ColorTableList.Items[ColorTableList.SelectedIndex].ToString();
		}

        /// <summary>
        /// The separator row is drawn as a black line across its vertical middle with no
        /// background; other rows show their name, with an asterisk when modified.
        /// </summary>
        private void ColorTableList_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            CLTs item = (CLTs)this.ColorTableList.Items[e.Index];
            if (item == separator1)
            {
                int Y = e.Bounds.Top + e.Bounds.Height / 2;
                e.Graphics.DrawLine(Pens.Black, new Point(0, Y), new Point(ColorTableList.Width, Y));
                return;
            }
            e.DrawBackground();
            e.DrawFocusRectangle();
            e.Graphics.DrawString(item.ToString(), this.Font, Brushes.Black, e.Bounds);
        }

        private void ColorTableList_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            // Each row is as tall as its text in the form's font, including the separator, whose
            // name is measured but never drawn.
            e.ItemHeight = (int)e.Graphics.MeasureString(((CLTs)this.ColorTableList.Items[e.Index]).ToString(), this.Font).Height;
        }

		/// <summary>
		/// Last selected row that is not the separator; -1 until a selection is made.
		/// </summary>
		private int currentIndex = -1;

        /// <summary>
        /// Choosing the separator sets the index back to currentIndex, which raises this handler
        /// again for that row, so the editor reloads it and ColorTableChangingEvent comes from that
        /// second call.
        /// </summary>
        private void ColorTableList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CLTs item = (CLTs)this.ColorTableList.Items[this.ColorTableList.SelectedIndex];
            if (item == separator1)
            {
                this.ColorTableList.SelectedIndex = currentIndex;
                return;
            }
            this.currentIndex = this.ColorTableList.SelectedIndex;
            SetColorTable(item.colorBlend);
            this.ColorTableChangingEvent();
        }

		public event Action ColorTableChangingEvent;

        /// <summary>
        /// Runs on edits in the editor: the highlighted entry is flagged (its backup is taken on
        /// the first edit) and given the editor's current blend, and the list is redrawn to show
        /// the asterisk.
        /// </summary>
        private void ColorLut_OnChanged(object sender, System.EventArgs e)
        {
            CLTs item = (CLTs)this.ColorTableList.Items[this.ColorTableList.SelectedIndex];
            item.modified = true;
            item.colorBlend = ColorTable;
            this.ColorTableList.Refresh();

            this.ColorTableChangingEvent();
        }
 
		private void InitializeContextMenu()
		{
			this.contextMenuItem = new ToolStripMenuItem();
			this.contextMenuItem.CheckOnClick = false;
			this.contextMenuItem.Size = new System.Drawing.Size(152, 22);
			this.contextMenuItem.Text = Dictionary.Languages.Process.GuiResource.ResetValues;
			this.contextMenuItem.Click += new EventHandler(contextMenuItem_Click);

			this.contextMenu = new ContextMenuStrip();
			this.contextMenu.Size = new System.Drawing.Size(153, 136);
			this.contextMenu.Items.Add(this.contextMenuItem);
		}

		/// <summary>
		/// Resets the entry that was right-clicked, which may differ from the highlighted one; the
		/// editor is reloaded and listeners are notified only when the two are the same.
		/// </summary>
		private void contextMenuItem_Click(object sender, EventArgs e)
		{
			selectedCLT.Reset();
			ColorTableList.Refresh();
			if (ColorTableList.Items[ColorTableList.SelectedIndex] == selectedCLT)
			{
				SetColorTable(selectedCLT.colorBlend);
				ColorTableChangingEvent();
			}
		}

		private void ColorTableList_MouseDown(object sender, MouseEventArgs e)
		{
			// Only right-clicks act; IndexFromPoint gives -1 when the click is below the last row.
			if ((e.Button == MouseButtons.Right))
			{
				// ... Get the item under the mouse click event.
				int index = ColorTableList.IndexFromPoint(e.Location);
				if (index < 0)
				{
					return;
				}
                // selectedCLT is reassigned even when the menu is not shown; the separator is
                // never modified, so it never opens the menu.
                selectedCLT = (CLTs)ColorTableList.Items[index];
				if (selectedCLT == null)
				{
					return;
				}
				if (selectedCLT.modified)
				{
					contextMenu.Show(ColorTableList, e.Location);
				}
			}
		}
		
		private void OpenButton_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Writes the editor's current LUT as name.clt in the color table folder, creating the
		/// folder if needed, and mirrors the result into the lower list section.
		/// </summary>
		private void SaveButton_Click(object sender, EventArgs e)
		{
            string path = ExternalDataHelper.ColorTablePath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            using (TextEnterForm form = new TextEnterForm())
            {
                // The name prompt starts with the highlighted entry's name.
                form.TextBoxText = ((CLTs)ColorTableList.Items[ColorTableList.SelectedIndex]).name;
                form.ShowDialog();
                if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    string name = form.TextBoxText;
                    CLThelper.WriteCLT(Path.Combine(path, name + ".clt"), ColorLut.GetLutData());
                    ColorBlend cb = ColorTable;
                    int ind0 = ColorTableList.Items.IndexOf(separator1);
                    int count = ColorTableList.Items.Count;
                    // Only entries below the separator are matched by name. A name that exists
                    // only above it gets a new lower entry, and the upper entry keeps its
                    // asterisk.
                    for (int i = ind0 + 1; i < count; i++)
                    {
                        CLTs item = ((CLTs)ColorTableList.Items[i]);
                        if (item.name == name)
                        {
                            item.colorBlend = cb;
                            item.modified = false;
                            if (ColorTableList.SelectedIndex == i)
                            {
                                ColorTableList.Refresh();
                            }
                            else
                            {
                                // Selecting the matched row raises SelectedIndexChanged, which
                                // loads its blend into the editor and notifies listeners.
                                ColorTableList.SelectedIndex = i;
                            }
                            return;
                        }
                    }
                    CLTs newItem = new CLTs();
                    newItem.name = name;
                    newItem.colorBlend = cb;
                    newItem.modified = false;
                    // count is the list length before insertion, so the new entry is appended last
                    // and then selected.
                    ColorTableList.Items.Insert(count, newItem);
                    ColorTableList.SelectedIndex = count;
                }
            }
		}

		public event Action<string, bool, bool> EditorClosingEvent;

		/// <summary>
		/// Asks before closing when any entry is modified; answering No keeps the form open.
		/// </summary>
		private void CloseButton_Click(object sender, EventArgs e)
		{
			bool modified = false;
			foreach (var item in ColorTableList.Items)
			{
				if (((CLTs)item).modified == true)
				{
					modified = true;
					break;
				}
			}
			if (modified)
			{
				DialogResult result = MessageBox.Show("There are some unsaved color tables. Close?", Dictionary.Languages.Messages.GuiResource.Warning, MessageBoxButtons.YesNo);
				if (result == DialogResult.No)
				{
					return;
				}
			}
			CLTs selectedCT = (CLTs)ColorTableList.Items[ColorTableList.SelectedIndex];
			int ind0 = ColorTableList.Items.IndexOf(separator1);
			// The second argument is true when the highlighted entry lies above the separator,
			// meaning it was added through AddCTdefined.
			EditorClosingEvent(selectedCT.name, (ColorTableList.SelectedIndex < ind0), selectedCT.modified);
			Close();
		}
		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.MarginPanel = new System.Windows.Forms.Panel();
            this.CenterPanel = new System.Windows.Forms.Panel();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.OpenButton = new System.Windows.Forms.Button();
            this.ColorTableList = new System.Windows.Forms.ListBox();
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
            this.MarginPanel.Size = new System.Drawing.Size(720, 170);
            this.MarginPanel.TabIndex = 0;
            // 
            // CenterPanel
            // 
            this.CenterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CenterPanel.Controls.Add(this.CloseButton);
            this.CenterPanel.Controls.Add(this.SaveButton);
            this.CenterPanel.Controls.Add(this.OpenButton);
            this.CenterPanel.Controls.Add(this.ColorTableList);
            this.CenterPanel.Location = new System.Drawing.Point(10, 10);
            this.CenterPanel.Name = "CenterPanel";
            this.CenterPanel.Size = new System.Drawing.Size(700, 150);
            this.CenterPanel.TabIndex = 0;
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(425, 115);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(100, 25);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(145, 115);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(100, 25);
            this.SaveButton.TabIndex = 2;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // OpenButton
            // 
            this.OpenButton.Location = new System.Drawing.Point(22, 115);
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new System.Drawing.Size(100, 25);
            this.OpenButton.TabIndex = 1;
            this.OpenButton.Text = "Open";
            this.OpenButton.UseVisualStyleBackColor = true;
            this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
            // 
            // ColorTableList
            // 
            this.ColorTableList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.ColorTableList.FormattingEnabled = true;
            this.ColorTableList.ItemHeight = 16;
            this.ColorTableList.Location = new System.Drawing.Point(543, 9);
            this.ColorTableList.Name = "ColorTableList";
            this.ColorTableList.Size = new System.Drawing.Size(143, 132);
            this.ColorTableList.TabIndex = 0;
            this.ColorTableList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColorTableList_DrawItem);
            this.ColorTableList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.ColorTableList_MeasureItem);
            this.ColorTableList.SelectedIndexChanged += new System.EventHandler(this.ColorTableList_SelectedIndexChanged);
            this.ColorTableList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorTableList_MouseDown);
            // 
            // ColorTableForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(720, 170);
            this.Controls.Add(this.MarginPanel);
            this.Font = new System.Drawing.Font("Century Gothic", 13.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ColorTableForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ColorTableForm";
            this.TopMost = true;
            this.MarginPanel.ResumeLayout(false);
            this.CenterPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The editor control is created in code; CenterPanel's controls are cleared and re-added
		/// so that the editor sits among them.
		/// </summary>
		private void InitializeColorLut()
        {
            this.ColorLut = new IDealColorLut.ColorLutControl();
            this.ColorLut.CustomRange = false;
            this.ColorLut.Location = new System.Drawing.Point(30, 5);
            this.ColorLut.Margin = new System.Windows.Forms.Padding(4);
            this.ColorLut.Name = "ColorLut";
            this.ColorLut.Size = new System.Drawing.Size(497, 105);
            this.ColorLut.TabIndex = 4;

            this.CenterPanel.Controls.Clear();
            this.CenterPanel.Controls.Add(this.ColorTableList);
            this.CenterPanel.Controls.Add(this.ColorLut);
            this.CenterPanel.Controls.Add(this.CloseButton);
            this.CenterPanel.Controls.Add(this.SaveButton);
            this.CenterPanel.Controls.Add(this.OpenButton);
            this.ColorLut.Size = new Size(497, 105); 
            
        }
    }
}
