/*
 * Shows a network error with a retry button. Each press rechecks connectivity; if it is back, a
 * saved token decides between FormPageMasterDetail and LoginPage, and otherwise the press does
 * nothing.
 */
using Xamarin.Forms;

namespace quavoRa
{
    public class NoInternetPage: ContentPage
    {
        public NoInternetPage()
        {
            StackLayout mainStack;
            mainStack = new StackLayout
            {
                Padding = new Thickness(5, 50, 5,0),
                Spacing = 20
            };

            var errorLabel = new Label
            {
                Text = "Error en la red, verifique su conexión \n esta aplicación requiere conexión a internet",
                TextColor = Color.FromHex("#FF5E4F"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                XAlign = TextAlignment.Center
            };

            mainStack.Children.Add(errorLabel);

            var updateButton = new Button
            {
                Text = "Actualizar",
                TextColor = Color.White,
                BackgroundColor= Color.FromHex("#60ab59"),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 150,
                HeightRequest = 40,

            };
            mainStack.Children.Add(updateButton);

            updateButton.Clicked += (sender, e) =>
            {
                bool internet;
                internet = WebApiService.InternetCheck();
                if (internet ==  true)
                {
                    //Checks if a login token is saved
                    if (Application.Current.Properties.ContainsKey("token"))
                    {
                        // The as cast yields null if the stored value is not a string, and that
                        // null is passed on to LoginUserToken.
                        var token = Application.Current.Properties["token"] as string;
                        // App.isLoggedIn is static, so the rest of the app sees this result too.
                        App.isLoggedIn = WebApiService.LoginUserToken(token);
                    }
                    else
                    {
                        App.isLoggedIn = false;
                    }

                    if (App.isLoggedIn)
                    {
                        // The handler is not async, so the push is not awaited; each successful
                        // press pushes another modal page.
                        Navigation.PushModalAsync(new FormPageMasterDetail());
                    }else
                    {
                        Navigation.PushModalAsync(new LoginPage());
                    }

                    
                }
            };

            Content = mainStack;
        }
    }
}
