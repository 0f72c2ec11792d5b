using System.Collections.ObjectModel;
using System.Windows.Data;

namespace Launcher.Core.Models
{
    ///<summary>
    /// An observable collection with an integrated collection view
    ///</summary>
    ///<typeparam name="T">type of item to store within collection</typeparam>
    public class ViewableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Created on first access and then reused, so every caller shares the same view and its
        /// sorting or filtering.
        /// </summary>
        private ListCollectionView _view;
        /// <summary>
        /// Returns the collection view of the items
        /// </summary>
        public ListCollectionView View
        {
            get
            {
                if (_view == null)
                    _view = new ListCollectionView(this);
                return _view;
            }
        }
    }
}
