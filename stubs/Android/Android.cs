// Stand-in for the Android host (Mono.Android), written from its callers in src/ (not Android's code).
// It is compiled into the app, as Mono.Android is linked into it on a phone. Nothing here builds an Android
// package: [Activity] is Xamarin's manifest entry, and the host starts an activity with Create.
using System;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }

		public string Icon { get; set; }

		public string Theme { get; set; }

		public bool MainLauncher { get; set; }

		public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	}

	public class Activity : Content.Context
	{
		// What the host does when the launcher icon is tapped: it creates the activity, which runs OnCreate.
		public void Create (OS.Bundle savedInstanceState)
		{
			OnCreate (savedInstanceState);
		}

		protected virtual void OnCreate (OS.Bundle savedInstanceState)
		{
		}
	}
}

namespace Android.Content
{
	public class Context
	{
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Orientation = 1, ScreenSize = 2 }
}

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues ()
		{
		}
	}
}

namespace Android.Views
{
}

namespace Android.Widget
{
}
