// Stand-in for Xam.Plugin.SimpleColorPicker's ColorPickerEntry (the package is not served here): an entry
// that shows its two-way Color as hex text and takes a typed hex colour back.
using Xamarin.Forms;

namespace Xam.Plugin.SimpleColorPicker
{
    public class ColorPickerEntry : Entry
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ColorPickerEntry), Color.Default, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ColorPickerEntry)b).Text = ((Color)n).ToHex());

        public static readonly BindableProperty DialogColorProperty =
            BindableProperty.Create(nameof(DialogColor), typeof(Color), typeof(ColorPickerEntry), Color.Default);

        public ColorPickerEntry()
        {
            TextChanged += (s, e) =>
            {
                if (e.NewTextValue?.Length > 6 && e.NewTextValue.StartsWith("#"))
                    Color = Color.FromHex(e.NewTextValue);
            };
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color DialogColor
        {
            get => (Color)GetValue(DialogColorProperty);
            set => SetValue(DialogColorProperty, value);
        }
    }
}
