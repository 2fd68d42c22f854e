using System;
using System.ComponentModel;
using System.Reflection;
using IXRARIX.Core.Utility;

namespace IXRARIX.UI.Utilities
{
    /// <summary>
    /// What a progress display binds to: the title, message, fraction done and cycling indicator of
    /// a task's progress, told again after each change of the progress (from any thread; WPF
    /// brings a property change of a binding source over to the UI). The title is given by the
    /// static GetTitle of the view model's own type, which a subclass may hide with its own.
    /// </summary>
    public class LightProgressVM : INotifyPropertyChanged
    {
        private IEventTaskProgress mProgress;
        private readonly Func<IEventTaskProgress, string> mGetTitle;

        public LightProgressVM()
        {
            MethodInfo getTitle = GetType().GetMethod(nameof(GetTitle), BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, new[] { typeof(IEventTaskProgress) }, null);
            mGetTitle = (Func<IEventTaskProgress, string>)getTitle.CreateDelegate(typeof(Func<IEventTaskProgress, string>));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The progress shown; null shows none.
        /// </summary>
        public IEventTaskProgress Progress
        {
            get => mProgress;
            set
            {
                if (mProgress != null)
                    mProgress.Changed -= OnChanged;
                mProgress = value;
                if (mProgress != null)
                    mProgress.Changed += OnChanged;
                OnChanged();
            }
        }

        public string Title => mProgress == null ? null : mGetTitle(mProgress);

        public string Message => mProgress?.Message;

        public double Fraction => mProgress?.Fraction ?? 0.0;

        public bool IsCycling => mProgress?.IsCycling ?? false;

        /// <summary>
        /// The title of a progress: its caption.
        /// </summary>
        public static string GetTitle(IEventTaskProgress progress) => progress.Caption;

        private void OnChanged() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
    }
}
