// Stand-in for Xamarin.Forms: pages, navigation and alerts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        Task PushAsync(Page page);
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
    }

    sealed class PageNavigation : INavigation
    {
        readonly Page page;

        public PageNavigation(Page page)
        {
            this.page = page;
        }

        public Task PushAsync(Page newPage)
        {
            for (Element element = page; element != null; element = element.Parent)
            {
                if (element is NavigationPage navigationPage)
                    return navigationPage.PushAsync(newPage);
            }
            throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public Task PushModalAsync(Page newPage) => Application.Current.PushModal(newPage);

        public Task<Page> PopModalAsync() => Application.Current.PopModal();
    }

    // An alert or action sheet that waits until the host answers it with one of its buttons.
    public sealed class Alert
    {
        readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>();

        internal Alert(string title, string message, params string[] buttons)
        {
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => b != null).ToArray();
        }

        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        internal Task<string> Task => answer.Task;

        // Host hook: the user presses one of the buttons.
        public void Answer(string button)
        {
            if (!Buttons.Contains(button))
                throw new ArgumentException(button);
            Application.Current.CloseAlert(this);
            answer.SetResult(button);
        }
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));

        public Page()
        {
            ToolbarItems = new ElementCollection<ToolbarItem>(this);
            Navigation = new PageNavigation(this);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public FileImageSource Icon { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; }
        public INavigation Navigation { get; }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel) =>
            await Application.Current.ShowAlert(new Alert(title, message, accept, cancel)) == accept;

        public Task DisplayAlert(string title, string message, string cancel) =>
            Application.Current.ShowAlert(new Alert(title, message, cancel));

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons) =>
            Application.Current.ShowAlert(new Alert(title, null, new[] { cancel, destruction }.Concat(buttons).ToArray()));

        // Called by the platform when the user presses back; true when the page handled it.
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        protected virtual bool OnBackButtonPressed() => false;

        /// <summary>
        /// Only appearing is raised in this stub. Pages that are covered or popped get no
        /// OnDisappearing call, unlike in Xamarin.Forms.
        /// </summary>
        internal virtual void SendAppearing() => OnAppearing();

        protected virtual void OnAppearing()
        {
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set => Adopt(ref content, value);
        }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage));

        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            PushAsync(root);
        }

        public Page CurrentPage => stack[stack.Count - 1];

        public Task PushAsync(Page page)
        {
            stack.Add(page);
            page.Parent = this;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            var page = CurrentPage;
            stack.Remove(page);
            page.Parent = null;
            CurrentPage.SendAppearing();
            return Task.FromResult(page);
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage.SendBackButtonPressed())
                return true;
            if (stack.Count < 2)
                return false;
            PopAsync();
            return true;
        }

        internal override void SendAppearing() => CurrentPage.SendAppearing();
    }

    [ContentProperty(nameof(Children))]
    public abstract class MultiPage<T> : Page where T : Page
    {
        T currentPage;

        protected MultiPage()
        {
            Children = new ElementCollection<T>(this);
        }

        public IList<T> Children { get; }

        public T CurrentPage
        {
            get => currentPage ?? Children.FirstOrDefault();
            set
            {
                if (value != CurrentPage)
                {
                    currentPage = value;
                    CurrentPageChanged?.Invoke(this, EventArgs.Empty);
                    value.SendAppearing();
                }
            }
        }

        public event EventHandler CurrentPageChanged;

        protected override bool OnBackButtonPressed() => CurrentPage?.SendBackButtonPressed() ?? false;

        internal override void SendAppearing()
        {
            OnAppearing();
            CurrentPage?.SendAppearing();
        }
    }

    public class TabbedPage : MultiPage<Page>
    {
    }

    public class CarouselPage : MultiPage<ContentPage>
    {
    }

    public class MasterDetailPage : Page
    {
        Page master, detail;

        public Page Master
        {
            get => master;
            set => Adopt(ref master, value);
        }

        public Page Detail
        {
            get => detail;
            set
            {
                Adopt(ref detail, value);
                value.SendAppearing();
            }
        }

        /// <summary>
        /// This only stores the flag here. Nothing shows or hides Master, and no IsPresentedChanged
        /// event is raised, unlike in Xamarin.Forms.
        /// </summary>
        public bool IsPresented { get; set; }
        public bool IsGestureEnabled { get; set; } = true;

        protected override bool OnBackButtonPressed() => Detail.SendBackButtonPressed();

        internal override void SendAppearing()
        {
            OnAppearing();
            Detail?.SendAppearing();
        }
    }
}
