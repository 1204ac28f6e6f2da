/*
 * A settings panel for the automatic scan schedule, with a frequency list, a weekday list, a time
 * picker and a label showing the next run. LoadSettings copies the registry values into the
 * controls and into mScheduler. Every change to a control copies all three control values into
 * mScheduler and redraws the label. SaveSettings writes the control values to the registry. The
 * frequency index is cast directly to and from ScheduleFrequency, so the item order must follow
 * the enum's numeric values.
 */
using Dalbetec.Windows.Forms.Settings;
using System;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	public partial class DriveScanScheduleSettings : UserControl, ISettingsPanel
	{
		/// <summary>
		/// Used only to work out the next-run text shown in lblNextRun.
		/// </summary>
		Scheduler mScheduler;

		public DriveScanScheduleSettings()
		{
			InitializeComponent();
			mScheduler = new Scheduler();
		}

		#region ISettingsPanel members

		public int ImageIndex => 7;

		public void LoadSettings()
		{
			using (DriveScanRegistryKeys registryKeys = new DriveScanRegistryKeys(false))
			{
				cbFrequency.SelectedIndex = (int)registryKeys.ScheduleFrequency;
				// The day list starts at Monday, so the index is the DayOfWeek number minus one:
				// Tuesday (2) gives 1. Sunday (0) gives -1, which leaves no day selected.
				cbDay.SelectedIndex = (int)registryKeys.ScheduleDay - 1;
				// The picker holds a full DateTime, so the time is placed on today's date; only
				// TimeOfDay is read back.
				dtpTime.Value = DateTime.Today.Add(registryKeys.ScheduleTime);

				// Setting the controls above has already filled mScheduler through the change
				// handlers; these lines set it again from the registry values.
				mScheduler.Frequency = registryKeys.ScheduleFrequency;
				mScheduler.Day = registryKeys.ScheduleDay;
				mScheduler.Time = registryKeys.ScheduleTime;
			}
		}

		public Control SaveSettings(ref bool cancel)
		{
			using (DriveScanRegistryKeys registryKeys = new DriveScanRegistryKeys(true))
			{
				registryKeys.ScheduleFrequency = (ScheduleFrequency)cbFrequency.SelectedIndex;
				// This reverses the load mapping, so index 0 (Monday) is stored as 1, and no
				// selection (-1) is stored as 0.
				registryKeys.ScheduleDay = (DayOfWeek)(cbDay.SelectedIndex + 1);
				registryKeys.ScheduleTime = dtpTime.Value.TimeOfDay;
			}

			return null;
		}

		public Control ThisControl => this;

		public string Title => "Gyűjtés időzítése";

		#endregion

		/// <summary>
		/// All three controls are read on every call, so it does not matter which control changed.
		/// During LoadSettings, the early events see controls that have not been loaded yet.
		/// </summary>
		private void DisplayNextRun()
		{
			mScheduler.Frequency = (ScheduleFrequency)cbFrequency.SelectedIndex;
			mScheduler.Day = (DayOfWeek)(cbDay.SelectedIndex + 1);
			mScheduler.Time = dtpTime.Value.TimeOfDay;

			// For Never the label shows fixed text and the scheduler is not asked.
			if (mScheduler.Frequency == ScheduleFrequency.Never)
				lblNextRun.Text = "Soha";
			else
				lblNextRun.Text = mScheduler.GetNextRun().ToString();
		}

		private void cbFrequency_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Daily hides the day list, and Weekly shows it. Never, or no selection (-1), hides
			// the day list and disables the time picker.
			switch ((ScheduleFrequency)cbFrequency.SelectedIndex)
			{
				case ScheduleFrequency.Daily:
					cbDay.Visible = false;
					dtpTime.Enabled = true;
					break;
				case ScheduleFrequency.Weekly:
					cbDay.Visible = true;
					dtpTime.Enabled = true;
					break;
				case ScheduleFrequency.Never:
				default:
					cbDay.Visible = false;
					dtpTime.Enabled = false;
					break;
			}
			DisplayNextRun();
		}

		private void cbDay_SelectedIndexChanged(object sender, EventArgs e)
		{
			DisplayNextRun();
		}

		private void dtpTime_ValueChanged(object sender, EventArgs e)
		{
			DisplayNextRun();
		}
	}
}
