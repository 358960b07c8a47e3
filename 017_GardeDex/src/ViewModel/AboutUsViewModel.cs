/*
 * Gathers version strings and a formatted expiration date for display, then exposes them as
 * change-notifying properties for binding. The constructor clears some fields and fills everything
 * once through InitVersion. A command passes a supplied string to Process.Start.
 */
using ElraDor.Helper;
using System;
using System.Diagnostics;
using System.Windows.Input;
using ElraDor.Model;
using ETRIMP_Common;
using DradaZo;

namespace GardeDex.ViewModel
{
	public class AboutUsViewModel : ObservableObject
	{
		private string _endDate;
		private string _sbVersion;
		private string _shVersion;
		private string _platVersion;
		private string _cmVersion;

		public string EndDate
		{
			get { return _endDate; }
			set
			{
				_endDate = value;
				RaisePropertyChanged("EndDate");
			}
		}
		public string SbVersion
		{
			get { return _sbVersion; }
			set
			{
				_sbVersion = value;
				RaisePropertyChanged("SbVersion");
			}
		}

		public string ShVersion
		{
			get { return _shVersion; }
			set
			{
				_shVersion = value;
				RaisePropertyChanged("ShVersion");
			}
		}

		public string PlatVersion
		{
			get { return _platVersion; }
			set
			{
				_platVersion = value;
				RaisePropertyChanged("PlatVersion");
			}
		}

		public string CmVersion
		{
			get { return _cmVersion; }
			set
			{
				_cmVersion = value;
				RaisePropertyChanged("CmVersion");
			}
		}

		/// <summary>
		/// CmVersion and PlatVersion are not cleared here, so they stay null if InitVersion throws
		/// before setting them.
		/// </summary>
		public AboutUsViewModel()
		{
            EndDate = string.Empty;
            SbVersion = string.Empty;
            ShVersion = string.Empty;
            InitVersion();
        }

		/// <summary>
		/// Any exception, including fewer than three version entries, is logged and skips the
		/// remaining steps.
		/// </summary>
		private void InitVersion()
		{
			try
			{
				#region 软件版本初始化
				PlatVersion = SysLogic.GetSoftwareVersion();

				var versions = new OptionXmlCommon().GetVersionData();
				SbVersion = versions[0];
				ShVersion = versions[1];
				CmVersion = versions[2];

				#endregion

				#region 授权过期日期初始化

				// "D" uses the current culture's long date pattern; an unparsable value throws and
				// is logged.
				if (!string.IsNullOrEmpty(GlobalSystemParam.ExpirationReminderDays))
					EndDate = Convert.ToDateTime(GlobalSystemParam.ExpirationReminderDays).ToString("D");

				#endregion
			}
			catch(Exception ex)
			{
				CommonFunctions.WriteExceptionLog(ex, ex.TargetSite.ToString());
			}
		}

		public ICommand OpenUrlCommand
		{
			get
			{
				// Each read of the property builds a new command.
				return new RelayCommand<string>((c) =>
				{
					Process.Start(c);
				});
			}
		}
	}
}
