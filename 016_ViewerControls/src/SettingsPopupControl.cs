/*
 * Provides a popup panel of settings: language, data compression, zero position and a defect size
 * threshold, each held in the state of its radios, check box or label. Only the language radios
 * have handlers here. Each handler stores the language and raises LanguageChangingEvent, and the
 * CurrentLanguage setter reaches the same handlers by checking a radio. Zero position is read
 * straight from the radios, with no backing field. The two Hide methods shrink the control to cut
 * off its lower panels, so the height set by the last call stands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ViewerControls
{
	public partial class SettingsPopupControl : UserControl
	{
		// ВНИМАНИЕ!!! если поменяешь дизайн формы, то обязательно сделай 
		// так, чтобы контрол отображался полностью (Size)

		ToolTip toolTip = new ToolTip();

		protected int defectSizeThreshold = 0;

		/// <summary>
		/// Sets fixed English tooltips on each icon and its control; UpdateGuiLanguage later
		/// replaces them with localized text.
		/// </summary>
		public SettingsPopupControl()
		{
			InitializeComponent();

			toolTip.SetToolTip(EnglishRadio, "English");
			toolTip.SetToolTip(EnglishPicture, "English");

			toolTip.SetToolTip(GermanRadio, "German");
			toolTip.SetToolTip(GermanPicture, "German");

			toolTip.SetToolTip(RussianRadio, "Russian");
			toolTip.SetToolTip(RussianPicture, "Russian");

			toolTip.SetToolTip(CompressPicture, "Compress data");
			toolTip.SetToolTip(CompressCheck, "Compress data");

			toolTip.SetToolTip(ObjectPicture, "Zero on object edge");
			toolTip.SetToolTip(ObjectRadio, "Zero on object edge");

			toolTip.SetToolTip(CenterPicture, "Zero in the center");
			toolTip.SetToolTip(CenterRadio, "Zero in the center");

			toolTip.SetToolTip(SensorPicture, "Zero on sensor edge");
			toolTip.SetToolTip(SensorRadio, "Zero on sensor edge");

			toolTip.SetToolTip(DefectPicture, "Defect size threshold");
			toolTip.SetToolTip(DefectLabel, "Defect size threshold");
		}


		/// <summary>
		/// Clears all tooltips and sets them again from the language resources, so call it after
		/// the language has changed; the defect threshold tooltip stays in English.
		/// </summary>
		public void UpdateGuiLanguage()
		{
			toolTip.RemoveAll();

			toolTip.SetToolTip(EnglishRadio, Dictionary.Languages.Application.GuiResource.English);
			toolTip.SetToolTip(EnglishPicture, Dictionary.Languages.Application.GuiResource.English);

			toolTip.SetToolTip(GermanRadio, Dictionary.Languages.Application.GuiResource.German);
			toolTip.SetToolTip(GermanPicture, Dictionary.Languages.Application.GuiResource.German);

			toolTip.SetToolTip(RussianRadio, Dictionary.Languages.Application.GuiResource.Russian);
			toolTip.SetToolTip(RussianPicture, Dictionary.Languages.Application.GuiResource.Russian);

			toolTip.SetToolTip(CompressPicture, DictionaryAdv.Languages.GuiResource.CompressData);
			toolTip.SetToolTip(CompressCheck, DictionaryAdv.Languages.GuiResource.CompressData);

			toolTip.SetToolTip(ObjectPicture, DictionaryAdv.Languages.GuiResource.ZeroObjectEdge);
			toolTip.SetToolTip(ObjectRadio, DictionaryAdv.Languages.GuiResource.ZeroObjectEdge);

			toolTip.SetToolTip(CenterPicture, DictionaryAdv.Languages.GuiResource.ZeroArrayMiddle);
			toolTip.SetToolTip(CenterRadio, DictionaryAdv.Languages.GuiResource.ZeroArrayMiddle);

			toolTip.SetToolTip(SensorPicture, DictionaryAdv.Languages.GuiResource.ZeroArrayEdge);
			toolTip.SetToolTip(SensorRadio, DictionaryAdv.Languages.GuiResource.ZeroArrayEdge);

			toolTip.SetToolTip(DefectPicture, "Defect size threshold");
			toolTip.SetToolTip(DefectLabel, "Defect size threshold");
		}


		/// <summary>
		/// Starts as English to match EnglishRadio, which the designer checks.
		/// </summary>
		protected GUiDictionary.ActualLanguage currentLanguage = GUiDictionary.ActualLanguage.English;
		public GUiDictionary.ActualLanguage CurrentLanguage
		{
			get
			{
				return currentLanguage;
			}
			set
			{
				// Stored first. Checking a radio that was unchecked then fires its CheckedChanged
				// handler, which stores the same value again and raises LanguageChangingEvent. If
				// that radio is already checked, no event is raised, and a value outside the three
				// cases changes only the field.
				currentLanguage = value;

				switch (currentLanguage)
				{
					case GUiDictionary.ActualLanguage.English:
						EnglishRadio.Checked = true;
						GermanRadio.Checked = false;
						RussianRadio.Checked = false;
						break;

					case GUiDictionary.ActualLanguage.German:
						EnglishRadio.Checked = false;
						GermanRadio.Checked = true;
						RussianRadio.Checked = false;
						break;

					case GUiDictionary.ActualLanguage.Russian:
						EnglishRadio.Checked = false;
						GermanRadio.Checked = false;
						RussianRadio.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Raised with no arguments after currentLanguage is updated, so handlers read
		/// CurrentLanguage to get the new value.
		/// </summary>
		public event Action LanguageChangingEvent;

		private void EnglishRadio_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking a radio also fires CheckedChanged. This test makes only the newly checked
			// radio store its language and raise the event, so one switch by the user raises it
			// once.
			if (EnglishRadio.Checked)
			{
				currentLanguage = GUiDictionary.ActualLanguage.English;

				if (LanguageChangingEvent != null)
				{
					LanguageChangingEvent();
				}
			}
		}

		private void GermanRadio_CheckedChanged(object sender, EventArgs e)
		{
			if (GermanRadio.Checked)
			{
				currentLanguage = GUiDictionary.ActualLanguage.German;

				if (LanguageChangingEvent != null)
				{
					LanguageChangingEvent();
				}
			}
		}

		private void RussianRadio_CheckedChanged(object sender, EventArgs e)
		{
			if (RussianRadio.Checked)
			{
				currentLanguage = GUiDictionary.ActualLanguage.Russian;

				if (LanguageChangingEvent != null)
				{
					LanguageChangingEvent();
				}
			}
		}

		/// <summary>
		/// Derived from the radios on each read; if none is checked, Object is returned.
		/// </summary>
		public ZeroPosition CurrentZeroPosition
		{
			get
			{
				if (ObjectRadio.Checked)
				{
					return  ZeroPosition.Object;
				}
				else if (CenterRadio.Checked)
				{
					return ZeroPosition.Center;
				}
				else if (SensorRadio.Checked)
				{
					return ZeroPosition.Sensor;
				}

				return ZeroPosition.Object;
			}
			set
			{
				// A value outside the three cases leaves the radios unchanged.
				switch (value)
				{
					case ZeroPosition.Object:
						ObjectRadio.Checked = true;
						CenterRadio.Checked = false;
						SensorRadio.Checked = false;
						break;

					case ZeroPosition.Center:
						ObjectRadio.Checked = false;
						CenterRadio.Checked = true;
						SensorRadio.Checked = false;
						break;

					case ZeroPosition.Sensor:
						ObjectRadio.Checked = false;
						CenterRadio.Checked = false;
						SensorRadio.Checked = true;
						break;
				}
			}
		}


		public void HideZeroPosition()
		{
			ZeroPanel.Visible = false;

			// 176 keeps the language and data panels, which end at 172 (130 + 42), and cuts off
			// everything from ZeroPanel at 177 down.
			this.Height = 176;
		}

		/// <summary>
		/// Leaves the language as it is set: the language radios no longer respond.
		/// </summary>
		public void DisableLanguage()
		{
			LanguagePanel.Enabled = false;
		}

		public int DefectSizeThreshold
		{
			get
			{
				return defectSizeThreshold;
			}
			set
			{
				// The label only shows the value and is never read back; the getter returns the
				// field.
				defectSizeThreshold = value;
				DefectLabel.Text = value.ToString();
			 }
		}


		public void HideDefectSizeThreshold()
		{
			DefectPanel.Visible = false;

			// 303 ends just above DefectPanel, which starts at 304.
			this.Height = 303;
		}
	}
}
