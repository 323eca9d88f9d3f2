/*
 * Defers building an element's content until the element first reports an activity change, then
 * removes itself and builds the content from ContentTemplate. Subclasses decide where that view is
 * placed.
 */
using System;
using Xamarin.Forms;

namespace MelriVan.Common
{
    /// <summary>
    /// Načte obsah prvku až při jeho aktivaci
    /// </summary>
    public abstract class LoadContentOnActivateBehavior<TActivateAwareElement> : Behavior<TActivateAwareElement>
        where TActivateAwareElement : VisualElement
    {
        public DataTemplate ContentTemplate { get; set; }

        protected abstract void SetContent(TActivateAwareElement element, View contentView);

        protected override void OnAttachedTo(TActivateAwareElement element)
        {
            // The element must implement IActiveAware; otherwise the as-cast gives null and the
            // subscription below throws.
            base.OnAttachedTo(element);
            (element as IActiveAware).IsActiveChanged += OnIsActiveChanged;
        }

        protected override void OnDetachingFrom(TActivateAwareElement element)
        {
            (element as IActiveAware).IsActiveChanged -= OnIsActiveChanged;
            base.OnDetachingFrom(element);
        }

        private void OnIsActiveChanged(object sender, EventArgs e)
        {
            var element = (TActivateAwareElement)sender;
            // Removing the behavior runs OnDetachingFrom, which unsubscribes, so content is built
            // only once, whatever the new IsActive value is.
            element.Behaviors.Remove(this);
            SetContent(element, (View)ContentTemplate.CreateContent());
        }
    }
}
