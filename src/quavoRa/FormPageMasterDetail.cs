/*
 * Puts the monitoring form in the detail pane and FormPageMaster in the menu pane, each wrapped in
 * a NavigationPage with a dark bar, white text and the same hamburger icon.
 */
using Xamarin.Forms;

namespace quavoRa
{
   

    public class FormPageMasterDetail : MasterDetailPage
    {
        public FormPageMasterDetail()
        {
            FormPageDetail DetailContentPage = new FormPageDetail
            {

            };

            FormPageMaster MasterContentPage = new FormPageMaster
            {

            };

            // This NavigationPage is what gives FormPageDetail the Navigation stack it pushes
            // InfraccionesPage onto.
            Detail = new NavigationPage(DetailContentPage)
            {
                Title = "Formulario",
                Icon = "hamburguerIcon.png",
                BarBackgroundColor = Color.FromHex("#2c3e50"),
                BarTextColor = Color.White
            };

            Master = new NavigationPage(MasterContentPage)
            {
                Title = "Menú",
                Icon = "hamburguerIcon.png",
                BarBackgroundColor = Color.FromHex("#2c3e50"),
                BarTextColor = Color.White
            };
        }
    }
}
