/*
 * Drives the main window's status strip: the cancel button, the progress bar and its taskbar
 * mirror, the progress-view button, the connection and memory labels, and the mouse-info text.
 * Update stores the ProgressEnabled and ProgressViewButtonEnabled flags, which ShowProgress and
 * HideProgress read later, so their effect depends on the last Update. SetAttachEnabled keeps the
 * cancel button visible even without progress. Once an overrider is set, it supplies the progress
 * value and handles cancel clicks.
 */
namespace IxteTia.ControlsImpl {
	using System;
	using Rennetor.Communication;
	using Rennetor.Command;
	using Bridge;
	using Controls;
	using RallaVik;
	using MineLia;
	using MineLia.Controls;
	using MineLia.Data;
	using System.Windows;

	public class StatusBar : IStatusBar, IStatusBarBase {

		public StatusBar(MainWindowView view, MainWindow mainWindow) {
			this.mainView = view;
			this.mainWindow = mainWindow;
			this.mainView.ProgressViewButton.Content = WidgetUtil.GetImage("window_progress.png");
		}
		
		public void SetCancel(bool visible, bool enabled, String icon, String cancelTooltip, String progressTooltip) {
			// Attachable forces the button visible whatever the caller passes.
			this.mainView.CancelButton.Visibility = visible || Attachable ? Visibility.Visible : Visibility.Hidden;
			this.mainView.CancelButton.IsEnabled = enabled;
			this.mainView.CancelButton.ToolTip = cancelTooltip;
			this.mainView.ProgressViewButton.ToolTip = progressTooltip;
			// The image is reloaded only when the icon name changes; CancelIcon starts null, so
			// the first non-null icon always loads.
			if(icon != CancelIcon) {
				this.mainView.CancelButton.Content = WidgetUtil.GetImage(icon);
				CancelIcon = icon;
			}
		}

		public void ShowProgress(int work) {
			if(overrider != null) {
				// The overrider's value replaces the caller's work value.
				work = overrider.GetProgress();
			}
			this.mainView.CancelButton.Visibility = Visibility.Visible;
			this.mainView.ProgressViewButton.Visibility = ProgressViewButtonEnabled ? Visibility.Visible : Visibility.Collapsed;
			this.mainView.Progress.Visibility = Visibility.Visible;
			this.mainView.Progress.Value = work;
			if(ProgressEnabled) {
				// Work is read as a percentage, so 40 becomes 0.4 on the taskbar.
				this.mainView.TaskBarProgress.SetSecondaryProgress(0.01 * work);
			} else {
				this.mainView.TaskBarProgress.HideSecondaryProgress();
			}
			// Each progress update resets this flag, so SetOperationalCancelButton must come after
			// ShowProgress to affect the next Cancel.
			OperationalCancelButton = false;
		}

		public void ProgressMessage(String message) {
                        // An empty message clears the tooltip instead of showing a blank one.
                        this.mainView.Progress.ToolTip = "".Equals(message) ? null : message;
		}

		public void HideProgress() {
			this.mainView.CancelButton.Visibility = Attachable ? Visibility.Visible : Visibility.Hidden;
			// Hidden keeps the button's layout space while the feature is enabled; Collapsed
			// removes it.
			this.mainView.ProgressViewButton.Visibility = ProgressViewButtonEnabled ? Visibility.Hidden : Visibility.Collapsed;
			this.mainView.Progress.Visibility = Visibility.Hidden;
			this.mainView.TaskBarProgress.HideSecondaryProgress();
		}

		public void Update(StatusBarData data) {
			// With no server memory data, the whole update is skipped and the previous state
			// stays.
			if(data.ServerMemory != null) {
				IBridgeCommandManager cmdManager = mainWindow.CommandManager;
				bool isConnected = cmdManager != null && cmdManager.Server != null;
				bool checkConnection = data.ShowConnection;
				bool checkMemory = data.ShowMemory;
				bool checkProgress = data.ShowProgress;
				bool showMouseInfo = data.ShowMouseInfo;

				ProgressEnabled = checkProgress;
				ProgressViewButtonEnabled = data.ShowProgress && data.ShowProgressViewButton;

				bool showSomething = checkConnection || checkMemory || checkProgress;
				this.mainView.StatusBarGrid.Visibility = showSomething ? Visibility.Visible : Visibility.Collapsed;
				this.mainView.ClientMemory.Visibility = isConnected && checkMemory ? Visibility.Visible : Visibility.Collapsed;
				this.mainView.ServerPort.Visibility = isConnected && checkConnection ? Visibility.Visible : Visibility.Collapsed;
				this.mainView.ServerMemory.Visibility = checkMemory ? Visibility.Visible : Visibility.Collapsed;
				this.mainView.MouseInfo.Visibility = showMouseInfo ? Visibility.Visible : Visibility.Collapsed;

				// At least two entries are required here.
				String serverMemString = data.ServerMemory[0] + " | " + data.ServerMemory[1];
				if(isConnected) {
					this.mainView.ServerPort.Content = cmdManager.Server.getStatusBarText();
					if(data.UpdateClientMemory) {
						
						
						var proc = System.Diagnostics.Process.GetCurrentProcess();
						// Integer division by 1024 * 1024 gives whole megabytes, so 209715200
						// bytes shows as 200 MB.
						long memory = proc.PrivateMemorySize64 / 1048576;
						this.mainView.ClientMemory.Content = (data.ClientString + ": " + memory + " MB");
					}					
					// The server label prefix is added only while connected.
					serverMemString = data.ServerString + ": " + serverMemString;
				}
				this.mainView.ServerMemory.Content = serverMemString;
				this.mainView.ServerMemory.ToolTip = data.ServerMemoryTooltip;
			}
		}

		private readonly MainWindowView mainView;
		private readonly MainWindow mainWindow;
		private String CancelIcon;
		private Boolean OperationalCancelButton = false;
		private RallaVik.IStatusBarOverrider overrider = null;
		private bool ProgressEnabled;
		private bool ProgressViewButtonEnabled;
		
		public void SetOverrider(IStatusBarOverrider overrider) {
			this.overrider = overrider;
		}
		
		/// <summary>
		/// An overrider takes over the click completely, and the progress command below is not run.
		/// </summary>
		public void Cancel() {
			if(overrider != null) {
				overrider.CancelButtonClicked();
				return;
			}
			mainWindow.CommandManager.Run(new ProgressCommand(mainWindow, true, -1, OperationalCancelButton));
		}

		public void GoToView() {
			mainView.ActivateView(mainView.GetStoredView("progress").ViewID, ViewUtil.ShowViewOperation.SELECT, null);
		}
		
		public void SetOperationalCancelButton(bool operationalCancelButton) {
			OperationalCancelButton = operationalCancelButton;
		}

		private bool Attachable;
		public void SetAttachEnabled(bool attachable) {
			Attachable = attachable;
		}

		public void SetMouseInfoMessage(string message) {
			this.mainView.MouseInfo.Content = message;
		}
	}
}
