using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Payment
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPage : ContentPage
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PaymentPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates the list cell of an item whose points can be applied.
		/// </summary>
		private ViewCell CreateUplatnitCell()
		{
			ViewCell cell = new ViewCell();
			// The bottom padding of 10 separates consecutive items in the list.
			StackLayout layout = new StackLayout
			{
				Padding = new Thickness(0, 0, 0, 10)
			};

			Label nazevLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = 18,
				TextColor = GetResourceColor("NormalTextColor")
			};
			nazevLabel.SetBinding(Label.TextProperty, "Nazev");
			layout.Children.Add(nazevLabel);

			Label ziskLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = 18,
				TextColor = GetResourceColor("NormalTextColor")
			};
			// The format "{0:0}" rounds the points to a whole number, so 12.6 shows as "Zisk za
			// nákup je 13".
			ziskLabel.SetBinding(Label.TextProperty, new Binding("BodyPlatbaZisk", stringFormat: "Zisk za nákup je {0:0}"));
			layout.Children.Add(ziskLabel);

			Grid grid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// One auto-height row holds minus, count and plus in columns 0 to 2; the columns are
			// created implicitly with equal star widths.
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			StackLayout subLayout = CreateUplatnitButton("Minus_36.png", BtnAkceUplatnitSub_Click);
			Grid.SetRow(subLayout, 0);
			Grid.SetColumn(subLayout, 0);
			grid.Children.Add(subLayout);

			Label pocetLabel = new Label
			{
				FontSize = 18,
				TextColor = GetResourceColor("NormalTextColor"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(pocetLabel, 0);
			Grid.SetColumn(pocetLabel, 1);
			pocetLabel.SetBinding(Label.TextProperty, "PlatbaPolozekUplatnit");
			grid.Children.Add(pocetLabel);

			StackLayout addLayout = CreateUplatnitButton("Add_New_35.png", BtnAkceUplatnitAdd_Click);
			Grid.SetRow(addLayout, 0);
			Grid.SetColumn(addLayout, 2);
			grid.Children.Add(addLayout);

			layout.Children.Add(grid);
			cell.View = layout;
			return cell;
		}

		/// <summary>
		/// Creates a tappable button with an image for changing the applied count.
		/// </summary>
		private StackLayout CreateUplatnitButton(string imageSource, EventHandler tapped)
		{
			StackLayout buttonLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromRgb(80, 80, 80)
			};
			// Both buttons share one enabled flag from the bound item, so minus and plus are never
			// enabled separately, and no limit on the count is enforced in this cell.
			buttonLayout.SetBinding(VisualElement.IsEnabledProperty, "UplatnitBodyEnabled");
			TouchEffect.SetNativeAnimation(buttonLayout, true);

			TapGestureRecognizer tapGesture = new TapGestureRecognizer();
			// The handler receives the tapped StackLayout as sender, and its BindingContext
			// identifies the item to change.
			tapGesture.Tapped += tapped;
			buttonLayout.GestureRecognizers.Add(tapGesture);

			Image image = new Image
			{
				Source = ImageSource.FromFile(imageSource),
				Aspect = Aspect.AspectFit,
				HeightRequest = 30,
				WidthRequest = 30,
				Margin = new Thickness(0, 7, 0, 7),
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			buttonLayout.Children.Add(image);

			return buttonLayout;
		}

		/// <summary>
		/// Looks up a color resource on the page, then in the application.
		/// </summary>
		private Color GetResourceColor(string key)
		{
			// A page-level resource overrides an application resource with the same key. The cast
			// throws if the found value is not a Color.
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (Color)value;

			// The indexer throws if the key is missing from the application resources too.
			return (Color)Application.Current.Resources[key];
		}
	}
}
