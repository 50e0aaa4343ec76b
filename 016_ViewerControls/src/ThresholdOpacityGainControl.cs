/*
 * Draws and drives a vertical slider control with two panels: a 0–100 scale carrying a threshold
 * cursor, an opacity cursor and an optional defect bar over a colour gradient, and a gain scale
 * from -10 to 60. Mouse handlers hit-test the cursors, turn pixel positions into values and back
 * through the Convert* helpers, repaint, and raise the matching change event with a flag telling
 * whether a drag is still running. The Activate*Mode methods decide which cursors are live and how
 * the background is filled, while each cursor keeps a stored actual value and a shown visible
 * value. A context menu and a modeless colour table editor choose the gradient from four built-in
 * blends or .clt files found on disk, and ColorMap exports the chosen blend as bytes.
 * DeactivateEvents freezes mouse and menu input until ActivateEvents is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Dictionary;
using Dictionary.Languages.Unit;

namespace ViewerControls
{
    public partial class ThresholdOpacityGainControl : UserControl
    {
        // Context Menu
        private ContextMenuStrip ColorMapStyleSelection;
        /// <summary>
        /// Built-in style items; their Text is also the name handed to the editor and compared
        /// again when the editor closes.
        /// </summary>
        private ToolStripMenuItem OlympusStyle;
        private ToolStripMenuItem InderStyle;
        private ToolStripMenuItem AcsStyle;
        private ToolStripMenuItem GreyStyle;
        /// <summary>
        /// Opens the colour table editor; FillColorMaps always appends it last, after the
        /// separators.
        /// </summary>
        private ToolStripMenuItem StyleEditor;

        // Color Table Editor
        private ColorTableForm colorDialog;

        // Inputbox
        private InputValueForm inputDialog = new InputValueForm();

        // Scales
        private int CursorMargin = 7;
        // Threshold and Opacity Scale
        private int[] thopLowerValues = new int[] { 10, 20, 30, 40, 50 };
        /// <summary>
        /// Tick labels of the 0–100 scale, split so the upper group and the 100 label can be drawn
        /// white under the Grey style while the lower group stays black.
        /// </summary>
        private int[] thopUpperValues = new int[] { 60, 65, 70, 75, 80, 85, 90 };
        // Gain Scale
        private int[] gainValues = new int[] { 0, 10, 20, 30, 40, 50, 60 };
        /// <summary>
        /// Gain range is negGain..posGain, -10..60 here, i.e. 70 units over the gain scale height;
        /// gainValues labels only 0 to 60, so the band below the 0 mark holds the negative values.
        /// </summary>
        private int posGain = 60;
        private int negGain = -10;

        // Colorblends
        private ColorBlend currentColorBlend;

        /// <summary>
        /// Built-in blends, created once per control; the same objects are passed to the editor and
        /// assigned to the gradient brush.
        /// </summary>
        private ColorBlend olympusColorBlend = ColorBlends.GetOlympusColorBlend();
        private ColorBlend inderColorBlend = ColorBlends.GetInderColorBlend();
        private ColorBlend acsColorBlend = ColorBlends.GetAcsColorBlend();
        private ColorBlend greyColorBlend = ColorBlends.GetGreyColorBlend();

        /// <summary>
        /// Selected style; Grey switches the scale lines, the upper labels and upper-half cursor
        /// borders to white, and this value is what a closed editor reports.
        /// </summary>
        private ColorMapStyle colorMapStyle = ColorMapStyle.Acs;

        // User colormaps
        private class UserColorMap
        {
            /// <summary>
            /// Blend read from the .clt file; the dictionary key and the menu item's Name both hold
            /// the table name that UserStyle_Click looks up.
            /// </summary>
            public ColorBlend colorMap;
            /// <summary>
            /// Menu item created for this map in FindColorMaps; the same item is re-added to the
            /// menu by each FillColorMaps.
            /// </summary>
            public ToolStripMenuItem colorStyle;
        }

        // User colormaps
        private Dictionary<string, UserColorMap> userColorMaps = new Dictionary<string, UserColorMap>();

        // Slider Brushes and Colors
        private SolidBrush whiteBrush = new SolidBrush(Color.White);
        private SolidBrush blackBrush = new SolidBrush(Color.Black);
        private SolidBrush blackTransBrush = new SolidBrush(Color.FromArgb(100, Color.Black));
        private SolidBrush lightgrayBrush = new SolidBrush(Color.LightGray);
        private SolidBrush grayBrush = new SolidBrush(Color.Gray);
        private SolidBrush darkgrayBrush = new SolidBrush(Color.DarkGray);
        private SolidBrush goldBrush = new SolidBrush(Color.Gold);
        private Pen whiteBorderPen = new Pen(Color.White);
        private Pen blackBorderPen = new Pen(Color.Black);
        private Pen whiteScalePen = new Pen(Color.White, 2);
        private Pen blackScalePen = new Pen(Color.Black, 2);
        /// <summary>
        /// Sizes are in pixels, so cursor and scale text keep the same pixel height at any DPI.
        /// </summary>
        private Font cursorFont = new Font("Tahoma", 13.3f, FontStyle.Bold, GraphicsUnit.Pixel);
        private Font labelFont = new Font("Tahoma", 10.67f, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// When true, every mouse and menu handler returns without effect; painting, the editor
        /// callbacks and the public setters still work.
        /// </summary>
        private bool isFreezed = false;

        // Features of the cursors
        private ColorType colorType;
        private bool thresholdEnabled = false;
        private bool opacityEnabled = false;
        private bool gainEnabled = false;
        /// <summary>
        /// Up adds a draggable black bar at the left edge of the threshold side; None hides it.
        /// </summary>
        private DefectThresholdType defectThresholdType = DefectThresholdType.None;

        // Actual values of the cursors
        private int actualThreshold = 0;
        /// <summary>
        /// Actual values are what the public setters write and what Deactivate* saves the visible
        /// value into; they reach the visible value and cursor only when the matching Activate*
        /// turns a disabled cursor on.
        /// </summary>
        private int actualOpacity = 0;
        private int actualGain = 0;
        // Visible values of the cursors
        private int visibleThreshold = 0;
        /// <summary>
        /// Visible values are what the cursors show, the getters return and the events carry;
        /// dragging and the input dialog change only these.
        /// </summary>
        private int visibleOpacity = 0;
        private int visibleGain = 0;
        /// <summary>
        /// The defect threshold has one value, written both by its property and by dragging, and
        /// converted to its bar position on activation and resize.
        /// </summary>
        private int actualThresholdDefect = 0;
        // Positions of the cursors
        private int thresholdCursorPosition = 0;
        /// <summary>
        /// Y pixels inside the slider panel; dragging keeps them between CursorMargin and Height -
        /// CursorMargin, and they must be recomputed whenever a value or a panel height changes, as
        /// AdjustSizes does.
        /// </summary>
        private int opacityCursorPosition = 0;
        private int gainCursorPosition = 0;
        private int thresholdDefectUpCursorPosition = 0;

        /// <summary>
        /// Set while the editor window is open; it keeps the right-click menu from appearing, so a
        /// second editor cannot be started from it.
        /// </summary>
        private bool isEditorOpened = false;

        // Mouse actions
        private bool isDraggingThreshold = false;
        /// <summary>
        /// Set by MouseDown on a cursor's hit zone and cleared by MouseUp; while one is set,
        /// MouseMove moves that cursor instead of updating the pointer shape.
        /// </summary>
        private bool isDraggingOpacity = false;
        private bool isDraggingGain = false;
        private bool isDraggingThresholdDefect = false;

        // Events
        public event Action<ColorMapStyle> ColorMapStyleChangedEvent;
        /// <summary>
        /// Change events carry the new value plus true on each drag step, and false on release or
        /// after typed input.
        /// </summary>
        public event Action<int, bool> ThresholdChangedEvent;
        public event Action<int, bool> OpacityChangedEvent;
        public event Action<int, bool> GainChangedEvent;
        public event Action<int, bool> DefectThresholdChangedEvent;


        /// <summary>
        /// InitializeComponent must run first so the panel heights exist for the Convert* calls;
        /// all cursors start at value 0.
        /// </summary>
        public ThresholdOpacityGainControl()
        {
            InitializeComponent();
            InitializeContextMenu();

            // Manual start position lets the double-click handler place the dialog at the click
            // point.
            inputDialog.StartPosition = FormStartPosition.Manual;
            inputDialog.ClientSize = inputDialog.Size;

            // Starts with the Inder blend, matching the menu item that InitializeContextMenu marks
            // as checked.
            currentColorBlend = inderColorBlend;
            thresholdCursorPosition = ConvertThOpValueToCursorPosition(0);
            opacityCursorPosition = ConvertThOpValueToCursorPosition(0);
            gainCursorPosition = ConvertGainValueToCursorPosition(0);
            AdjustSizes();
        }


        /// <summary>
        /// Must be called by the owner to bring user maps into the menu; until then it holds only
        /// the four built-ins and Editor, without separators. It scans the colour table folder and
        /// then rebuilds the whole menu.
        /// </summary>
        public void LoadUserColorMaps()
        {
            ExternalDataHelper.CheckColorTablePath();

            FindColorMaps();
            FillColorMaps();
        }


        /// <summary>
        /// Builds the style menu; only Inder starts checked, the four style items toggle their
        /// check on click before their Click handlers set the final state, and Editor does not
        /// toggle.
        /// </summary>
        protected void InitializeContextMenu()
        {
            this.ColorMapStyleSelection = new System.Windows.Forms.ContextMenuStrip();
            this.OlympusStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.InderStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.AcsStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.GreyStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.StyleEditor = new System.Windows.Forms.ToolStripMenuItem();
            //
            // ColorMapStyleSelection
            //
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


        /// <summary>
        /// Clears the freeze flag set by DeactivateEvents.
        /// </summary>
        public void ActivateEvents()
        {
            isFreezed = false;
        }
        public void DeactivateEvents()
        {
            isFreezed = true;
        }

        /// <summary>
        /// Reads the shown value but writes the stored one, so a set value appears through the
        /// getter only once ActivateThreshold turns a disabled threshold on, for example after
        /// Reset followed by a mode call.
        /// </summary>
        public int Threshold 
        {
            get { return visibleThreshold; }
            set { actualThreshold = value; }
        }

        /// <summary>
        /// Same split as Threshold; a value set while opacity is enabled is overwritten by the
        /// shown value when DeactivateOpacity saves it.
        /// </summary>
        public int Opacity
        {
            get { return visibleOpacity; }
            set { actualOpacity = value; }
        }

        /// <summary>
        /// Same split; DeactivateGain likewise replaces the stored value with the shown one.
        /// </summary>
        public int Gain 
        {
            get { return visibleGain; }
            set { actualGain = value; }
        }

        /// <summary>
        /// Reads and writes the same field; the bar moves to a new value only at the next
        /// ActivateDefectThreshold or resize.
        /// </summary>
        public int ThresholdDefect
        {
            get { return actualThresholdDefect; }
            set { actualThresholdDefect = value; }
        }

        /// <summary>
        /// Usable scale height: panel height minus the two CursorMargin strips, e.g. 582 - 14 = 568
        /// at the designer size.
        /// </summary>
        private int ThOpHeight
        {
            get { return ThOpSliderArea.Height - 2 * CursorMargin; }
        }

        private int GainHeight
        {
            get { return GainSliderArea.Height - 2 * CursorMargin; }
        }

        /// <summary>
        /// Maps 0..100 to y, 100 at the top margin and 0 at the bottom. For a panel 414 pixels
        /// high, ThOpHeight is 400 and value 50 gives 7 + 400 - (int)(4 * 50) = 207.
        /// </summary>
        private int ConvertThOpValueToCursorPosition(int value)
        {
            return CursorMargin + ThOpHeight - (int)((ThOpHeight / 100.0f) * value);
        }

        /// <summary>
        /// Maps -10..60 to y over GainHeight. With GainHeight 560 the step is 560 / 70 = 8 pixels
        /// per unit, so value 0 gives 7 + 560 - 8 * 10 = 487 and value 60 gives 7.
        /// </summary>
        private int ConvertGainValueToCursorPosition(int value)
        {
            return CursorMargin + GainHeight - (int)(((float)GainHeight / GetGainRange()) * (value - negGain));
        }

        /// <summary>
        /// Inverse of the 0..100 mapping, truncated toward zero; with ThOpHeight 400, y = 207 gives
        /// 100 - (int)(0.25 * 200) = 50, and the clamped range 7..407 covers 100 down to 0.
        /// </summary>
        private int ConvertThOpCursorPositionToValue(int cursorPosition)
        {
            return 100 - (int)((100.0f / (ThOpHeight)) * (cursorPosition - CursorMargin));
        }

        /// <summary>
        /// With GainHeight 560, y = 487 gives 60 - (int)(0.125 * 480) = 0; the top margin y = 7
        /// gives 60 and y = 567 gives -10.
        /// </summary>
        private int ConvertGainCursorPositionToValue(int cursorPosition)
        {
            return posGain - (int)((GetGainRange() / (float)GainHeight) * (cursorPosition - CursorMargin));
        }

        /// <summary>
        /// 70 with the current limits; both gain conversions scale by it.
        /// </summary>
        private int GetGainRange()
        {
            return posGain - negGain;
        }

        /// <summary>
        /// Opens the style menu at a screen point unless the editor window is open.
        /// </summary>
        private void ShowColorMapSelection(Point p)
        {
            if (!isEditorOpened) ColorMapStyleSelection.Show(p);
        }

        /// <summary>
        /// Adds one entry per .clt file whose name is not yet in the dictionary and whose blend
        /// reads as non-null. Entries are never removed, and a known name is not read again, so its
        /// blend stays as first loaded. A missing folder leaves the dictionary unchanged.
        /// </summary>
        private void FindColorMaps()
        {
            string path = ExternalDataHelper.ColorTablePath;

            if (Directory.Exists(path))
            {
                string[] allColorMaps = Directory.GetFiles(path, "*.clt");
                foreach (string name in allColorMaps)
                {
                    string colorTableName = CLThelper.GetName(name);
                    if (!userColorMaps.ContainsKey(colorTableName))
                    {
                        ColorBlend blend = CLThelper.ReadCB(name);
                        if (blend != null)
                        {
                            // The item checks itself on click and routes to UserStyle_Click, which
                            // finds the map by this item's Name.
                            ToolStripMenuItem style = new ToolStripMenuItem();
                            style.Checked = false;
                            style.CheckOnClick = true;
                            style.Name = colorTableName;
                            style.Size = new Size(152, 22);
                            style.Text = colorTableName;
                            style.Click += new EventHandler(UserStyle_Click);

                            userColorMaps.Add(colorTableName, new UserColorMap() { colorMap = blend, colorStyle = style });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the whole menu before re-adding the shared built-in items, so repeated rebuilds
        /// do not duplicate them.
        /// </summary>
        private void FillColorMapsSystem()
        {
            ColorMapStyleSelection.Items.Clear();
            ColorMapStyleSelection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.OlympusStyle,
                this.InderStyle,
                this.AcsStyle,
                this.GreyStyle});

            ColorMapStyleSelection.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Appends every user item in dictionary order, plus a closing separator only when there
        /// was at least one.
        /// </summary>
        private void FillColorMapsUser()
        {
            bool loadUserColorMaps = false;
            foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
            {
                ColorMapStyleSelection.Items.Add(userColorMap.Value.colorStyle);
                loadUserColorMaps = true;
            }
            if (loadUserColorMaps)
            {
                ColorMapStyleSelection.Items.Add(new ToolStripSeparator());
            }
        }

        private void FillColorMapsEdit()
        {
            ColorMapStyleSelection.Items.Add(this.StyleEditor);
        }

        /// <summary>
        /// Resulting order: four built-ins, separator, user maps and a separator if any exist, then
        /// Editor.
        /// </summary>
        private void FillColorMaps()
        {
            FillColorMapsSystem();
            FillColorMapsUser();
            FillColorMapsEdit();
        }

        /// <summary>
        /// Style handlers share one pattern: check only the chosen item, uncheck every user item,
        /// switch colorMapStyle and the blend, raise ColorMapStyleChangedEvent, then repaint so the
        /// gradient uses the new blend.
        /// </summary>
        private void OlympusStyle_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                OlympusStyle.Checked = true;
                InderStyle.Checked = false;
                AcsStyle.Checked = false;
                GreyStyle.Checked = false;

                foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
                {
                    userColorMap.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Olympus;

                currentColorBlend = olympusColorBlend;
                ColorMapStyleChangedEvent(ColorMapStyle.Olympus);
                Refresh();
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

                foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
                {
                    userColorMap.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Inder;

                currentColorBlend = inderColorBlend;
                ColorMapStyleChangedEvent(ColorMapStyle.Inder);
                Refresh();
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

                foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
                {
                    userColorMap.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Acs;

                currentColorBlend = acsColorBlend;
                ColorMapStyleChangedEvent(ColorMapStyle.Acs);
                Refresh();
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

                foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
                {
                    userColorMap.Value.colorStyle.Checked = false;
                }

                colorMapStyle = ColorMapStyle.Grey;

                currentColorBlend = greyColorBlend;
                ColorMapStyleChangedEvent(ColorMapStyle.Grey);
                Refresh();
            }
        }

        /// <summary>
        /// Looks up the clicked item's Name in userColorMaps; the loop checks exactly the item
        /// whose key matches and unchecks the rest, and the event reports only User, not which map.
        /// </summary>
        private void UserStyle_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                string name = (sender as ToolStripItem).Name;

                OlympusStyle.Checked = false;
                InderStyle.Checked = false;
                AcsStyle.Checked = false;
                GreyStyle.Checked = false;

                foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
                {
                    userColorMap.Value.colorStyle.Checked = (userColorMap.Key == name);
                }

                colorMapStyle = ColorMapStyle.User;

                currentColorBlend = userColorMaps[name].colorMap;
                ColorMapStyleChangedEvent(ColorMapStyle.User);
                Refresh();
            }
        }

        /// <summary>
        /// Opens a new modeless editor on each click, seeded with the built-ins through
        /// AddCTdefined and the user maps through AddCTsystem, each with its current check state.
        /// colorMapStyle becomes User at once; colorDialog_EditorClosing settles the final style.
        /// </summary>
        private void StyleEditor_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                isEditorOpened = true;
                colorMapStyle = ColorMapStyle.User;

                colorDialog = new ColorTableForm();

                colorDialog.AddCTdefined(this.OlympusStyle.Text, olympusColorBlend, this.OlympusStyle.Checked);
                colorDialog.AddCTdefined(this.InderStyle.Text, inderColorBlend, this.InderStyle.Checked);
                colorDialog.AddCTdefined(this.AcsStyle.Text, acsColorBlend, this.AcsStyle.Checked);
                colorDialog.AddCTdefined(this.GreyStyle.Text, greyColorBlend, this.GreyStyle.Checked);

                foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
                {
                    colorDialog.AddCTsystem(userColorMap.Key, userColorMap.Value.colorMap, userColorMap.Value.colorStyle.Checked);
                }

                // Changing gives a live preview; closing rebuilds the menu and picks the style.
                colorDialog.ColorTableChangingEvent += new Action(colorDialog_ColorTableChanging);
                colorDialog.EditorClosingEvent += new Action<string, bool, bool>(colorDialog_EditorClosing);
                colorDialog.Show();
            }
        }

        /// <summary>
        /// Live preview: takes the editor's current table as the blend, reports User and repaints,
        /// even while events are frozen.
        /// </summary>
        private void colorDialog_ColorTableChanging()
        {
            currentColorBlend = colorDialog.ColorTable;
            ColorMapStyleChangedEvent(ColorMapStyle.User);
            Refresh();
        }

        /// <summary>
        /// Rescans the folder first so a table saved under a new name has a menu item before it is
        /// looked up. Every check is then cleared and only the item whose name equals
        /// colorTableName is checked again, against the built-in Text values when isPredefined and
        /// the user keys otherwise. If nothing matches, no item stays checked and the blend and
        /// style keep the values they had before closing.
        /// </summary>
        private void colorDialog_EditorClosing(string colorTableName, bool isPredefined, bool isModified)
        {
            isEditorOpened = false;

            FindColorMaps();
            FillColorMaps();

            OlympusStyle.Checked = false;
            InderStyle.Checked = false;
            AcsStyle.Checked = false;
            GreyStyle.Checked = false;
            StyleEditor.Checked = false;

            foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
            {
                userColorMap.Value.colorStyle.Checked = false;
            }

            if (isPredefined)
            {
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
                foreach (KeyValuePair<string, UserColorMap> userColorMap in userColorMaps)
                {
                    if (userColorMap.Key == colorTableName)
                    {
                        userColorMap.Value.colorStyle.Checked = true;
                        colorMapStyle = ColorMapStyle.User;
                        currentColorBlend = userColorMap.Value.colorMap;
                    }
                }                
            }

            // Repaints and reports the style only when the editor reports a modification.
            if (isModified)
            {
                Refresh();
                ColorMapStyleChangedEvent(colorMapStyle);
            }
        }

        /// <summary>
        /// Clamps a mouse y to [CursorMargin, Height - CursorMargin], e.g. 7..575 for a 582-pixel
        /// panel, so dragged values stay on the scale.
        /// </summary>
        private int AdjustThOpCursorPosition(int y)
        {
            if (y < CursorMargin) return CursorMargin;
            if (y > ThOpSliderArea.Height - CursorMargin) return ThOpSliderArea.Height - CursorMargin;
            return y;
        }

        private int AdjustGainCursorPosition(int y)
        {
            if (y < CursorMargin) return CursorMargin;
            if (y > GainSliderArea.Height - CursorMargin) return GainSliderArea.Height - CursorMargin;
            return y;
        }

        #region Mouse actions
        /// <summary>
        /// Hit zones span y from cursor - 4 to cursor + 4 (both bounds exclusive) and are split by
        /// x: threshold between 30 and Width/2 + 5, opacity right of Width/2 + 25, the defect bar
        /// left of 30. At the designer width 130 that is 30 &lt; x &lt; 70 and x &gt; 90. Only the
        /// first matching zone is taken.
        /// </summary>
        private void ThOpSliderArea_MouseDown(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (e.Y > thresholdCursorPosition - 5 && e.Y < thresholdCursorPosition + 5 && e.X > 30 && e.X < (((ThOpSliderArea.Width) / 2) + 15 - 10) && thresholdEnabled == true)
                    {
                        isDraggingThreshold = true;
                        return;
                    }
                    else if (e.Y > opacityCursorPosition - 5 && e.Y < opacityCursorPosition + 5 && e.X > (((ThOpSliderArea.Width) / 2) + 15 + 10) && opacityEnabled == true)
                    {
                        isDraggingOpacity = true;
                        return;
                    }
                    else if (e.Y > thresholdDefectUpCursorPosition - 5 && e.Y < thresholdDefectUpCursorPosition + 5 && e.X < 30)
                    {
                        if (this.defectThresholdType == DefectThresholdType.Up)
                        {
                            isDraggingThresholdDefect = true;
                        }
                        return;
                    }
                }
                else
                {
                    // Any button other than left opens the style menu at the click point.
                    ShowColorMapSelection(PointToScreen(e.Location));
                }
            }
        }

        /// <summary>
        /// Gain hit zone is the same 4-pixel band around the cursor, over the full panel width;
        /// other buttons do nothing here.
        /// </summary>
        private void GainSliderArea_MouseDown(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (e.Y > gainCursorPosition - 5 && e.Y < gainCursorPosition + 5 && gainEnabled == true)
                    {
                        isDraggingGain = true;
                    }
                }
            }
        }

        /// <summary>
        /// During a drag the mouse y is clamped, converted to a value, reported with true and
        /// repainted; Refresh repaints at once so the cursor follows the mouse. Without a drag, the
        /// same zones as MouseDown switch the pointer to a vertical resize arrow.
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
                else if (isDraggingOpacity)
                {
                    opacityCursorPosition = AdjustThOpCursorPosition(e.Y);
                    visibleOpacity = ConvertThOpCursorPositionToValue(opacityCursorPosition);
                    OpacityChangedEvent(visibleOpacity, true);
                    this.Refresh();
                    return;
                }
                else if (isDraggingThresholdDefect)
                {
                    thresholdDefectUpCursorPosition = AdjustThOpCursorPosition(e.Y);
                    actualThresholdDefect = ConvertThOpCursorPositionToValue(thresholdDefectUpCursorPosition);
                    DefectThresholdChangedEvent(actualThresholdDefect, true);
                    this.Refresh();
                    return;
                }

                if (e.Y > thresholdCursorPosition - 5 && e.Y < thresholdCursorPosition + 5 && e.X > 30 && e.X < (((ThOpSliderArea.Width) / 2) + 15 - 10) && thresholdEnabled == true)
                {
                    Cursor = Cursors.SizeNS;
                }
                else if (e.Y > opacityCursorPosition - 5 && e.Y < opacityCursorPosition + 5 && e.X > (((ThOpSliderArea.Width) / 2) + 15 + 10) && opacityEnabled == true)
                {
                    Cursor = Cursors.SizeNS;
                }
                else if (e.Y > thresholdDefectUpCursorPosition - 5 && e.Y < thresholdDefectUpCursorPosition + 5 && e.X < 30 && this.defectThresholdType != DefectThresholdType.None)
                {
                    Cursor = Cursors.SizeNS;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void GainSliderArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (isDraggingGain)
                {
                    gainCursorPosition = AdjustGainCursorPosition(e.Y);
                    visibleGain = ConvertGainCursorPositionToValue(gainCursorPosition);
                    GainChangedEvent(visibleGain, true);
                    this.Refresh();
                    return;
                }
                else
                {
                    if (e.Y > gainCursorPosition - 5 && e.Y < gainCursorPosition + 5 && gainEnabled == true)
                    {
                        Cursor = Cursors.SizeNS;
                    }
                    else
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Ends whichever drag is active and reports its last value with false; a release without a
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

        private void GainSliderArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (isDraggingGain)
                {
                    isDraggingGain = false;
                    GainChangedEvent(visibleGain, false);
                }
            }
        }

        /// <summary>
        /// Double-clicking the threshold or opacity zone at any height opens the modal input box;
        /// on OK the typed number becomes the visible value and cursor and is reported once with
        /// false. The drag flag is cleared afterwards because the MouseDown before a double-click
        /// may have started a drag on the cursor.
        /// </summary>
        private void ThOpSliderArea_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                if (30 < e.X && e.X < (((ThOpSliderArea.Width) / 2) + 15 - 10) && thresholdEnabled == true)
                {
                    inputDialog.Location = PointToScreen(new Point(e.X, e.Y));
                    inputDialog.ShowDialog();
                    if (inputDialog.DialogResult == DialogResult.OK)
                    {
                        visibleThreshold = (int)inputDialog.input.Value;
                        thresholdCursorPosition = ConvertThOpValueToCursorPosition(visibleThreshold);
                        ThresholdChangedEvent(visibleThreshold, false);
                        this.Refresh();
                    }
                    isDraggingThreshold = false;
                }
                if (e.X > (((ThOpSliderArea.Width) / 2) + 15 + 10) && opacityEnabled == true)
                {
                    // Shifted left by its own width so the box's right edge sits at the click
                    // point.
                    inputDialog.Location = PointToScreen(new Point(e.X - inputDialog.Width, e.Y));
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

        /// <summary>
        /// Disabled cursors are still drawn, in light grey with grey text, where Deactivate* or
        /// Reset left them.
        /// </summary>
        private SolidBrush cursorFillBrush(bool enabled)
        {
            if (enabled)
            {
                return darkgrayBrush;
            }
            return lightgrayBrush;
        }

        private SolidBrush cursorLabelBrush(bool enabled)
        {
            if (enabled)
            {
                return blackBrush;
            }
            return grayBrush;
        }

        /// <summary>
        /// White border only for the Grey style when the cursor lies in the upper half (y below
        /// Height / 2); black otherwise.
        /// </summary>
        private Pen cursorBorderPen(bool positionMoreThanHalf)
        {
            if ((colorMapStyle == ColorMapStyle.Grey) & positionMoreThanHalf)
            {
                return whiteBorderPen;
            }
            return blackBorderPen;
        }

        private Pen scalePen
        {
            get
            {
                if (colorMapStyle == ColorMapStyle.Grey)
                {
                    return whiteScalePen;
                }
                return blackScalePen;
            }
        }

        #region Rendering
        // Sliders
        private void DrawThOpBackground(Graphics gr)
        {
            // Margin strips above and below the scale are always light grey; the fills below cover
            // only the band between them.
            gr.FillRectangle(lightgrayBrush, new Rectangle(0, 0, ThOpSliderArea.Width, CursorMargin));
            gr.FillRectangle(lightgrayBrush, new Rectangle(0, ThOpSliderArea.Height - CursorMargin, ThOpSliderArea.Width, CursorMargin));

            Rectangle wholeArea = new Rectangle(0, CursorMargin, ThOpSliderArea.Width, ThOpHeight);
            Rectangle leftHalfArea = new Rectangle(0, CursorMargin, (ThOpSliderArea.Width / 2) + 15 + 10, ThOpHeight);
            Rectangle rightHalfArea = new Rectangle((ThOpSliderArea.Width / 2) + 15 + 10, CursorMargin, (ThOpSliderArea.Width / 2) - 15 - 10, ThOpHeight);

            // Gradient runs from the panel bottom up to its top, so blend position 0 is drawn at
            // the bottom and 1 at the top; it spans the full panel height, not only the scale
            // band.
            Point p1 = new Point(ThOpSliderArea.Width / 2, ThOpSliderArea.Height);
            Point p2 = new Point(ThOpSliderArea.Width / 2, 0);
            LinearGradientBrush linGrBrush = new LinearGradientBrush(p1, p2, Color.White, Color.White);

            // Opacity enabled: gradient across the whole width. Threshold only: the right part is
            // grey and the left part gets the gradient or, in ISO mode, plain gold; at width 130
            // the split is x = 90, the opacity scale line. Nothing enabled: all grey.
            if (opacityEnabled)
            {
                linGrBrush.InterpolationColors = currentColorBlend;
                gr.FillRectangle(linGrBrush, wholeArea);
            }
            else if (thresholdEnabled)
            {
                gr.FillRectangle(lightgrayBrush, rightHalfArea);

                switch (colorType)
                {
                    case ColorType.ColorStyle:
                        linGrBrush.InterpolationColors = currentColorBlend;
                        gr.FillRectangle(linGrBrush, leftHalfArea);

                        switch (defectThresholdType)
                        {
                            case DefectThresholdType.Up:
                                // The bar is a black block 30 pixels wide from the top margin down
                                // to the defect cursor; at the top margin it would have zero
                                // height, so a 2-pixel line is drawn instead.
                                if (thresholdDefectUpCursorPosition == CursorMargin)
                                {
                                    gr.DrawLine(blackScalePen, 0, CursorMargin, 30, CursorMargin);
                                }
                                else
                                {
                                    gr.FillRectangle(blackBrush, new Rectangle(0, CursorMargin, 30, thresholdDefectUpCursorPosition - CursorMargin));
                                }
                                break;
                        }
                        break;
                    case ColorType.ISOcolor:
                        gr.FillRectangle(goldBrush, leftHalfArea);
                        break;
                }
            }
            else
            {
                gr.FillRectangle(lightgrayBrush, wholeArea);
            }
        }

        /// <summary>
        /// Dark grey scale band between light grey margins when gain is enabled, light grey
        /// throughout otherwise.
        /// </summary>
        private void DrawGainBackground(Graphics gr)
        {
            Rectangle wholeArea;
            if (gainEnabled)
            {
                wholeArea = new Rectangle(0, CursorMargin, GainSliderArea.Width, GainHeight);
                gr.FillRectangle(darkgrayBrush, wholeArea);
                wholeArea = new Rectangle(0, 0, GainSliderArea.Width, CursorMargin);
                gr.FillRectangle(lightgrayBrush, wholeArea);
                wholeArea = new Rectangle(0, GainSliderArea.Height - CursorMargin, GainSliderArea.Width, CursorMargin);
                gr.FillRectangle(lightgrayBrush, wholeArea);
            }
            else
            {
                wholeArea = new Rectangle(0, 0, GainSliderArea.Width, GainSliderArea.Height);
                gr.FillRectangle(lightgrayBrush, wholeArea);
            }
        }

        /// <summary>
        /// Two vertical lines at Width/2 + 5 and Width/2 + 25 bound the label column; each label
        /// starts 5 pixels above its value's y.
        /// </summary>
        private void DrawThOpScale(Graphics gr)
        {
            // Lines
            gr.DrawLine(scalePen, new Point((ThOpSliderArea.Width / 2) + 15 - 10, CursorMargin), new Point((ThOpSliderArea.Width / 2) + 15 - 10, ThOpSliderArea.Height - CursorMargin));
            gr.DrawLine(scalePen, new Point((ThOpSliderArea.Width / 2) + 15 + 10, CursorMargin), new Point((ThOpSliderArea.Width / 2) + 15 + 10, ThOpSliderArea.Height - CursorMargin));

            // Labels and marks
            SolidBrush upperScaleBrush = (colorMapStyle == ColorMapStyle.Grey) ? whiteBrush : blackBrush;

            for (int i = 0; i < thopLowerValues.GetLength(0); i++)
            {
                gr.DrawString(thopLowerValues[i].ToString(), labelFont, blackBrush, new Point((ThOpSliderArea.Width / 2) + 15 - 8, ConvertThOpValueToCursorPosition(thopLowerValues[i]) - 5));
            }

            for (int i = 0; i < thopUpperValues.GetLength(0); i++)
            {
                gr.DrawString(thopUpperValues[i].ToString(), labelFont, upperScaleBrush, new Point((ThOpSliderArea.Width / 2) + 15 - 8, ConvertThOpValueToCursorPosition(thopUpperValues[i]) - 5));
            }

            // 100 has one more digit and starts 3 pixels further left than the other labels.
            gr.DrawString("100", labelFont, upperScaleBrush, new Point((ThOpSliderArea.Width / 2) + 15 - 11, ConvertThOpValueToCursorPosition(100) - 5));
        }

        private void DrawGainScale(Graphics gr)
        {
            // Lines
            gr.DrawLine(blackScalePen, new Point(GainSliderArea.Width - 16, CursorMargin), new Point(GainSliderArea.Width - 16, GainSliderArea.Height - CursorMargin));

            // Labels and marks
            for (int i = 0; i < gainValues.GetLength(0); i++)
            {
                gr.DrawString(gainValues[i].ToString(), labelFont, blackBrush, new Point(GainSliderArea.Width - 15, ConvertGainValueToCursorPosition(gainValues[i]) - 5));
            }
        }

        // Cursors
        private void DrawThCursor(Graphics gr)
        {
            // Five-point arrow pointing right: its tip touches the left scale line at the cursor y
            // and its body spans x = 35 to Width/2 - 2, 2 * CursorMargin high, with the value
            // printed inside.
            GraphicsPath thCursor = new GraphicsPath();
            Point[] pThCursor = new Point[5];
            pThCursor[0] = new Point((ThOpSliderArea.Width / 2) + 15 - 10, thresholdCursorPosition);
            pThCursor[1] = new Point((ThOpSliderArea.Width / 2) + 15 - 17, thresholdCursorPosition - CursorMargin);
            pThCursor[2] = new Point(35, thresholdCursorPosition - CursorMargin);
            pThCursor[3] = new Point(35, thresholdCursorPosition + CursorMargin);
            pThCursor[4] = new Point((ThOpSliderArea.Width / 2) + 15 - 17, thresholdCursorPosition + CursorMargin);
            thCursor.AddPolygon(pThCursor);

            gr.FillPath(cursorFillBrush(thresholdEnabled), thCursor);
            gr.DrawPath(cursorBorderPen(thresholdCursorPosition < (ThOpSliderArea.Height / 2)), thCursor);
            gr.DrawString(visibleThreshold.ToString(), cursorFont, cursorLabelBrush(thresholdEnabled), new Point(35, thresholdCursorPosition - 8));
        }

        private void DrawOpCursor(Graphics gr)
        {
            // Mirror image pointing left at the right scale line; its corner y values are clamped
            // to the panel.
            GraphicsPath opCursor = new GraphicsPath();
            Point[] pOpCursor = new Point[5];
            pOpCursor[0] = new Point((ThOpSliderArea.Width / 2) + 15 + 10, opacityCursorPosition);
            pOpCursor[1] = new Point((ThOpSliderArea.Width / 2) + 15 + 17, Math.Max(opacityCursorPosition - 7, 0));
            pOpCursor[2] = new Point(ThOpSliderArea.Width - 5, Math.Max(opacityCursorPosition - 7, 0));
            pOpCursor[3] = new Point(ThOpSliderArea.Width - 5, Math.Min(opacityCursorPosition + 7, ThOpSliderArea.Height));
            pOpCursor[4] = new Point((ThOpSliderArea.Width / 2) + 15 + 17, Math.Min(opacityCursorPosition + 7, ThOpSliderArea.Height));
            opCursor.AddPolygon(pOpCursor);

            gr.FillPath(cursorFillBrush(opacityEnabled), opCursor);
            gr.DrawPath(cursorBorderPen(opacityCursorPosition < (ThOpSliderArea.Height / 2)), opCursor);
            gr.DrawString(visibleOpacity.ToString(), cursorFont, cursorLabelBrush(opacityEnabled), new Point((ThOpSliderArea.Width / 2) + 15 + 16, opacityCursorPosition - 8));
        }

        private void DrawGainCursor(Graphics gr)
        {
            GraphicsPath gainCursor = new GraphicsPath();
            Point[] pGainCursor = new Point[5];
            pGainCursor[0] = new Point(GainSliderArea.Width - 16, gainCursorPosition);
            pGainCursor[1] = new Point(GainSliderArea.Width - 23, gainCursorPosition - CursorMargin);
            pGainCursor[2] = new Point(5, gainCursorPosition - CursorMargin);
            pGainCursor[3] = new Point(5, gainCursorPosition + CursorMargin);
            pGainCursor[4] = new Point(GainSliderArea.Width - 23, gainCursorPosition + CursorMargin);
            gainCursor.AddPolygon(pGainCursor);

            gr.FillPath(cursorFillBrush(gainEnabled), gainCursor);
            gr.DrawPath(blackBorderPen, gainCursor);
            gr.DrawString(visibleGain.ToString(), cursorFont, cursorLabelBrush(gainEnabled), new Point(6, gainCursorPosition - 8));
        }

        /// <summary>
        /// Background first, then scale, then cursors, so the cursors are painted over the lines
        /// and labels.
        /// </summary>
        private void ThOpSliderArea_Paint(object sender, PaintEventArgs e)
        {
            DrawThOpBackground(e.Graphics);
            DrawThOpScale(e.Graphics);
            DrawThCursor(e.Graphics);
            DrawOpCursor(e.Graphics);
        }

        private void GainSliderArea_Paint(object sender, PaintEventArgs e)
        {
            DrawGainBackground(e.Graphics);
            DrawGainScale(e.Graphics);
            DrawGainCursor(e.Graphics);
        }
        #endregion

        /// <summary>
        /// Recomputes every cursor position from its visible value because the pixel mapping
        /// depends on the panel heights, then repaints; the defect position is refreshed only when
        /// the Up bar exists. Runs on every SizeChanged and once from the constructor.
        /// </summary>
        private void AdjustSizes()
        {
            thresholdCursorPosition = ConvertThOpValueToCursorPosition(visibleThreshold);
            opacityCursorPosition = ConvertThOpValueToCursorPosition(visibleOpacity);
            gainCursorPosition = ConvertGainValueToCursorPosition(visibleGain);

            if (defectThresholdType == DefectThresholdType.Up)
            {
                thresholdDefectUpCursorPosition = ConvertThOpValueToCursorPosition(actualThresholdDefect);
            }
            Refresh();
        }

        private void ThresholdOpacityGainControl_SizeChanged(object sender, EventArgs e)
        {
            AdjustSizes();
        }

        /// <summary>
        /// Only the gain title follows the language; the other titles keep their designer texts. An
        /// editor created earlier is updated too.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            GainTitelText.Text = GuiResource.dB;
            Refresh();

            if (colorDialog != null) colorDialog.UpdateGuiLanguage();
        }

        /// <summary>
        /// Turns every cursor off and zeroes both actual and visible values, so a later Activate*
        /// starts from 0 unless a setter stores a value first. Colour style and colorType are left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            thresholdEnabled = false;
            opacityEnabled = false;
            gainEnabled = false;

            visibleThreshold = 0;
            actualThreshold = 0;
            thresholdCursorPosition = ConvertThOpValueToCursorPosition(0);

            visibleOpacity = 0;
            actualOpacity = 0;
            opacityCursorPosition = ConvertThOpValueToCursorPosition(0);

            visibleGain = 0;
            actualGain = 0;
            gainCursorPosition = ConvertGainValueToCursorPosition(0);

            actualThresholdDefect = 0;

            defectThresholdType = DefectThresholdType.None;

            Refresh();
        }

        /// <summary>
        /// Modes differ only in which cursors are live and how the background is filled; MIP and
        /// T3D are identical: all three cursors on, no defect bar.
        /// </summary>
        public void ActivateMIPmode()
        {
            colorType = ColorType.ColorStyle;
            DeactivateDefectThreshold();
            ActivateThreshold();
            ActivateOpacity();
            ActivateGain();           
            Refresh();
        }

        public void ActivateT3Dmode()
        {
            colorType = ColorType.ColorStyle;
            DeactivateDefectThreshold();
            ActivateThreshold();
            ActivateOpacity();
            ActivateGain();            
            Refresh();
        }

        /// <summary>
        /// Threshold only, on a gold background; opacity and gain save their shown values and drop
        /// their cursors to 0.
        /// </summary>
        public void ActivateISOmode()
        {
            colorType = ColorType.ISOcolor;
            DeactivateDefectThreshold();
            ActivateThreshold();
            DeactivateOpacity();
            DeactivateGain();            
            Refresh();
        }

        /// <summary>
        /// Threshold and gain plus the defect bar; disabling opacity makes DrawThOpBackground use
        /// the left-side gradient with the bar.
        /// </summary>
        public void ActivateDefectUpMode()
        {
            colorType = ColorType.ColorStyle;
            ActivateThreshold();
            ActivateDefectThreshold(DefectThresholdType.Up);
            DeactivateOpacity();
            ActivateGain();            
            Refresh();
        }

        /// <summary>
        /// Stores the type and places the bar from actualThresholdDefect; None needs no position.
        /// </summary>
        private void ActivateDefectThreshold(DefectThresholdType type)
        {
            defectThresholdType = type;

            switch (defectThresholdType)
            {
                case DefectThresholdType.Up:
                    thresholdDefectUpCursorPosition = ConvertThOpValueToCursorPosition(actualThresholdDefect);
                    break;
            }
        }

        private void DeactivateDefectThreshold()
        {
            if (defectThresholdType != DefectThresholdType.None)
            {
                defectThresholdType = DefectThresholdType.None;
            }
        }

        /// <summary>
        /// Acts only on a disabled-to-enabled change, loading the stored value into the visible
        /// value and cursor; if already enabled, the shown value stays and a stored value is not
        /// applied.
        /// </summary>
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
        /// Saves the shown value into the stored one so a later ActivateOpacity restores it, then
        /// shows 0 at the bottom of the scale.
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

        private void ActivateGain()
        {
            if (!gainEnabled)
            {
                gainEnabled = true;
                gainCursorPosition = ConvertGainValueToCursorPosition(actualGain);
                visibleGain = actualGain;
            }
        }

        /// <summary>
        /// Same save-and-zero as DeactivateOpacity; value 0 puts the gain cursor above the -10
        /// bottom.
        /// </summary>
        private void DeactivateGain()
        {
            if (gainEnabled)
            {
                gainEnabled = false;
                gainCursorPosition = ConvertGainValueToCursorPosition(0);
                actualGain = visibleGain;
                visibleGain = 0;
            }
        }

        /// <summary>
        /// Unlike the menu handlers it raises no event, does not repaint and leaves the user-map
        /// checks as they are.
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
        /// Builds a new array on each read, one row per colour stop: position times 100 truncated
        /// to a byte, then R, G, B; alpha is dropped. A stop at 0.5 with colour (255, 128, 0)
        /// becomes 50, 255, 128, 0.
        /// </summary>
        public byte[,] ColorMap
        {
            get
            {
                byte[,] colorMap = new byte[currentColorBlend.Colors.Length, 4];
                for (int i = 0; i < currentColorBlend.Colors.Length; i++)
                {
                    colorMap[i, 0] = (byte)(currentColorBlend.Positions[i] * 100);
                    colorMap[i, 1] = currentColorBlend.Colors[i].R;
                    colorMap[i, 2] = currentColorBlend.Colors[i].G;
                    colorMap[i, 3] = currentColorBlend.Colors[i].B;
                }
                return colorMap;
            }
        }
    }
}
