// Stand-in for Xamarin.Forms' pages and navigation, written from their callers in src/ (not Xamarin's code).
// PushAsync and PopToRootAsync act on the NavigationPage that holds the page, PushModalAsync on the
// application's modal stack; a page that becomes the one shown gets OnAppearing, with the pages shown inside it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
	public interface INavigation
	{
		IReadOnlyList<Page> NavigationStack { get; }

		IReadOnlyList<Page> ModalStack { get; }

		Task PushAsync (Page page);

		Task PushModalAsync (Page page);

		Task PopToRootAsync ();
	}

	public class Page : VisualElement
	{
		internal NavigationPage holder;

		public string Title { get; set; }

		public string Icon { get; set; }

		public INavigation Navigation => new PageNavigation (this);

		// The device's dialog: one line on standard output.
		public Task DisplayAlert (string title, string message, string cancel)
		{
			Console.WriteLine (title + ": " + message);
			return Task.CompletedTask;
		}

		protected virtual void OnAppearing ()
		{
		}

		// The platform's part when this page becomes the one shown.
		public virtual void SendAppearing ()
		{
			OnAppearing ();
		}
	}

	public class ContentPage : Page
	{
		public View Content { get; set; }
	}

	public class MasterDetailPage : Page
	{
		public Page Master { get; set; }

		public Page Detail { get; set; }

		public override void SendAppearing ()
		{
			base.SendAppearing ();
			Detail.SendAppearing ();
		}
	}

	public class NavigationPage : Page
	{
		internal readonly List<Page> stack = new List<Page> ();

		public NavigationPage (Page root)
		{
			holder = root.holder = this;
			stack.Add (root);
		}

		public Color BarBackgroundColor { get; set; }

		public Color BarTextColor { get; set; }

		public Page CurrentPage => stack [stack.Count - 1];

		public static void SetBackButtonTitle (Page page, string title)
		{
		}

		public override void SendAppearing ()
		{
			base.SendAppearing ();
			CurrentPage.SendAppearing ();
		}
	}

	class PageNavigation : INavigation
	{
		readonly Page page;

		public PageNavigation (Page page)
		{
			this.page = page;
		}

		public IReadOnlyList<Page> NavigationStack => page.holder?.stack ?? new List<Page> { page };

		public IReadOnlyList<Page> ModalStack => Application.Current.modalStack;

		public Task PushAsync (Page pushed)
		{
			pushed.holder = page.holder;
			page.holder.stack.Add (pushed);
			pushed.SendAppearing ();
			return Task.CompletedTask;
		}

		public Task PushModalAsync (Page pushed)
		{
			Application.Current.modalStack.Add (pushed);
			pushed.SendAppearing ();
			return Task.CompletedTask;
		}

		public Task PopToRootAsync ()
		{
			var stack = page.holder.stack;
			stack.RemoveRange (1, stack.Count - 1);
			stack [0].SendAppearing ();
			return Task.CompletedTask;
		}
	}
}
