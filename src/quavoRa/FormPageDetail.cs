/*
 * Builds a single scrolling form that records a monitoring session: start and finish timestamps
 * plus a chain of choices for department, election, media type, outlet, party, advertisement piece
 * and program. Reference lists and the chosen ids live in public static fields. After
 * loadListsAsync sees WebApiService.GetAllLists succeed, it fills the department and election
 * pickers. Each picker's SelectedIndexChanged handler then maps the chosen text back to an id and
 * refills the next picker down the chain. The Siguiente button checks the required choices, copies
 * the timestamps into static strings, saves picker positions in Application.Current.Properties and
 * pushes InfraccionesPage; the next load replays those saved positions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quavoRa
{
    public class FormPageDetail : ContentPage
    {


        /// <summary>
        /// Reference data searched by the picker handlers and read only after GetAllLists reports
        /// success; being static, one copy is shared by every instance of the page.
        /// </summary>
        public static List<Departamento> departamentoList = new List<Departamento>();
        public static List<Medio> medioList = new List<Medio>();
        public static List<Partido> partidoList = new List<Partido>();
        public static List<PlanDeMedio> plandemedioList = new List<PlanDeMedio>();
        public static List<Programa> programaList = new List<Programa>();
        public static List<Eleccion> eleccionList = new List<Eleccion>();
        /// <summary>
        /// Selected ids, where -1 means nothing chosen. The Next button requires department,
        /// medium, party and election to be set, and changes -1 to 0 for program and media plan
        /// before navigating.
        /// </summary>
        public static int idDepartamento = -1;
        public static int idMedio = -1;
        public static int idPartido = -1;
        public static int idPlanedemedios = -1;
        public static int idPrograma = -1;
        public static int idEleccion = -1;
        /// <summary>
        /// These stay a single space until the Next button writes them as yyyy-MM-dd dates and
        /// HH:mm:ss times.
        /// </summary>
        public static string fechaIni = " ";
        public static string horaIni = " ";
        public static string fechaFin = " ";
        public static string horaFin = " ";
        /// <summary>
        /// Set to television, radio or prensa when a media type is picked, the same values that
        /// outlets are filtered on by tipo.
        /// </summary>
        public static string tipoDeMedioGlobalString = " ";

        /// <summary>
        /// Made visible and spinning only while loadListsAsync awaits the web request.
        /// </summary>
        ActivityIndicator activity = new ActivityIndicator();
        Picker departamentoPicker;
        Button iniciar;
        Label dateInicio;
        Button finalizar;
        Label dateFinal;
        Picker tipoDeMedioPicker;
        Picker medioDeComunicacionPicker;
        Picker partidoPoliticoPicker;
        Picker nombrePropaganda;
        Picker programaPicker;
        Picker eleccionPicker;
        public FormPageDetail()
        {
            Title = "Monitoreo";
            NavigationPage.SetBackButtonTitle(this, " ");

            // The button handlers below capture these locals. They start at construction time and
            // are overwritten when Iniciar or Finalizar is pressed, but the Next button decides by
            // the label text, not by these values.
            DateTime dateIni = DateTime.Now;
            DateTime dateFin = DateTime.Now;

            departamentoPicker = new Picker
            {
                Title = "Departamento",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40
            };


            iniciar = new Button
            {
                Text = "Iniciar",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("#27ae60"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 20
            };

            dateInicio = new Label
            {
                Text = " ",
                XAlign = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 15,
                TextColor = Color.FromHex("#bdc3c7"),
            };

            finalizar = new Button
            {
                Text = "Finalizar",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("#ED4242"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 20
            };

            dateFinal = new Label
            {
                Text = " ",
                XAlign = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 15,
                TextColor = Color.FromHex("#bdc3c7"),
            };

            tipoDeMedioPicker = new Picker
            {
                Title = "Tipo de medio",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40

            };


            medioDeComunicacionPicker = new Picker
            {
                Title = "Medio de comunicación",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40

            };


            partidoPoliticoPicker = new Picker
            {
                Title = "Partido",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40

            };

            nombrePropaganda = new Picker
            {
                Title = "Nombre de la propaganda",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40

            };

            programaPicker = new Picker
            {
                Title = "Programa",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40

            };

            eleccionPicker = new Picker
            {
                Title = "Elección",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40

            };

            var scroll = new ScrollView();

            // Child order matters here, because the Siguiente button is fetched later as the last
            // child.
            StackLayout stack = new StackLayout
            {
                Children =
                {
                   new Image
                    {
                        Aspect = Aspect.AspectFit,
                        Source = "plandemediosLogo.png",
                        HeightRequest = 30,
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    },
                   iniciar,
                   dateInicio,
                   activity,
                   departamentoPicker,
                   eleccionPicker,
                   tipoDeMedioPicker,
                   medioDeComunicacionPicker,
                   partidoPoliticoPicker,
                   nombrePropaganda,
                   programaPicker,
                   finalizar,
                   dateFinal,
                   new Button
                    {
                        Text = "Siguiente",
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 50,
                        BackgroundColor = Color.FromHex("#16a085"),
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 20
                    }
                },
                Spacing = 10,
                Padding = new Thickness(3, 5, 3, 5)

            };
            // Fixed media types whose display text is compared literally in the type handler, so a
            // new wording here also needs the matching comparison changed.
            tipoDeMedioPicker.Items.Add("Televisión");
            tipoDeMedioPicker.Items.Add("Radio");
            tipoDeMedioPicker.Items.Add("Prensa escrita");

            scroll.Content = stack;
            Content = scroll;


            // Each timing button disables itself after one press, which keeps the first timestamp;
            // OnAppearing re-enables both and blanks the labels.
            iniciar.Clicked += (sender, e) =>
            {
                dateIni = DateTime.Now;
                String result = dateIni.ToString();


                dateInicio.Text = result;
                iniciar.IsEnabled = false;
            };

            finalizar.Clicked += (sender, e) =>
            {
                dateFin = DateTime.Now;
                String result = dateFin.ToString();

                dateFinal.Text = result;
                finalizar.IsEnabled = false;

            };

            // The last stack child is the Siguiente button built inline above; the cast fails if
            // anything is appended after it.
            var nextBtn = stack.Children[stack.Children.Count - 1];
            ((Button)nextBtn).Clicked += async (sender, e) =>
            {
                // A label text of a single space counts as no timestamp. Propaganda and program
                // are the only optional fields, which matches the alert text.
                if (dateInicio.Text != " " && dateFinal.Text != " " && idDepartamento != -1 && idMedio != -1 && idPartido != -1 && idEleccion != -1)
                {

                    fechaIni = dateIni.ToString("yyyy-MM-dd");
                    horaIni = dateIni.ToString("HH:mm:ss");
                    fechaFin = dateFin.ToString("yyyy-MM-dd");
                    horaFin = dateFin.ToString("HH:mm:ss");

                    // Stores picker positions, not ids, so restoring them in loadListsAsync lines
                    // up only if the lists come back in the same order.
                    Application.Current.Properties["departamentoSelectId"] = departamentoPicker.SelectedIndex;
                    Application.Current.Properties["tipodemedioSelectId"] = tipoDeMedioPicker.SelectedIndex;
                    Application.Current.Properties["mediodecomunicacionSelectId"] = medioDeComunicacionPicker.SelectedIndex;
                    Application.Current.Properties["partidopoliticoSelectId"] = partidoPoliticoPicker.SelectedIndex;
                    Application.Current.Properties["nombrepropagandaSelectId"] = nombrePropaganda.SelectedIndex;
                    Application.Current.Properties["programaSelectId"] = programaPicker.SelectedIndex;
                    Application.Current.Properties["eleccionSelectId"] = eleccionPicker.SelectedIndex;
                    // Optional choices left unset are passed on as 0 instead of -1.
                    if (idPrograma == -1)
                        idPrograma = 0;

                    if (idPlanedemedios == -1)
                        idPlanedemedios = 0;

                    await Navigation.PushAsync(new InfraccionesPage());
                }
                else
                {
                    await DisplayAlert("Error", "Sólo Propaganda y Programa pueden dejarse en blanco", "OK");
                }
            };

            // Recovers the department id by matching display text; if two departments share a
            // name, the last match in the list wins. Resetting the type picker forces a new type
            // choice, so outlets get refiltered for the new department.
            departamentoPicker.SelectedIndexChanged += (sender, args) =>
            {
                if (departamentoPicker.SelectedIndex != -1)
                {
                    String departPicked = departamentoPicker.Items[departamentoPicker.SelectedIndex];
                    tipoDeMedioPicker.SelectedIndex = -1;
                    foreach (var departamento in departamentoList)
                    {
                        if (departamento.departamento == departPicked)
                        {
                            idDepartamento = departamento.id;
                        }
                    }
                }
                else
                {
                    tipoDeMedioPicker.SelectedIndex = -1;
                }
            };

            // Rebuilds the outlet list for the chosen type within the current department. Each
            // entry is the dial and name joined by " - ", so dial 7 and medio Norte give "7 -
            // Norte", and the outlet handler depends on that exact format.
            tipoDeMedioPicker.SelectedIndexChanged += (sender, args) =>
            {
                if (tipoDeMedioPicker.SelectedIndex != -1)
                {
                    String tipoMedioPicked = tipoDeMedioPicker.Items[tipoDeMedioPicker.SelectedIndex];

                    medioDeComunicacionPicker.Items.Clear();

                    

                    if (tipoMedioPicked == "Televisión")
                    {
                        tipoDeMedioGlobalString = "television";
                        foreach (var medio in medioList)
                        {
                            if (medio.id_departamento == idDepartamento)
                            {
                                if (medio.tipo == "television")
                                {
                                    string cadena = medio.dial + " - " + medio.medio;
                                    medioDeComunicacionPicker.Items.Add(cadena);
                                }


                            } 
                               
                        }
                    }
                    if (tipoMedioPicked == "Radio")
                    {
                        tipoDeMedioGlobalString = "radio";
                        foreach (var medio in medioList)
                        {
                            if (medio.id_departamento == idDepartamento)
                            {
                                if (medio.tipo == "radio")
                                { 
                                string cadena = medio.dial + " - " + medio.medio;
                                medioDeComunicacionPicker.Items.Add(cadena);
                                }
                            }

                        }
                    }
                    if (tipoMedioPicked == "Prensa escrita")
                    {
                        foreach (var medio in medioList)
                        {
                            tipoDeMedioGlobalString = "prensa";
                            if (medio.id_departamento == idDepartamento)
                            {
                                if (medio.tipo == "prensa")
                                {
                                    string cadena = medio.dial + " - " + medio.medio;
                                    medioDeComunicacionPicker.Items.Add(cadena);
                                }
                            }

                        }
                    }
                }
                else
                {
                    medioDeComunicacionPicker.Items.Clear();
                    idMedio = -1;
                    idPartido = -1;
                    idPlanedemedios = -1;
                    idPrograma = -1;
                }
            };

            // Finds the outlet id by rebuilding each medio's display string and comparing it
            // within the department, then lists the department's party acronyms. The party list
            // does not depend on which outlet was chosen.
            medioDeComunicacionPicker.SelectedIndexChanged += (sender, args) =>
            {
                if (medioDeComunicacionPicker.SelectedIndex != -1)
                {
                    var medioP = medioDeComunicacionPicker.Items[medioDeComunicacionPicker.SelectedIndex];
                    foreach (var medio in medioList)
                    {
                        string cadena = medio.dial + " - "+ medio.medio;
                        if (cadena == medioP && medio.id_departamento == idDepartamento)
                            idMedio = medio.id;
                    }


                    partidoPoliticoPicker.Items.Clear();
                    foreach (var partido in partidoList)
                    {
                        if(partido.id_departamento == idDepartamento)
                            partidoPoliticoPicker.Items.Add(partido.sigla);
                    }
                }
                else
                {
                    // Losing the outlet clears the parties and every downstream id.
                    partidoPoliticoPicker.Items.Clear();
                    idMedio = -1;
                    idPartido = -1;
                    idPlanedemedios = -1;
                    idPrograma = -1;
                }
            };

            // The party id comes from the acronym plus the department. The pieces offered are the
            // plan entries for that party and department.
            partidoPoliticoPicker.SelectedIndexChanged += (sender, args) =>
            {
                if (partidoPoliticoPicker.SelectedIndex != -1)
                {
                    string partidoP = partidoPoliticoPicker.Items[partidoPoliticoPicker.SelectedIndex];
                    foreach (Partido partido in partidoList)
                    {
                        if (partido.sigla == partidoP && partido.id_departamento == idDepartamento) 
                            idPartido = partido.id;
                    }

                    nombrePropaganda.Items.Clear();
                    foreach (PlanDeMedio plandemedio in plandemedioList)
                    {
                        if (plandemedio.id_partido == idPartido && plandemedio.id_departamento == idDepartamento)
                        {
                            nombrePropaganda.Items.Add(plandemedio.pieza);
                        }

                    }
                }
                else
                {
                    // Deselecting the party invalidates the plan and program ids that depend on
                    // it.
                    nombrePropaganda.Items.Clear();
                    idPartido = -1;
                    idPlanedemedios = -1;
                    idPrograma = -1;
                }
            };

            // Selecting a piece resolves the plan id from piece name, department and party, then
            // lists the programs of the selected outlet, so programs appear only after a piece is
            // chosen. Each program shows as name : start - end, for example "Noticias : 07:00 -
            // 08:00".
            nombrePropaganda.SelectedIndexChanged += (sender, args) =>
            {

                if(nombrePropaganda.SelectedIndex != -1)
                {
                    var plandemedioP = nombrePropaganda.Items[nombrePropaganda.SelectedIndex];
                    foreach (PlanDeMedio plandemedio in plandemedioList)
                    {
                        if (plandemedio.pieza == plandemedioP && plandemedio.id_departamento == idDepartamento && plandemedio.id_partido == idPartido)
                            idPlanedemedios = plandemedio.id;
                    }

                    programaPicker.Items.Clear();
                    foreach (Programa programa in programaList)
                    {
                        if (programa.id_medio == idMedio)
                        {
                            programaPicker.Items.Add(programa.programa+" : "+programa.hora_ini+" - "+programa.hora_fin);
                        }
                    }
                }
                else
                {
                    programaPicker.Items.Clear();
                    idPlanedemedios = -1;
                    idPrograma = -1;
                }

            };

            // Rebuilds the same display string to find the program, limited to the currently
            // selected outlet; with duplicates, the last match wins.
            programaPicker.SelectedIndexChanged += (sender, args) =>
            {
                if (programaPicker.SelectedIndex != -1)
                {
                    string programaP = programaPicker.Items[programaPicker.SelectedIndex];
                    foreach (Programa programa in programaList)
                    {
                        string cadena = programa.programa + " : " + programa.hora_ini + " - " + programa.hora_fin;

                        if (cadena == programaP && programa.id_medio == idMedio)
                            idPrograma = programa.id;
                    }
                }
                else
                {
                    idPrograma = -1;
                }
            };

            // The election id is matched by name alone, with no department filter.
            eleccionPicker.SelectedIndexChanged += (sender, args) =>
            {
                if (eleccionPicker.SelectedIndex != -1)
                {
                    string elecPicked = eleccionPicker.Items[eleccionPicker.SelectedIndex];
                    foreach (Eleccion elec in eleccionList)
                    {
                        if (elec.eleccion == elecPicked)
                        {
                            idEleccion = elec.id;
                        }
                    }
                }
                else
                {
                    idEleccion = -1;
                }
            };

            // A constructor cannot await, so the load runs in the background. The empty
            // continuation for faulted tasks observes any exception from it, so the exception is
            // not left unobserved.
            var task = loadListsAsync();
            task.ContinueWith(t => { }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Runs each time the page appears, including on return from InfraccionesPage, so every new
        /// session needs fresh Iniciar and Finalizar presses before Next is accepted.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            iniciar.IsEnabled = true;
            finalizar.IsEnabled = true;

            dateInicio.Text = " ";
            dateFinal.Text = " ";

            // When a piece was selected, clearing it fires the piece handler, which empties the
            // program list and resets the plan and program ids.
            nombrePropaganda.SelectedIndex = -1;
        }

        /// <summary>
        /// Shows the spinner during the web request, then clears and refills the department and
        /// election pickers from the static lists, or shows a connection alert on failure.
        /// </summary>
        private async Task loadListsAsync()
        {
            activity.IsRunning = true;
            activity.IsVisible = true;

            var Success = await WebApiService.GetAllLists();

            activity.IsRunning = false;
            activity.IsVisible = false;

            // Cleared on every load, even a failed one, so stale entries never stay alongside
            // fresh ones.
            departamentoPicker.Items.Clear();
            eleccionPicker.Items.Clear();

            if (Success)
            {

                foreach (Departamento departamento in departamentoList)
                {
                    departamentoPicker.Items.Add(departamento.departamento);
                }
                foreach (Eleccion elec in eleccionList)
                {
                    eleccionPicker.Items.Add(elec.eleccion);
                }

                // Replays the saved positions in dependency order. Each assignment fires that
                // picker's handler, which fills the next picker before its own index is set; for
                // example, the type must be set before the outlet, or the outlet picker would
                // still be empty.
                if (Application.Current.Properties.ContainsKey("departamentoSelectId"))
                {
                    departamentoPicker.SelectedIndex = Convert.ToInt32(Application.Current.Properties["departamentoSelectId"]);
                    eleccionPicker.SelectedIndex = Convert.ToInt32(Application.Current.Properties["eleccionSelectId"]);
                    tipoDeMedioPicker.SelectedIndex = Convert.ToInt32(Application.Current.Properties["tipodemedioSelectId"]);
                    medioDeComunicacionPicker.SelectedIndex = Convert.ToInt32(Application.Current.Properties["mediodecomunicacionSelectId"]);
                    partidoPoliticoPicker.SelectedIndex = Convert.ToInt32(Application.Current.Properties["partidopoliticoSelectId"]);
                    
                }
            }
            else
            {
                await DisplayAlert("Error", "Verifique la conexion a internet", "OK");
            }


        }

    }
}
