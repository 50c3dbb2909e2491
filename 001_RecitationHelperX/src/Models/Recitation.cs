/*
 * A recitation item whose Title, Language and Content setters raise PropertyChanged only when the
 * value really changes, so bound views refresh only on real edits. Setting Content also raises a
 * notification for PlainContent, because PlainContent is derived from Content. PlainContent and
 * Group carry JsonIgnore, so they stay out of the persisted JSON while Id, Title, Language,
 * Content and Category are written.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RecitationHelperX.Models
{
    public class Recitation : INotifyPropertyChanged
    {
        public string Id { get; set; }

        string title = string.Empty;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (value != title)
                {
                    title = value;
                    NotifyPropertyChanged();
                }
            }
        }

        RecitationLanguage language = RecitationLanguage.Chinese;
        public RecitationLanguage Language
        {
            get
            {
                return language;
            }
            set
            {
                if (value != language)
                {
                    language = value;
                    NotifyPropertyChanged();
                }
            }
        }

        string content = string.Empty;
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                if (value != content)
                {
                    content = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(PlainContent));
                }
            }
        }

        /// <summary>
        /// Removes every custom blank start and end marker from Content, leaving the text that sits
        /// between them.
        /// </summary>
        [JsonIgnore]
        public string PlainContent => Content.Replace(Constants.CustomBlankStart, "").Replace(Constants.CustomBlankEnd, "");

        public string Category { get; set; } = "默认分类";

        /// <summary>
        /// The repository assigns this at runtime. It is left out of JSON because the group in turn
        /// contains this recitation and would refer back to it.
        /// </summary>
        [JsonIgnore]
        public RecitationGroup Group { get; set; }

        /// <summary>
        /// CallerMemberName fills in the name of the calling property when no name is passed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
