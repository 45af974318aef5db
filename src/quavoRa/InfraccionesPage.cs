/*
 * Builds a page where the user ticks legal norms fetched through WebApiService, types remarks and
 * submits them. The constructor lays out an activity indicator, an empty button stack, a remarks
 * editor and a send button, then starts loadListsAsync without awaiting it. loadListsAsync adds
 * one toggle button per Norma, and checkBoxControl keeps the static infraccionesListString in step
 * with which buttons are on. Send copies the remarks into the static observacionesString and
 * returns to the root page if WebApiService.SendFormulario reports success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace quavoRa
{
    public class InfraccionesPage: ContentPage
    {
        /// <summary>
        /// Public static, so the last remarks outlive this page; it is written only when send is
        /// pressed.
        /// </summary>
        public static string observacionesString;
        /// <summary>
        /// Maps norma id to button text for each ticked button; static, so all page instances share
        /// it.
        /// </summary>
        public static Dictionary<int, string> infraccionesListString = new Dictionary<int, string>();
        public static List<Norma> normaList = new List<Norma>();
        ActivityIndicator activity = new ActivityIndicator();
        /// <summary>
        /// Kept as a field so loadListsAsync can add buttons after the constructor has placed this
        /// stack on screen.
        /// </summary>
        StackLayout buttonsStack = new StackLayout { Spacing = 10 };

        public InfraccionesPage()
        {
            // The dictionary is static, so without this an earlier visit's ticks would remain
            // while every new button starts unticked.
            infraccionesListString.Clear();

            Title = "Violaciones a la ley";

            StackLayout mainStack;
            var mainScroll = new ScrollView();
            mainStack = new StackLayout
            {
                Padding = new Thickness(3, 5, 3, 5),
                Spacing = 10
            };

            var planImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = "plandemediosLogo.png",
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            mainStack.Children.Add(planImage);
            
            mainStack.Children.Add(activity);
            mainStack.Children.Add(buttonsStack);
            var infracciones = new Label
            {
                Text = "Datos complementarios",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                XAlign = TextAlignment.Center
            };
            mainStack.Children.Add(infracciones);

            Editor editorObservaciones;
            var observacionesFrame = new Frame
            {
                OutlineColor = Color.FromHex("#2E2E2E"),
                HasShadow = false,
                HeightRequest = 50,

                Content = editorObservaciones = new Editor
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                }
            };

            mainStack.Children.Add(observacionesFrame);

            var sendButton = new Button
            {
                Text = "Enviar",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("#16a085"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 20
            }; 
            mainStack.Children.Add(sendButton);


            mainScroll.Content = mainStack;
            Content = mainScroll;


            //BUTTON CLICKED, ENVIAR INFORMACION
            sendButton.Clicked += async (sender, e) =>
            {
                // Read at click time, so every edit made before the press is included.
                InfraccionesPage.observacionesString = editorObservaciones.Text;

                
                bool sendCheck = WebApiService.SendFormulario();
                if (sendCheck == true)
                {
                    // Pops every page above the root, so this page and any pushed before it are
                    // discarded.
                    await Navigation.PopToRootAsync();
                }else
                {
                    await DisplayAlert("Error", "Algo salio mal, intente nuevamente", "OK");
                }

            };

            // Not awaited, so the constructor returns at once; the continuation runs only if
            // loading throws, and its empty body does nothing with the fault.
            loadListsAsync()
            .ContinueWith(task =>
            {
            }, TaskContinuationOptions.OnlyOnFaulted);

        }

        async Task loadListsAsync()
        {

            // The indicator shows only while GetNormaList is awaited and is hidden once it
            // returns.
            activity.IsRunning = true;
            activity.IsVisible = true;
            bool isNormaListUpdated = await WebApiService.GetNormaList();

            activity.IsRunning = false;
            activity.IsVisible = false;

            if (isNormaListUpdated == true)
            {
                // With an empty list no buttons are added and no message is shown.
                foreach (Norma norma in normaList)
                {

                    // id links the button back to its Norma for the dictionary; isPressed starts
                    // false to match the unticked image.
                    var checkBoxButton = new MyCheckboxButton()
                    {
                        Text = norma.norma,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        WidthRequest = 280,
                        HeightRequest = 40,
                        BackgroundColor = Color.FromHex("#D9D9D9"),
                        TextColor = Color.FromHex("#525252"),
                        FontSize = 13,
                        Image = "notCheck.png",
                        id = norma.id,
                        isPressed = false
                        

                    };
                    buttonsStack.Children.Add(checkBoxButton);

                    checkBoxButton.Clicked += checkBoxControl;

                }
            }
            else
            {
                await DisplayAlert("Error", "Algo salio mal, verifique la conexion a internet", "OK");
            }
        }

        private void checkBoxControl(object sender, EventArgs e)
        {
            var buttonCheck = (MyCheckboxButton)sender;
            // isPressed sets the direction, so Add and Remove alternate per button. Example:
            // ticking the button with id 4 adds key 4 with its text, and ticking it again removes
            // key 4.
            if (buttonCheck.isPressed == true)
            {
                buttonCheck.isPressed = false;
                buttonCheck.Image = "notCheck.png";
                buttonCheck.BackgroundColor = Color.FromHex("#D9D9D9");
                buttonCheck.TextColor = Color.FromHex("#2E2E2E");
                InfraccionesPage.infraccionesListString.Remove(buttonCheck.id);
            }
            else
            {

                buttonCheck.isPressed = true;
                buttonCheck.Image = "check.png";
                buttonCheck.BackgroundColor = Color.FromHex("#27ae60");
                buttonCheck.TextColor = Color.White;
                InfraccionesPage.infraccionesListString.Add(buttonCheck.id, buttonCheck.Text);
            }

        }

    }
}
