/*
 * Picks a list cell template for each Message by looking its Id up in TemplateHelper's tables.
 * MessagesViewModel.ShowMessages records each message's template before inserting it, so the entry
 * normally exists when the list asks.
 */
using Alvonia.TortaNiaMobile.Models.JALRONO;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.Helpers
{
    /// <summary>
    ///     Selects the template that TemplateHelper recorded for each message.
    /// </summary>
    public class DynamicDataSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast requires every item in the bound list to be a Message; any other item
            // throws.
            var id = ((Message)item).Id;

            // The per-id dictionary takes priority. After it the id sets are checked in a fixed
            // order, and an id found in several gets the first match. For example, an id found
            // only in DefaultMessagesAttachment gets DefaultDataTemplateAttachment.
            if (TemplateHelper.TemplateDictionary.ContainsKey(id))
            {
                return TemplateHelper.TemplateDictionary[id];
            }
            if (TemplateHelper.DefaultMessages.Contains(id))
            {
                return TemplateHelper.DefaultDataTemplate;
            }
            if (TemplateHelper.DefaultMessagesAttachment.Contains(id))
            {
                return TemplateHelper.DefaultDataTemplateAttachment;
            }
            if (TemplateHelper.DefaultMessagesAttachments.Contains(id))
            {
                return TemplateHelper.DefaultDataTemplateAttachments;
            }
            if (TemplateHelper.DefaultMessagesWithVideo.Contains(id))
            {
                return TemplateHelper.DefaultDataTemplateWithVideo;
            }
            if (TemplateHelper.DefaultMessagesAttachmentWithVideo.Contains(id))
            {
                return TemplateHelper.DefaultDataTemplateAttachmentWithVideo;
            }
            if (TemplateHelper.DefaultMessagesAttachmentsWithVideo.Contains(id))
            {
                return TemplateHelper.DefaultDataTemplateAttachmentsWithVideo;
            }
            // An id found nowhere falls back to the exception template rather than returning null.
            return TemplateHelper.ExceptionOcurredDataTemplate;
        }
    }
}
