// Stand-in for Xamarin.Forms (not served by NuGet here): the application and its pages, appearing and disappearing as they are shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        Page mainPage;
        bool started;

        public Application()
        {
            Current = this;
            Device.MainThread = SynchronizationContext.Current;
        }

        public static Application Current { get; private set; }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                var old = mainPage;
                mainPage = Adopt(value);
                if (started)
                    Page.Replace(old, value);
            }
        }

        public override IEnumerable<Element> LogicalChildren => mainPage == null ? new Element[0] : new Element[] { mainPage };

        /// <summary>
        ///     Raised when a page comes on screen (the platform makes its renderers).
        /// </summary>
        public event EventHandler<Page> PageAppearing;

        internal void SendPageAppearing(Page page) => PageAppearing?.Invoke(this, page);

        /// <summary>
        ///     The platform has loaded the application: its main page comes on screen.
        /// </summary>
        public void SendStart()
        {
            started = true;
            mainPage?.SendAppearing();
        }
    }

    public class Page : VisualElement
    {
        bool appeared;

        /// <summary>
        ///     How the device answers alerts: accept (true) or cancel.
        /// </summary>
        public static bool AcceptAlerts { get; set; } = true;

        public string Title { get; set; }

        public FileImageSource Icon { get; set; }

        public string BackgroundImage { get; set; }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// No dialog is shown in this stub. The alert is only recorded and the task is already
        /// complete, whereas Xamarin.Forms completes it once the user dismisses the dialog.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Recorder.Record($"alert: {title} | {message} -> {cancel}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// The answer is AcceptAlerts as it stands before the call, not a choice made by a user.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var accepted = AcceptAlerts;
            Recorder.Record($"alert: {title} | {message} -> {(accepted ? accept : cancel)}");
            return Task.FromResult(accepted);
        }

        internal static void Replace(Page old, Page now)
        {
            old?.SendDisappearing();
            now?.SendAppearing();
        }

        /// <summary>
        ///     Shows a page inside this one (Detail, Master), on screen at once if this one is.
        /// </summary>
        internal void ShowChild(Page old, Page now)
        {
            Adopt(now);
            if (appeared)
                Replace(old, now);
        }

        internal void SendAppearing()
        {
            if (appeared)
                return;
            appeared = true;
            OnAppearing();
            Application.Current?.SendPageAppearing(this);
            foreach (var list in Descendants(this).OfType<ListView>())
                list.SendShown();
            foreach (var page in LogicalChildren.OfType<Page>())
                page.SendAppearing();
        }

        internal void SendDisappearing()
        {
            if (!appeared)
                return;
            appeared = false;
            foreach (var page in LogicalChildren.OfType<Page>())
                page.SendDisappearing();
            OnDisappearing();
        }

        static IEnumerable<Element> Descendants(Element element) =>
            element.LogicalChildren.Where(child => !(child is Page)).SelectMany(child => Descendants(child).Prepend(child));
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set => content = Adopt(value);
        }

        public override IEnumerable<Element> LogicalChildren => content == null ? new Element[0] : new Element[] { content };
    }

    public class NavigationPage : Page
    {
        public NavigationPage(Page root)
        {
            CurrentPage = Adopt(root);
        }

        public Page CurrentPage { get; }

        public Color BarTextColor { get; set; }

        public override IEnumerable<Element> LogicalChildren => new Element[] { CurrentPage };

        /// <summary>
        /// Empty here, so the value is not kept; Xamarin.Forms stores it as an attached property
        /// that hides or shows the bar.
        /// </summary>
        public static void SetHasNavigationBar(BindableObject page, bool value)
        {
        }
    }

    public class MasterDetailPage : Page
    {
        Page master;
        Page detail;

        public Page Master
        {
            get => master;
            set
            {
                var old = master;
                master = value;
                ShowChild(old, value);
            }
        }

        public Page Detail
        {
            get => detail;
            set
            {
                var old = detail;
                detail = value;
                ShowChild(old, value);
            }
        }

        public bool IsPresented { get; set; }

        public bool IsGestureEnabled { get; set; }

        public override IEnumerable<Element> LogicalChildren => new Element[] { master, detail }.Where(page => page != null);
    }
}
