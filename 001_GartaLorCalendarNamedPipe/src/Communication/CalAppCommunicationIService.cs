/*
 * Service contract shared by sender and listener, with one operation carrying a list of strings.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace GartaLorCalendarNamedPipe.Communication
{
    [ServiceContract(Namespace = "GartaLorCalSync")]
    public interface CalAppCommunicationIService
    {
        [OperationContract]
        void CallDataRefersh(List<string> data);
    }
}
