namespace Vendor.DriveServiceTool.IFrame
{
    /// <summary> A message shown while a longer job runs. </summary>
    public interface IWaitMessage
    {
        void ShowMessage(string text);
        void Close();
    }

    /// <summary>
    /// Runs a timer on behalf of a control. Enabled switches it on or off; a tick handler calls Stop
    /// before its work and Start after it. Stop returns false when the tick must be dropped: timers
    /// are halted, the controller is off or closed, or the control is gone.
    /// </summary>
    public interface ITimerController
    {
        bool Enabled { get; set; }
        void Start();
        bool Stop();
        void Close();
    }
}
