namespace MelriVan.Models.Core
{
    /// <summary>
    /// Ends a running reconnect and returns to the login page.
    /// </summary>
    public class CancelReconnectingMessage
    {
    }
}
