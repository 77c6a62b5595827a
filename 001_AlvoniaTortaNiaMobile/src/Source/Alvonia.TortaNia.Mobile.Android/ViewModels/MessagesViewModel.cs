/*
 * Pages through the current account's notifications. SetMessagesAsNew resets the state,
 * GetInitialMessagesAsync loads a page and the badge count, LoadMessagesAsync appends the next
 * page, RefreshMessages puts newer messages on top, and DeleteMessage removes one. page,
 * totalCount and deletedOffset are shared by all these calls and keep the server's paging in step
 * with the list. Every server failure is swallowed, and only the busy flags are reset afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Models.JALRONO;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.ViewModels
{
    /// <summary>
    ///     The current account's notifications: pages, refresh, deletion and attachments.
    /// </summary>
    public class MessagesViewModel : BaseViewModel, IMessagesViewModel
    {
        #region Commands

        /// <summary>
        /// Bound to pull-to-refresh and wired to RefreshMessages in the constructor.
        /// </summary>
        public ICommand RefreshCommand { get; set; }

        #endregion

        #region Private Properties

        private IMessageProxy MessageProxy;
        private IMessageDeleteProxy MessageDeleteProxy;
        private IUserBadgeProxy UserBadgeProxy;

        /// <summary>
        /// The last page loaded; the next load asks for page + 1.
        /// </summary>
        private int page;
        /// <summary>
        /// The server's message count; once Messages reaches it, loading more stops.
        /// </summary>
        private int totalCount;
        /// <summary>
        /// The shift in server paging since the first page: plus one for each deletion, minus one
        /// for each new message added on top.
        /// </summary>
        private int deletedOffset;
        private bool indicator;
        private bool isRefreshing;
        /// <summary>
        /// A separate busy flag for loading more, so that it and pull-to-refresh do not block each
        /// other.
        /// </summary>
        private bool isRefreshingAux;

        #endregion

        #region Public Properties

        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();

        public bool Indicator
        {
            get { return indicator; }
            set
            {
                indicator = value;
                OnPropertyChanged(nameof(Indicator));
            }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public bool IsRefreshingAux
        {
            get { return isRefreshingAux; }
            set
            {
                isRefreshingAux = value;
                OnPropertyChanged(nameof(IsRefreshingAux));
            }
        }

        #endregion

        #region Constructor

        public MessagesViewModel(IMessageProxy messageProxy, IMessageDeleteProxy messageDeleteProxy, IUserBadgeProxy userBadgeProxy)
        {
            MessageProxy = messageProxy;
            MessageDeleteProxy = messageDeleteProxy;
            UserBadgeProxy = userBadgeProxy;
            RefreshCommand = new Command(RefreshMessages);
        }

        #endregion

        #region Service Methods

        public void SetMessagesAsNew()
        {
            // Call this before GetInitialMessagesAsync when the account changes or the list is
            // reopened, otherwise the old offset and items carry over.
            page = 1;
            totalCount = 0;
            deletedOffset = 0;
            Messages.Clear();
        }

        /// <summary>
        /// This is async void, so callers cannot await it and errors never leave it.
        /// </summary>
        public async void GetInitialMessagesAsync(int page)
        {
            Indicator = true;
            try
            {
                var personId = UserDataHelper.GetUserDevicePersonId();
                var accessToken = UserDataHelper.GetUserDeviceAccessToken();
                var userMessages = await MessageProxy.RequestMessagesAsync(personId, accessToken, page, deletedOffset);

                // The page is recorded only after a successful response, so a failed call leaves
                // the state unchanged.
                this.page = page;
                totalCount = userMessages.TotalCount;
                ShowMessages(userMessages.Messages, false);

                var badgeNumber = await UserBadgeProxy.GetUserBadgeNumber(personId, accessToken);
                // A badge value that is not numeric makes int.Parse throw. The catch then skips
                // the badge update, but the messages already shown stay.
                DependencyService.Get<IDeviceBadgeSetter>().SetDeviceBadgeNumber(int.Parse(badgeNumber));
            }
            catch (Exception)
            {
            }
            Indicator = false;
        }

        public async void LoadMessagesAsync(object parameter)
        {
            // This guard stops overlapping loads and loads past the end. For example, with 20
            // shown and totalCount 20, it returns without asking the server.
            if (IsRefreshingAux || Messages.Count >= totalCount)
            {
                return;
            }
            IsRefreshingAux = true;
            try
            {
                var userMessages = await MessageProxy.RequestMessagesAsync(UserDataHelper.GetUserDevicePersonId(), UserDataHelper.GetUserDeviceAccessToken(), page + 1, deletedOffset);

                // The page is advanced only after the request succeeds, so a failed load retries
                // the same page next time.
                page++;
                totalCount = userMessages.TotalCount;
                ShowMessages(userMessages.Messages, false);
            }
            catch (Exception)
            {
            }
            IsRefreshingAux = false;
        }

        public async void RefreshMessages(object parameter)
        {
            IsRefreshing = true;
            try
            {
                // Only messages newer than the highest id shown are asked for; an empty list asks
                // from 0.
                var lastMessageId = Messages.Any() ? Messages.Max(x => x.Id) : 0;
                var userMessages = await MessageProxy.RequestLastMessagesAsync(UserDataHelper.GetUserDevicePersonId(), UserDataHelper.GetUserDeviceAccessToken(), lastMessageId);

                // the newer messages push the later pages back
                totalCount += userMessages.Messages.Count();
                // Example: after 2 deletions deletedOffset is 2; 3 new messages bring it to -1 and
                // totalCount from 50 to 53.
                deletedOffset -= userMessages.Messages.Count();
                ShowMessages(userMessages.Messages, true);
            }
            catch (Exception)
            {
            }
            IsRefreshing = false;
        }

        public async Task DeleteMessage(int messageId)
        {
            Indicator = true;
            try
            {
                await MessageDeleteProxy.RequestMessageDeleteAsync(messageId, UserDataHelper.GetUserDevicePersonId(), UserDataHelper.GetUserDeviceAccessToken());

                // Counters change only after the server confirms the deletion.
                deletedOffset++;
                totalCount--;
                // Removal runs on the main thread because the collection is bound to the UI.
                Device.BeginInvokeOnMainThread(() => Messages.Remove(Messages.First(x => x.Id == messageId)));
            }
            catch (Exception)
            {
            }
            Indicator = false;
        }

        public void OpenMessageAttachment(string url)
        {
            // The attachment opens outside the app through the IURLOpener dependency service.
            DependencyService.Get<IURLOpener>().OpenUrl(url);
        }

        /// <summary>
        ///     Shows the messages, each with its template, at the end of the list or on top of it.
        /// </summary>
        private void ShowMessages(IEnumerable<Message> messages, bool onTop)
        {
            // Insertion is posted to the main thread and runs later, so Messages.Count may not yet
            // include these messages when the caller continues.
            Device.BeginInvokeOnMainThread(() =>
            {
                var index = 0;
                foreach (var message in messages)
                {
                    // The template is recorded first because DynamicDataSelector reads it as soon
                    // as the item is inserted.
                    TemplateHelper.SetMessageTemplate(message);
                    // On top, the messages take indexes 0, 1, 2… in server order. For example, new
                    // [9, 8] land ahead of 7 as 9, 8, 7. Otherwise each one is appended.
                    Messages.Insert(onTop ? index++ : Messages.Count, message);
                }
            });
        }

        #endregion
    }
}
