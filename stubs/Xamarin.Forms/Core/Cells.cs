// Stand-in for Xamarin.Forms: cells, tables, lists, menu and toolbar items.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class MenuItem : Element
    {
        public string Text { get; set; }
        public bool IsDestructive { get; set; }
        public event EventHandler Clicked;

        // Host hook: the user clicks the item.
        public void Click() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class ToolbarItem : MenuItem
    {
    }

    public abstract class Cell : Element
    {
        protected Cell()
        {
            ContextActions = new ElementCollection<MenuItem>(this);
        }

        public IList<MenuItem> ContextActions { get; }
        public event EventHandler Tapped;

        // Host hook: the user taps the cell.
        public void Tap() => Tapped?.Invoke(this, EventArgs.Empty);
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell));
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Detail
        {
            get => (string)GetValue(DetailProperty);
            set => SetValue(DetailProperty, value);
        }

        public Color TextColor { get; set; }
        public Color DetailColor { get; set; }
    }

    public class SwitchCell : Cell
    {
        public static readonly BindableProperty OnProperty = BindableProperty.Create(nameof(On), typeof(bool), typeof(SwitchCell), false, BindingMode.TwoWay);

        /// <summary>
        /// This is a plain property in this stub, with no TextProperty to bind, unlike
        /// Xamarin.Forms' SwitchCell.
        /// </summary>
        public string Text { get; set; }

        public bool On
        {
            get => (bool)GetValue(OnProperty);
            set => SetValue(OnProperty, value);
        }
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set => Adopt(ref view, value);
        }
    }

    public abstract class TableSectionBase<T> : Element, IEnumerable<T> where T : Element
    {
        readonly ElementCollection<T> items;

        protected TableSectionBase()
        {
            items = new ElementCollection<T>(this);
        }

        public string Title { get; set; }
        public int Count => items.Count;
        public void Add(T item) => items.Add(item);
        public bool Remove(T item) => items.Remove(item);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public sealed class TableSection : TableSectionBase<Cell>
    {
    }

    public sealed class TableRoot : TableSectionBase<TableSection>
    {
    }

    [ContentProperty(nameof(Root))]
    public class TableView : View
    {
        TableRoot root;

        public TableView()
        {
            Root = new TableRoot();
        }

        public TableRoot Root
        {
            get => root;
            set => Adopt(ref root, value);
        }

        public TableIntent Intent { get; set; }
    }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;

        public DataTemplate(Func<object> loadTemplate)
        {
            this.loadTemplate = loadTemplate;
        }

        public object CreateContent() => loadTemplate();
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item)
        {
            Group = group;
            Item = item;
        }

        public object Group { get; }
        public object Item { get; }
    }

    public class ListView : View
    {
        object selectedItem;

        /// <summary>
        /// This is a plain property here, so it cannot be the target of a binding, unlike
        /// Xamarin.Forms' ItemsSourceProperty.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }
        public bool IsGroupingEnabled { get; set; }
        public BindingBase GroupDisplayBinding { get; set; }
        public BindingBase GroupShortNameBinding { get; set; }
        public ListViewSelectionMode SelectionMode { get; set; } = ListViewSelectionMode.Single;

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (!Equals(value, selectedItem))
                {
                    selectedItem = value;
                    ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value));
                }
            }
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        // Host hook: the cell that the list shows for an item.
        public Cell CellFor(object item)
        {
            // This needs ItemTemplate: without one it throws NullReferenceException, while
            // Xamarin.Forms falls back to a TextCell showing the item's ToString.
            var cell = (Cell)ItemTemplate.CreateContent();
            cell.BindingContext = item;
            return cell;
        }

        // Host hook: the user taps the row of an item.
        public void Tap(object item)
        {
            if (SelectionMode != ListViewSelectionMode.None)
                SelectedItem = item;
            // Group is null even with IsGroupingEnabled, whereas Xamarin.Forms passes the group
            // that holds the item.
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item));
        }
    }
}
