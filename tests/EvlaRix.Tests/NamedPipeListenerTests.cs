/*
 * Starts a Listener on a pipe name made unique by a GUID and turns it off, then starts a second
 * Listener on the same name. Both must start with no error, which shows that ServiceOff frees the
 * name.
 */
using System;
using GartaLorCalendarNamedPipe;
using Xunit;

namespace EvlaRix.Tests
{
    public class NamedPipeListenerTests
    {
        [Fact]
        public void ListenerOpensOnAFreshPipeAndClosesSoTheNameIsFreeAgain()
        {
            string pipeName = "EvlaRixTest" + Guid.NewGuid().ToString("N");
            var listener = new Listener(pipeName);
            listener.Data = delegate { };
            Assert.True(listener.ServiceOn());
            Assert.Null(listener.error);
            listener.ServiceOff();

            var second = new Listener(pipeName);
            Assert.True(second.ServiceOn());
            Assert.Null(second.error);
            second.Dispose();
        }
    }
}
