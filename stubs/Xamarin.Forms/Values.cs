// Stand-in for Xamarin.Forms' values and the device's services, written from their callers in src/
// (not Xamarin's code). Device.OpenUri is the device's browser: it writes the address to standard output.
using System;

namespace Xamarin.Forms
{
	public struct Color
	{
		public string Hex { get; private set; }

		public static Color FromHex (string hex) => new Color { Hex = hex };

		public static readonly Color White = FromHex ("#FFFFFF");

		public static readonly Color Black = FromHex ("#000000");
	}

	public struct Thickness
	{
		public Thickness (double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public double Left { get; }

		public double Top { get; }

		public double Right { get; }

		public double Bottom { get; }
	}

	public enum LayoutOptions { Center, CenterAndExpand, StartAndExpand, EndAndExpand, FillAndExpand }

	public enum FontAttributes { None, Bold }

	public enum Aspect { AspectFit }

	public enum TextAlignment { Center }

	public enum StackOrientation { Vertical, Horizontal }

	public enum Keyboard { Default, Email }

	public enum TableIntent { Menu }

	public static class Device
	{
		public static void OpenUri (Uri uri)
		{
			Console.WriteLine (uri);
		}
	}
}
