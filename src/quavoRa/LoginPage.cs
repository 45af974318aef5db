/*
 * Builds the sign-in screen: logos, email and password fields, a login button and three link
 * buttons. Each link button hands a fixed web address to Device.OpenUri, which opens it outside
 * the app. The login button passes both field values to WebApiService.LoginUserForm. On a true
 * result it pushes FormPageMasterDetail as a modal page; otherwise it shows an error alert and
 * leaves the fields as they were.
 */
using System;

using Xamarin.Forms;

namespace quavoRa
{
    public class LoginPage : ContentPage
    {
        public LoginPage()
        {
            BackgroundColor = Color.FromHex("#e6e6e6");

            var mainScroll = new ScrollView();

            StackLayout mainStack;
            // Thickness order is left, top, right, bottom, so the 50 adds space above the logo
            // row.
            mainStack = new StackLayout
            {
                Padding = new Thickness(3, 50, 3, 5),
                Spacing = 10
            };
            // The two images use StartAndExpand and EndAndExpand, which pushes one logo to each
            // edge of this horizontal row.
            var topRowStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Padding = new Thickness(10, 3, 10, 3)
            };

            var eseLogo = new Image {
                Aspect = Aspect.AspectFit,
                Source = "escudo.png",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            topRowStack.Children.Add(eseLogo);

            var topImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = "oep.jpg",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };

            topRowStack.Children.Add(topImage);
            mainStack.Children.Add(topRowStack);

            // Used only as a vertical spacer of about 10 units between the logo row and the next
            // image.
            var blankLabel = new Label
            {
                Text = " ",
                HeightRequest = 10,
            };
            mainStack.Children.Add(blankLabel);

            var planImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = "plandemediosLogo.png",
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            mainStack.Children.Add(planImage);

            var blankLabel2 = new Label
            {
                Text = " ",
                HeightRequest = 10,
            };
            mainStack.Children.Add(blankLabel2);


            //Email entry
            var email = new Entry
            {
                Keyboard = Keyboard.Email,
                Placeholder = "Email",
                WidthRequest = 250,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                BackgroundColor = Color.White
            };
            mainStack.Children.Add(email);

            //Clave entry
            var password = new Entry
            {
                Keyboard = Keyboard.Email,
                IsPassword = true,
                Placeholder = "Contraseña",
                WidthRequest = 250,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                BackgroundColor = Color.White,
            };
            mainStack.Children.Add(password);

            //Login Button
            var loginButton = new Button
            {
                Text = "Iniciar Sesión",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 250,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("#27ae60"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,

            };
            mainStack.Children.Add(loginButton);

            var newAccount = new Button
            {
                Text = "Crear cuenta",
                TextColor = Color.FromHex("#F21111"),
            };
            mainStack.Children.Add(newAccount);

            var remindUser = new Button
            {
                Text = "Recordar usuario",
                TextColor = Color.FromHex("#F21111")
            };
            mainStack.Children.Add(remindUser);

            var remindPass = new Button
            {
                Text = "Recordar contraseña",
                TextColor = Color.FromHex("#F21111")
            };
            mainStack.Children.Add(remindPass);

            mainScroll.Content = mainStack;
            Content = mainScroll;

            // None of the three link buttons touches login state; each one only opens its address
            // in the system browser.
            newAccount.Clicked += (sender, e) =>
            {
                Device.OpenUri(new System.Uri("http://portal.example/index.php?option=com_monitoreo&view=usuarios&layout=new&id=1&Itemid=139"));
            };
            remindUser.Clicked += (sender, e) =>
            {
                Device.OpenUri(new System.Uri("http://portal.example/index.php?option=com_users&view=remind"));
            };
            remindPass.Clicked += (sender, e) =>
            {
                Device.OpenUri(new System.Uri("http://portal.example/index.php?option=com_monitoreo&view=usuarios&layout=reminder&id=1&Itemid=139"));
            };



            loginButton.Clicked += async (sender, e) =>
            {
                bool loginCheck;
                // The values go to LoginUserForm unchanged, and empty fields are not checked here.
                // The call returns a bool without await, so the handler waits for it before going
                // on.
                loginCheck = WebApiService.LoginUserForm(email.Text, password.Text);
                if (loginCheck)
                {
                    // Pushed modally on top of this page, so the login page stays beneath it on
                    // the modal stack.
                    await Navigation.PushModalAsync(new FormPageMasterDetail());
                }else{
                    // Any false result, whatever caused it, gets this same message.
                    await DisplayAlert("Error", "El nombre de usuario o contraseña son erroneas", "OK");
                }

            };
        }
    }
}
