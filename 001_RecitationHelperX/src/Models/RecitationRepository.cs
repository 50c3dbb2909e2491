/*
 * Keeps every recitation in memory as one flat ordered list and as one group per category, and
 * writes the flat list to a JSON file. LoadAsync fills both collections, from the file or from a
 * sample item when no file exists, and it clears them first, so it runs before the other calls.
 * Changes pass through Group and Ungroup, which keep each item's Group reference, its group
 * membership and the removal of empty groups in step. Both then reorder Groups by where each
 * group's earliest item sits in Recitations. PersistAsync writes Recitations and raises Persisted.
 */
using Newtonsoft.Json;
using RecitationHelperX.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RecitationHelperX.Models
{
    public static class RecitationRepository
    {
        private static FileHelper fileHelper = new FileHelper();
        const string fileName = "recitations.dat";

        public static ObservableCollection<Recitation> Recitations { get; } = new ObservableCollection<Recitation>();
        public static ObservableCollection<RecitationGroup> Groups { get; } = new ObservableCollection<RecitationGroup>();

        public static event EventHandler Persisted;

        /// <summary>
        /// Returns true when the data came from the file and false when the sample was used.
        /// Grouping appends in list order, so each group keeps the stored order.
        /// </summary>
        public async static Task<bool> LoadAsync()
        {
            Recitations.Clear();
            Groups.Clear();

            var existsPersistedData = fileHelper.Exists(fileName);
            if (existsPersistedData)
            {
                var data = await fileHelper.ReadTextAsync(fileName);
                var list = JsonConvert.DeserializeObject<List<Recitation>>(data);

                foreach (var recitation in list)
                    Recitations.Add(recitation);
            }
            else
            {
                Recitations.Add(SampleRepository.Introduction);
            }

            foreach (var recitation in Recitations)
                Group(recitation, toTheEnd: true);

            return existsPersistedData;
        }

        /// <summary>
        /// A null Id marks a new item. It gets a GUID and goes to the top of the list, or to the
        /// end when toTheEnd is set. Regrouping runs only when Category differs from the current
        /// group's category, which also covers new items that have no group yet.
        /// suppressPersistence lets callers make several saves and persist once afterwards.
        /// </summary>
        public async static Task SaveAsync(Recitation recitation, bool toTheEnd = false, bool suppressPersistence = false)
        {
            if (recitation.Id == null)
            {
                recitation.Id = Guid.NewGuid().ToString();
                Recitations.Insert(toTheEnd == false ? 0 : Recitations.Count, recitation);
            }

            if (recitation.Group?.Category != recitation.Category)
            {
                Ungroup(recitation);
                Group(recitation, toTheEnd);
            }

            if (!suppressPersistence)
                await PersistAsync();
        }

        public async static Task DeleteAsync(Recitation recitation)
        {
            Recitations.Remove(recitation);
            Ungroup(recitation);
            await PersistAsync();
        }

        public async static Task DeleteCategoryAsync(string category)
        {
            var group = Groups.FirstOrDefault(g => g.Category == category);
            if (group != null)
            {
                // Only the flat list needs cleaning here, because the whole group is removed right
                // after.
                foreach (var recitation in group)
                    Recitations.Remove(recitation);
                Groups.Remove(group);
                await PersistAsync();
            }
        }

        public async static Task MoveCategory(string oldCategory, string newCategory)
        {
            var group = Groups.FirstOrDefault(g => g.Category == oldCategory);
            if (group != null && newCategory != oldCategory)
            {
                // Walking in reverse while inserting at the top keeps the moved items in their
                // original order at the front of the target group. The old group is then removed
                // directly rather than through Ungroup.
                foreach (var recitation in group.Reverse())
                {
                    recitation.Category = newCategory;
                    Group(recitation, toTheEnd: false);
                }
                Groups.Remove(group);
                await PersistAsync();
            }
        }

        private static void Group(Recitation recitation, bool toTheEnd = false)
        {
            var group = Groups.FirstOrDefault(g => g.Category == recitation.Category);
            if (group == null)
            {
                group = new RecitationGroup { Category = recitation.Category };
                Groups.Add(group);
            }
            recitation.Group = group;
            if (!group.Contains(recitation))
            {
                // The Contains check stops an item from being added twice when it is regrouped
                // into the group it already belongs to.
                group.Insert(toTheEnd == false ? 0 : group.Count, recitation);
            }
            SortGroups();
        }

        private static void Ungroup(Recitation recitation)
        {
            var group = recitation.Group;
            if (group != null)
            {
                recitation.Group = null;
                group.Remove(recitation);
                if (group.Count == 0)
                    Groups.Remove(group);
            }
            SortGroups();
        }

        private static void SortGroups()
        {
            // Sorting by each group's smallest Recitations index orders the groups by their
            // earliest item. Min throws on an empty group, which is why Ungroup removes groups
            // that become empty.
            var sortedList = Groups.OrderBy(g => g.Min(r => Recitations.IndexOf(r))).ToList();
            for (int i = 0; i < sortedList.Count; i++)
            {
                // Moves each sorted group into slot i in turn, and the slots before i are already
                // final.
                Groups.Move(Groups.IndexOf(sortedList[i]), i);
            }
        }

        public async static Task PersistAsync()
        {
            var data = JsonConvert.SerializeObject(Recitations);
            await fileHelper.WriteTextAsync(fileName, data);

            Persisted?.Invoke(null, EventArgs.Empty);
        }
    }
}
