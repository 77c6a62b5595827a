/*
 * Configuration view model; it adds nothing to BaseViewModel.
 */
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;

namespace Alvonia.TortaNiaMobile.ViewModels
{
    public class ConfigurationViewModel : BaseViewModel, IConfigurationViewModel
    {
    }
}
