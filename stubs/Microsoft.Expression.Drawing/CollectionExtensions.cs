// Stand-in for the Microsoft.Expression.Drawing package, which is not served here: the AddRange
// extension that Common/AnchorViewModel.cs calls on an ObservableCollection.
using System.Collections.Generic;

namespace Microsoft.Expression.Drawing.Core
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds each item in turn, so an observable collection raises one change per item.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
