/*
 * Shows the notifications list. The constructor resolves the view model from the container, binds
 * it, wires the item templates to this page's tap and delete handlers, and marks messages as new.
 * OnAppearing loads the first page of messages the first time and refreshes on later visits, both
 * on a background thread and only while connected. Reaching the last loaded item asks the view
 * model for more. The attachment, video, date-link and delete handlers forward to the view model
 * or to platform services from DependencyService.
 */
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Models;
using Alvonia.TortaNiaMobile.Models.JALRONO;
using Alvonia.TortaNiaMobile.Services;
using Alvonia.TortaNiaMobile.ViewModels;
using Alvonia.TortaNiaMobile.Views.Menu;
using Alvonia.TortaNiaMobile.Views.NavBar;
using Plugin.Badge.Abstractions;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Alvonia.TortaNiaMobile.Views.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public IMessagesViewModel ViewModel { get; set; }
        /// <summary>
        /// Decides whether OnAppearing does the initial load or a refresh. It is cleared only on a
        /// connected appearance, so if the page first appears offline, the next connected
        /// appearance still does the initial load.
        /// </summary>
        bool FirstAppearing = true;
        public NotificationsPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                NavigationBar.SetTitle("Notificaciones");
                NavigationBar.SetTextButton(UserDataHelper.IsUserParent());

                // Every handler below casts ViewModel to MessagesViewModel. If the container
                // returns another implementation, this cast throws, and the catch block reports
                // it.
                ViewModel = AppContainer.Container.GetInstance<IMessagesViewModel>();
                BindingContext = (MessagesViewModel)ViewModel;
                // Clears the selection right away, so rows never stay highlighted and tapping the
                // same row again raises the event again.
                MessagesListView.ItemSelected += (sender, e) =>
                {
                    ((ListView)sender).SelectedItem = null;
                };
                // The delete handler and three commands go to the shared templates. Each command
                // passes its template's parameter straight to the matching handler.
                TemplateHelper.InitializeTemplates(OnDelete, new Command((s) => OnFileAttachmentTap(s)), new Command((s) => OnDateLinkTap(s)), new Command((s) => OnVideoAttachmentTap(s)));
                ((MessagesViewModel)ViewModel).SetMessagesAsNew();
                // The selector is static, so every instance of this page uses the same one.
                MessagesListView.ItemTemplate = DynamicDataSelectorBase;
            }
            catch (Exception e)
            {
                // The alert is posted to the main thread and shows the full exception text. If
                // showing it fails too, a second, empty alert is tried.
                Device.BeginInvokeOnMainThread(
                () =>
                {
                    try
                    {
                        App.Current.MainPage.DisplayAlert("error", e.ToString(), "ok");
                    }
                    catch (Exception)
                    {
                        App.Current.MainPage.DisplayAlert("errorE", "", "ok");
                    }
                }
            );
            }

        }

        private static DynamicDataSelector DynamicDataSelectorBase = new DynamicDataSelector();

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only a warning; loading still goes ahead.
            if (!UserDataHelper.PlayServiceAvailable)
            {
                var toast = DependencyService.Get<IToast>();
                toast.LongAlert("Play services no se encuentran disponible");
            }


            if (CrossConnectivity.Current.IsConnected)
            {
                if (FirstAppearing)
                {
                    FirstAppearing = false;
                    // Loading runs on a new thread so OnAppearing returns at once. The view model
                    // call is not awaited.
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        ((MessagesViewModel)ViewModel).GetInitialMessagesAsync(1);
                    })).Start();
                }
                else
                {
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        ((MessagesViewModel)ViewModel).RefreshMessages(null);
                    })).Start();
                }

            } else
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    // When offline, nothing is loaded and FirstAppearing is left as it was.
                    var toast = DependencyService.Get<IToast>();
                    toast.LongAlert("No conectado");
                }
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            GC.Collect();
        }



        private void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var visibleitem = e.Item as Message;
                // Fires only for the last loaded message. With 20 messages, the appearance of the
                // 20th asks for more.
                if (ViewModel.Messages.Count > 0 && visibleitem.Id == ViewModel.Messages.LastOrDefault().Id)
                {
                    ((MessagesViewModel)ViewModel).LoadMessagesAsync(null);
                    // After the first load-more, this handler is swapped for ItemAppearingLoadNew,
                    // which drops the Count check.
                    MessagesListView.ItemAppearing -= ItemAppearing;
                    MessagesListView.ItemAppearing += ItemAppearingLoadNew;
                    GC.Collect();
                }
            }
        }

        private void ItemAppearingLoadNew(object sender, ItemVisibilityEventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var visibleitem = e.Item as Message;
                if (visibleitem.Id == ViewModel.Messages.LastOrDefault().Id)
                {
                    ((MessagesViewModel)ViewModel).LoadMessagesAsync(null);
                }
            }
        }

        public void OnFileAttachmentTap(object s)
        {
            ((MessagesViewModel)ViewModel).OpenMessageAttachment(s.ToString());

        }

        /// <summary>
        /// The indicator stays on during the download. DownloadVideoAttachment catches its own
        /// exceptions, so it is always switched off again.
        /// </summary>
        public async void OnVideoAttachmentTap(object s)
        {
            ((MessagesViewModel)ViewModel).Indicator = true;
            await DownloadVideoAttachment(s);
            ((MessagesViewModel)ViewModel).Indicator = false;
        }

        private async Task DownloadVideoAttachment(object s)
        {
            try
            {
                var helper = new VideoHelper();
                byte[] data = await helper.DownloadVideo(s.ToString());

                // If the platform returns no path, folder is empty and filePath becomes "/"
                // followed by the file name.
                string folder = DependencyService.Get<ISaveFileManager>().GetFullPath("downloadvideos") ?? "";
                // The name uses the current local time down to the second.
                string filename = "video" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".mp4";
                string filePath = folder + "/" + filename;
                // The bytes are saved under folder and filename, then the file is opened by its
                // combined path.
                DependencyService.Get<ISaveFileManager>().SaveFile(data, filename, folder);
                DependencyService.Get<ISaveFileManager>().OpenFile(filePath);
            } catch(Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }

        public async void OnDelete(object sender, EventArgs e)
        {
            MenuItem mi = ((MenuItem)sender);
            // The menu item's CommandParameter holds the message id, converted here to an int.
            await DeleteModal(Convert.ToInt32(mi.CommandParameter));
        }

        public async void OnDateLinkTap(object s)
        {
            if (await DisplayAlert("¿Guardar evento?", "", "Guardar", "Cancelar"))
            {
                // s is JSON text for a CalendarEvent. It is parsed only after the user chooses to
                // save.
                Alvonia.TortaNiaMobile.Models.CalendarEvent e = JsonConvert.DeserializeObject<Alvonia.TortaNiaMobile.Models.CalendarEvent>(s.ToString());
                DependencyService.Get<ICalendarManager>().AddAppointment(e);
            }

        }

        private async Task DeleteModal(int messageId)
        {
            if (await DisplayAlert("¿Borrar notificación?", "", "Borrar", "Cancelar"))
            {
                try
                {
                    // Closes the side menu and blocks its swipe gesture while the delete runs. Any
                    // exception is swallowed when the main page is not a NavigationPage showing a
                    // MenuPage.
                    MenuPage rootPage = (Application.Current.MainPage as NavigationPage).CurrentPage as MenuPage;
                    rootPage.IsPresented = false;
                    rootPage.IsGestureEnabled = false;
                }
                catch (Exception) { }
                await ((MessagesViewModel)ViewModel).DeleteMessage(messageId);
                try
                {
                    // Re-enables the swipe gesture once the delete has finished.
                    MenuPage rootPage = (Application.Current.MainPage as NavigationPage).CurrentPage as MenuPage;
                    rootPage.IsPresented = false;
                    rootPage.IsGestureEnabled = true;
                }
                catch (Exception) { }
            }

        }
    }
}
