/*
 * Sends a list of strings to a listener over a WCF named pipe. Each call builds a fresh channel to
 * the per-user base address plus the pipe name, invokes the refresh operation once, then closes
 * the channel, or aborts it if anything throws. The channel is kept in a static field shared by
 * all calls.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using GartaLorCalendarNamedPipe.Communication;


namespace GartaLorCalendarNamedPipe
{
    public class Caller
    {
        private static CalAppCommunicationIService UpdateService;

        public static void SendMessage(List<String> messages)
        {
            SendMessage(messages, Listener.DefaultPipeName);
        }

        public static void SendMessage(List<String> messages, string PipeName)
        {
            try
            {
                var uri = new EndpointAddress(string.Format("{0}/{1}", CalAppCommunicationService.URI, PipeName));
                UpdateService = ChannelFactory<CalAppCommunicationIService>.CreateChannel(new NetNamedPipeBinding(), uri);

                if (UpdateService != null)
                {
                    UpdateService.CallDataRefersh(messages);
                    ((ICommunicationObject)UpdateService).Close();
                }

            }
            catch (Exception)
            {
                // Any exception ends here without being rethrown; Abort tears the channel down
                // locally, where Close could throw again on a faulted channel.
                var channel = UpdateService as ICommunicationObject;
                if (channel != null)
                {
                    channel.Abort();
                }
            }

        }
    }
}
