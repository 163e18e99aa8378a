/*
 * Listener-side implementation of the contract. One shared instance serves every call and hands
 * each received list to the handlers attached to its delegate, dropping the list when none are
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace GartaLorCalendarNamedPipe.Communication
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CalAppCommunicationService : GartaLorCalendarNamedPipe.Communication.CalAppCommunicationIService
    {
        public delegate void SendNotification(List<string> hotData);
        public SendNotification CallRefresh;

        /// <summary>
        /// The base address includes the current user name, so both ends meet only under the same
        /// user name.
        /// </summary>
        public static string URI = "net.pipe://localhost/" + Environment.UserName + "/CalSyncService";

        #region Implementation of CalAppCommunicationIService

        public void CallDataRefersh(List<string> data)
        {
            if (CallRefresh != null)
            {
                CallRefresh(data);
            }
        }
        #endregion
    }
}
