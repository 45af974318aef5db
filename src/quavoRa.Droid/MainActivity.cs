using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace quavoRa.Droid
{
	//Manifest Stuff is here.
	[Activity(Label = "PlaDiMMCo", Icon = "@drawable/iconnew", Theme = "@android:style/Theme.Holo.Light", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
	public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);
			Xamarin.Forms.Forms.Init (this, bundle );
			    
			LoadApplication (new App ());
		}
	}
}

namespace quavoRa.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource ()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
		}

		public static void UpdateIdValues ()
		{}

		public class Attribute
		{
			static Attribute ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}

			private Attribute ()
			{}
		}

		public class Drawable
		{
			public const int check = 2130837504;
			public const int escudo = 2130837505;
			public const int hamburguerIcon = 2130837506;
			public const int icon = 2130837507;
			public const int iconNew = 2130837508;
			public const int notCheck = 2130837509;
			public const int oep = 2130837510;
			public const int plandemediosLogo = 2130837511;

			static Drawable ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}

			private Drawable ()
			{}
		}
			
	}
}
