// Stand-in for Xamarin.CommunityToolkit's Popup (the package is not served here): a view shown over the
// page until Dismiss(result); the device shows it while it is in OpenPopups.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : VisualElement
    {
        public static readonly List<Popup> OpenPopups = new List<Popup>();

        readonly TaskCompletionSource<object> result = new TaskCompletionSource<object>();

        public View Content { get; set; }

        [TypeConverter(typeof(SizeConverter))]
        public Size Size { get; set; }

        public Task<object> Result => result.Task;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null)
                SetInheritedBindingContext(Content, BindingContext);
        }

        public void Dismiss(object result)
        {
            OpenPopups.Remove(this);
            this.result.TrySetResult(result);
        }
    }

    public class SizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = value.Split(',');
            return new Size(double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    using Xamarin.CommunityToolkit.UI.Views;

    public static class NavigationExtensions
    {
        /// <summary>
        /// This stub ignores the navigation argument. It only parents the popup to the application
        /// and adds it to OpenPopups, whereas the toolkit displays the popup through a platform
        /// renderer.
        /// </summary>
        public static Task<object> ShowPopupAsync(this INavigation navigation, Popup popup)
        {
            popup.Parent = Application.Current;
            if (popup.Content != null)
                popup.Content.Parent = popup;
            Popup.OpenPopups.Add(popup);
            return popup.Result;
        }
    }
}
