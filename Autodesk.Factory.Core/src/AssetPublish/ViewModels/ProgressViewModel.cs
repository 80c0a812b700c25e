using System;
using System.Threading;
using System.Windows;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetPublish.ViewModels
{
    /// <summary>Progress of a publish from 0 to 1, moved forward step by step.</summary>
    public class ProgressViewModel : ObservableObject
    {
        private double _progress;
        private bool _showObjectsCompleteMessage = true;
        private Visibility _visibleStatus = Visibility.Visible;

        public double Progress
        {
            get { return _progress; }
            private set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        /// <summary>Whether the completed share is shown as text under the bar.</summary>
        public bool ShowObjectsCompleteMessage
        {
            get { return _showObjectsCompleteMessage; }
            set
            {
                _showObjectsCompleteMessage = value;
                OnPropertyChanged(nameof(ShowObjectsCompleteMessage));
            }
        }

        public Visibility VisibleStatus
        {
            get { return _visibleStatus; }
            set
            {
                _visibleStatus = value;
                OnPropertyChanged(nameof(VisibleStatus));
            }
        }

        /// <summary>Cancels the work shown.</summary>
        public CancellationTokenSource CancelTokenSource { get; set; }

        /// <summary>Adds the ratio of the whole work just done; the total stops at 1.</summary>
        public void StepProgressForward(double increasedRatio)
        {
            Progress = Math.Min(1.0, Math.Max(0.0, Progress + increasedRatio));
        }
    }
}
