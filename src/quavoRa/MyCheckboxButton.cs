/*
 * Button that also carries an id and an isPressed flag.
 */
using Xamarin.Forms;

namespace quavoRa
{
	public class MyCheckboxButton : Button
	{
		public MyCheckboxButton ()
		{
		}

		public int id { get; set;}
		public bool isPressed { get; set; }
	}
}
