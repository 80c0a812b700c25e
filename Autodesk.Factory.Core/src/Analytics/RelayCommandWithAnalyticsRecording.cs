using System;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.Analytics
{
    /// <summary>A command that records its use under a name before it runs.</summary>
    public class RelayCommandWithAnalyticsRecording : RelayCommand
    {
        public RelayCommandWithAnalyticsRecording(Action execute, string name)
            : this(execute, null, name)
        {
        }

        public RelayCommandWithAnalyticsRecording(Action execute, Func<bool> canExecute, string name)
            : base(() => { AnalyticsDataRecorder.RecordCommand(name); execute(); }, canExecute)
        {
        }
    }
}
