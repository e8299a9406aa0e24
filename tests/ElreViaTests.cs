using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PELTELOR.ElreVia.Utilities;
using Xunit;

namespace Tests
{
    public class ElreViaTests
    {
        class Listener
        {
            public readonly List<object> Seen = new List<object>();
            public void OnEvent(object sender, EventArgs e) { Seen.Add(sender); }
        }

        [Fact]
        public void WeakMulticastDelegate_SkipsDuplicateAndRemovesToNull()
        {
            var listener = new Listener();
            EventHandler handler = listener.OnEvent;
            WeakMulticastDelegate wmd = WeakMulticastDelegate.CombineUnique(null, handler);
            wmd = WeakMulticastDelegate.CombineUnique(wmd, new EventHandler(listener.OnEvent));
            wmd.Invoke("a", EventArgs.Empty);
            wmd.Invoke(new object[] { "b", EventArgs.Empty });
            Assert.Equal(new object[] { "a", "b" }, listener.Seen.ToArray());
            Assert.Null(WeakMulticastDelegate.Remove(wmd, handler));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static WeakMulticastDelegate SubscribeTemporaryListener(Listener kept)
        {
            WeakMulticastDelegate wmd = WeakMulticastDelegate.CombineUnique(null, new EventHandler(new Listener().OnEvent));
            return WeakMulticastDelegate.CombineUnique(wmd, new EventHandler(kept.OnEvent));
        }

        [Fact]
        public void WeakMulticastDelegate_DropsCollectedTarget()
        {
            var kept = new Listener();
            WeakMulticastDelegate wmd = SubscribeTemporaryListener(kept);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            wmd.Invoke(this, EventArgs.Empty);
            Assert.Single(kept.Seen);
            // Only the kept listener is left, so removing it empties the list.
            Assert.Null(WeakMulticastDelegate.Remove(wmd, new EventHandler(kept.OnEvent)));
        }
    }
}
