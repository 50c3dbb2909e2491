/*
 * Drives the app the way a person would, through its pages. Each User has its own temporary
 * folder, which Start sets as HOME before starting the Host. Helpers act on the app's main thread
 * through Host.Run. The waiting helpers such as Until, Tap and Saved poll every 20 ms and fail
 * after 30 s with the current screen text. Because HOME is a process-wide environment variable,
 * the assembly attribute turns off parallel test runs so that users do not overwrite each other's
 * folders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android;
using Android.App;
using Android.Widget;
using Newtonsoft.Json;
using RecitationHelperX.Models;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RecitationHelperX.Tests
{
    // A user of the app on the stand-in device: HOME in a temporary folder, acting through the pages.
    sealed class User
    {
        /// <summary>
        /// Each instance creates a new empty temporary folder, so every User starts with no saved
        /// data.
        /// </summary>
        public string Home { get; } = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// Resolves names under the Documents folder of this home, where recitations.dat lives.
        /// </summary>
        public string File(string name) => Path.Combine(Home, "Documents", name);

        public User Start(bool tablet = false)
        {
            // HOME is set before the Host starts so that a file written under Home/Documents
            // beforehand is found there.
            Environment.SetEnvironmentVariable("HOME", Home);
            Host.Start(tablet);
            return this;
        }

        // Starts the app the first time, with these recitations saved, and leaves the welcome pages by 开始背诵.
        public static User Welcomed(params Recitation[] recitations) => Welcomed(false, recitations);

        /// <summary>
        /// Writes the recitations as a JSON array to recitations.dat before the first start, so the
        /// first launch loads them. Then it waits for every title to appear, moves the welcome
        /// carousel to its last page and taps 开始背诵. With no recitations, no file is written and the
        /// wait succeeds at once, since All over an empty array is true. The method returns only
        /// once a save containing "Patterns of Culture" has been written.
        /// </summary>
        public static User Welcomed(bool tablet, params Recitation[] recitations)
        {
            var user = new User();
            if (recitations.Length > 0)
            {
                Directory.CreateDirectory(Path.Combine(user.Home, "Documents"));
                System.IO.File.WriteAllText(user.File("recitations.dat"), JsonConvert.SerializeObject(recitations));
            }
            user.Start(tablet);
            user.Until(() => recitations.All(r => Host.Describe(user.App.MainPage).Contains(r.Title)));
            user.Do(() => ((CarouselPage)user.Page.Parent).CurrentPage = ((CarouselPage)user.Page.Parent).Children.Last());
            user.Tap("开始背诵");
            user.Saved("Patterns of Culture");
            return user;
        }

        /// <summary>
        /// The title doubles as the Id.
        /// </summary>
        public static Recitation Recitation(string title, string content, string category = "默认分类", RecitationLanguage language = RecitationLanguage.Chinese) =>
            new Recitation { Id = title, Title = title, Content = content, Category = category, Language = language };

        public Xamarin.Forms.Application App => Host.Application;
        public Page Page => Host.VisiblePage;
        public string Screen => Host.Screen();
        public void Back() => Host.Back();

        // Acts on the app's main thread, as input does.
        public void Do(Action action) => Host.Run(action);

        /// <summary>
        /// Checks the condition on the main thread, then sleeps 20 ms between checks. After 30 s it
        /// throws, with the screen text as the message.
        /// </summary>
        public void Until(Func<bool> condition)
        {
            for (var deadline = DateTime.Now.AddSeconds(30); !Host.Run(condition); Thread.Sleep(20))
            {
                if (DateTime.Now > deadline)
                    throw new TimeoutException(Screen);
            }
        }

        public void Sees(string text) => Until(() => Screen.Contains(text));

        // Waits until recitations.dat is written whole and meets the condition.
        public void Saved(Func<string, bool> condition) =>
            Until(() => System.IO.File.Exists(File("recitations.dat")) && System.IO.File.ReadAllText(File("recitations.dat")) is string data && data.EndsWith("]") && condition(data));

        /// <summary>
        /// This overload waits for the saved data to contain the given text. The other overload
        /// only accepts data that ends in "]", which skips a partly written JSON array.
        /// </summary>
        public void Saved(string text) => Saved(data => data.Contains(text));

        /// <summary>
        /// Lists an element first and then its logical descendants, depth first.
        /// </summary>
        static IEnumerable<Element> Tree(Element element) => element.LogicalChildren.SelectMany(Tree).Prepend(element);

        /// <summary>
        /// Searches the visible page unless a root is given.
        /// </summary>
        public IEnumerable<T> All<T>(Element root = null) => Tree(root ?? Page).OfType<T>();

        public T Find<T>(Func<T, bool> match = null) => All<T>().First(e => match == null || match(e));

        public Cell Cell(string text) => All<Cell>().First(c => TextOf(c) == text);

        /// <summary>
        /// A TextCell gives its Text. Any other cell gives the first line of its Host description.
        /// </summary>
        static string TextOf(Cell cell) => cell is TextCell textCell ? textCell.Text : Host.Describe(cell).Split('\n')[0];

        /// <summary>
        /// A grouped list's ItemsSource holds groups, so its items are flattened out of them.
        /// </summary>
        static IEnumerable<object> Items(ListView list) =>
            list.IsGroupingEnabled ? list.ItemsSource.Cast<IEnumerable>().SelectMany(g => g.Cast<object>()) : list.ItemsSource.Cast<object>();

        (ListView List, object Item) Row(string text) =>
            All<ListView>().SelectMany(l => Items(l).Select(i => (l, i))).FirstOrDefault(r => TextOf(r.l.CellFor(r.i)) == text);

        // Taps what shows this text, once it shows: a toolbar item, a button, a cell or a list row.
        public void Tap(string text) => Until(() => TryTap(text));

        /// <summary>
        /// Returns false when nothing matches, so Tap's Until keeps retrying. The search order is
        /// toolbar items, then buttons, then cells, then list rows.
        /// </summary>
        bool TryTap(string text)
        {
            // Walks from the visible page up through its parents, so toolbar items of an enclosing
            // page such as a navigation or tabbed page are found too.
            for (Element element = Page; element != null; element = element.Parent)
            {
                if (element is Page page && page.ToolbarItems.FirstOrDefault(i => i.Text == text) is ToolbarItem item)
                {
                    item.Click();
                    return true;
                }
            }
            if (All<Button>().FirstOrDefault(b => b.Text == text) is Button button)
                button.Click();
            else if (All<Cell>().FirstOrDefault(c => TextOf(c) == text) is Cell cell)
                cell.Tap();
            else if (Row(text) is (ListView list, object row) && list != null)
                list.Tap(row);
            else
                return false;
            return true;
        }

        // Opens the menu of a list row and clicks one of its actions.
        public void RowMenu(string row, string action)
        {
            // Waits until the row exists, then looks it up again on the main thread before opening
            // its context action.
            Until(() => Row(row).List != null);
            Do(() => Row(row).List.CellFor(Row(row).Item).ContextActions.First(m => m.Text == action).Click());
        }

        public void Tab(string title)
        {
            // Waits until the visible page sits inside a TabbedPage, then selects the child with
            // that title.
            Until(() => Page.Parent is TabbedPage);
            Do(() => ((TabbedPage)Page.Parent).CurrentPage = ((TabbedPage)Page.Parent).Children.First(c => c.Title == title));
        }

        public void OpenMenu(string item)
        {
            // Presents the master pane first, so the menu item is on screen for Tap.
            Do(() => ((MasterDetailPage)App.MainPage).IsPresented = true);
            Tap(item);
        }

        public Alert Alert()
        {
            // Waits for any alert and returns the oldest one.
            Until(() => App.Alerts.Count > 0);
            return App.Alerts[0];
        }

        public void Answer(string button) => Answer(Alert(), button);

        public void Answer(Alert alert, string button) => Do(() => alert.Answer(button));

        // Types into the Android prompt dialog and presses one of its buttons.
        public void Prompt(string text, string button)
        {
            // Waits for a dialog to show. It fills the first child of the dialog's view, as an
            // EditText, and then presses the button on the main thread.
            Until(() => AlertDialog.Showing != null);
            var dialog = AlertDialog.Showing;
            ((EditText)((FrameLayout)dialog.View).GetChildAt(0)).Text = text;
            Do(() => dialog.Click(button));
        }

        // Shows the head's prompt dialog (its DependencyService implementation, in the app's load context) and returns what it answers.
        public System.Threading.Tasks.Task<string> Prompt() => Host.Run(() =>
        {
            // The dialog type is looked up by name in the assembly of the host's activity and
            // called through dynamic, so this code needs no compile-time reference to it.
            dynamic dialog = Activator.CreateInstance(Host.Activity.GetType().Assembly.GetType("RecitationHelperX.Droid.PromptDialog"));
            // The task is returned unawaited. It completes when the dialog is answered, for
            // example through Prompt(text, button).
            return (System.Threading.Tasks.Task<string>)dialog.ShowAsync("新建分类", null, "确定", "取消");
        });

        public WebView Web()
        {
            // The WebView is found on the main thread. The method then waits until its Source has
            // been set.
            var web = Host.Run(() => Find<WebView>());
            Until(() => web.Source != null);
            return web;
        }

        /// <summary>
        /// Blocks until the script's result arrives.
        /// </summary>
        public string Js(string script) => Web().EvaluateJavaScriptAsync(script).Result;

        // The practice text: the HTML inside the page's content element.
        public string Practice()
        {
            var html = ((HtmlWebViewSource)Web().Source).Html;
            var start = html.IndexOf("<div id=\"content\">") + "<div id=\"content\">".Length;
            // Takes the text from the end of the content div's opening tag up to the first
            // "</div>" after it.
            return html.Substring(start, html.IndexOf("</div>", start) - start);
        }
    }
}
