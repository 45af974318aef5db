/*
 * Builds a menu page holding a single table with one logout cell; tapping it wipes all stored
 * application properties, then opens the login page modally.
 */
using System;
using Xamarin.Forms;

namespace quavoRa
{
    public class FormPageMaster: ContentPage
    {

        public FormPageMaster ()
        {
            Title = "Menú";
            Icon = "hamburguerIcon.png";

            TableView tableView = new TableView {
                Intent = TableIntent.Menu,
                Root = new TableRoot {
                    new TableSection(string.Empty) {
                        new TextCell {
                            Text = "Cerrar sesión",
                            Command = new Command(async () => {
                                // Clearing before pushing the page means the login page opens with
                                // the persisted property dictionary already empty.
                                Application.Current.Properties.Clear ();
                                await Navigation.PushModalAsync (new LoginPage ()); 
                            })
                        }
                    }
                }
            };

            Content = tableView;
        }
    }
}
