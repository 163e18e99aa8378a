/*
 * Hosts the receiving service on a named pipe. Callers attach handlers through Data, and ServiceOn
 * opens a ServiceHost around one shared service object. ServiceOff or Dispose closes the host.
 * Startup failures are not thrown: they are stored in error, and ServiceOn reports the outcome as
 * a boolean.
 */
using System;
using System.ServiceModel;
using GartaLorCalendarNamedPipe.Communication;

namespace GartaLorCalendarNamedPipe
{
    public class Listener
    {
        public const string DefaultPipeName = "GartaLorSyncPipe";

        private CalAppCommunicationService _ps = new CalAppCommunicationService();

        private string _PipeName = string.Empty;

        public Listener():this(DefaultPipeName)
        {

        }

        public Listener(string PipeName)
        {
            _PipeName = PipeName;
        }

        public Exception error;

        private bool _operational;

        private ServiceHost _host;

        #region Controlling the Service

        public bool ServiceOn()
        {
            // CallService already sets the flag; the assignment here repeats it and passes the
            // result back to the caller.
            return _operational = CallService();
        }

        public void ServiceOff()
        {
            if (_host != null
                && _host.State != CommunicationState.Closed)
            {
                _host.Close();
            }
            _operational = false;
        }

        private bool CallService()
        {
            try
            {
                //Instantiate communication Service and pass it the service behavior class object to subscribe to it's delegate(event)	
                this._host = new ServiceHost(_ps, new Uri[] { new Uri(CalAppCommunicationService.URI) });

                // The pipe name is relative to the base URI, so the default endpoint ends in
                // /GartaLorSyncPipe, the same address Caller builds.
                _host.AddServiceEndpoint(typeof(CalAppCommunicationIService),
                                    new NetNamedPipeBinding(),
                                    _PipeName);

                _host.Open();
                _operational = true;
            }
            catch (Exception ex)
            {
                error = ex;
                _operational = false;
            }
            return _operational;
        }

        public CalAppCommunicationService.SendNotification Data
        {
            get { return _ps.CallRefresh; }
            // The setter adds to the delegate instead of replacing it, so each assignment
            // subscribes another handler. The getter returns the combined delegate.
            set { _ps.CallRefresh += value; }
        }

        public string CurrentPipeName
        {
            get
            {
                return _PipeName;
            }
        }
        public void Dispose()
        {
            ServiceOff();

            if (_ps != null)
            {
                _ps = null;
            }
        }
        #endregion
    }
}
