/*
 * An observable list of recitations that share one category. Setting Category raises the
 * collection's own PropertyChanged through OnPropertyChanged, so anything bound to the group's
 * Category sees the change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RecitationHelperX.Models
{
    public class RecitationGroup : ObservableCollection<Recitation>
    {
        string category;
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                if (value != category)
                {
                    category = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Category)));
                }
            }
        }
    }
}
