/*
 * Decides when a periodic task should run: Interval milliseconds after the last Reset, or at once
 * when ShouldExecute is set to true, but only while IsEnabled.
 */
namespace ExitGames.Client.DemoParticle
{
    public class TimeKeeper
    {
        private bool shouldExecute;
        private int lastExecutionTime = System.Environment.TickCount;


        public TimeKeeper(int interval)
        {
            this.IsEnabled = true;
            this.Interval = interval;
        }

        public int Interval { get; set; }

        public bool IsEnabled { get; set; }

        public bool ShouldExecute
        {
            // TickCount is in milliseconds. With Interval 100, this becomes true 101 ms after
            // Reset.
            get { return this.IsEnabled && (this.shouldExecute || System.Environment.TickCount - this.lastExecutionTime > this.Interval); }
            set { this.shouldExecute = value; }
        }

        public void Reset()
        {
            // The caller resets after running the task, which clears the forced flag and restarts
            // the interval.
            this.shouldExecute = false;
            this.lastExecutionTime = System.Environment.TickCount;
        }
    }
}
