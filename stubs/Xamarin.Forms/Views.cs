// Stand-in for Xamarin.Forms' views, written from their callers in src/ (not Xamarin's code).
// Properties that only set looks hold their value. The Send… methods and setters are what the device does
// for a person: tap a button, tap a cell, type into an entry or editor, choose in a picker.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Xamarin.Forms
{
	public class VisualElement
	{
		public Color BackgroundColor { get; set; }

		public double WidthRequest { get; set; }

		public double HeightRequest { get; set; }

		public bool IsEnabled { get; set; } = true;

		public bool IsVisible { get; set; } = true;
	}

	public class View : VisualElement
	{
		public LayoutOptions HorizontalOptions { get; set; }

		public LayoutOptions VerticalOptions { get; set; }
	}

	public class StackLayout : View
	{
		public IList<View> Children { get; } = new List<View> ();

		public double Spacing { get; set; }

		public Thickness Padding { get; set; }

		public StackOrientation Orientation { get; set; }
	}

	public class ScrollView : View
	{
		public View Content { get; set; }
	}

	public class Frame : View
	{
		public View Content { get; set; }

		public Color OutlineColor { get; set; }

		public bool HasShadow { get; set; }
	}

	public class Label : View
	{
		public string Text { get; set; }

		public TextAlignment XAlign { get; set; }

		public double FontSize { get; set; }

		public Color TextColor { get; set; }
	}

	public class Button : View
	{
		public string Text { get; set; }

		public Color TextColor { get; set; }

		public FontAttributes FontAttributes { get; set; }

		public double FontSize { get; set; }

		public string Image { get; set; }

		public event EventHandler Clicked;

		// A tap: nothing happens while the button is disabled.
		public void SendClicked ()
		{
			if (IsEnabled)
				Clicked?.Invoke (this, EventArgs.Empty);
		}
	}

	public class Entry : View
	{
		public string Text { get; set; }

		public string Placeholder { get; set; }

		public bool IsPassword { get; set; }

		public Keyboard Keyboard { get; set; }

		public Color TextColor { get; set; }
	}

	public class Editor : View
	{
		public string Text { get; set; }
	}

	public class Image : View
	{
		public string Source { get; set; }

		public Aspect Aspect { get; set; }
	}

	public class ActivityIndicator : View
	{
		public bool IsRunning { get; set; }
	}

	// SelectedIndex stays within -1 .. Items.Count - 1, and SelectedIndexChanged fires whenever it changes,
	// also when a change to Items brings it back into that range.
	public class Picker : View
	{
		readonly ObservableCollection<string> items = new ObservableCollection<string> ();
		int selectedIndex = -1;

		public Picker ()
		{
			items.CollectionChanged += (sender, e) => SelectedIndex = selectedIndex;
		}

		public string Title { get; set; }

		public IList<string> Items => items;

		public int SelectedIndex {
			get => selectedIndex;
			set {
				value = Math.Clamp (value, -1, items.Count - 1);
				if (value == selectedIndex)
					return;
				selectedIndex = value;
				SelectedIndexChanged?.Invoke (this, EventArgs.Empty);
			}
		}

		public event EventHandler SelectedIndexChanged;
	}

	public class TableView : View
	{
		public TableIntent Intent { get; set; }

		public TableRoot Root { get; set; }
	}

	public class TableRoot : List<TableSection>
	{
	}

	public class TableSection : List<TextCell>
	{
		public TableSection (string title)
		{
			Title = title;
		}

		public string Title { get; }
	}

	public class TextCell
	{
		public string Text { get; set; }

		public ICommand Command { get; set; }

		// A tap on the cell runs its Command.
		public void OnTapped ()
		{
			Command?.Execute (null);
		}
	}

	public class Command : ICommand
	{
		readonly Action execute;

		public Command (Action execute)
		{
			this.execute = execute;
		}

		public event EventHandler CanExecuteChanged { add { } remove { } }

		public bool CanExecute (object parameter) => true;

		public void Execute (object parameter) => execute ();
	}
}
