using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// Lets the user reorder the items of a list view by dragging them; the list view's items must
    /// be an ObservableCollection of T. The move is made when the item is dropped, before the list
    /// view's own Drop handlers run.
    /// </summary>
    public class ListViewDragDropManager<T> where T : class
    {
        private readonly ListView mListView;
        private Point mStart;
        private T mDragged;

        public ListViewDragDropManager(ListView listView)
        {
            mListView = listView;
            mListView.AllowDrop = true;
            mListView.PreviewMouseLeftButtonDown += (s, e) =>
            {
                mStart = e.GetPosition(mListView);
                mDragged = ItemAt(e.OriginalSource);
            };
            mListView.PreviewMouseMove += OnMouseMove;
            mListView.PreviewDrop += OnDrop;
        }

        /// <summary>
        /// An item of the list is being dragged.
        /// </summary>
        public bool IsDragInProgress { get; private set; }

        private T ItemAt(object source)
        {
            for (var element = source as DependencyObject; element != null && element != mListView; element = VisualTreeHelper.GetParent(element))
                if (element is ListViewItem container)
                    return mListView.ItemContainerGenerator.ItemFromContainer(container) as T;
            return null;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (IsDragInProgress || mDragged == null || e.LeftButton != MouseButtonState.Pressed)
                return;
            Vector moved = e.GetPosition(mListView) - mStart;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            IsDragInProgress = true;
            try
            {
                DragDrop.DoDragDrop(mListView, mDragged, DragDropEffects.Move);
            }
            finally
            {
                IsDragInProgress = false;
                mDragged = null;
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (!IsDragInProgress || !(mListView.ItemsSource is ObservableCollection<T> items))
                return;
            T target = ItemAt(e.OriginalSource);
            int from = items.IndexOf(mDragged);
            int to = target == null ? items.Count - 1 : items.IndexOf(target);
            if (from >= 0 && to >= 0 && from != to)
                items.Move(from, to);
        }
    }
}
