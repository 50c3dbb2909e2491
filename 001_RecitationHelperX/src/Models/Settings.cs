/*
 * Keeps user preferences in one shared instance backed by Application.Current.Properties and keyed
 * by property name. The static constructor creates Current and copies any stored values straight
 * into the backing fields, so loading neither saves nor raises change events. A setter does
 * nothing for an unchanged value. Otherwise it updates the field, writes the value to Properties
 * and raises PropertyChanged, and on macOS it also starts saving Properties. Reset restores the
 * declared defaults through those same setters, except for two flags.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RecitationHelperX.Models
{
    public class Settings : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The only instance loaded from storage; other instances, such as the one Reset creates,
        /// keep their initializer values.
        /// </summary>
        public static Settings Current { get; }

        /// <summary>
        /// Runs on first use of Settings, so Application.Current must already exist, because
        /// LoadSpecificSetting reads its Properties.
        /// </summary>
        static Settings()
        {
            Current = new Settings();
            LoadSettings();
        }

        /// <summary>
        /// Field initializers are the defaults used when nothing is stored, and the values Reset
        /// goes back to.
        /// </summary>
        int originalFontSize = 18;
        /// <summary>
        /// Every property below follows this pattern. An equal value returns early, so setting the
        /// current value writes nothing and raises no event. SaveSetting takes the key, here
        /// "OriginalFontSize", from the calling member's name.
        /// </summary>
        public int OriginalFontSize
        {
            get => originalFontSize;
            set
            {
                if (value != originalFontSize)
                {
                    originalFontSize = value;
                    SaveSetting(value);
                }
            }
        }

        int contentEditFontSize = 18;
        public int ContentEditFontSize
        {
            get => contentEditFontSize;
            set
            {
                if (value != contentEditFontSize)
                {
                    contentEditFontSize = value;
                    SaveSetting(value);
                }
            }
        }

        int practiceFontSize = 18;
        public int PracticeFontSize
        {
            get => practiceFontSize;
            set
            {
                if (value != practiceFontSize)
                {
                    practiceFontSize = value;
                    SaveSetting(value);
                }
            }
        }

        /// <summary>
        /// The eight count properties form an English set and a Chinese set of four each, and all
        /// default to 1.
        /// </summary>
        int englishVisibleWordCount = 1;
        public int EnglishVisibleWordCount
        {
            get => englishVisibleWordCount;
            set
            {
                if (value != englishVisibleWordCount)
                {
                    englishVisibleWordCount = value;
                    SaveSetting(value);
                }
            }
        }

        int englishBlankWordCount = 1;
        public int EnglishBlankWordCount
        {
            get => englishBlankWordCount;
            set
            {
                if (value != englishBlankWordCount)
                {
                    englishBlankWordCount = value;
                    SaveSetting(value);
                }
            }
        }

        int englishVisibleSentenceCount = 1;
        public int EnglishVisibleSentenceCount
        {
            get => englishVisibleSentenceCount;
            set
            {
                if (value != englishVisibleSentenceCount)
                {
                    englishVisibleSentenceCount = value;
                    SaveSetting(value);
                }
            }
        }

        int englishBlankSentenceCount = 1;
        public int EnglishBlankSentenceCount
        {
            get => englishBlankSentenceCount;
            set
            {
                if (value != englishBlankSentenceCount)
                {
                    englishBlankSentenceCount = value;
                    SaveSetting(value);
                }
            }
        }

        int chineseVisibleWordCount = 1;
        public int ChineseVisibleWordCount
        {
            get => chineseVisibleWordCount;
            set
            {
                if (value != chineseVisibleWordCount)
                {
                    chineseVisibleWordCount = value;
                    SaveSetting(value);
                }
            }
        }

        int chineseBlankWordCount = 1;
        public int ChineseBlankWordCount
        {
            get => chineseBlankWordCount;
            set
            {
                if (value != chineseBlankWordCount)
                {
                    chineseBlankWordCount = value;
                    SaveSetting(value);
                }
            }
        }

        int chineseVisibleSentenceCount = 1;
        public int ChineseVisibleSentenceCount
        {
            get => chineseVisibleSentenceCount;
            set
            {
                if (value != chineseVisibleSentenceCount)
                {
                    chineseVisibleSentenceCount = value;
                    SaveSetting(value);
                }
            }
        }

        int chineseBlankSentenceCount = 1;
        public int ChineseBlankSentenceCount
        {
            get => chineseBlankSentenceCount;
            set
            {
                if (value != chineseBlankSentenceCount)
                {
                    chineseBlankSentenceCount = value;
                    SaveSetting(value);
                }
            }
        }

        /// <summary>
        /// The only flag whose default is true; the other three booleans start false.
        /// </summary>
        bool peekAnswersEnabled = true;
        public bool PeekAnswersEnabled
        {
            get => peekAnswersEnabled;
            set
            {
                if (value != peekAnswersEnabled)
                {
                    peekAnswersEnabled = value;
                    SaveSetting(value);
                }
            }
        }

        bool multiColumnsEnabled;
        public bool MultiColumnsEnabled
        {
            get => multiColumnsEnabled;
            set
            {
                if (value != multiColumnsEnabled)
                {
                    multiColumnsEnabled = value;
                    SaveSetting(value);
                }
            }
        }

        /// <summary>
        /// This flag and CustomizeBlankTipShown are the two that Reset leaves untouched.
        /// </summary>
        bool welcomePageWatched;
        public bool WelcomePageWatched
        {
            get => welcomePageWatched;
            set
            {
                if (value != welcomePageWatched)
                {
                    welcomePageWatched = value;
                    SaveSetting(value);
                }
            }
        }

        bool customizeBlankTipShown;
        public bool CustomizeBlankTipShown
        {
            get => customizeBlankTipShown;
            set
            {
                if (value != customizeBlankTipShown)
                {
                    customizeBlankTipShown = value;
                    SaveSetting(value);
                }
            }
        }

        /// <summary>
        /// Each key is the property name, the same string SaveSetting stores under via
        /// CallerMemberName, so renaming a property orphans its stored value. Values go into the
        /// fields directly, bypassing the setters' save and notify steps.
        /// </summary>
        static void LoadSettings()
        {
            // Each cast unboxes the stored object. A value of another type under one of these
            // keys, such as a long for an int setting, throws InvalidCastException, which surfaces
            // as TypeInitializationException when Settings is first used.
            LoadSpecificSetting(nameof(OriginalFontSize), value => Current.originalFontSize = (int) value);
            LoadSpecificSetting(nameof(ContentEditFontSize), value => Current.contentEditFontSize = (int) value);
            LoadSpecificSetting(nameof(PracticeFontSize), value => Current.practiceFontSize = (int) value);
            LoadSpecificSetting(nameof(EnglishVisibleWordCount), value => Current.englishVisibleWordCount = (int)value);
            LoadSpecificSetting(nameof(EnglishBlankWordCount), value => Current.englishBlankWordCount = (int)value);
            LoadSpecificSetting(nameof(EnglishVisibleSentenceCount), value => Current.englishVisibleSentenceCount = (int)value);
            LoadSpecificSetting(nameof(EnglishBlankSentenceCount), value => Current.englishBlankSentenceCount = (int)value);
            LoadSpecificSetting(nameof(ChineseVisibleWordCount), value => Current.chineseVisibleWordCount = (int)value);
            LoadSpecificSetting(nameof(ChineseBlankWordCount), value => Current.chineseBlankWordCount = (int) value);
            LoadSpecificSetting(nameof(ChineseVisibleSentenceCount), value => Current.chineseVisibleSentenceCount = (int) value);
            LoadSpecificSetting(nameof(ChineseBlankSentenceCount), value => Current.chineseBlankSentenceCount = (int) value);
            LoadSpecificSetting(nameof(PeekAnswersEnabled), value => Current.peekAnswersEnabled = (bool) value);
            LoadSpecificSetting(nameof(MultiColumnsEnabled), value => Current.multiColumnsEnabled = (bool) value);
            LoadSpecificSetting(nameof(WelcomePageWatched), value => Current.welcomePageWatched = (bool) value);
            LoadSpecificSetting(nameof(CustomizeBlankTipShown), value => Current.customizeBlankTipShown = (bool) value);
        }

        /// <summary>
        /// Leaves the field at its default when the key is absent.
        /// </summary>
        static void LoadSpecificSetting(string key, System.Action<object> assign)
        {
            if (Application.Current.Properties.TryGetValue(key, out object obj))
            {
                assign(obj);
            }
        }

        /// <summary>
        /// propertyName defaults to the calling property's name, so setters pass only the value.
        /// Properties is updated before the event fires, so handlers that read either the property
        /// or the dictionary see the new value.
        /// </summary>
        void SaveSetting(object propertyValue, bool notNotifyChange = false, [CallerMemberName] string propertyName = "")
        {
            Application.Current.Properties[propertyName] = propertyValue;
            if (!notNotifyChange)
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            // On macOS the dictionary is saved after every change, without awaiting. Elsewhere the
            // value stays only in Properties until ImmediatePersistAsync runs or the framework
            // saves it.
            if (Device.RuntimePlatform == "macOS")
            {
                ImmediatePersistAsync();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the save task so callers can await it; SaveSetting and Reset do not await it.
        /// </summary>
        public static Task ImmediatePersistAsync() => Application.Current.SavePropertiesAsync();

        /// <summary>
        /// Resets 13 of the 15 public instance properties to their initializer values. It goes
        /// through the setters, so each changed property is stored and notified.
        /// </summary>
        public static void Reset()
        {
            var safeKeyPropertyNameList = new[] { nameof(WelcomePageWatched), nameof(CustomizeBlankTipShown) };
            // The new instance is never loaded from storage, so its properties hold only
            // initializer defaults. For example, a PracticeFontSize of 24 on Current becomes 18,
            // is written to Properties and raises PropertyChanged.
            var defaultSettings = new Settings();
            // Current is static and so is not included; every instance property found here is a
            // settable int or bool.
            foreach (var property in typeof(Settings).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (safeKeyPropertyNameList.Contains(property.Name))
                {
                    continue;
                }
                var propertyDefaultValue = property.GetValue(defaultSettings);
                property.SetValue(Current, propertyDefaultValue);
            }
            // One save after all the setters have run, started without awaiting.
            ImmediatePersistAsync();
        }
    }
}
