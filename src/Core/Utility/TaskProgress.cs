using System;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// The progress of a long task: its caption, the fraction done (or a cycling indicator when
    /// the amount of work is unknown) and the current message. Changed follows each change.
    /// </summary>
    public class TaskProgress
    {
        public event Action Changed;

        public string Caption { get; private set; }

        public bool IsRunning { get; private set; }

        public double Fraction { get; private set; }

        public string Message { get; private set; }

        public bool IsCycling { get; private set; }

        public string ProgressMessage
        {
            set
            {
                Message = value;
                OnChanged();
            }
        }

        public double ProgressFraction
        {
            set => ReportProgress(Message, value);
        }

        /// <summary>
        /// Shows a cycling indicator instead of a fraction.
        /// </summary>
        public bool Cycle
        {
            set
            {
                IsCycling = value;
                OnChanged();
            }
        }

        public void StartNew(string caption)
        {
            Caption = caption;
            IsRunning = true;
            Fraction = 0.0;
            Message = null;
            IsCycling = false;
            OnChanged();
        }

        public void ReportProgress(string message, double fraction)
        {
            Message = message;
            Fraction = Math.Max(0.0, Math.Min(1.0, fraction));
            OnChanged();
        }

        public void Reset()
        {
            IsRunning = false;
            Caption = null;
            Fraction = 0.0;
            Message = null;
            IsCycling = false;
            OnChanged();
        }

        protected void OnChanged() => Changed?.Invoke();
    }

    /// <summary>
    /// A task progress that also keeps a log, one line a message.
    /// </summary>
    public class EventTaskProgress : TaskProgress, IEventTaskProgress
    {
        private readonly System.Collections.Generic.List<string> mLog = new System.Collections.Generic.List<string>();

        public string LogMessage
        {
            set
            {
                mLog.Add(value);
                OnChanged();
            }
        }

        public System.Collections.Generic.IReadOnlyList<string> LogLines => mLog;
    }
}
