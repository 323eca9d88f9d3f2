/*
 * Lazy-loading behavior for a ContentPage: the created view is assigned as the page's Content.
 */
using Xamarin.Forms;

namespace MelriVan.Common
{
    public class LazyContentPageBehavior : LoadContentOnActivateBehavior<ContentPage>
    {
        protected override void SetContent(ContentPage element, View contentView)
        {
            element.Content = contentView;
        }
    }
}
