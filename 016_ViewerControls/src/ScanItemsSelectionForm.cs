/*
 * Shows a borderless, top-most form centred on screen whose combo box lists the strings passed to
 * SetScanItems; the caller fills the list, shows the form, and reads SelectedItem after it closes.
 * The OK button only closes the form and sets no DialogResult, so an absent choice shows up as a
 * null SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ViewerControls
{
    public class ScanItemsSelectionForm : Form
    {
        public ScanItemsSelectionForm()
        {
            // The label exists only after InitializeComponent, and this assignment replaces its
            // designer text "Select:" with the localized prompt.
            InitializeComponent();

            ScanItemLabel.Text = DictionaryAdv.Languages.GuiResource.SelectScan;
        }

        public void SetScanItems(List<string> items)
        {

            // Appends rather than replaces, so calling this twice lists every item twice; a null
            // list throws on ToArray.
            ScanItemsComboBox.Items.AddRange(items.ToArray());
        }

        public string SelectedItem
        {
            get
            {
                // Null when nothing has been chosen, because casting a null SelectedItem to string
                // yields null.
                return ((string)ScanItemsComboBox.SelectedItem);
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.MarginPanel = new System.Windows.Forms.Panel();
            this.CenterPanel = new System.Windows.Forms.Panel();
            this.ScanItemsComboBox = new System.Windows.Forms.ComboBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.ScanItemLabel = new System.Windows.Forms.Label();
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
            this.MarginPanel.Size = new System.Drawing.Size(380, 180);
            this.MarginPanel.TabIndex = 0;
            // 
            // CenterPanel
            // 
            this.CenterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CenterPanel.Controls.Add(this.ScanItemsComboBox);
            this.CenterPanel.Controls.Add(this.OKButton);
            this.CenterPanel.Controls.Add(this.ScanItemLabel);
            this.CenterPanel.Location = new System.Drawing.Point(10, 10);
            this.CenterPanel.Name = "CenterPanel";
            this.CenterPanel.Size = new System.Drawing.Size(360, 160);
            this.CenterPanel.TabIndex = 0;
            // 
            // ScanItemsComboBox
            // 
            this.ScanItemsComboBox.FormattingEnabled = true;
            this.ScanItemsComboBox.Location = new System.Drawing.Point(210, 48);
            this.ScanItemsComboBox.Name = "ScanItemsComboBox";
            this.ScanItemsComboBox.Size = new System.Drawing.Size(98, 24);
            this.ScanItemsComboBox.TabIndex = 3;
            // 
            // OKButton
            // 
            this.OKButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.Location = new System.Drawing.Point(250, 125);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(100, 25);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // ScanItemLabel
            // 
            this.ScanItemLabel.Location = new System.Drawing.Point(43, 43);
            this.ScanItemLabel.Name = "ScanItemLabel";
            this.ScanItemLabel.Size = new System.Drawing.Size(161, 30);
            this.ScanItemLabel.TabIndex = 0;
            this.ScanItemLabel.Text = "Select:";
            this.ScanItemLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ScanItemsSelectionForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(380, 180);
            this.Controls.Add(this.MarginPanel);
            this.Font = new System.Drawing.Font("Century Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ScanItemsSelectionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.MarginPanel.ResumeLayout(false);
            this.CenterPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel MarginPanel;
        private System.Windows.Forms.Panel CenterPanel;
        private System.Windows.Forms.Label ScanItemLabel;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.ComboBox ScanItemsComboBox;

        #endregion
    }
}
