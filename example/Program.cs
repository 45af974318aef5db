// The host's part when the launcher icon is tapped: create MainActivity, and print the page that is shown.
using System;
using System.Linq;
using Xamarin.Forms;

new quavoRa.Droid.MainActivity ().Create (null);
var app = Application.Current;
Console.WriteLine ((app.MainPage.Navigation.ModalStack.LastOrDefault () ?? app.MainPage).GetType ().Name);
