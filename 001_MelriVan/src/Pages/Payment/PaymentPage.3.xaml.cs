using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {
        public PaymentPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateCaptionItemTemplate()
        {
            // The factory runs once per created cell, so each row gets its own label and resolves
            // the text color at that moment.
            return new DataTemplate(() =>
            {
                var captionLabel = new Label
                {
                    FontSize = 26,
                    TextColor = FindNormalTextColor()
                };
                // Binds to the Caption property of each row's binding context.
                captionLabel.SetBinding(Label.TextProperty, "Caption");

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 10, 0, 0)
                };
                layout.Children.Add(captionLabel);

                return new ViewCell { View = layout };
            });
        }

        private Color FindNormalTextColor()
        {
            // Page resources take precedence over application resources. The application lookup
            // uses the indexer, so a missing "NormalTextColor" key throws rather than falling
            // back, and a value that isn't a Color fails the cast.
            if (Resources != null && Resources.TryGetValue("NormalTextColor", out var pageValue))
                return (Color)pageValue;
            return (Color)Application.Current.Resources["NormalTextColor"];
        }
    }
}
