/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Views {
    public partial class CallContentView : ContentView {
        public CallContentView() {
            // Loads the XAML layout; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
