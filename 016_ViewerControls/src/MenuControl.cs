/*
 * Provides the application's main menu button, which opens a popup of file commands, along with
 * three quick icons for open, reload and about. It keeps an eight-entry most-recent-first file
 * list plus the last format and folder, read from SettingsHandler in SetDataTypes and written back
 * in Close. Opening a file, either from the dialog or from a recent button, ends in LoadFile.
 * LoadFile updates that state and raises FileLoading. The host does the actual loading, saving,
 * closing and exiting through the events. The host must call SetApplicationType, then
 * SetDataTypes, before using the menu, because both settings and dialog filters depend on them.
 */
namespace ViewerControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Dictionary.Languages;
    using ViewerControls.Properties;


    public partial class MenuControl : UserControl
    {
        #region Construction

        public MenuControl()
        {
            this.InitializeComponent();

            // One button is made per recentFiles slot, so eight in total. Each name ends in its
            // slot index, and RecentButton_MouseClick parses that name back into the index.
            // Renaming the buttons would break the lookup.
            this.RecentButtons = new List<Button>();

            for (var i = 0; i
                            < this.recentFiles.Length; i
                                                       ++)
            {
                var newButton = new Button();
                newButton.Dock = DockStyle.Top;
                newButton.FlatAppearance.BorderColor = SystemColors.Control;
                newButton.FlatStyle = FlatStyle.Flat;
                newButton.Font = new Font("Microsoft Sans Serif", 10.67F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                newButton.Location = new Point(0, 430);
                newButton.Name = "RecentButton" + i;
                newButton.Size = new Size(148, 22);
                newButton.TabIndex = 9;
                newButton.Text = "FileName";
                newButton.TextAlign = ContentAlignment.MiddleLeft;
                newButton.UseVisualStyleBackColor = true;
                newButton.MouseClick += this.RecentButton_MouseClick;

                this.RecentButtons.Add(newButton);
            }

            // The popup panel receives the recent buttons and forwards its command buttons to this
            // control's handlers. Save and Close start disabled until the host calls
            // EnableFileFunctions.
            this.menuContainer = new MenuPopupControl();
            this.menuContainer.AddRecentButtons(this.RecentButtons);
            this.menuContainer.OpenButton.Click += this.OpenButton_Click;
            this.menuContainer.SaveButton.Click += this.SaveButton_Click;
            this.menuContainer.CloseButton.Click += this.CloseButton_Click;
            this.menuContainer.AboutButton.Click += this.AboutButton_Click;
            this.menuContainer.ExitButton.Click += this.ExitButton_Click;
            this.DisableFileFunctions();

            this.popup = new PopupControl(this.menuContainer);
        }

        #endregion

        #region	SetApplicationType

        /// <summary>
        /// The stored type also drives the button images, the settings load and store, and the
        /// About theme. LoadSettings throws for any value other than Concrete or Metal, so this
        /// must be called before SetDataTypes. Any other value leaves the images and popup
        /// untouched.
        /// </summary>
        public void SetApplicationType(ApplicationTypeEnum appType)
        {
            this._appType = appType;
            if (appType
                == ApplicationTypeEnum.Concrete)
            {
                this.IWPictureBox.Image
                    =
                    Resources.IVconcreteButtonNormal;

                this.menuContainer.SetConcrete();
            }
            if (appType
                == ApplicationTypeEnum.Metal)
            {
                this.IWPictureBox.Image = Resources.IVmetalButtonNormal;

                this.menuContainer.SetMetal();
            }
        }

        #endregion

        #region Mouse Events PictureBoxes

        /// <summary>
        /// Moving over the background means the pointer has left the round button, so its normal
        /// image is restored.
        /// </summary>
        private void BGPanel_MouseMove(Object sender, MouseEventArgs e)
        {
            if (this._appType
                == ApplicationTypeEnum.Concrete)
            {
                this.IWPictureBox.Image
                    = Resources.IVconcreteButtonNormal;
            }
            if (this._appType
                == ApplicationTypeEnum.Metal)
            {
                this.IWPictureBox.Image = Resources.IVmetalButtonNormal;
            }
        }

        private void IWPictureBox_MouseMove(Object sender, MouseEventArgs e)
        {
            if (this._appType
                == ApplicationTypeEnum.Concrete)
            {
                this.IWPictureBox.Image
                    =
                    Resources.IVconcreteButtonHover;
            }
            if (this._appType
                == ApplicationTypeEnum.Metal)
            {
                this.IWPictureBox.Image = Resources.IVmetalButtonHover;
            }
        }

        /// <summary>
        /// Press shows the pressed image, release returns to hover, and leaving onto BGPanel
        /// returns to normal.
        /// </summary>
        private void IWPictureBox_MouseDown(Object sender, MouseEventArgs e)
        {
            if (this._appType
                == ApplicationTypeEnum.Concrete)
            {
                this.IWPictureBox.Image
                    =
                    Resources.IVconcreteButtonPressed;
            }
            if (this._appType
                == ApplicationTypeEnum.Metal)
            {
                this.IWPictureBox.Image = Resources.IVmetalButtonPressed;
            }
        }

        private void IWPictureBox_MouseUp(Object sender, MouseEventArgs e)
        {
            if (this._appType
                == ApplicationTypeEnum.Concrete)
            {
                this.IWPictureBox.Image
                    = Resources.IVconcreteButtonHover;
            }
            if (this._appType
                == ApplicationTypeEnum.Metal)
            {
                this.IWPictureBox.Image = Resources.IVmetalButtonHover;
            }
        }

        /// <summary>
        /// Each click toggles the popup, which opens anchored to the button. CloseMenu resets the
        /// flag so the next click opens it again.
        /// </summary>
        private void RalnonoPictureBox_MouseClick(Object sender, MouseEventArgs e)
        {
            this.menuExpanded
                = !this.menuExpanded;

            if (this.menuExpanded)

                this.popup.Show(this.IWPictureBox);
            else
                this.popup.Close();
        }

        protected void CloseMenu()
        {
            this.menuExpanded = false;
            this.popup.Close();
        }

        #endregion

        #region MenuControl

        #region Attributes

        #region static

        /// <summary>
        ///   The Initialisation of the Menu (Position etc.)
        /// </summary>
        private readonly PopupControl popup;

        /// <summary>
        ///   Panel that contains the elements of the menu
        /// </summary>
        private MenuPopupControl menuContainer;

        /// <summary>
        /// Holds the eight buttons in slot order, shared with the popup. UpdateQuickLoad writes
        /// their captions by index.
        /// </summary>
        private List<Button> RecentButtons;

        #endregion

        // file 
        private readonly ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Holds the persisted values between LoadSettings and SaveSettings. The RECENTn,
        /// FILEFORMAT and DATAFOLDER properties are copied to and from the fields below.
        /// </summary>
        private readonly SettingsHandler RegKey = new SettingsHandler();

        #region Attributes

        private ApplicationTypeEnum _appType;

        /// <summary>
        /// Tracks whether the popup is open, so that the main button toggles it.
        /// </summary>
        protected bool menuExpanded;
        private DataTypesSupporting fileTypes;

        /// <summary>
        /// This is the folder of the last loaded file. Both file dialogs start here when it still
        /// exists.
        /// </summary>
        private string dataFolder;

        // file info
        private string fileFormat,
            fileName,
            fileTitel;

        private bool fileTitelWithExtension;

        /// <summary>
        /// These hold the last file actually passed to the host. LoadFile restores fileName and
        /// fileFormat from them when an .scm load is cancelled.
        /// </summary>
        private string loadedFileName,
            loadedFileFormat;

        /// <summary>
        /// Slot 0 is the most recent file. Slots may be null until filled from settings or by
        /// loading files.
        /// </summary>
        private string[] recentFiles = new String[8];

        #endregion

        #endregion

        #region Recent File List

        #region Events

        /// <summary>
        /// Raised at the end of LoadSettings with the stored full-view flag, zero position and
        /// defect size threshold, so the host can apply them. Handlers must be attached before
        /// SetDataTypes.
        /// </summary>
        public event Action<Boolean, ZeroPosition, int>
            RegValuesReadEvent;

        #endregion

        /// <summary>
        /// This persists the recent list, folder, format and the host's current view settings. Call
        /// it on shutdown.
        /// </summary>
        public void Close(GUiDictionary.ActualLanguage language, bool isFull, ZeroPosition zeroPosition,
                          int defectSizeTh)
        {
            this.SaveSettings(language, isFull, zeroPosition, defectSizeTh);
        }

        /// <summary>
        /// ShowLoadDialog and CheckFileFormat read the stored flags, so this must run before the
        /// user can open a file. It then loads the saved settings and fills the recent buttons.
        /// </summary>
        public void SetDataTypes(DataTypesSupporting types)
        {
            this.fileTypes = types;

            ExternalDataHelper.CheckRegValuesPath();

            this.LoadSettings();
            this.UpdateQuickLoad();
        }

        /// <summary>
        ///   get all Info from registry
        /// </summary>
        private void LoadSettings()
        {
            switch (this._appType)
            {
                case ApplicationTypeEnum.Concrete:
                    this.RegKey.LoadRegValuesConcrete();
                    break;

                case ApplicationTypeEnum.Metal:
                    this.RegKey.LoadRegValuesMetal();
                    break;

                default:
                    throw new Exception();
            }
            // The eight stored entries map one to one onto the slots, and their order is kept.
            this.recentFiles[0]
                = this.RegKey.RECENT1;
            this.recentFiles[1]
                = this.RegKey.RECENT2;
            this.recentFiles[2]
                = this.RegKey.RECENT3;
            this.recentFiles[3]
                = this.RegKey.RECENT4;
            this.recentFiles[4]
                = this.RegKey.RECENT5;
            this.recentFiles[5]
                = this.RegKey.RECENT6;
            this.recentFiles[6]
                = this.RegKey.RECENT7;
            this.recentFiles[7]
                = this.RegKey.RECENT8;

            this.fileFormat
                = this.RegKey.FILEFORMAT;
            // The stored format also counts as the loaded format, so a cancelled .scm load falls
            // back to it.
            this.loadedFileFormat = this.fileFormat;
            this.dataFolder
                = this.RegKey.DATAFOLDER;

            if (this.RegValuesReadEvent
                != null)

                this.RegValuesReadEvent(this.RegKey.FULLVIZ, this.RegKey.ZEROPOSITION,
                                        this.RegKey.DEFECTSIZETH);
        }

        /// <summary>
        ///   stores all Info from registry
        /// </summary>
        private void SaveSettings(GUiDictionary.ActualLanguage language, bool isFull, ZeroPosition zeroCenter,
                                  int defectSizeTh)
        {
            // Null slots are skipped, so RegKey keeps whatever it already held for that entry.
            // Language, view mode, zero position and threshold are always written.
            if (this.recentFiles[0]
                != null)

                this.RegKey.RECENT1
                    =
                    this.recentFiles[0];

            if (this.recentFiles[1]
                != null)

                this.RegKey.RECENT2
                    =
                    this.recentFiles[1];

            if (this.recentFiles[2]
                != null)

                this.RegKey.RECENT3
                    =
                    this.recentFiles[2];

            if (this.recentFiles[3]
                != null)

                this.RegKey.RECENT4
                    =
                    this.recentFiles[3];

            if (this.recentFiles[4]
                != null)

                this.RegKey.RECENT5
                    =
                    this.recentFiles[4];

            if (this.recentFiles[5]
                != null)

                this.RegKey.RECENT6
                    =
                    this.recentFiles[5];

            if (this.recentFiles[6]
                != null)

                this.RegKey.RECENT7
                    =
                    this.recentFiles[6];

            if (this.recentFiles[7]
                != null)

                this.RegKey.RECENT8
                    =
                    this.recentFiles[7];

            if (this.fileFormat
                != null)

                this.RegKey.FILEFORMAT
                    =
                    this.fileFormat;

            if (this.dataFolder
                != null)

                this.RegKey.DATAFOLDER
                    =
                    this.dataFolder;

            this.RegKey.LANGUAGE = language;

            this.RegKey.FULLVIZ = isFull;

            this.RegKey.ZEROPOSITION
                = zeroCenter;

            this.RegKey.DEFECTSIZETH
                = defectSizeTh;

            // For any other application type nothing is stored.
            switch (this._appType)
            {
                case ApplicationTypeEnum.Concrete:
                    this.RegKey.StoreRegValuesConcrete();
                    break;

                case ApplicationTypeEnum.Metal:
                    this.RegKey.StoreRegValuesMetal();
                    break;
            }
        }

        #region GetNiceFileName

        /// <summary>
        /// For the listed formats the scan is named after its folder, so "D:\Scans\Bridge\data.lbv"
        /// shows "Bridge". Other files keep their name and extension, so "D:\Scans\a.vlm" shows
        /// "a.vlm". With no separator, LastIndexOf gives -1 and the whole string is returned. This
        /// extension list must match the one used for fileTitelWithExtension in LoadFile.
        /// </summary>
        private string GetNiceFileName(string fullFileName)
        {
            string fileNameOnly;

            var fileExt = Path.GetExtension(fullFileName);
            if (fileExt
                == ".lbv"
                || fileExt
                == ".cfg"
                || fileExt
                == ".mlc"
                || fileExt
                == ".m3d"
                || fileExt
                == ".scm"
                || fileExt
                == ".json")
                fileNameOnly
                    =
                    Path.GetDirectoryName(fullFileName);
            else
                fileNameOnly = fullFileName;


            // The +1 skips the separator itself. When there is no separator, -1 + 1 = 0, so the
            // whole string is kept.
            var index = fileNameOnly.LastIndexOf(Path.DirectorySeparatorChar) + 1;

            return fileNameOnly.Substring(index);
        }

        #endregion

        #region UpdateQuickLoad

        /// <summary>
        /// This stops at the first null slot, so later buttons keep their earlier text, which is
        /// "FileName" at start. An empty entry yields an empty caption, because GetNiceFileName("")
        /// returns "".
        /// </summary>
        private void UpdateQuickLoad()
        {
            for (var i = 0; i
                            < 8; i++)
            {
                var s = this.recentFiles[i];
                if (s
                    == null)
                    return;

                this.RecentButtons[i].Text = this.GetNiceFileName(s);
            }
        }

        #endregion

        #region UpdateRecentFiles

        /// <summary>
        /// Moves fileName to the front and keeps the rest in order. With [A,B,C,D,...] and fileName
        /// C, startInd is 2. The loop copies B into slot 2 and A into slot 1, then C goes into slot
        /// 0, giving [C,A,B,D,...]. A file not in the list keeps startInd 7, so every entry shifts
        /// down and the old slot 7 is dropped. The match is exact and case-sensitive, and null
        /// slots never match.
        /// </summary>
        private void UpdateRecentFiles()
        {
            var startInd = 7;

            for (var i = 0; i
                            < 8; i++)

                if (this.fileName.Equals(this.recentFiles[i]))
                {
                    startInd = i;
                    break;
                }

            for (var i = startInd; i
                                   > 0; i--)

                this.recentFiles[i]
                    = this.recentFiles[i - 1];


            this.recentFiles[0] = this.fileName;
        }

        #endregion

        private void RecentButton_MouseClick(Object sender, MouseEventArgs e)
        {
            this.CloseMenu();

            // The slot index comes from the button name set in the constructor, for example
            // "RecentButton3" gives 3.
            var sInd = int.Parse(((Button)sender).Name.Replace("RecentButton", ""));
            var recentFile = this.recentFiles[sInd];

            // Empty or missing entries are ignored without a message. A null entry passes the
            // first test but fails File.Exists, which returns false for null.
            if (recentFile
                != ""
                && File.Exists(recentFile))
            {
                this.fileName = recentFile;
                this.fileFormat = Path.GetExtension(this.fileName).ToLower();

                this.LoadFile();
            }
        }

        #endregion

        #region StaticStuff

        #region Events

        /// <summary>
        /// The arguments are the display title, the full path, and the chosen .scm scan item, which
        /// is empty for other formats.
        /// </summary>
        public event Action<string, string, string> FileLoading;
        public event Action<string> DataReloading;
        public event Action<string> FileSaving;
        public event Action FileClosing;
        public event Action ApplicationClosing;

        #endregion

        /// <summary>
        /// The Russian release shows no About entries, neither in the menu nor as a quick icon.
        /// </summary>
        public void SetRussianRelease()
        {
            this.QuickAboutPictureBox.Visible = false;
            this.menuContainer.AboutButton.Visible = false;
        }

        #region UpdateGuiLanguage

        public void UpdateGuiLanguage()
        {
            // The old tips are cleared first so that each call replaces the texts instead of
            // adding to them.
            this.toolTip.RemoveAll();
            this.toolTip.SetToolTip(this.QuickLoadPictureBox, Dictionary.Languages.Application.GuiResource.Open);
            this.toolTip.SetToolTip(this.QuickReloadPictureBox, Dictionary.Languages.Application.GuiResource.Reload);
            this.toolTip.SetToolTip(this.QuickAboutPictureBox, Dictionary.Languages.Application.GuiResource.About);

            this.menuContainer.OpenButton.Text = Dictionary.Languages.Application.GuiResource.Open;
            this.menuContainer.SaveButton.Text = Dictionary.Languages.Application.GuiResource.Save;
            this.menuContainer.CloseButton.Text = Dictionary.Languages.Application.GuiResource.Close;
            this.menuContainer.AboutButton.Text = Dictionary.Languages.Application.GuiResource.About;
            this.menuContainer.ExitButton.Text = Dictionary.Languages.Application.GuiResource.Exit;

            this.menuContainer.RecentDocumentsLabel.Text = Dictionary.Languages.Application.GuiResource.RecentFiles;
        }

        #endregion

        /// <summary>
        /// This also re-enables reload, which EnableFileFunctions does not touch. The host calls
        /// this after a load, because LoadFile disables all four.
        /// </summary>
        public void EnableButtons()
        {
            this.IWPictureBox.Enabled = true;
            this.QuickLoadPictureBox.Enabled = true;
            this.QuickReloadPictureBox.Enabled = true;
            this.QuickAboutPictureBox.Enabled = true;
        }

        private void DisableButtons()
        {
            this.IWPictureBox.Enabled = false;
            this.QuickLoadPictureBox.Enabled = false;
            this.QuickReloadPictureBox.Enabled = false;
            this.QuickAboutPictureBox.Enabled = false;
        }

        public void EnableFileFunctions()
        {
            this.menuContainer.CloseButton.Enabled = true;
            this.menuContainer.SaveButton.Enabled = true;
        }

        /// <summary>
        /// This disables the quick reload icon together with Save and Close, so there is nothing to
        /// reload or save until a file is loaded again.
        /// </summary>
        public void DisableFileFunctions()
        {
            this.QuickReloadPictureBox.Enabled = false;


            this.menuContainer.CloseButton.Enabled = false;

            this.menuContainer.SaveButton.Enabled = false;
        }

        #region Open and Save File

        #region OnClick Events

        private void QuickLoadPictureBox_Click(Object sender, EventArgs e)
        {
            this.ShowLoadDialog();
        }

        /// <summary>
        /// An .scm file holds several scans, so the user picks one again. Finding no items or
        /// closing the picker without a choice aborts the reload.
        /// </summary>
        private void QuickReloadPictureBox_Click(Object sender, EventArgs e)
        {
            var scanItem = "";

            if (this.fileFormat
                == ".scm")
            {
                scanItem
                    =
                    this.ShowScanItemsDialog();

                if (scanItem
                    == "")

                    return;
            }

            if (this.DataReloading
                != null)

                this.DataReloading
                    (scanItem);
        }

        private void OpenButton_Click(Object sender, EventArgs e)
        {
            this.CloseMenu();
            this.ShowLoadDialog();
        }

        private void ShowLoadDialog()
        {
            try
            {
                var dlgOpenFile = new OpenFileDialog();
                dlgOpenFile.InitialDirectory
                    = Path.GetPathRoot(Application.StartupPath);
                dlgOpenFile.SupportMultiDottedExtensions
                    = true;

                // The folder of the last loaded file is used instead of the program's drive root while it still exists.
                if (Directory.Exists(this.dataFolder))
                    dlgOpenFile.InitialDirectory = this.dataFolder;


                // filterIndex counts only the enabled types, so it equals each entry's 1-based
                // position in the filter, as FilterIndex expects. With only LBV and MLC enabled
                // and .mlc last used, the filter becomes "JALBETOR [A 1040]|*.lbv|JALBETOR Lite [A
                // 1020]|*.mlc" and FilterIndex is 2.
                var filterIndex = 0;

                var filter = "";

                if (this.fileTypes.VLM)
                {
                    filterIndex++;

                    filter += "|Simple Volume|*.vlm";

                    if (this.fileFormat
                        == ".vlm")
                        dlgOpenFile.FilterIndex = filterIndex;
                }
                if (this.fileTypes.LBV)
                {
                    filterIndex++;

                    filter = filter + "|JALBETOR [A 1040]|*.lbv";

                    if (this.fileFormat
                        == ".lbv")
                        dlgOpenFile.FilterIndex = filterIndex;
                }
                if (this.fileTypes.MLC)
                {
                    filterIndex++;

                    filter = filter + "|JALBETOR Lite [A 1020]|*.mlc";

                    if (this.fileFormat
                        == ".mlc")
                        dlgOpenFile.FilterIndex = filterIndex;
                }
                if (this.fileTypes.M3D)
                {
                    filterIndex++;

                    filter = filter + "|JALBETOR 3D [A 1040]|*.m3d;*.json";

                    if (this.fileFormat
                        == ".m3d"
                        ||
                        this.fileFormat
                        == ".json")

                        dlgOpenFile.FilterIndex = filterIndex;
                }
                if (this.fileTypes.SGR)
                {
                    filterIndex++;

                    filter = filter + "|IntroVisor [A 1550]|*.sgr";

                    if (this.fileFormat
                        == ".sgr")
                        dlgOpenFile.FilterIndex = filterIndex;
                }
                if (this.fileTypes.SCM)
                {
                    filterIndex++;

                    filter = filter + "|Solo [A 1525] / IntroVisor [A 1550]|*.scm";

                    if (this.fileFormat
                        == ".scm")
                        dlgOpenFile.FilterIndex = filterIndex;
                }
                if (this.fileTypes.CFG)
                {
                    filterIndex++;

                    filter = filter + "|Monolith [A 1220]|*.cfg";

                    if (this.fileFormat
                        == ".cfg")
                        dlgOpenFile.FilterIndex = filterIndex;
                }
                if (this.fileTypes.IVV)
                {
                    filterIndex++;

                    filter = filter + "|IntroView Volume|*.ivv";

                    if (this.fileFormat
                        == ".ivv")
                        dlgOpenFile.FilterIndex = filterIndex;
                }


                // Each entry was added with a leading "|". Dropping the first one gives a valid
                // filter. If no type is enabled, the filter stays empty.
                if (filter.Length > 0)

                    filter = filter.Remove(0, 1);

                dlgOpenFile.Filter
                    = filter;

                if (dlgOpenFile.ShowDialog()
                    == DialogResult.OK)
                {
                    this.fileName
                        =
                        dlgOpenFile.FileName;
                    // The extension is lowercased so that "A.LBV" matches ".lbv" in
                    // CheckFileFormat and in the filter selection.
                    this.fileFormat
                        =
                        Path.GetExtension(this.
                                          fileName
                                          ).
                            ToLower();

                    if (this.CheckFileFormat())

                        this.LoadFile();

                    else
                    {
                        var errorWindow
                            = new
                                ErrorForm(
                                    Dictionary.Languages.Messages.
                                        GuiResource
                                        .
                                        FileTypeNotSupported);

                        errorWindow.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        ///   Check, if the format the user selects is allowed
        /// </summary>
        /// <returns> </returns>
        private bool CheckFileFormat()
        {
            // A file is accepted only if its extension is known and its type flag is enabled.
            // ".json" counts under the M3D flag, matching the dialog filter.
            if (this.fileFormat
                == ".vlm"
                && this.fileTypes.VLM)

                return true;

            if (this.fileFormat
                == ".lbv"
                && this.fileTypes.LBV)

                return true;

            if (this.fileFormat
                == ".mlc"
                && this.fileTypes.MLC)

                return true;

            if (
                (this.fileFormat
                 == ".m3d"
                 ||
                 this.fileFormat
                 == ".json")
                && this.fileTypes.M3D)

                return true;

            if (this.fileFormat
                == ".sgr"
                && this.fileTypes.SGR)

                return true;

            if (this.fileFormat
                == ".cfg"
                && this.fileTypes.CFG)

                return true;

            if (this.fileFormat
                == ".ivv"
                && this.fileTypes.IVV)

                return true;

            if (this.fileFormat
                == ".scm"
                && this.fileTypes.SCM)

                return true;

            return
                false;
        }

        private string ShowScanItemsDialog()
        {
            var scanItems = new List<string>();

            // The file is read as text. Each line that splits into exactly four space-separated
            // fields contributes its first field as a scan item. For example, "S1 10 20 30" yields
            // "S1". Double spaces create empty fields and change the count.
            var sr = File.OpenText(this.fileName);

            while (!sr.EndOfStream)
            {
                var curLine = sr.ReadLine().Split(' ');
                if (curLine.Length
                    == 4)
                    scanItems.Add(curLine[0]);
            }

            sr.Close();

            if (scanItems.Count
                == 0)
                return
                    "";

            // With a single item no picker is shown. With several, the picker's SelectedItem is
            // returned, and an empty result makes the callers abort.
            if (scanItems.Count
                == 1)
                return
                    scanItems[0];

            {
                var scanItemsWindow
                    = new ScanItemsSelectionForm();
                scanItemsWindow.
                    SetScanItems
                    (scanItems);
                scanItemsWindow.
                    ShowDialog();

                return
                    scanItemsWindow.
                        SelectedItem
                    ;
            }
        }

        private void LoadFile()
        {
            var scanItem = "";

            if (this.fileFormat
                == ".scm")
            {
                scanItem
                    =
                    this.ShowScanItemsDialog();

                if (scanItem
                    == "")
                {
                    // Cancelling the scan choice leaves the previously loaded file current, so
                    // reload and save still refer to the data on screen.
                    this.fileName = this.loadedFileName;
                    this.fileFormat = this.loadedFileFormat;
                    return;
                }
            }

            // The menu and quick icons stay disabled until the host calls EnableButtons, which
            // stops a second load from starting during this one.
            this.DisableButtons();

            // create recent list
            this.fileFormat
                =
                Path.GetExtension(this.
                                  fileName
                                  ).
                    ToLower();
            this.dataFolder
                =
                Path.GetDirectoryName(this.
                                      fileName);

            this.loadedFileName = this.fileName;
            this.loadedFileFormat = this.fileFormat;

            // The list must be reordered before the buttons are relabelled, so that the new file
            // appears on the first button.
            this.UpdateRecentFiles();
            this.UpdateQuickLoad();

            // show filename in loadPanel
            this.fileTitel
                =
                this.GetNiceFileName(this.
                                     fileName);

            // This is true for formats whose title is the file name, such as "a.vlm".
            // SaveButton_Click then strips the extension and suggests "a". Folder-named formats
            // keep the title as it is.
            this.fileTitelWithExtension
                =
                this.fileFormat
                != ".lbv"
                && this.fileFormat
                != ".cfg"
                && this.fileFormat
                != ".mlc"
                && this.fileFormat
                != ".m3d"
                && this.fileFormat
                != ".json"
                && this.fileFormat
                != ".scm";


            if (this.FileLoading
                != null)

                this.FileLoading
                    (this.fileTitel,
                     this.
                         fileName,
                     scanItem);
        }


        /// <summary>
        ///   Save the current visualized Data to file
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void SaveButton_Click(Object sender, EventArgs e)
        {
            this.CloseMenu();


            var dlg = new SaveFileDialog();
            dlg.SupportMultiDottedExtensions
                = true;

            // Saving always writes the .ivv format, whatever format was loaded. The host receives
            // only the chosen path through FileSaving.
            dlg.Filter = "IntroView Volume|*.ivv";
            if (Directory.Exists(this.dataFolder))
                dlg.InitialDirectory = this.dataFolder;
            else

                dlg.InitialDirectory
                    =
                    Path.GetPathRoot(Application.StartupPath);

            // fileTitel is null before any file has been loaded, so the dialog then opens with no
            // suggested name.
            if (this.fileTitelWithExtension)

                dlg.FileName
                    =
                    Path.
                        GetFileNameWithoutExtension
                        (this.fileTitel);

            else
                dlg.FileName = this.fileTitel;


            if (dlg.ShowDialog()
                != DialogResult.OK)

                return;

            if (this.FileSaving
                != null)

                this.FileSaving
                    (dlg.FileName);
        }

        #endregion

        #region Close File Button

        private void CloseButton_Click(Object sender, EventArgs e)
        {
            this.CloseMenu();

            if (this.FileClosing
                != null)

                this.FileClosing();
        }

        #endregion

        #endregion

        #region Exit Button

        private void ExitButton_Click(Object sender, EventArgs e)
        {
            this.CloseMenu();

            if (this.ApplicationClosing
                != null)

                this.ApplicationClosing();
        }

        #endregion

        #region About

        private void AboutButton_Click(Object sender, EventArgs e)
        {
            this.CloseMenu();

            this.ShowAboutForm();
        }

        private void QuickAboutPictureBox_Click(Object sender, EventArgs e)
        {
            this.ShowAboutForm();
        }

        /// <summary>
        /// The form is themed to match the application type and the current language. It is
        /// disposed once its modal dialog closes.
        /// </summary>
        private void ShowAboutForm()
        {
            var aboutForm = new AboutForm();

            if (this._appType
                == ApplicationTypeEnum.Concrete)

                aboutForm.SetConcrete();

            if (this._appType
                == ApplicationTypeEnum.Metal)

                aboutForm.SetMetal();

            aboutForm.UpdateGuiLanguage();

            aboutForm.ShowDialog();

            aboutForm.Dispose();
        }

        #endregion

        #endregion
    }

    #endregion

    /// <summary>
    /// These flags tell which file types the application accepts. Each flag adds one entry to the
    /// open dialog filter and allows that extension in CheckFileFormat. M3D covers both .m3d and
    /// .json.
    /// </summary>
    public class DataTypesSupporting
    {
        public bool VLM { get; set; }
        public bool LBV { get; set; }
        public bool MLC { get; set; }
        public bool M3D { get; set; }
        public bool SGR { get; set; }
        public bool CFG { get; set; }
        public bool IVV { get; set; }       // Tomo
        public bool SCM { get; set; }
    }
}
