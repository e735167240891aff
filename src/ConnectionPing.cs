/*
 * Runs a connection check on a new worker thread and reports the result to PingCompleted
 * subscribers as a validity flag plus error text. Each StartPinging call starts its own thread.
 * PingConnection catches exceptions from the check and from the handlers, so none escape the
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RepositoryManager.Utilities
{
    public class ConnectionPing
    {
        private event PingCompletedDelegate PingCompletedEvent;
        public void StartPinging()
        {
            Thread t = new Thread(new ThreadStart(this.PingConnection));
            t.Start();
        }
        public event PingCompletedDelegate PingCompleted
        {
            add { PingCompletedEvent = (PingCompletedDelegate)Delegate.Combine(PingCompletedEvent, value); }
            remove { PingCompletedEvent = (PingCompletedDelegate)Delegate.Remove(PingCompletedEvent, value); }
        }
        private void PingConnection()
        {
            String strError = "";
            bool isValid = false;
            try
            {
                isValid = Utility.CheckConnection(ref strError);
            }
            catch (Exception)
            {
                // If the check throws, the result is reported as invalid, with whatever error text
                // was set before the throw.
                isValid = false;
            }
            
            // With no subscribers, the result is discarded.
            if (PingCompletedEvent != null)            
            {
                try
                {
                    PingCompletedEvent(isValid, strError);
                }             
                catch (Exception)
                {
                    // Do absolutely nothing except catch and allow the worker thread to continue..
                }
            }
        }
    }
}
