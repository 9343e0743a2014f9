/*
 * Checks that ObservableCollectionEx raises CollectionOrElementChanged once per add, remove or
 * clear, and once per property change of an item it holds. It also checks that the collection
 * stops listening to items after Remove or Clear. A minimal INotifyPropertyChanged item produces
 * the element changes.
 */
using System.ComponentModel;
using Galmeria.VideoFrameExplorer.Common;
using Xunit;

namespace Galmeria.VideoFrameExplorer.Tests
{
    public class ObservableCollectionExTests
    {
        private class Frame : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public void Select()
            {
                // The null check means Select raises nothing once no handler is attached, so a
                // detached item adds no count.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        [Fact]
        public void ItemChangesAreTold_OnlyWhileTheItemIsInTheCollection()
        {
            var frames = new ObservableCollectionEx<Frame>();
            int changes = 0;
            frames.CollectionOrElementChanged += () => changes++;
            var removed = new Frame();
            var cleared = new Frame();

            frames.Add(removed);
            frames.Add(cleared);
            Assert.Equal(2, changes);

            removed.Select();
            Assert.Equal(3, changes);

            frames.Remove(removed);
            removed.Select();
            // Remove itself counts as one change, and the later Select adds none, so the count
            // stays at 4.
            Assert.Equal(4, changes);

            frames.Clear();
            cleared.Select();
            Assert.Equal(5, changes);
        }
    }
}
