/*
 * Reads the licence via IntroViewLicenseChecker.Login, turns its status into a localized message,
 * and shows the outcome in a modal start form. ReadLicense leaves the start and end strings in
 * _start and _finish, which CheckLicense reads afterward. Support ending before the release date
 * fails the check, while support already past today only adds a warning.
 */
using System;
using System.Diagnostics;
using DictionaryAdv.Languages;
using RegisterHandler;
using XMLLicensing;

namespace IntroView_JALBETOR
{
	public class ViewerLicenseEngineBase
	{
		protected StartForm startForm;

		protected string _start = "";
		protected string _finish = "";

		/// <summary>
		/// Returns true only for status Ok, which leaves statusText empty; the other listed
		/// statuses return false with a localized reason.
		/// </summary>
		protected bool ReadLicense(SoftwareTypeEnum type, out string licenseNumber, out string statusText)
		{
			_start = "";
			_finish = "";

			IntroViewLicenseStatus status = IntroViewLicenseChecker.Login(type, out licenseNumber, out _start, out _finish);

			bool licenseOk = false;
			statusText = "";

			switch (status)
			{
				case IntroViewLicenseStatus.NotFound:
					licenseOk = false;
					statusText = Dictionary.Languages.Messages.GuiResource.LicenseFileNotFound;
					break;

				case IntroViewLicenseStatus.Corrupted:
					licenseOk = false;
					statusText = Dictionary.Languages.Messages.GuiResource.LicenseFileCorrupted;
					break;

				case IntroViewLicenseStatus.Invalid:
					licenseOk = false;
					statusText = Dictionary.Languages.Messages.GuiResource.InvalidLicenseFile;
					break;

				case IntroViewLicenseStatus.Ok:
					licenseOk = true;
					break;
			}

			return licenseOk;
		}
	}

	public class ViewerLicenseSupportEngine : ViewerLicenseEngineBase
	{
		public bool CheckLicense(SoftwareTypeEnum type, out DateTime? supportEnd, bool endlessLicense)
		{
			string licenseDescription;
			string statusText;

			bool licenseOk = ReadLicense(type,  out licenseDescription, out statusText);

			// No end string gives a null supportEnd; with endlessLicense an end in year N moves to
			// year N+25.
			if (_finish == "")
			{
				supportEnd = null;
			}
			else
			{
				supportEnd = DateConverter.StringToDate(_finish);
				if (endlessLicense)
				{ supportEnd = supportEnd.Value.AddYears(25); }
			}
			// start up form
			startForm = new StartForm();
			if (type == SoftwareTypeEnum.Concrete)
			{
				startForm.SetConcrete();
			}
			if (type == SoftwareTypeEnum.Metal)
			{
				startForm.SetMetal();
			}
			startForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			startForm.LicenseText = licenseDescription;
			startForm.RetryVisible = false;

			string infoText = "";

			if (licenseOk == true)
			{
				DateTime licenseFinish = DateConverter.StringToDate(_finish);
				if (endlessLicense)
				{ licenseFinish = licenseFinish.AddYears(25); }
				string eosString = licenseFinish.Date.ToShortDateString();

				// The comparison is strict, so support that ends on the release date itself fails.
				licenseOk = licenseFinish > SetupSettings.ReleaseDate;
				if(!licenseOk)
				{ statusText = CreateSupportFailedMessage(eosString); }
				else
				{
					statusText = Dictionary.Languages.Messages.GuiResource.ValidLicenseFile;

					// Support has lapsed but still covers this release, so the check passes with
					// only a warning.
					if (licenseFinish < DateTime.Today.Date)
					{ infoText = CreateSupportExpiredMessage(eosString); }
				}
			}
			startForm.InfoText = infoText;
			startForm.DemoText = "";
			startForm.StatusText = statusText;
			startForm.InfoColor = System.Drawing.Color.LightCoral;
			// Blocks until the user closes the form, and the result is returned only afterward.
			startForm.ShowDialog();

			return licenseOk;
		}

		/// <summary>
		/// Places the formatted end date between two localized fragments.
		/// </summary>
		protected string CreateSupportFailedMessage(string endOfSupport)
		{
			string message = "";
			message += DictionaryAdv.Languages.GuiResource.MessageSupportFailedPart1;
			message += endOfSupport;
			message += DictionaryAdv.Languages.GuiResource.MessageSupportFailedPart2;
			return message;
		}

		/// <summary>
		/// Same layout as the failure message, but with the expired-support fragments.
		/// </summary>
		protected string CreateSupportExpiredMessage(string endOfSupport)
		{
			string message = "";
			message += DictionaryAdv.Languages.GuiResource.MessageSupportExpiredPart1;
			message += endOfSupport;
			message += DictionaryAdv.Languages.GuiResource.MessageSupportExpiredPart2;
			return message;
		}
	}
}
