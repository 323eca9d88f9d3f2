/*
 * Shows a popup for picking a color, starting from the color passed in. OK closes it with the
 * current selection as the result, and Cancel closes it with null.
 */
using MelriVan.Models.Core;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorPickerDialog : Popup
    {
        private ColorPickerDialogViewModel viewModel;

        public ColorPickerDialog(Color originalColor)
        {
            InitializeComponent();

            // The view is bound to the same view model the handlers read, so OK sees whatever the
            // bindings wrote.
            BindingContext = viewModel = new ColorPickerDialogViewModel();
            viewModel.OriginalColor = originalColor;
            // Pressing OK without changes returns the original color.
            viewModel.SelectedColor = originalColor;
        }

        private void Ok_Clicked(object sender, EventArgs e)
        {
            Dismiss(viewModel.SelectedColor);
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            // Null lets callers tell cancellation from a chosen color.
            Dismiss(null);
        }
    }

    public class ColorPickerDialogViewModel : BaseViewModel
    {
        private Color _selectedColor;
        public System.Drawing.Color OriginalColor { get; set; }
        public Color SelectedColor
        {
            get => _selectedColor;
            // SetProperty raises change notification so bound controls update.
            set => SetProperty(ref _selectedColor, value);
        }
    }
}
