/*
 * Picks the startup page: a failed connectivity probe shows the no-internet page; otherwise a
 * stored token, checked with the server, chooses between the main page and login.
 */
using Xamarin.Forms;

namespace quavoRa
{
	public class App : Application
	{
		public static bool isLoggedIn;

		public App ()
		{
			//check if user has internet connection, if not display NoInternetPage

			bool isConnected = WebApiService.InternetCheck ();

			if (isConnected) {
				// A token saved by an earlier form login lets the user skip the login page.
				if (App.Current.Properties.ContainsKey ("token")) {
					//retrieve value
					string token = App.Current.Properties ["token"] as string;

					//Log in
					isLoggedIn = WebApiService.LoginUserToken (token);
				} else {
					isLoggedIn = false;
				}
				if (isLoggedIn) {
					MainPage = new FormPageMasterDetail ();
				} else {
					MainPage = new LoginPage ();
				}
			} else {
				MainPage = new NoInternetPage ();
			}
		}

		protected override void OnStart ()
		{
			
		}

		protected override void OnSleep ()
		{
			
		}

		protected override void OnResume ()
		{
			
		}
	}
}
