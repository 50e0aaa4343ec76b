using System;
using System.Diagnostics;
using DictionaryAdv.Languages;
using RegisterHandler;
using XMLLicensing;

namespace IntroView_JALBETOR
{
	/// <summary>
	/// Shared licence-file reading for the time-based check and the support check; both show the
	/// start-up form held in startForm.
	/// </summary>
	public class ViewerLicenseEngineBase
	{
		protected StartForm startForm;

		protected string _start = "";
		protected string _finish = "";

		/// <summary>
		/// Returns true only for status Ok. Any status not listed leaves licenseOk false and
		/// statusText empty.
		/// </summary>
		protected bool ReadLicense(SoftwareTypeEnum type, out string licenseNumber, out string statusText)
		{
			// Cleared first so a failed login cannot leave dates from an earlier call in _start
			// and _finish.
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

	public class ViewerLicenseTimeEngine : ViewerLicenseEngineBase
	{
		#region Vars

		private bool _isNetConnection = false;
		private bool _isSyncTime = false;

		#endregion

		#region Internet Time

		private void AccessToInternet()
		{
			_isNetConnection = InternetTimeAccess.CheckForInternetConnection();
		}

		private void AccessToTime()
		{
			if (!_isNetConnection) { return; }
			_isSyncTime = InternetTimeAccess.CheckForTimeSync();
		}

		private void AccessToInternetTime()
		{
			Trace.WriteLine("Start access to internet");
			AccessToInternet();
			Trace.WriteLine("Internet access 1: " + _isNetConnection);
			AccessToTime();
			Trace.WriteLine("Internet access 2: " + _isSyncTime);
		}

		#endregion

		#region CheckReadLicense

		/// <summary>
		/// Resets the per-call flags so a second call does not inherit an earlier full mode or
		/// connection result.
		/// </summary>
		public AppRunModeEnum CheckLicense(SoftwareTypeEnum type)
		{
			_isNetConnection = false;
			_isSyncTime = false;
			_fullMode = false;

			string licenseDescription;
			string statusText;

			bool licenseOk = ReadLicense(type, out licenseDescription, out statusText);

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

			// A valid file still runs in demo unless the registry path sets _fullMode.
			if (licenseOk)
			{
				ReadRegister(type);

				if (_fullMode)
				{
					return AppRunModeEnum.FullRun;
				}
				else
				{
					return AppRunModeEnum.DemoRun;
				}
			}
			else
			{
				startForm.InfoText = "";
				startForm.DemoText = "";
				startForm.StatusText = statusText;
				startForm.RetryVisible = false;
				startForm.ShowDialog();
				return AppRunModeEnum.NotRun;
			}
		}

		/// <summary>
		/// Parsed on each read, so a later ReadLicense call changes the result.
		/// </summary>
		protected DateTime _licenseStart
		{
			get
			{
				return DateConverter.StringToDate(_start);
			}
		}

		protected DateTime _licenseFinish
		{
			get
			{
				return DateConverter.StringToDate(_finish);
			}
		}

		public enum LicenseRangeEnum
		{
			LicenseIsNotStarted,
			LicenseIsFinished,
			OK

		}

		/// <summary>
		/// Compares dates only, so both the start day and the finish day count as inside the range.
		/// </summary>
		protected LicenseRangeEnum CheckLicenseRange()
		{
			DateTime today = DateTime.Now;

			if (today.Date < _licenseStart.Date)
			{
				return LicenseRangeEnum.LicenseIsNotStarted;
			}
			if (_licenseFinish.Date < today.Date)
			{
				return LicenseRangeEnum.LicenseIsFinished;
			}

			return LicenseRangeEnum.OK;
		}

		#endregion

		protected bool _fullMode = false;

		/// <summary>
		/// The first three cases return before the final registry update, so those outcomes never
		/// write OnlineShow.
		/// </summary>
		private void ReadRegister(SoftwareTypeEnum type)
		{
			RegisterEngine register = new RegisterEngine();
			switch (register.AccessToRegistry(type))
			{
				case RegistryResultEnum.ConnectionProblem:
					startForm.InfoText = GuiResource.MessageNoOfflineWork;
					SyncDemand();
					return;

				case RegistryResultEnum.RetryProblem:
					startForm.InfoText = GuiResource.MessageNoOfflineWork;
					SyncDemand();
					return;

				case RegistryResultEnum.NoClaims:
					startForm.InfoText = GuiResource.MessageNoOfflineWork;
					SyncDemand();
					return;

				case RegistryResultEnum.ReadProblem:
					startForm.InfoText = GuiResource.MessageUnexpectedError;
					SyncDemand();
					break;

				case RegistryResultEnum.FirstRun:
					startForm.InfoText = "";
					SyncDemand();
					break;

				case RegistryResultEnum.NoProblem_SyncRun:
					CheckLocal();
					break;

				case RegistryResultEnum.Regulary_Sync:
					startForm.InfoText = GuiResource.MessageUnexpectedError;
					SyncDemand();
					break;

				// This case returns early so it records NoOnlineShow instead of the OnlineShow
				// update below.
				case RegistryResultEnum.NoProblem_LocalRun:
					CheckLocal();
					if (_fullMode == true)
					{
						register.UpdateRegistry(RegistryRunEnum.NoOnlineShow);
					}
					return;

				case RegistryResultEnum.Regulary_Local:
					startForm.InfoText = GuiResource.MessageUnexpectedError;
					SyncDemand();
					break;
			}

			if (_fullMode == true)
			{
				register.UpdateRegistry(RegistryRunEnum.OnlineShow);
			}
		}

		/// <summary>
		/// Runs before ShowDialog so the form opens with the range or retry state already set.
		/// InfoText is cleared only after the dialog closes.
		/// </summary>
		private void SyncDemand()
		{
			ConfigureLicenseRangeWithInternetTime();
			startForm.ShowDialog();
			startForm.InfoText = "";
		}

		private void CheckLocal()
		{
			StatusForLicenseRange();
			startForm.ShowDialog();
		}

		private void StatusForLicenseRange()
		{
			// Set to false before the switch so that only the OK branch can turn full mode on.
			_fullMode = false;
			switch (CheckLicenseRange())
			{
				case LicenseRangeEnum.LicenseIsNotStarted:
					_fullMode = false;
					startForm.DemoText = GuiResource.MessageApplicationRunDemo;
					startForm.StatusText = GuiResource.MessageLicenseProblem;
					break;

				case LicenseRangeEnum.LicenseIsFinished:
					_fullMode = false;
					startForm.DemoText = GuiResource.MessageApplicationRunDemo;
					startForm.StatusText = GuiResource.MessageLicenseExpired;
					break;

				case LicenseRangeEnum.OK:
					_fullMode = true;
					startForm.DemoText = "";
					startForm.StatusText = Dictionary.Languages.Messages.GuiResource.ValidLicenseFile;
					break;

				default:
					throw new Exception();
			}
			startForm.RetryVisible = false;
		}

		/// <summary>
		/// A synced time decides the range. Without one, the form offers a retry and the run stays
		/// in demo mode.
		/// </summary>
		private void ConfigureLicenseRangeWithInternetTime()
		{
			AccessToInternetTime();

			if (_isSyncTime == true)
			{
				StatusForLicenseRange();
				return;
			}
			if (_isNetConnection == true)
			{
				startForm.DemoText = GuiResource.MessageApplicationRunDemo;
				startForm.StatusText = GuiResource.MessageRetrySync;
				startForm.RetryVisible = true;
				// Subscribed on every unsynced attempt. The handler below unsubscribes before
				// trying again, so one click runs one new check.
				startForm.RetryEvent += StartForm_RetryEvent;
				return;
			}
			startForm.DemoText = GuiResource.MessageApplicationRunDemo;
			startForm.StatusText = GuiResource.MessageRetryInternet;
			startForm.RetryVisible = true;
			startForm.RetryEvent += StartForm_RetryEvent;
		}

		private void StartForm_RetryEvent()
		{
			startForm.RetryEvent -= StartForm_RetryEvent;
			// Removing twice allows for a handler that was added twice. A -= with no matching
			// subscription does nothing.
			startForm.RetryEvent -= StartForm_RetryEvent;
			ConfigureLicenseRangeWithInternetTime();
		}
	}

	public class ViewerLicenseSupportEngine : ViewerLicenseEngineBase
	{
		/// <summary>
		/// Returns true only when the licence file is valid and its finish date is after
		/// SetupSettings.ReleaseDate.
		/// </summary>
		public bool CheckLicense(SoftwareTypeEnum type, out DateTime? supportEnd, bool endlessLicense)
		{
			string licenseDescription;
			string statusText;

			bool licenseOk = ReadLicense(type,  out licenseDescription, out statusText);

			// An empty _finish gives a null supportEnd rather than a parsed date.
			if (_finish == "")
			{
				supportEnd = null;
			}
			else
			{
				supportEnd = DateConverter.StringToDate(_finish);
				// An endless licence extends the end date by 25 years. For example, a finish of
				// 2020-01-01 becomes 2045-01-01.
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

				// Support must end after the release date for this release to run. Support that
				// has ended since then only adds an info text.
				licenseOk = licenseFinish > SetupSettings.ReleaseDate;
				if(!licenseOk)
				{ statusText = CreateSupportFailedMessage(eosString); }
				else
				{
					statusText = Dictionary.Languages.Messages.GuiResource.ValidLicenseFile;

					if (licenseFinish < DateTime.Today.Date)
					{ infoText = CreateSupportExpiredMessage(eosString); }
				}
			}
			startForm.InfoText = infoText;
			startForm.DemoText = "";
			startForm.StatusText = statusText;
			startForm.InfoColor = System.Drawing.Color.LightCoral;
			startForm.ShowDialog();

			return licenseOk;
		}

		protected string CreateSupportFailedMessage(string endOfSupport)
		{
			string message = "";
			message += DictionaryAdv.Languages.GuiResource.MessageSupportFailedPart1;
			message += endOfSupport;
			message += DictionaryAdv.Languages.GuiResource.MessageSupportFailedPart2;
			return message;
		}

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
