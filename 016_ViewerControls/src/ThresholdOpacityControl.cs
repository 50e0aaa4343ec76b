/*
 * Implements a vertical slider panel with a threshold cursor, an opacity cursor and an optional
 * defect threshold marker, all on a 0 to 100 scale, drawn over a gradient taken from the selected
 * color map. Mouse handlers on ThOpSliderArea hit-test fixed columns and drag cursors. They
 * convert pixel positions to values and report each change through the int/bool events, while
 * Paint redraws background, scale and cursors from the shared position fields. A context menu and
 * a modeless ColorTableForm switch between four built-in blends and user maps read from .clt
 * files, raising ColorMapStyleChangedEvent. The Activate...mode methods decide which cursors are
 * enabled, and the flag set by DeactivateEvents stops mouse and menu input from acting.
 */
#region usings
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using ViewerControls.Properties;
#endregion

namespace ViewerControls
{
    public partial class ThresholdOpacityControl : UserControl
    {
        #region size
        /// <summary>
        /// Pixels reserved above and below the usable scale; values 100 and 0 sit at y =
        /// CursorMargin and y = Height - CursorMargin, and the threshold cursor polygon extends
        /// CursorMargin up and down from its tip.
        /// </summary>
        int CursorMargin = 7;
        #endregion

        #region colorMapStyles
        /// <summary>
        /// Menu shown on a non-left click in the slider area; its item list is rebuilt by
        /// FillColorMaps once user maps are loaded.
        /// </summary>
        ContextMenuStrip ColorMapStyleSelection;
        ToolStripMenuItem OlympusStyle;
        ToolStripMenuItem InderStyle;
        ToolStripMenuItem AcsStyle;
        ToolStripMenuItem GreyStyle;
        ToolStripMenuItem StyleEditor;
        #endregion

        #region colorDialog
        /// <summary>
        /// Most recently opened editor; a new instance is created per editor click and kept so
        /// UpdateGuiLanguage can reach it.
        /// </summary>
        ColorTableForm colorDialog;
        #endregion

        #region define values
        /// <summary>
        /// The four built-in blends are loaded once per control; the click handlers and the
        /// editor-closing handler assign these same objects to currentColorBlend.
        /// </summary>
        ColorBlend olympusColorBlend = ColorBlends.GetOlympusColorBlend();
        ColorBlend inderColorBlend = ColorBlends.GetInderColorBlend();
        ColorBlend acsColorBlend = ColorBlends.GetAcsColorBlend();
        ColorBlend greyColorBlend = ColorBlends.GetGreyColorBlend();
        /// <summary>
        /// Blend behind the slider gradient and the ColorMap property; replaced by style clicks,
        /// editor previews and the editor's closing choice.
        /// </summary>
        ColorBlend currentColorBlend;
        /// <summary>
        /// One dialog shared by threshold and opacity entry; its Location is set before each
        /// ShowDialog.
        /// </summary>
        InputValueForm inputDialog = new InputValueForm();
        /// <summary>
        /// Scale labels; the lower ones are always drawn black, while the upper ones and 100 switch
        /// to white with the grey style, see DrawThOpScale.
        /// </summary>
        int[] thopLowerValues = new int[5] { 10, 20, 30, 40, 50 };
        int[] thopUpperValues = new int[7] { 60, 65, 70, 75, 80, 85, 90 };
        #endregion

        #region states
        /// <summary>
        /// Set by DeactivateEvents; while true, mouse and menu handlers return without acting,
        /// though editor callbacks and painting still run.
        /// </summary>
        bool isFreezed;
        /// <summary>
        /// Decides, when only the threshold is enabled, between the color-map gradient and a plain
        /// gold fill of the threshold column.
        /// </summary>
        ColorType colorType;
        ColorMapStyle colorMapStyle = ColorMapStyle.Acs;
        /// <summary>
        /// Enabled flags gate hit-testing, hover feedback, double-click entry and the cursor
        /// colors.
        /// </summary>
        bool thresholdEnabled;
        bool opacityEnabled;
        /// <summary>
        /// Only Up makes the defect marker draggable and drawn as a filled bar; any value other
        /// than None enables the hover cursor.
        /// </summary>
        DefectThresholdType defectThresholdType;
        /// <summary>
        /// Threshold and opacity each keep two values: actual is the stored value used when the
        /// slider is next enabled, visible is the one shown and reported. ActivateThreshold and
        /// ActivateOpacity copy actual into visible; DeactivateOpacity copies visible back and
        /// zeroes it.
        /// </summary>
        int actualThreshold;
        int actualOpacity;
        int visibleThreshold;
        int visibleOpacity;
        /// <summary>
        /// The defect threshold has one value, updated while dragging and read back through
        /// ThresholdDefect.
        /// </summary>
        int actualThresholdDefect;
        /// <summary>
        /// Pixel y positions inside ThOpSliderArea; they must be recomputed from values whenever
        /// the area height changes, which AdjustSizes does.
        /// </summary>
        int thresholdCursorPosition;
        int opacityCursorPosition;
        int thresholdDefectUpCursorPosition;
        /// <summary>
        /// True while the modeless editor is open; it blocks the context menu, so the editor item
        /// cannot be reached a second time meanwhile.
        /// </summary>
        bool isEditorOpened;
        /// <summary>
        /// Drag flags are set by MouseDown, acted on by MouseMove and cleared by MouseUp or a
        /// double-click.
        /// </summary>
        bool isDraggingThreshold;
        bool isDraggingOpacity;
        bool isDraggingThresholdDefect;
        #endregion

        public ThresholdOpacityControl()
        {
            InitializeComponent();
            // Built after InitializeComponent; the menu holds only the built-in and editor items
            // until LoadUserColorMaps rebuilds it.
            InitializeContextMenu();
            
            // Manual placement lets the double-click handler put the dialog at the click point
            // before each ShowDialog.
            inputDialog.StartPosition = FormStartPosition.Manual;
            // Makes the client area as large as the dialog's current outer size.
            inputDialog.ClientSize = inputDialog.Size;

            // Starts with the blend whose menu item InitializeContextMenu creates checked.
            currentColorBlend = inderColorBlend;
            // Value 0 maps to the bottom of the scale; AdjustSizes below recomputes the same
            // positions from visibleThreshold and visibleOpacity, both still 0.
            thresholdCursorPosition = ConvertThOpValueToCursorPosition(0);
            opacityCursorPosition = ConvertThOpValueToCursorPosition(0);

            AdjustSizes();
        }

        /// <summary>
        /// Must be called by the owner: ensures the color table folder exists, scans it for .clt
        /// files and rebuilds the menu. Calling it again only adds maps whose names are new.
        /// </summary>
        public void LoadUserColorMaps()
        {
            ExternalDataHelper.CheckColorTablePath();

            FindColorMaps();
            FillColorMaps();
        }

        #region context menu

        /// <summary>
        /// Creates the built-in and editor items once; FillColorMapsSystem and FillColorMapsEdit
        /// re-add these same objects on every rebuild, so their Click handlers are wired only here.
        /// The second item starts checked to match the initial blend.
        /// </summary>
        protected void InitializeContextMenu()
        {
            this.ColorMapStyleSelection = new System.Windows.Forms.ContextMenuStrip();
            this.OlympusStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.InderStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.AcsStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.GreyStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.StyleEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.ColorMapStyleSelection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OlympusStyle,
            this.InderStyle,
            this.AcsStyle,
            this.GreyStyle,
            this.StyleEditor});
            this.ColorMapStyleSelection.Name = "ColorMapStyleSelection";
            this.ColorMapStyleSelection.Size = new System.Drawing.Size(123, 114);
            // 
            // OlympusStyle
            // 
            this.OlympusStyle.CheckOnClick = true;
            this.OlympusStyle.Image = global::ViewerControls.Properties.Resources.OlympusStyle;
            this.OlympusStyle.Name = "OlympusStyle";
            this.OlympusStyle.Size = new System.Drawing.Size(122, 22);
            this.OlympusStyle.Text = "Olympus";
            this.OlympusStyle.Click += new System.EventHandler(this.OlympusStyle_Click);
            // 
            // InderStyle
            // 
            this.InderStyle.Checked = true;
            this.InderStyle.CheckOnClick = true;
            this.InderStyle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.InderStyle.Image = global::ViewerControls.Properties.Resources.InderStyle;
            this.InderStyle.Name = "InderStyle";
            this.InderStyle.Size = new System.Drawing.Size(122, 22);
            this.InderStyle.Text = "Inder";
            this.InderStyle.Click += new System.EventHandler(this.InderStyle_Click);
            // 
            // AcsStyle
            // 
            this.AcsStyle.CheckOnClick = true;
            this.AcsStyle.Image = global::ViewerControls.Properties.Resources.A1040JALBETOR40;
            this.AcsStyle.Name = "AcsStyle";
            this.AcsStyle.Size = new System.Drawing.Size(122, 22);
            this.AcsStyle.Text = "ACS";
            this.AcsStyle.Click += new System.EventHandler(this.AcsStyle_Click);
            // 
            // GreyStyle
            // 
            this.GreyStyle.CheckOnClick = true;
            this.GreyStyle.Image = global::ViewerControls.Properties.Resources.GrayScaleStyle;
            this.GreyStyle.Name = "GreyStyle";
            this.GreyStyle.Size = new System.Drawing.Size(122, 22);
            this.GreyStyle.Text = "Grey";
            this.GreyStyle.Click += new System.EventHandler(this.GreyStyle_Click);
            // 
            // StyleEditor
            // 
            this.StyleEditor.Name = "StyleEditor";
            this.StyleEditor.Size = new System.Drawing.Size(122, 22);
            this.StyleEditor.Text = "Editor";
            this.StyleEditor.Click += new System.EventHandler(this.StyleEditor_Click);
        }

        #endregion

        #region activation of events
        /// <summary>
        /// Clears the freeze flag so mouse and menu handlers act again; counterpart of
        /// DeactivateEvents.
        /// </summary>
        public void ActivateEvents()
        {
            isFreezed = false;
        }

        public void DeactivateEvents()
        {
            isFreezed = true;
        }
        #endregion

        #region props

        /// <summary>
        /// The setter stores the value that ActivateThreshold shows when the threshold goes from
        /// disabled to enabled and does not move the cursor; the getter returns the shown value. So
        /// a value takes effect when set after Reset and before one of the Activate...mode methods.
        /// </summary>
        public int Threshold
        {
            get { return visibleThreshold; }
            set { actualThreshold = value; }
        }

        /// <summary>
        /// Same split as Threshold; DeactivateOpacity also writes the shown value back into the
        /// stored one.
        /// </summary>
        public int Opacity
        {
            get { return visibleOpacity; }
            set { actualOpacity = value; }
        }

        /// <summary>
        /// Unlike Threshold and Opacity, reads and writes one field; the marker position follows
        /// only at the next ActivateDefectUpMode or resize.
        /// </summary>
        public int ThresholdDefect
        {
            get { return actualThresholdDefect; }
            set { actualThresholdDefect = value; }
        }

        /// <summary>
        /// Usable scale length in pixels. Example: an area 214 pixels high gives 214 - 14 = 200.
        /// </summary>
        private int ThOpHeight
        {
            get { return ThOpSliderArea.Height - 2 * CursorMargin; }
        }

        /// <summary>
        /// Maps 0..100 to pixels with 100 at the top. With ThOpHeight 200: value 0 gives 7 + 200 -
        /// 0 = 207, value 30 gives 7 + 200 - 60 = 147, value 100 gives 7. Values outside 0..100
        /// land outside the scale.
        /// </summary>
        private int ConvertThOpValueToCursorPosition(int value)
        {
            return CursorMargin + ThOpHeight - (int)((ThOpHeight / 100.0f) * (float)value);
        }

        /// <summary>
        /// Inverse of the mapping above, truncating toward zero. With ThOpHeight 200: position 147
        /// gives 100 - (int)(0.5 * 140) = 30; clamped positions 7..207 yield 100..0.
        /// </summary>
        private int ConvertThOpCursorPositionToValue(int cursorPosition)
        {
            return 100 - (int)(100.0f / (float)ThOpHeight * (float)(cursorPosition - CursorMargin));
        }

        #endregion

        #region events
        /// <summary>
        /// Raised by style clicks, editor previews, and the editor closing when it reports a
        /// modification.
        /// </summary>
        public event Action<ColorMapStyle> ColorMapStyleChangedEvent;
        /// <summary>
        /// The bool is true for intermediate values while a cursor is dragged and false for the
        /// final value on mouse-up or double-click entry.
        /// </summary>
        public event Action<int, bool> ThresholdChangedEvent;
        public event Action<int, bool> OpacityChangedEvent;
        public event Action<int, bool> DefectThresholdChangedEvent;
        #endregion

        #region colorStyles

        /// <summary>
        /// Pairs a loaded blend with the menu item that selects it.
        /// </summary>
        private class UserColorMap
        {
            public ColorBlend colorMap;
            public ToolStripMenuItem colorStyle;
        }

        /// <summary>
        /// Keyed by the name CLThelper.GetName returns; the same string is the menu item's Name,
        /// which UserStyle_Click uses as the lookup key.
        /// </summary>
        Dictionary<string, UserColorMap> userColorMaps = new Dictionary<string, UserColorMap>();

        /// <summary>
        /// Suppressed while the editor is open.
        /// </summary>
        private void ShowColorMapSelection(Point p)
        {
            if (!isEditorOpened)
            {
                ColorMapStyleSelection.Show(p);
            }
        }

        /// <summary>
        /// Names already present are skipped, so a rescan keeps the earlier blend for a name even
        /// if its file changed; files for which ReadCB returns null get no entry.
        /// </summary>
        private void FindColorMaps()
        {
            string path = ExternalDataHelper.ColorTablePath;
            // A missing folder leaves the dictionary unchanged.
            if (Directory.Exists(path))
            {
                string[] colorMapFiles = Directory.GetFiles(path, "*.clt");
                foreach (string file in colorMapFiles)
                {
                    string name = CLThelper.GetName(file);
                    
                    if (!userColorMaps.ContainsKey(name))
                    {
                        ColorBlend cb = CLThelper.ReadCB(file);
                        
                        if (cb != null)
                        {
                            ToolStripMenuItem stripMenu = new ToolStripMenuItem();
                            stripMenu.Checked = false;
                            stripMenu.CheckOnClick = true;
                            stripMenu.Name = name;
                            stripMenu.Size = new System.Drawing.Size(152, 22);
                            stripMenu.Text = name;
                            // Every user item shares this handler, which tells them apart by Name.
                            stripMenu.Click += new EventHandler(UserStyle_Click);
                            userColorMaps.Add(name, new UserColorMap { colorMap = cb, colorStyle = stripMenu });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing also removes the user and editor items; the rebuilt order is built-ins,
        /// separator, user items, a second separator if any, editor.
        /// </summary>
        private void FillColorMapsSystem()
        {
            ColorMapStyleSelection.Items.Clear();
            ColorMapStyleSelection.Items.AddRange(new ToolStripItem[] { OlympusStyle, InderStyle, AcsStyle, GreyStyle });
            ColorMapStyleSelection.Items.Add(new ToolStripSeparator());
        }

        private void FillColorMapsUser()
        {
            bool some = false;
            foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
            {
                ColorMapStyleSelection.Items.Add(pair.Value.colorStyle);
                some = true;
            }
            // The second separator appears only when at least one user map exists, so the editor
            // item follows just one separator when there are none.
            if (some)
            {
                ColorMapStyleSelection.Items.Add(new ToolStripSeparator());
            }
        }

        private void FillColorMapsEdit()
        {
            ColorMapStyleSelection.Items.Add(StyleEditor);
        }

        private void FillColorMaps()
        {
            FillColorMapsSystem();
            FillColorMapsUser();
            FillColorMapsEdit();
        }

        /// <summary>
        /// Each style handler sets Checked explicitly on every style item, so the clicked one ends
        /// checked even if CheckOnClick just toggled it off, and every other one, user items
        /// included, ends unchecked. Then style and blend change, listeners are told and the
        /// control repaints.
        /// </summary>
        private void OlympusStyle_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                OlympusStyle.Checked = true;
                InderStyle.Checked = false;
                AcsStyle.Checked = false;
                GreyStyle.Checked = false;
                foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
                {
                    pair.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Olympus;
                currentColorBlend = olympusColorBlend;

                ColorMapStyleChangedEvent(ColorMapStyle.Olympus);

                this.Refresh();
            }
        }

        private void InderStyle_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                OlympusStyle.Checked = false;
                InderStyle.Checked = true;
                AcsStyle.Checked = false;
                GreyStyle.Checked = false;
                foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
                {
                    pair.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Inder;
                currentColorBlend = inderColorBlend;

                ColorMapStyleChangedEvent(ColorMapStyle.Inder);

                this.Refresh();
            }
        }

        private void AcsStyle_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                OlympusStyle.Checked = false;
                InderStyle.Checked = false;
                AcsStyle.Checked = true;
                GreyStyle.Checked = false;
                foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
                {
                    pair.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Acs;
                currentColorBlend = acsColorBlend;

                ColorMapStyleChangedEvent(ColorMapStyle.Acs);

                this.Refresh();
            }
        }

        private void GreyStyle_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                OlympusStyle.Checked = false;
                InderStyle.Checked = false;
                AcsStyle.Checked = false;
                GreyStyle.Checked = true;
                foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
                {
                    pair.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Grey;
                currentColorBlend = greyColorBlend;

                ColorMapStyleChangedEvent(ColorMapStyle.Grey);

                this.Refresh();
            }
        }

        private void UserStyle_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                // Name is the dictionary key given in FindColorMaps.
                string colorMapName =(sender as ToolStripItem).Name;
                OlympusStyle.Checked = false;
                InderStyle.Checked = false;
                AcsStyle.Checked = false;
                GreyStyle.Checked = false;
                foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
                {
                    // Checks only the clicked user item.
                    pair.Value.colorStyle.Checked = (pair.Key == colorMapName);
                }

                colorMapStyle = ColorMapStyle.User;
                currentColorBlend = userColorMaps[colorMapName].colorMap;

                ColorMapStyleChangedEvent(ColorMapStyle.User);

                this.Refresh();
            }
        }

        /// <summary>
        /// Opens a modeless editor listing the built-in blends and the user maps with their current
        /// check state; isEditorOpened stays true until the editor reports closing.
        /// </summary>
        private void StyleEditor_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                isEditorOpened = true;
                
                // Style becomes User before anything is chosen in the editor; previews report User
                // as well.
                colorMapStyle = ColorMapStyle.User;
                colorDialog = new ColorTableForm();
                colorDialog.AddCTdefined(OlympusStyle.Text, olympusColorBlend, OlympusStyle.Checked);
                colorDialog.AddCTdefined(InderStyle.Text, inderColorBlend, InderStyle.Checked);
                colorDialog.AddCTdefined(AcsStyle.Text, acsColorBlend, AcsStyle.Checked);
                colorDialog.AddCTdefined(GreyStyle.Text, greyColorBlend, GreyStyle.Checked);
                foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
                {
                    colorDialog.AddCTsystem(pair.Key, pair.Value.colorMap, pair.Value.colorStyle.Checked);
                }
                colorDialog.ColorTableChangingEvent += colorDialog_ColorTableChanging;
                colorDialog.EditorClosingEvent += colorDialog_EditorClosing;
                // Show rather than ShowDialog: the control keeps running and receives live
                // ColorTableChanging calls.
                colorDialog.Show();
            }
        }

        /// <summary>
        /// Live preview: the editor's current table becomes the gradient at once, without touching
        /// menu checks.
        /// </summary>
        void colorDialog_ColorTableChanging()
        {
            currentColorBlend = colorDialog.ColorTable;
            
            ColorMapStyleChangedEvent(ColorMapStyle.User);
            
            this.Refresh();
        }

        /// <summary>
        /// Rebuilds the menu, then selects the item matching colorTableName: a built-in item by its
        /// Text when isPredefined, otherwise the user map with that key. If nothing matches, no
        /// item is checked and colorMapStyle and currentColorBlend keep their last values, which
        /// may be the editor's preview.
        /// </summary>
        void colorDialog_EditorClosing(string colorTableName, bool isPredefined, bool isModified)
        {
            isEditorOpened = false;

            // The rescan picks up maps newly saved in the editor before the name lookup below.
            FindColorMaps();
            FillColorMaps();
            OlympusStyle.Checked = false;
            InderStyle.Checked = false;
            AcsStyle.Checked = false;
            GreyStyle.Checked = false;
            StyleEditor.Checked = false;
            foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
            {
                pair.Value.colorStyle.Checked = false;
            }

            if (isPredefined)
            {
                // Separate comparisons against each item's Text; only an item whose Text equals
                // the name is selected.
                if (colorTableName == OlympusStyle.Text)
                {
                    OlympusStyle.Checked = true;
                    colorMapStyle = ColorMapStyle.Olympus;
                    currentColorBlend = olympusColorBlend;
                }
                if (colorTableName == InderStyle.Text)
                {
                    InderStyle.Checked = true;
                    colorMapStyle = ColorMapStyle.Inder;
                    currentColorBlend = inderColorBlend;
                }
                if (colorTableName == AcsStyle.Text)
                {
                    AcsStyle.Checked = true;
                    colorMapStyle = ColorMapStyle.Acs;
                    currentColorBlend = acsColorBlend;
                }
                if (colorTableName == GreyStyle.Text)
                {
                    GreyStyle.Checked = true;
                    colorMapStyle = ColorMapStyle.Grey;
                    currentColorBlend = greyColorBlend;
                }
            }
            else
            {
                foreach (KeyValuePair<string, UserColorMap> pair in userColorMaps)
                {
                    if (pair.Key == colorTableName)
                    {
                        pair.Value.colorStyle.Checked = true;
                        colorMapStyle = ColorMapStyle.User;
                        currentColorBlend = pair.Value.colorMap;
                        break;
                    }
                }
            }

            // Without a modification no event is raised and no repaint happens. With one, the
            // control repaints first and then reports whichever style was chosen above.
            if (isModified)
            {
                this.Refresh();
                ColorMapStyleChangedEvent(colorMapStyle);
            }
        }

        #endregion

        #region thi & opa
        /// <summary>
        /// Clamps y into the scale. With an area 214 pixels high: y = 3 gives 7, y = 250 gives 207,
        /// y = 100 stays 100.
        /// </summary>
        private int AdjustThOpCursorPosition(int y)
        {
            if (y < CursorMargin)
            {
                return CursorMargin;
            }
            if (y > ThOpSliderArea.Height - CursorMargin)
            {
                return ThOpSliderArea.Height - CursorMargin;
            }
            return y;
        }

        #region mouseEvents

        /// <summary>
        /// A left click hit-tests a 9-pixel band around each cursor within its column, in the order
        /// threshold, opacity, defect, and starts at most one drag. For Width 130 the columns are:
        /// defect x &lt; 30, threshold 30 &lt; x &lt; 70, opacity x &gt; 90. Any other button opens
        /// the style menu.
        /// </summary>
        private void ThOpSliderArea_MouseDown(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if 
                        ((e.Y > thresholdCursorPosition - 5) && 
                        (e.Y < thresholdCursorPosition + 5) && 
                        (e.X > 30) && 
                        (e.X < ThOpSliderArea.Width / 2 + 15 - 10) && 
                        (thresholdEnabled))
                    {
                        isDraggingThreshold = true;

                        return;
                    }

                    if
                        ((e.Y > opacityCursorPosition - 5) && 
                        (e.Y < opacityCursorPosition + 5) && 
                        (e.X > ThOpSliderArea.Width / 2 + 15 + 10) && 
                        opacityEnabled)
                    {
                        isDraggingOpacity = true;

                        return;
                    }

                    // A hit on the defect band ends the handler, but only the Up type starts a
                    // drag.
                    if
                        ((e.Y > thresholdDefectUpCursorPosition - 5) && 
                        (e.Y < thresholdDefectUpCursorPosition + 5) && 
                        (e.X < 30))
                    {
                        if (defectThresholdType == DefectThresholdType.Up)
                        {
                            isDraggingThresholdDefect = true;
                        }

                        return;
                    }
                }
                else
                {
                    // ShowColorMapSelection ignores this while the editor is open.
                    ShowColorMapSelection(this.PointToScreen(e.Location));
                }
            }
        }

        /// <summary>
        /// While dragging, clamps y, converts it to a value, raises the change event with true and
        /// repaints; only the first active drag flag is handled per move. Otherwise it repeats the
        /// MouseDown hit-tests to show a resize cursor over a grabbable cursor.
        /// </summary>
        private void ThOpSliderArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (isDraggingThreshold)
                {
                    thresholdCursorPosition = AdjustThOpCursorPosition(e.Y);
                    visibleThreshold = ConvertThOpCursorPositionToValue(thresholdCursorPosition);
                    ThresholdChangedEvent(visibleThreshold, true);

                    this.Refresh();

                    return;
                }

                if (isDraggingOpacity)
                {
                    opacityCursorPosition = AdjustThOpCursorPosition(e.Y);
                    visibleOpacity = ConvertThOpCursorPositionToValue(opacityCursorPosition);
                    OpacityChangedEvent(visibleOpacity, true);

                    this.Refresh();

                    return;
                }

                if (isDraggingThresholdDefect)
                {
                    thresholdDefectUpCursorPosition = AdjustThOpCursorPosition(e.Y);
                    actualThresholdDefect = ConvertThOpCursorPositionToValue(thresholdDefectUpCursorPosition);
                    DefectThresholdChangedEvent(actualThresholdDefect, true);
                    
                    this.Refresh();

                    return;
                }

                if 
                    ((e.Y > thresholdCursorPosition - 5) && 
                    (e.Y < thresholdCursorPosition + 5) && 
                    (e.X > 30) && 
                    (e.X < ThOpSliderArea.Width / 2 + 15 - 10) && 
                    thresholdEnabled)
                {
                    this.Cursor = Cursors.SizeNS;

                    return;
                }

                if 
                    ((e.Y > opacityCursorPosition - 5) && 
                    (e.Y < opacityCursorPosition + 5) && 
                    (e.X > ThOpSliderArea.Width / 2 + 15 + 10) && 
                    opacityEnabled)
                {
                    this.Cursor = Cursors.SizeNS;

                    return;
                }

                // The hover check accepts any defect type except None.
                if 
                    ((e.Y > thresholdDefectUpCursorPosition - 5) && 
                    (e.Y < thresholdDefectUpCursorPosition + 5) && 
                    (e.X < 30) && 
                    (defectThresholdType != DefectThresholdType.None))
                {
                    this.Cursor = Cursors.SizeNS;
                    
                    return;
                }

                // Falls back to the default pointer whenever the mouse is over none of the bands.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reports the final value with false for whichever drag was active; a release without a
        /// drag raises nothing.
        /// </summary>
        private void ThOpSliderArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (isDraggingThreshold)
                {
                    isDraggingThreshold = false;

                    ThresholdChangedEvent(visibleThreshold, false);
                }

                if (isDraggingOpacity)
                {
                    isDraggingOpacity = false;

                    OpacityChangedEvent(visibleOpacity, false);
                }

                if (isDraggingThresholdDefect)
                {
                    isDraggingThresholdDefect = false;

                    DefectThresholdChangedEvent(actualThresholdDefect, false);
                }
            }
        }

        /// <summary>
        /// Either column opens the value dialog: at the click for threshold, and one dialog width
        /// to the left for opacity, so its right edge is at the click. On OK the entered value
        /// replaces the shown value and cursor and is reported with false. The drag flag is cleared
        /// afterwards because the double-click's second MouseDown may already have started a drag.
        /// </summary>
        private void ThOpSliderArea_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if ((30 < e.X) && (e.X < ThOpSliderArea.Width / 2 + 15 - 10) && thresholdEnabled)
                {
                    inputDialog.Location = this.PointToScreen(new Point(e.X, e.Y));
                    inputDialog.ShowDialog();
                    if (inputDialog.DialogResult == DialogResult.OK)
                    {
                        // The stored actualThreshold is left unchanged; only the shown value
                        // moves.
                        visibleThreshold = (int)inputDialog.input.Value;
                        thresholdCursorPosition = ConvertThOpValueToCursorPosition(visibleThreshold);

                        ThresholdChangedEvent(visibleThreshold, false);

                        this.Refresh();
                    }

                    isDraggingThreshold = false;
                }

                if ((e.X > ThOpSliderArea.Width / 2 + 15 + 10) && opacityEnabled)
                {
                    inputDialog.Location = this.PointToScreen(new Point(e.X - inputDialog.Width, e.Y));
                    inputDialog.ShowDialog();
                    if (inputDialog.DialogResult == DialogResult.OK)
                    {
                        visibleOpacity = (int)inputDialog.input.Value;
                        opacityCursorPosition = ConvertThOpValueToCursorPosition(visibleOpacity);

                        OpacityChangedEvent(visibleOpacity, false);

                        this.Refresh();
                    }

                    isDraggingOpacity = false;
                }
            }
        }

        #endregion

        #region painting


        /// <summary>
        /// Disabled cursors are filled light grey with grey labels, enabled ones dark grey with
        /// black labels.
        /// </summary>
        private SolidBrush cursorFillBrush(bool enabled)
        {
            if (!enabled) return lightgrayBrush;
            return darkgrayBrush;
        }

        private SolidBrush cursorLabelBrush(bool enabled)
        {
            if (!enabled) return grayBrush;
            return blackBrush;
        }

        /// <summary>
        /// With the grey style, cursors in the upper half (y below Height / 2) get a white border;
        /// every other case uses black.
        /// </summary>
        private Pen cursorBorderPen(bool positionMoreThanHalf)
        {
            if (colorMapStyle == ColorMapStyle.Grey && positionMoreThanHalf)
            {
                return whiteBorderPen;
            }
            else
            {
                return blackBorderPen;
            }
        }

        private Pen scalePen
        {
            get
            {
                if (colorMapStyle == ColorMapStyle.Grey)
                {
                    return whiteScalePen;
                }
                else
                {
                    return blackScalePen;
                }
            }
        }

        /// <summary>
        /// Paints the margins grey, then one of three layouts: a full-width gradient when opacity
        /// is on; a grey opacity column plus a gradient or gold threshold column when only the
        /// threshold is on; all grey when both are off.
        /// </summary>
        private void DrawThOpBackground(Graphics gr)
        {
            gr.FillRectangle(lightgrayBrush, new Rectangle(0, 0, ThOpSliderArea.Width, CursorMargin));
            gr.FillRectangle(lightgrayBrush, new Rectangle(0, ThOpSliderArea.Height - CursorMargin, ThOpSliderArea.Width, CursorMargin));


            Rectangle thopToOpacityArea = new Rectangle(0, CursorMargin, ThOpSliderArea.Width, ThOpHeight);
            Rectangle thopArea = new Rectangle(0, CursorMargin, ThOpSliderArea.Width / 2 + 15 + 10, ThOpHeight);
            Rectangle opacityArea = new Rectangle(ThOpSliderArea.Width / 2 + 15 + 10, CursorMargin, ThOpSliderArea.Width / 2 - 15 - 10, ThOpHeight);
            Point p1 = new Point(ThOpSliderArea.Width / 2, ThOpSliderArea.Height);
            Point p2 = new Point(ThOpSliderArea.Width / 2, 0);
            // The gradient runs from the bottom edge to the top, so blend position 0 is drawn at
            // the bottom; the two White end colors are replaced by InterpolationColors before use.
            LinearGradientBrush thopToOpacityAreaBrush = new LinearGradientBrush(p1, p2, Color.White, Color.White);

            // Bar from the top of the scale down to the defect marker, 30 pixels wide, covering
            // the defect column.
            Rectangle actualDefectThresholdArea = new Rectangle(0, CursorMargin, 30, thresholdDefectUpCursorPosition - CursorMargin);

            if (opacityEnabled)
            {
                thopToOpacityAreaBrush.InterpolationColors = currentColorBlend;
                gr.FillRectangle(thopToOpacityAreaBrush, thopToOpacityArea);
            }
            else if (thresholdEnabled)
            {
                gr.FillRectangle(lightgrayBrush, opacityArea);
                
                switch (colorType)
                {
                    case ColorType.ColorStyle:
                        
                        thopToOpacityAreaBrush.InterpolationColors = currentColorBlend;
                        gr.FillRectangle(thopToOpacityAreaBrush, thopArea);

                        if (defectThresholdType == DefectThresholdType.Up)
                        {
                            // At the top position the bar would have zero height, so a line marks
                            // the marker instead.
                            if (thresholdDefectUpCursorPosition == CursorMargin)
                            {
                                gr.DrawLine(blackScalePen, 0, CursorMargin, 30, CursorMargin);
                            }
                            else 
                            {
                                gr.FillRectangle(blackBrush, actualDefectThresholdArea);
                            }
                        }

                        break;

                    case ColorType.ISOcolor:
                        gr.FillRectangle(goldBrush, thopArea);
                        break;
                }
            }
            else
            {
                gr.FillRectangle(lightgrayBrush, thopToOpacityArea);
            }
        }

        /// <summary>
        /// Draws the two column edges at Width / 2 + 5 and Width / 2 + 25 (70 and 90 for Width 130)
        /// and places labels between them, each raised 5 pixels to center on its value. The
        /// three-digit 100 label starts 3 pixels further left than the others.
        /// </summary>
        private void DrawThOpScale(Graphics gr)
        {
            gr.DrawLine(scalePen, new Point(ThOpSliderArea.Width / 2 + 15 - 10, CursorMargin), new Point(ThOpSliderArea.Width / 2 + 15 - 10, ThOpSliderArea.Height - CursorMargin));
            gr.DrawLine(scalePen, new Point(ThOpSliderArea.Width / 2 + 15 + 10, CursorMargin), new Point(ThOpSliderArea.Width / 2 + 15 + 10, ThOpSliderArea.Height - CursorMargin));

            SolidBrush lowUpBrush = (colorMapStyle == ColorMapStyle.Grey) ? whiteBrush : blackBrush;


            for (int cnt = 0; cnt < thopLowerValues.GetLength(0); ++cnt)
            {
                gr.DrawString(thopLowerValues[cnt].ToString(), labelFont, blackBrush, new Point(ThOpSliderArea.Width / 2 + 15 - 8, ConvertThOpValueToCursorPosition(thopLowerValues[cnt]) - 5));
            }
            for (int cnt = 0; cnt < thopUpperValues.GetLength(0); ++cnt)
            {
                gr.DrawString(thopUpperValues[cnt].ToString(), labelFont, lowUpBrush, new Point(ThOpSliderArea.Width / 2 + 15 - 8, ConvertThOpValueToCursorPosition(thopUpperValues[cnt]) - 5));
            }
            gr.DrawString("100", labelFont, lowUpBrush, new Point(ThOpSliderArea.Width / 2 + 15 - 11, ConvertThOpValueToCursorPosition(100) - 5));
        }

        /// <summary>
        /// Five-point arrow whose tip touches the left scale line at the threshold position, with a
        /// body from x = 35 to 7 pixels left of the tip, reaching CursorMargin above and below; the
        /// value is written over it.
        /// </summary>
        private void DrawThCursor(Graphics gr)
        {
            GraphicsPath path = new GraphicsPath();
            Point[] ps = new Point[5];
            ps[0] = new Point(ThOpSliderArea.Width / 2 + 15 - 10, thresholdCursorPosition);
            ps[1] = new Point(ThOpSliderArea.Width / 2 + 15 - 17, thresholdCursorPosition - CursorMargin);
            ps[2] = new Point(35, thresholdCursorPosition - CursorMargin);
            ps[3] = new Point(35, thresholdCursorPosition + CursorMargin);
            ps[4] = new Point(ThOpSliderArea.Width / 2 + 15 - 17, thresholdCursorPosition + CursorMargin);
            path.AddPolygon(ps);

            gr.FillPath(cursorFillBrush(thresholdEnabled), path);
            gr.DrawPath(cursorBorderPen(thresholdCursorPosition < ThOpSliderArea.Height / 2), path);

            gr.DrawString(visibleThreshold.ToString(), cursorFont, cursorLabelBrush(thresholdEnabled), new Point(35, thresholdCursorPosition - 8));
        }

        private void DrawOpCursor(Graphics gr)
        {

            GraphicsPath path = new GraphicsPath();
            Point[] ps = new Point[5];
            ps[0] = new Point(ThOpSliderArea.Width / 2 + 15 + 10, opacityCursorPosition);
            // Mirrors the threshold arrow on the opacity column; its top and bottom y are clamped
            // to 0 and the area height.
            ps[1] = new Point(ThOpSliderArea.Width / 2 + 15 + 17, Math.Max(opacityCursorPosition - 7, 0));
            ps[2] = new Point(ThOpSliderArea.Width - 5, Math.Max(opacityCursorPosition - 7, 0));
            ps[3] = new Point(ThOpSliderArea.Width - 5, Math.Min(opacityCursorPosition + 7, ThOpSliderArea.Height));
            ps[4] = new Point(ThOpSliderArea.Width / 2 + 15 + 17, Math.Min(opacityCursorPosition + 7, ThOpSliderArea.Height));
            path.AddPolygon(ps);

            gr.FillPath(cursorFillBrush(opacityEnabled), path);
            gr.DrawPath(cursorBorderPen(opacityCursorPosition < ThOpSliderArea.Height / 2), path);

            gr.DrawString(visibleOpacity.ToString(), cursorFont, cursorLabelBrush(opacityEnabled), new Point(ThOpSliderArea.Width / 2 + 15 + 16, opacityCursorPosition - 8));
        }

        /// <summary>
        /// Background first, then scale and labels, then both cursors on top. Both cursors are
        /// always drawn; disabled ones use the grey brushes.
        /// </summary>
        private void ThOpSliderArea_Paint(object sender, PaintEventArgs e)
        {
            DrawThOpBackground(e.Graphics);
            DrawThOpScale(e.Graphics);
            DrawThCursor(e.Graphics); 
            DrawOpCursor(e.Graphics);
        }

        /// <summary>
        /// Brushes, pens and fonts are created once per control and reused by every paint.
        /// </summary>
        SolidBrush whiteBrush = new SolidBrush(Color.White);
        SolidBrush blackBrush = new SolidBrush(Color.Black);
        SolidBrush blackTransBrush = new SolidBrush(Color.FromArgb(100, Color.Black));

        SolidBrush lightgrayBrush = new SolidBrush(Color.LightGray);
        SolidBrush grayBrush = new SolidBrush(Color.Gray);
        SolidBrush darkgrayBrush = new SolidBrush(Color.DarkGray);
        SolidBrush goldBrush = new SolidBrush(Color.Gold);

        Pen whiteBorderPen = new Pen(Color.White);
        Pen blackBorderPen = new Pen(Color.Black);

        Pen whiteScalePen = new Pen(Color.White, 2.0f);
        Pen blackScalePen = new Pen(Color.Black, 2.0f);

        Font cursorFont = new Font("Tahoma", 13.3f, FontStyle.Bold, GraphicsUnit.Pixel);
        Font labelFont = new Font("Tahoma", 10.67f, FontStyle.Regular, GraphicsUnit.Pixel);

        #endregion
        #endregion
        #region sizes

        /// <summary>
        /// Recomputes pixel positions from the shown values after a height change and repaints; the
        /// defect marker follows only in Up mode.
        /// </summary>
        private void AdjustSizes()
        {
            thresholdCursorPosition = ConvertThOpValueToCursorPosition(visibleThreshold);
            opacityCursorPosition = ConvertThOpValueToCursorPosition(visibleOpacity);
            if (defectThresholdType == DefectThresholdType.Up)
            {
                thresholdDefectUpCursorPosition = ConvertThOpValueToCursorPosition(actualThresholdDefect);
            }
            this.Refresh();
        }

        private void ThresholdOpacityGainControl_SizeChanged(object sender, EventArgs e)
        {
            AdjustSizes();
        }

        /// <summary>
        /// Only the most recently opened editor is updated.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            if (colorDialog != null)
            {
                colorDialog.UpdateGuiLanguage();
            }
        }

        #endregion

        #region states

        /// <summary>
        /// Disables both sliders and zeroes shown and stored values and the defect value, moving
        /// both cursors to the bottom. The defect marker's pixel position is recomputed by the next
        /// ActivateDefectUpMode.
        /// </summary>
        public void Reset()
        {
            thresholdEnabled = false;
            opacityEnabled = false;

            visibleThreshold = 0;
            actualThreshold = 0;
            thresholdCursorPosition = ConvertThOpValueToCursorPosition(0);

            visibleOpacity = 0;
            actualOpacity = 0;
            opacityCursorPosition = ConvertThOpValueToCursorPosition(0);

            actualThresholdDefect = 0;
            defectThresholdType = DefectThresholdType.None;

            Refresh();
        }

        /// <summary>
        /// MIP and T3D modes set the same state: color gradient, both sliders enabled, defect
        /// marker off.
        /// </summary>
        public void ActivateMIPmode()
        {
            colorType = ColorType.ColorStyle;

            DeactivateDefectThreshold();
            // ActivateThreshold and ActivateOpacity act only when the slider was disabled, so
            // repeating a mode keeps the current values.
            ActivateThreshold();
            ActivateOpacity();

            this.Refresh();
        }

        public void ActivateT3Dmode()
        {
            colorType = ColorType.ColorStyle;

            DeactivateDefectThreshold();
            ActivateThreshold();
            ActivateOpacity();

            this.Refresh();
        }

        /// <summary>
        /// ISO mode: gold threshold column, and opacity disabled with its shown value saved.
        /// </summary>
        public void ActivateISOmode()
        {
            colorType = ColorType.ISOcolor;

            DeactivateDefectThreshold();
            ActivateThreshold();
            DeactivateOpacity();

            this.Refresh();
        }

        /// <summary>
        /// Enables the threshold, places the defect marker from actualThresholdDefect, then
        /// disables opacity.
        /// </summary>
        public void ActivateDefectUpMode()
        {
            colorType = ColorType.ColorStyle;

            ActivateThreshold();
            ActivateDefectThreshold(DefectThresholdType.Up);
            DeactivateOpacity();

            this.Refresh();
        }

        /// <summary>
        /// Only the Up type has a marker position to compute.
        /// </summary>
        private void ActivateDefectThreshold(DefectThresholdType type)
        {
            defectThresholdType = type;
            if (defectThresholdType == DefectThresholdType.Up)
            {
                thresholdDefectUpCursorPosition = ConvertThOpValueToCursorPosition(actualThresholdDefect);
            }
        }

        private void DeactivateDefectThreshold()
        {
            if (defectThresholdType != DefectThresholdType.None)
            {
                defectThresholdType = DefectThresholdType.None;
            }
        }

        private void ActivateThreshold()
        {
            if (!thresholdEnabled)
            {
                thresholdEnabled = true;
                thresholdCursorPosition = ConvertThOpValueToCursorPosition(actualThreshold);
                visibleThreshold = actualThreshold;
            }
        }

        private void ActivateOpacity()
        {
            if (!opacityEnabled)
            {
                opacityEnabled = true;
                opacityCursorPosition = ConvertThOpValueToCursorPosition(actualOpacity);
                visibleOpacity = actualOpacity;
            }
        }

        /// <summary>
        /// Saves the shown opacity as the stored value before zeroing it, so the next
        /// ActivateOpacity restores it.
        /// </summary>
        private void DeactivateOpacity()
        {
            if (opacityEnabled)
            {
                opacityEnabled = false;
                opacityCursorPosition = ConvertThOpValueToCursorPosition(0);
                actualOpacity = visibleOpacity;
                visibleOpacity = 0;
            }
        }

        #endregion

        #region color maps ISO

        /// <summary>
        /// Selects the style without raising ColorMapStyleChangedEvent; no repaint happens here.
        /// </summary>
        public void SetColorMapStyleInder()
        {
            colorMapStyle = ColorMapStyle.Inder;

            OlympusStyle.Checked = false;
            InderStyle.Checked = true;
            GreyStyle.Checked = false;
            AcsStyle.Checked = false;
            StyleEditor.Checked = false;

            currentColorBlend = inderColorBlend;
        }

        public void SetColorMapStyleAcs()
        {
            colorMapStyle = ColorMapStyle.Acs;

            OlympusStyle.Checked = false;
            InderStyle.Checked = false;
            GreyStyle.Checked = false;
            AcsStyle.Checked = true;
            StyleEditor.Checked = false;

            currentColorBlend = acsColorBlend;
        }

        /// <summary>
        /// Builds a new N×4 array on each call from the current blend: column 0 is the stop
        /// position scaled to 0..100 and truncated (0.5 gives 50), columns 1 to 3 are R, G and B,
        /// and alpha is not included.
        /// </summary>
        public byte[,] ColorMap
        {
            get
            {
                byte[,] colorMap = new byte[currentColorBlend.Colors.Length, 4];
                for (int i = 0; i < currentColorBlend.Colors.Length; ++i)
                {
                    colorMap[i, 0] = (byte)(currentColorBlend.Positions[i] * 100.0f);
                    colorMap[i, 1] = currentColorBlend.Colors[i].R;
                    colorMap[i, 2] = currentColorBlend.Colors[i].G;
                    colorMap[i, 3] = currentColorBlend.Colors[i].B;
                }
                return colorMap;
            }
        }

        #endregion
    }
}
