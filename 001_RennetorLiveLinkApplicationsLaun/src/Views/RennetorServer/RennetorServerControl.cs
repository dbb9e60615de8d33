using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Net;
using System.Collections.Generic;
using System.Globalization;
using RallaVik;
using RennetorClientBrowserUtil = Util.RennetorClientBrowserUtil;

namespace Rennetor.LiveLink.ApplicationsLaunching.Views.RennetorServer
{
	public partial class RennetorServerControl : UserControl, RennetorClientBrowserUtil.IWebBrowser
	{
		private readonly Uri _baseUri;
		private readonly string _Host;
		private Uri _NavigatedUrl;
		private readonly string _Port;
		private readonly bool _Encryption;
		private readonly string _User;
		private readonly string _PasswordHash;
		private readonly bool _RememberPassword;

		/// <summary>
		/// Localization service.
		/// </summary>
		public Rennetor.LiveLink.ApplicationsLaunching.Interfaces.ILocalization Localization
		{
			get;
			set;
		}

		/// <summary>
		/// Dialog service.
		/// </summary>
		public Rennetor.LiveLink.ApplicationsLaunching.Interfaces.IDialogService DialogService
		{
			get;
			set;
		}

		public RennetorServerControl(string host, string port, bool encryption, string user = null,
			string passwordHash = null, bool rememberPassword = true)
		{
			InitializeComponent();

			this._RememberPassword = rememberPassword;
			this._PasswordHash = passwordHash;
			this._User = user;
			this._Encryption = encryption;
			this._Port = port;
			this._Host = host;

			// Pack URIs for the toolbar images are resolved against this base, so it must be set
			// before AddToolbar runs.
			_baseUri = BaseUriHelper.GetBaseUri(this);

			// Fields are assigned before this call, since wb_Navigating reads them to launch the
			// client once the first page starts loading.
			RennetorClientBrowserUtil.NavigateRennetorClientBrowserToRennetorServer(this, host, port, encryption, user, passwordHash);
		}

		private void RennetorServerPage_Loaded(object sender, RoutedEventArgs e)
		{
			// Focus is taken on load so the control receives keyboard input without a click.
			this.Focus();
		}

		/// <summary>
		/// Add back, forward and host buttons when switching page.
		/// </summary>
		public void AddToolbar()
		{
			ToolBar toolBar = new ToolBar();

			Button serverButton = new Button();
			serverButton.ToolTip = "Host";
			serverButton.Click += hostButton_Click;
			Image serverImg = new Image();
			serverButton.Content = serverImg;
			BitmapImage BackBtmImg = new BitmapImage(new Uri(_baseUri, "/Rennetor.LiveLink.ApplicationsLaunching;component/Resources/rennetor_server.png"));
			serverImg.Source = BackBtmImg;
			serverImg.Width = BackBtmImg.PixelWidth;

			Button backButton = new Button();
			backButton.ToolTip = "Back";
			backButton.Click += backButton_Click;
			Image backImg = new Image();
			backButton.Content = backImg;
			BitmapImage BackBtmImg1 = new BitmapImage(new Uri(_baseUri, "/Rennetor.LiveLink.ApplicationsLaunching;component/Resources/help_back.png"));
			backImg.Source = BackBtmImg1;
			backImg.Width = BackBtmImg1.PixelWidth;
			Button forwardButton = new Button();
			forwardButton.ToolTip = "Next";
			forwardButton.Click += forwardButton_Click;
			Image forwardImg = new Image();
			forwardButton.Content = forwardImg;
			BitmapImage BackBtmImg2 = new BitmapImage(new Uri(_baseUri, "/Rennetor.LiveLink.ApplicationsLaunching;component/Resources/help_forward.png"));
			forwardImg.Source = BackBtmImg2;
			forwardImg.Width = BackBtmImg2.PixelWidth;

			StackPanel sp = new StackPanel();
			sp.Orientation = Orientation.Horizontal;
			sp.Children.Add(backButton);
			sp.Children.Add(forwardButton);
			sp.Children.Add(serverButton);

			// Inserted at index 0, the buttons come before the browser host in the grid's
			// children, in the order back, forward, host.
			MainGrid.Children.Insert(0, sp);
		}

		/// <summary>
		/// Server hostname button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void hostButton_Click(object sender, RoutedEventArgs e)
		{
			ShowHostNameView();
		}

		/// <summary>
		/// Move forword one page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void forwardButton_Click(object sender, RoutedEventArgs e)
		{
			Forward();
		}

		/// <summary>
		/// Move back one page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void backButton_Click(object sender, RoutedEventArgs e)
		{
			Back();
		}

		private void wb_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
		{
			var scheme = e.Url.Scheme;

			// Equals is an exact, case-sensitive match; only these two schemes are taken over, and
			// every other navigation proceeds unchanged.
			if (scheme.Equals("comsolclient")
				|| scheme.Equals("comsolclients"))
			{
				try
				{
					// Cancel comes first so the embedded browser never handles the client scheme
					// itself, even when the launch below throws or nothing is shown.
					e.Cancel = true;

					var rennetorClientFile = ApplicationsUtil.GetRennetorClientFileName();
					// A configured path that no longer exists on disk is treated the same as no
					// client being installed.
					if (!string.IsNullOrWhiteSpace(rennetorClientFile) && File.Exists(rennetorClientFile))
					{
						RennetorClientBrowserUtil.StartRennetorClientForUri(rennetorClientFile, e.Url,
							_Host, _Port, _Encryption, _User, _PasswordHash, _RememberPassword, SystemUtil.GetProperty("cs.3drend"));
					}
					else if (null != Localization)
					{
						var serverVersion = GetServerVersion();

						var websiteUri = GetRennetorWebsiteDomainAuthority();
						var msg = Localization.Localize("RENNETOR_client_failed_to_launch");
						var msg2 = Localization.Localize("If_rennetor_client_is_already_installed_but_not_opening_please_contact_your_system_administrator");
						var downloadUri = websiteUri + "/client-download";
						var downloadWithVersionUri = $"{downloadUri}?rennetor-server-version={serverVersion}";
						var msg1 = Localization.Localize("Please_download_and_install_rennetor_client_in_order_to_run_applications_on_your_windows_desktop_you_may_download_rennetor_client_for_free_at_X").Replace(
							"#", downloadUri);
						var message = $"{msg1}\n\n{msg2}";

						DialogService.CreateRennetorServerErrorDialog(msg, message, downloadUri, downloadWithVersionUri);
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex);
				}
			}
		}

		private string GetServerVersion()
		{
			var version = string.Empty;

			try
			{
				// The document is read late-bound through dynamic, so any missing member fails at
				// run time and lands in the catch below.
				dynamic doc = wb.Document;

				var scripts = doc.scripts as System.Collections.IEnumerable;
				foreach (dynamic script in scripts)
				{
					if (script.src != null)
					{
						var src = script.src as string;
						// Only the first script whose src contains this marker is used; if the
						// text left after removing the marker is not a valid Version, the search
						// stops rather than checking further scripts.
						if (src.Contains("/javascript/jquery.min.js?"))
						{
							// A relative src such as "/javascript/jquery.min.js?6.1.0" leaves
							// "6.1.0".
							version = src.Replace("/javascript/jquery.min.js?", "");
							System.Version temp;
							if (System.Version.TryParse(version, out temp)) return version;
							version = string.Empty;
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e);
			}

			// When the page gives no usable version, the local full version number is sent
			// instead.
			if (string.IsNullOrWhiteSpace(version))
				version = SystemUtil.GetFullVersionNumberString();

			return version;
		}

		/// <summary>
		/// Gets the rennetor website uri based on the region setting, defaulting to english.
		/// </summary>
		/// <returns></returns>
		private string GetRennetorWebsiteDomainAuthority()
		{
			var id = "";

			try
			{
				// An unknown region leaves id empty, and an empty or unlisted code falls to the
				// default site.
				id = RegionInfo.CurrentRegion.ThreeLetterISORegionName.ToLower();
			}
			catch (CultureNotFoundException)
			{
			}
			switch (id)
			{
				case "deu":
					return "https://de.vendor.example";
				case "fra":
					return "https://fr.vendor.example";
				case "spa":
					return "https://es.vendor.example";
				case "ita":
					return "https://it.vendor.example";
				case "jpn":
					return "https://jp.vendor.example";
				case "kor":
					return "https://kr.vendor.example";
				case "zho":
					return "https://cn.vendor.example";
				default:
					return "https://www.vendor.example";
			}
		}

		/// <summary>
		/// Navigate to an url.
		/// </summary>
		/// <param name="url">
		/// url
		/// </param>
		public void Navigate(string url)
		{
			wb.Navigate(url);
		}

		/// <summary>
		/// Open url.
		/// </summary>
		/// <param name="source">
		///     The URI of the file or webpage to display.
		/// </param>
		/// <param name="targetFrameName">
		///     The name of the frame in which to display the document, or a null reference (Nothing in Visual Basic) if no frame name exists.
		/// </param>
		/// <param name="postData">
		///     The data to send to the server when submitting an HTTP POST request. This parameter corresponds to the POST method of the HTTP Document Object Model (DOM) object. This parameter can be a null reference (Nothing in Visual Basic), in which case the WebBrowser control uses the POST request method.
		/// </param>
		/// <param name="additionalHeaders">
		///     The URL-Encoded string of additional header information to send to the HTTP server. For each header, the string should include the name of the header, a colon, and the string information for the header, as defined in the HTTP 1.0 specifications. Separate multiple headers with a carriage-return/line-feed (CRLF) constructed by using the ASCII character codes "&#x000D;&#x000A;" in Visual Basic or "\r\n" in Microsoft Visual C#
		/// </param>
		public void Navigate(string source, string targetFrameName, byte[] postData, string additionalHeaders)
		{
			wb.Navigate(source, targetFrameName, postData, additionalHeaders);
		}

		/// <summary>
		/// Move forword one page.
		/// </summary>
		public void Forward()
		{
			if (wb.CanGoForward)
			{
				wb.GoForward();
			}
		}

		/// <summary>
		/// Move back one page.
		/// </summary>
		public void Back()
		{
			if (wb.CanGoBack)
			{
				wb.GoBack();
			}
		}

		/// <summary>
		/// Get hostname.
		/// </summary>
		/// <returns>
		/// hostname/ip.
		/// </returns>
		public string GetHostName()
		{
			// Until the first navigation completes, "localhost" is offered as the starting host.
			return (_NavigatedUrl != null) ? _NavigatedUrl.DnsSafeHost : "localhost";
		}

		/// <summary>
		/// Show the enter host name form view.
		/// </summary>
		/// <returns></returns>
		public System.Windows.Forms.DialogResult ShowHostNameView()
		{
			var form = new HostNameForm();
			form.Host = GetHostName();

			System.Windows.Forms.DialogResult res = form.ShowDialog();
			if (System.Windows.Forms.DialogResult.OK == res)
			{
				// The address is always built with http, whatever encryption setting the control
				// was created with.
				wb.Navigate(string.Format("http://{0}:{1}/", form.Host, form.Port));
			}

			return res;
		}

		/// <summary>
		/// Document completed, set the client cookie.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void wb_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
		{
			var browser = sender as System.Windows.Forms.WebBrowser;

			// Each cookie in the string is compared, so the page is refreshed only when this
			// client cookie is not among them.
			if (!(browser.Document.Cookie ?? string.Empty).Split(';').Any(c => c.Trim() == "COMSOLCLIENT=true"))
			{
				browser.Document.Cookie = "COMSOLCLIENT=true";
				browser.Refresh();
			}
		}

		private void wb_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
		{
			// The last navigated address feeds GetHostName, so the host dialog starts from the
			// page currently shown.
			_NavigatedUrl = e.Url;
		}
	}
}
