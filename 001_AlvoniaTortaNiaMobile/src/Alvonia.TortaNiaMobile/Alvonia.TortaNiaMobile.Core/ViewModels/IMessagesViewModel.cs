/*
 * Contract exposing the observable Message list that notification views bind to.
 */
using System.Collections.ObjectModel;
using Alvonia.TortaNiaMobile.Models.JALRONO;

namespace Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels
{
    public interface IMessagesViewModel
    {
        ObservableCollection<Message> Messages { get; }
    }
}
