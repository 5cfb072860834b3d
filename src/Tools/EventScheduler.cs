using System;
using System.Collections.Generic;

namespace Tools
{
    /// <summary>
    /// A class that allows for delaying complex actions.<para />
    /// Note: You can create a global list for updating by setting useGlobalList to true.
    /// You can then use the static <see cref="EventScheduler.UpdateGlobals"/>-Function,
    /// passing true if only one event every frame should be allowed, or false if multiple
    /// events can occour during the same frame.
    /// </summary>
    public class EventScheduler
    {
        static List<EventScheduler> globals = new List<EventScheduler>();

        DateTime run = DateTime.MaxValue;
        DateTime runMax = DateTime.MaxValue;
        TimeSpan delay;
        TimeSpan delayMax;

        bool global;
        EventVoid Event;

        public EventScheduler(EventVoid Event, TimeSpan RunDelay, TimeSpan MaxRunDelay, bool useGlobalList = false)
        {
            this.global = useGlobalList;
            this.delay = RunDelay;
            this.delayMax = MaxRunDelay;

            // Only the maximum delay is checked, so RunDelay may be zero.
            if (delayMax <= TimeSpan.Zero)
                throw new Exception("RunDelay must be positive!");

            this.Event = Event;
        }

        /// <summary>
        /// The action will only be called once after a delay.
        /// Calling this before the delay expires will reset it.
        /// </summary>
        public void Call()
        {
            // The check stops the same scheduler from being added to globals twice.
            if (global && !globals.Contains(this))
                globals.Add(this);

            // Each Call pushes run back. runMax is set only on the first Call since the last
            // Clear, so with a 1s delay and a 5s max, calls every 0.5s still fire at 5s.
            run = DateTime.Now + delay;
            if (runMax == DateTime.MaxValue && delayMax > TimeSpan.Zero)
                runMax = DateTime.Now + delayMax;
        }
        /// <summary>
        /// Will call the action immediately, ignoring any timers
        /// </summary>
        public void Force()
        {
            // The event runs before Clear, so a Call made from inside the event is cancelled at
            // once.
            Event();
            Clear();
        }

        public bool Update()
        {
            if (run < DateTime.Now || runMax < DateTime.Now)
            {
                Force();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Will reset any scheduled events. No events will be called through <see cref="UpdateGlobals"/>
        /// </summary>
        public void Clear()
        {
            run = DateTime.MaxValue;
            runMax = DateTime.MaxValue;
            if (global)
                globals.Remove(this);
        }

        public static void UpdateGlobals(bool maxOnePerFrame)
        {
            // This goes backwards because Force removes entries from globals while the loop runs;
            // the bound check is needed because an event may clear other schedulers too.
            for (int i = globals.Count - 1; i >= 0; i--)
                if (i < globals.Count && globals[i].Update() && maxOnePerFrame)
                    break;
        }
        public static void ForceAllGlobals()
        {
            // The bound check is needed because an event may clear other schedulers and shrink the
            // list.
            for (int i = globals.Count - 1; i >= 0; i--)
                if (i < globals.Count)
                    globals[i].Force();
            globals.Clear();
        }
    }
}
