/*
 * Plain carrier of a dialog's text and header, with a fixed Name string.
 */
namespace MelriVan.Models.Core
{
    public class DialogMessage
    {
        public const string Name = "DialogMessage";
        public string Message { get; set; }
        public string MessageHeader { get; set; }

        public DialogMessage() { }
    }
    
}
