using System;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// The progress of a long task: a caption, a message and the fraction done (0 to 1). While
    /// Cycle is set the fraction is not known and a display should cycle instead. Derived classes
    /// show or pass on each change through OnChanged.
    /// </summary>
    public class TaskProgress
    {
        private string mCaption;
        private string mMessage;
        private double mFraction;
        private bool mCycle;

        public string Caption => mCaption;

        public string ProgressMessage
        {
            get => mMessage;
            set
            {
                mMessage = value;
                OnChanged();
            }
        }

        public double ProgressFraction
        {
            get => mFraction;
            set
            {
                mFraction = Math.Min(1.0, Math.Max(0.0, value));
                OnChanged();
            }
        }

        public bool Cycle
        {
            get => mCycle;
            set
            {
                mCycle = value;
                OnChanged();
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Starts a task under a new caption, with nothing done yet.
        /// </summary>
        public void StartNew(string caption)
        {
            mCaption = caption;
            mMessage = null;
            mFraction = 0.0;
            mCycle = false;
            OnChanged();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Reports a step of the current task and how far the task has come.
        /// </summary>
        public void ReportProgress(string message, double fraction)
        {
            mMessage = message;
            mFraction = Math.Min(1.0, Math.Max(0.0, fraction));
            mCycle = false;
            OnChanged();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Ends the current task: no caption, no message, nothing done.
        /// </summary>
        public void Reset() => StartNew(null);

        //--------------------------------------------------------------------------
        protected virtual void OnChanged()
        {
        }
    }
}
