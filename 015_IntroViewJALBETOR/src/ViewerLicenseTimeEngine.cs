// Out of the build (excluded in IntroView_JALBETOR.csproj): nothing creates this class, and it
// was written against another version of 009_RegisterHandler (RegistryResultEnum names,
// RegistryRunEnum, InternetTimeAccess). Moved unchanged from ViewerLicenseEngine.cs.
using System;
using System.Diagnostics;
using DictionaryAdv.Languages;
using RegisterHandler;
using XMLLicensing;

namespace IntroView_JALBETOR
{
	/// <summary>
	/// Decides at start-up whether the program runs in full mode, as a demo, or not at all, and
	/// shows the start dialog with the reason. CheckLicense first reads the license file, then
	/// ReadRegister asks RegisterEngine for the registry state and picks either a local-clock date
	/// check (CheckLocal) or an internet-time check (SyncDemand). The date check sets the shared
	/// _fullMode flag, which CheckLicense turns into the run mode once the modal dialog has closed.
	/// The internet path can leave a Retry button on the dialog whose handler repeats the check
	/// while the dialog is still open.
	/// </summary>
	public class ViewerLicenseTimeEngine : ViewerLicenseEngineBase
	{
		#region Vars

		private bool _isNetConnection = false;
		/// <summary>
		/// Only rewritten when a connection was found, so after a failed connection check it keeps
		/// its earlier value.
		/// </summary>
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

		public AppRunModeEnum CheckLicense(SoftwareTypeEnum type)
		{
			// Clears the results of any earlier call, so a repeated check starts in demo mode with
			// no network state.
			_isNetConnection = false;
			_isSyncTime = false;
			_fullMode = false;

			string licenseDescription;
			string statusText;

			// licenseDescription is shown on the dialog either way; statusText gives the reason
			// for a failure.
			bool licenseOk = ReadLicense(type, out licenseDescription, out statusText);

			// start up form
			startForm = new StartForm();
			// A type that is neither Concrete nor Metal leaves the dialog's default look.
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

			if (licenseOk)
			{
				// ReadRegister shows the dialog itself, so FullRun comes only from a date check
				// that ended OK.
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
				// On an invalid license no retry is offered, and the modal dialog blocks until it
				// is closed before NotRun is returned.
				startForm.InfoText = "";
				startForm.DemoText = "";
				startForm.StatusText = statusText;
				startForm.RetryVisible = false;
				startForm.ShowDialog();
				return AppRunModeEnum.NotRun;
			}
		}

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

		protected LicenseRangeEnum CheckLicenseRange()
		{
			DateTime today = DateTime.Now;

			// Only calendar days are compared, so both ends are inclusive: a run on the start day
			// or on the finish day is OK, and the day after the finish is LicenseIsFinished.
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

		private void ReadRegister(SoftwareTypeEnum type)
		{
			RegisterEngine register = new RegisterEngine();
			// ConnectionProblem, RetryProblem and NoClaims return straight after the dialog, so
			// the registry is never updated on those paths even if the internet check gave full
			// mode. The results that break fall through to the OnlineShow update below, as does an
			// unlisted result, which shows no dialog and leaves _fullMode false.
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

				// A local run that ends in full mode records NoOnlineShow and returns, which skips
				// the OnlineShow update.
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
		/// InfoText is cleared only once the dialog has closed, so it stays visible through any
		/// retries.
		/// </summary>
		private void SyncDemand()
		{
			ConfigureLicenseRangeWithInternetTime();
			startForm.ShowDialog();
			startForm.InfoText = "";
		}

		/// <summary>
		/// Relies on the local clock alone: there is no internet check and no Retry button.
		/// </summary>
		private void CheckLocal()
		{
			StatusForLicenseRange();
			startForm.ShowDialog();
		}

		private void StatusForLicenseRange()
		{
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
					// Any value outside the three enum members throws.
					throw new Exception();
			}
			startForm.RetryVisible = false;
		}

		private void ConfigureLicenseRangeWithInternetTime()
		{
			AccessToInternetTime();

			// A synced time runs the normal date check. A connection without sync, or no
			// connection at all, keeps the demo texts, shows Retry with the matching message and
			// leaves _fullMode as it was.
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
			startForm.RetryEvent -= StartForm_RetryEvent;
			ConfigureLicenseRangeWithInternetTime();
		}
	}
}
