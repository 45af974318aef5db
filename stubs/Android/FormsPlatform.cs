// Stand-in for Xamarin.Forms' Android platform part (Xamarin.Forms.Platform.Android), written from its
// callers in src/ (not Xamarin's code): it hands the activity's application to the Forms stand-in.
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static void Init (Context activity, Bundle bundle)
		{
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsApplicationActivity : global::Android.App.Activity
	{
		// Sets the application going: it starts, and its MainPage is shown.
		protected void LoadApplication (Application application)
		{
			application.SendStart ();
		}
	}
}
