// Stand-in for Xamarin.Forms (not served by NuGet here): ListView, its cells and templates, menu items, gestures and commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; }
    }

    public class ItemVisibilityEventArgs : EventArgs
    {
        public ItemVisibilityEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    /// <summary>
    ///     Rows are cells made from the ItemTemplate with their item as binding context; rows 0 to
    ///     the shown count are on screen (5 when the list is shown, all of them after a scroll).
    /// </summary>
    public class ListView : View
    {
        const int RowsOnScreen = 5;

        readonly List<Cell> cells = new List<Cell>();
        IEnumerable itemsSource;
        DataTemplate itemTemplate;
        object selectedItem;
        int shownRows;

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= ItemsChanged;
                itemsSource = value;
                if (value is INotifyCollectionChanged now)
                    now.CollectionChanged += ItemsChanged;
                UpdateRows();
            }
        }

        public DataTemplate ItemTemplate
        {
            get => itemTemplate;
            set
            {
                itemTemplate = value;
                lock (cells)
                    cells.Clear();
                UpdateRows();
            }
        }

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value))
                    return;
                selectedItem = value;
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        public bool IsRefreshing { get; set; }

        public ICommand RefreshCommand { get; set; }

        public bool IsPullToRefreshEnabled { get; set; }

        public bool HasUnevenRows { get; set; }

        public SeparatorVisibility SeparatorVisibility { get; set; }

        /// <summary>
        /// This is stored but ignored in this stub, which keeps one cell per item; Xamarin.Forms
        /// reuses cells under RecycleElement.
        /// </summary>
        public ListViewCachingStrategy CachingStrategy { get; set; }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;

        /// <summary>
        ///     The rows, one cell per item.
        /// </summary>
        public IList<Cell> Cells
        {
            get
            {
                lock (cells)
                    return cells.ToList();
            }
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => UpdateRows();

        void UpdateRows()
        {
            lock (cells)
            {
                var old = cells.ToList();
                cells.Clear();
                if (itemTemplate != null && itemsSource != null)
                    foreach (var item in itemsSource.Cast<object>().ToList())
                        cells.Add(old.FirstOrDefault(cell => cell.BindingContext == item) ?? CreateCell(item));
            }
            // new rows in the shown part come on screen at the next layout, once the main thread is done
            Device.BeginInvokeOnMainThread(() => ShowRows(0));
        }

        Cell CreateCell(object item)
        {
            var template = itemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : itemTemplate;
            var cell = (Cell)template.CreateContent();
            cell.Parent = this;
            cell.BindingContext = item;
            return cell;
        }

        void ShowRows(int count)
        {
            List<Cell> appearing;
            lock (cells)
            {
                shownRows = Math.Max(shownRows, count);
                appearing = cells.Take(shownRows).Where(cell => !cell.Appeared).ToList();
                appearing.ForEach(cell => cell.Appeared = true);
            }
            foreach (var cell in appearing)
                ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(cell.BindingContext));
        }

        /// <summary>
        ///     The list comes on screen with its page.
        /// </summary>
        internal void SendShown() => ShowRows(RowsOnScreen);

        /// <summary>
        ///     The user scrolls down to the last row.
        /// </summary>
        public void SendScrolled() => ShowRows(Cells.Count);

        /// <summary>
        ///     The user taps a row: it is selected and its cell tapped.
        /// </summary>
        public void NotifyRowTapped(int index)
        {
            var cell = Cells[index];
            SelectedItem = cell.BindingContext;
            cell.SendTapped();
        }

        /// <summary>
        ///     Pull to refresh.
        /// </summary>
        public void SendRefreshing()
        {
            IsRefreshing = true;
            if (RefreshCommand != null && RefreshCommand.CanExecute(null))
                RefreshCommand.Execute(null);
        }
    }

    public class Cell : Element
    {
        public Cell()
        {
            ContextActions = new ElementCollection<MenuItem>(this);
        }

        internal bool Appeared;

        public IList<MenuItem> ContextActions { get; }

        public event EventHandler Tapped;

        internal void SendTapped() => Tapped?.Invoke(this, EventArgs.Empty);

        internal override IEnumerable<Element> ContextChildren => LogicalChildren.Concat(ContextActions);
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set => view = Adopt(value);
        }

        public override IEnumerable<Element> LogicalChildren => view == null ? new Element[0] : new Element[] { view };
    }

    public class MenuItem : Element
    {
        public static readonly BindableProperty CommandParameterProperty = new BindableProperty(nameof(CommandParameter));

        public string Text { get; set; }

        public FileImageSource Icon { get; set; }

        public bool IsDestructive { get; set; }

        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        /// <summary>
        ///     The user picks this context action.
        /// </summary>
        public void Activate() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;

        internal DataTemplate()
        {
        }

        public DataTemplate(Func<object> loadTemplate)
        {
            this.loadTemplate = loadTemplate;
        }

        public object CreateContent() => loadTemplate();
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container) => OnSelectTemplate(item, container);

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class TapGestureRecognizer : Element
    {
        public static readonly BindableProperty CommandParameterProperty = new BindableProperty(nameof(CommandParameter));

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        /// <summary>
        /// Defaults to 0 here, while Xamarin.Forms defaults to 1; SendTapped does not look at it.
        /// </summary>
        public int NumberOfTapsRequired { get; set; }

        public event EventHandler Tapped;

        /// <summary>
        ///     The user taps the view that holds this recognizer.
        /// </summary>
        public void SendTapped(View sender)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;

        public Command(Action<object> execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Handlers are dropped in this stub, so no one is ever told of a change; the Xamarin.Forms
        /// Command keeps them and raises the event from ChangeCanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
