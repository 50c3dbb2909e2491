// Stand-in for Xamarin.Forms: the element tree and its views. Nothing is drawn; the host reads the tree.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Element : BindableObject
    {
        Element parent;
        readonly List<Element> logicalChildren = new List<Element>();
        internal Dictionary<string, object> NameScope;

        public Element Parent
        {
            get => parent;
            set
            {
                parent?.logicalChildren.Remove(this);
                parent = value;
                value?.logicalChildren.Add(this);
                InheritBindingContext(value?.BindingContext);
            }
        }

        // The elements that this one holds (content, children, cells, toolbar items), as the host walks them.
        public IReadOnlyList<Element> LogicalChildren => logicalChildren;

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        internal override object InheritedBindingContext => parent?.BindingContext;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in logicalChildren.ToArray())
                child.InheritBindingContext(BindingContext);
        }

        public T FindByName<T>(string name)
        {
            for (var element = this; element != null; element = element.parent)
            {
                if (element.NameScope != null)
                    return element.NameScope.TryGetValue(name, out var found) ? (T)found : default;
            }
            return default;
        }

        internal void Adopt<T>(ref T field, T value) where T : Element
        {
            if (field != null)
                field.Parent = null;
            field = value;
            if (value != null)
                value.Parent = this;
        }
    }

    // A collection whose items are parented to its owner.
    class ElementCollection<T> : ObservableCollection<T> where T : Element
    {
        readonly Element owner;

        public ElementCollection(Element owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Parent = owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                item.Parent = null;
            base.ClearItems();
        }
    }

    public class VisualElement : Element
    {
        public Color BackgroundColor { get; set; }
        /// <summary>
        /// The style is only stored in this stub, and its setters are not applied to the element,
        /// while Xamarin.Forms applies them.
        /// </summary>
        public Style Style { get; set; }
        public double Opacity { get; set; } = 1;
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        /// <summary>
        /// Height stays -1 here because nothing lays out elements, and nothing in this stub calls
        /// OnSizeAllocated. In Xamarin.Forms, layout sets the height and calls that method.
        /// </summary>
        public double Height { get; private set; } = -1;

        protected virtual void OnSizeAllocated(double width, double height)
        {
        }
    }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public Thickness Margin { get; set; }
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// This jumps straight to the end values, ignoring length and easing, where Xamarin.Forms
        /// animates over length milliseconds.
        /// </summary>
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(true);
        }

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(true);
        }

        /// <summary>
        /// This does nothing in this stub, since TranslateTo and FadeTo finish at once and leave
        /// nothing running.
        /// </summary>
        public static void CancelAnimations(this VisualElement view)
        {
        }
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor { get; set; }
        public double FontSize { get; set; } = (double)NamedSize.Default;
        public FontAttributes FontAttributes { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public event EventHandler Clicked;

        // Host hook: the user clicks the button.
        public void Click() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class Entry : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Entry), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(Entry));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }
    }

    public class Picker : View
    {
        int selectedIndex = -1;

        public IList<string> Items { get; } = new List<string>();

        public int SelectedIndex
        {
            get => selectedIndex;
            // There is no clamping here. Xamarin.Forms coerces SelectedIndex into the range -1 to
            // Items.Count - 1, but this setter keeps any value.
            set
            {
                if (value != selectedIndex)
                {
                    selectedIndex = value;
                    SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectedIndexChanged;
    }

    public class Stepper : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Stepper), 0.0, BindingMode.TwoWay);

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            // Value is not clamped to Minimum and Maximum in this stub, while Xamarin.Forms
            // coerces it into that range.
            set => SetValue(ValueProperty, value);
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
        public double Increment { get; set; } = 1;
    }

    [ContentProperty(nameof(Content))]
    public class ScrollView : View
    {
        View content;

        public View Content
        {
            get => content;
            set => Adopt(ref content, value);
        }

        public Thickness Padding { get; set; }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : View where T : View
    {
        protected Layout()
        {
            Children = new ElementCollection<T>(this);
        }

        public IList<T> Children { get; }
        public Thickness Padding { get; set; }
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
    }

    public sealed class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public sealed class RowDefinitionCollection : List<RowDefinition>
    {
    }
}
