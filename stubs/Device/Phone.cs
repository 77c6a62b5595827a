// The device program's phone: starts the app on a device folder as Android would and takes the user's actions as commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvonia.TortaNiaMobile.Droid;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.Device
{
    public class Phone
    {
        readonly MainThread mainThread = new MainThread();

        /// <summary>
        ///     Starts the app on the device folder dataDirectory (a new folder is a newly installed app);
        ///     returns the lines of what happened.
        /// </summary>
        public List<string> Start(string dataDirectory)
        {
            Directory.CreateDirectory(Path.Combine(dataDirectory, "files"));
            Android.App.Application.DataDirectory = dataDirectory;
            Realms.RealmConfiguration.DefaultConfiguration = new Realms.RealmConfiguration(Path.Combine(dataDirectory, "files", "default.realm"));
            // Alerts are answered without a user here: true accepts each one until the answer
            // command changes it, whereas on a device the user picks a button every time.
            Page.AcceptAlerts = true;
            ((ConnectivityImplementation)CrossConnectivity.Current).IsConnected = true;
            Recorder.Drain();
            // PerformCreate gets a null bundle, so every start, even on a folder kept from an
            // earlier run, behaves as a launch with no saved instance state.
            mainThread.Run(() => new MainActivity().PerformCreate(null));
            return Recorder.Drain();
        }

        /// <summary>
        ///     Runs one command (the README's list of commands), waits until the app is idle and
        ///     returns the lines of what happened (and what `show` prints).
        /// </summary>
        public List<string> Run(string command)
        {
            var words = command.Trim().Split(' ', 4);
            var shown = new List<string>();
            mainThread.Run(() =>
            {
                switch (words[0])
                {
                    case "show":
                        break;
                    case "type":
                        Find<Entry>(words[1]).Text = command.Trim().Split(' ', 3).ElementAtOrDefault(2);
                        break;
                    case "enter":
                        Find<Entry>(words[1]).SendCompleted();
                        break;
                    case "tap":
                        Tap(Find<View>(words[1]));
                        break;
                    case "row":
                        Find<ListView>(words[1]).NotifyRowTapped(int.Parse(words[2]));
                        break;
                    case "row-tap":
                        var texts = Descendants(Row(words[1], words[2]).View).OfType<View>().Where(view => Text(view)?.Contains(words[3]) == true).ToList();
                        Tap(texts.FirstOrDefault(view => Tapped(view) != null) ?? texts.FirstOrDefault() ?? throw new ArgumentException("no text " + words[3] + " in row " + words[2]));
                        break;
                    case "row-action":
                        (Row(words[1], words[2]).ContextActions.FirstOrDefault(action => action.Text == words[3]) ?? throw new ArgumentException("no action " + words[3])).Activate();
                        break;
                    case "scroll":
                        Find<ListView>(words[1]).SendScrolled();
                        break;
                    case "refresh":
                        var list = Find<ListView>(words[1]);
                        if (list.IsPullToRefreshEnabled)
                            list.SendRefreshing();
                        break;
                    case "answer":
                        Page.AcceptAlerts = words[1] == "accept";
                        break;
                    case "offline":
                    case "online":
                        ((ConnectivityImplementation)CrossConnectivity.Current).IsConnected = words[0] == "online";
                        break;
                    default:
                        throw new ArgumentException("unknown command: " + words[0]);
                }
            });
            var lines = Recorder.Drain();
            if (words[0] == "show")
                lines.AddRange(Show());
            return lines;
        }

        /// <summary>
        ///     The pages on screen from MainPage down (a NavigationPage shows its current page).
        /// </summary>
        static List<Page> ShownPages()
        {
            var pages = new List<Page>();
            for (var page = Application.Current.MainPage; page != null;)
            {
                if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                pages.Add(page);
                page = (page as MasterDetailPage)?.Detail;
            }
            return pages;
        }

        static List<string> Show()
        {
            var pages = ShownPages();
            var lines = new List<string> { "screen: " + string.Join(" > ", pages.Select(page => page.GetType().Name + (page is MasterDetailPage { IsPresented: true } ? " menu" : ""))) };
            foreach (var page in pages)
            {
                if (page is MasterDetailPage { IsPresented: true } menu)
                    Print(menu.Master, 0, lines);
                if (!(page is MasterDetailPage))
                    Print(page, 0, lines);
            }
            return lines;
        }

        static void Print(Element element, int level, List<string> lines)
        {
            foreach (var child in element.LogicalChildren.OfType<VisualElement>().Where(child => child.IsVisible))
            {
                var indent = new string(' ', 2 * level);
                var text = child is Entry entry
                    ? string.IsNullOrEmpty(entry.Text) ? " [" + entry.Placeholder + "]" : " \"" + (entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text) + "\""
                    : Text(child) == null ? "" : " \"" + Text(child) + "\"";
                lines.Add(indent + child.GetType().Name + (child.StyleId == null ? "" : "#" + child.StyleId) + text);
                if (child is ListView list)
                    lines.AddRange(list.Cells.Select((cell, i) => indent + "  [" + i + "] " + string.Join(" | ",
                        Descendants(cell).OfType<Label>().Where(label => label.IsVisible && !string.IsNullOrEmpty(label.Text)).Select(label => label.Text))));
                Print(child, level + 1, lines);
            }
        }

        static string Text(Element element) => element is Label label ? label.Text : (element as Button)?.Text;

        static IEnumerable<Element> Descendants(Element element) =>
            element.LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));

        /// <summary>
        ///     The element named name (x:Name) in the shown pages, the menu included.
        /// </summary>
        static T Find<T>(string name) where T : Element =>
            Descendants(Application.Current).OfType<T>().FirstOrDefault(element => element.StyleId == name)
            ?? throw new ArgumentException("no " + typeof(T).Name + " named " + name);

        static ViewCell Row(string list, string index) => (ViewCell)Find<ListView>(list).Cells[int.Parse(index)];

        /// <summary>
        ///     A click on a button, else a tap on the view's gesture recognizers or its nearest ancestor's.
        /// </summary>
        static void Tap(View view)
        {
            if (view is Button button)
            {
                if (button.IsEnabled)
                    button.SendClicked();
                return;
            }
            view = Tapped(view);
            foreach (var recognizer in view?.GestureRecognizers.ToList() ?? new List<TapGestureRecognizer>())
                recognizer.SendTapped(view);
        }

        /// <summary>
        ///     The view whose gesture recognizers a tap on view reaches: its own, else its nearest ancestor's.
        /// </summary>
        static View Tapped(View view)
        {
            while (view != null && view.GestureRecognizers.Count == 0)
                view = view.Parent as View;
            return view;
        }
    }
}
