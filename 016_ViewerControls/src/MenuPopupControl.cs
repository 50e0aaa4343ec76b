/*
 * Builds the main menu's popup as two docked panels: a fixed-width command column and a
 * recent-files area that fills the rest. Owners pass recent-file buttons to AddRecentButtons, and
 * SetConcrete or SetMetal choose the About image.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ViewerControls
{
    /// <summary>
    /// Content of the main menu's popup: the file commands on the left, the recent files on the
    /// right. MenuControl attaches the buttons' Click handlers and sets their texts.
    /// </summary>
    public class MenuPopupControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public MenuPopupControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the recent-file buttons under the label, first slot at the top. Docked controls
        /// stack in reverse order of adding, so they are added last slot first and the label
        /// after them.
        /// </summary>
        public void AddRecentButtons(List<Button> recentButtons)
        {
            // Buttons from an earlier call are never removed, so each call adds to the ones
            // already there; an empty list leaves only the label.
            RecentPanel.Controls.Remove(RecentDocumentsLabel);
            for (int i = recentButtons.Count - 1; i >= 0; i--)
            {
                RecentPanel.Controls.Add(recentButtons[i]);
            }
            RecentPanel.Controls.Add(RecentDocumentsLabel);
        }

        /// <summary>
        /// Only the About image depends on the product type. The designer starts with the concrete
        /// image, so SetConcrete matters only after SetMetal.
        /// </summary>
        public void SetConcrete()
        {
            AboutButton.Image = Properties.Resources.MenuAboutConcrete;
        }

        public void SetMetal()
        {
            AboutButton.Image = Properties.Resources.MenuAboutMetal;
        }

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
            this.CommandPanel = new System.Windows.Forms.Panel();
            this.ExitButton = new System.Windows.Forms.Button();
            this.AboutButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.OpenButton = new System.Windows.Forms.Button();
            this.RecentPanel = new System.Windows.Forms.Panel();
            this.RecentDocumentsLabel = new System.Windows.Forms.Label();
            this.CommandPanel.SuspendLayout();
            this.RecentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CommandPanel
            // 
            this.CommandPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CommandPanel.Controls.Add(this.ExitButton);
            this.CommandPanel.Controls.Add(this.AboutButton);
            this.CommandPanel.Controls.Add(this.CloseButton);
            this.CommandPanel.Controls.Add(this.SaveButton);
            this.CommandPanel.Controls.Add(this.OpenButton);
            this.CommandPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.CommandPanel.Location = new System.Drawing.Point(0, 0);
            this.CommandPanel.Name = "CommandPanel";
            this.CommandPanel.Size = new System.Drawing.Size(150, 200);
            this.CommandPanel.TabIndex = 0;
            // 
            // OpenButton
            // 
            this.OpenButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.OpenButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.OpenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OpenButton.Image = global::ViewerControls.Properties.Resources.MenuOpen;
            this.OpenButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.OpenButton.Location = new System.Drawing.Point(0, 0);
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new System.Drawing.Size(148, 40);
            this.OpenButton.TabIndex = 0;
            this.OpenButton.Text = "Open";
            this.OpenButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.OpenButton.UseVisualStyleBackColor = true;
            // 
            // SaveButton
            // 
            this.SaveButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.SaveButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveButton.Image = global::ViewerControls.Properties.Resources.MenuSave;
            this.SaveButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SaveButton.Location = new System.Drawing.Point(0, 40);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(148, 40);
            this.SaveButton.TabIndex = 1;
            this.SaveButton.Text = "Save";
            this.SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.SaveButton.UseVisualStyleBackColor = true;
            // 
            // CloseButton
            // 
            this.CloseButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.CloseButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CloseButton.Image = global::ViewerControls.Properties.Resources.MenuClose;
            this.CloseButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.CloseButton.Location = new System.Drawing.Point(0, 80);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(148, 40);
            this.CloseButton.TabIndex = 2;
            this.CloseButton.Text = "Close";
            this.CloseButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.CloseButton.UseVisualStyleBackColor = true;
            // 
            // AboutButton
            // 
            this.AboutButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.AboutButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.AboutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AboutButton.Image = global::ViewerControls.Properties.Resources.MenuAboutConcrete;
            this.AboutButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AboutButton.Location = new System.Drawing.Point(0, 120);
            this.AboutButton.Name = "AboutButton";
            this.AboutButton.Size = new System.Drawing.Size(148, 40);
            this.AboutButton.TabIndex = 3;
            this.AboutButton.Text = "About";
            this.AboutButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.AboutButton.UseVisualStyleBackColor = true;
            // 
            // ExitButton
            // 
            this.ExitButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.ExitButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ExitButton.Image = global::ViewerControls.Properties.Resources.MenuExit;
            this.ExitButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ExitButton.Location = new System.Drawing.Point(0, 160);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(148, 40);
            this.ExitButton.TabIndex = 4;
            this.ExitButton.Text = "Exit";
            this.ExitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ExitButton.UseVisualStyleBackColor = true;
            // 
            // RecentPanel
            // 
            this.RecentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RecentPanel.Controls.Add(this.RecentDocumentsLabel);
            this.RecentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RecentPanel.Location = new System.Drawing.Point(150, 0);
            this.RecentPanel.Name = "RecentPanel";
            this.RecentPanel.Size = new System.Drawing.Size(150, 200);
            this.RecentPanel.TabIndex = 1;
            // 
            // RecentDocumentsLabel
            // 
            this.RecentDocumentsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.RecentDocumentsLabel.Location = new System.Drawing.Point(0, 0);
            this.RecentDocumentsLabel.Name = "RecentDocumentsLabel";
            this.RecentDocumentsLabel.Size = new System.Drawing.Size(148, 22);
            this.RecentDocumentsLabel.TabIndex = 0;
            this.RecentDocumentsLabel.Text = "Recent Files";
            this.RecentDocumentsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MenuPopupControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.RecentPanel);
            this.Controls.Add(this.CommandPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "MenuPopupControl";
            this.Size = new System.Drawing.Size(300, 200);
            this.CommandPanel.ResumeLayout(false);
            this.RecentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Docked left at 150 px. Its buttons are added Exit first and Open last, so with top
        /// docking Open ends up at the top.
        /// </summary>
        private System.Windows.Forms.Panel CommandPanel;
        /// <summary>
        /// Fill-docked, so it takes whatever width the control has beyond the command column.
        /// </summary>
        private System.Windows.Forms.Panel RecentPanel;
        /// <summary>
        /// The menu's commands; MenuControl wires their clicks.
        /// </summary>
        public System.Windows.Forms.Button OpenButton;
        public System.Windows.Forms.Button SaveButton;
        public System.Windows.Forms.Button CloseButton;
        public System.Windows.Forms.Button AboutButton;
        public System.Windows.Forms.Button ExitButton;
        /// <summary>
        /// Heading over the recent-file buttons.
        /// </summary>
        public System.Windows.Forms.Label RecentDocumentsLabel;
        #endregion
    }
}
