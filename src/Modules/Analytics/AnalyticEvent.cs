/*
 * Defines a base analytics event that sends no arguments and is not a payment, and a page-view
 * event whose single event name is given at construction; subclasses override only what they add.
 */
using System.Collections.Generic;

namespace Modules.Analytics
{
    public class AnalyticEvent
    {
        public virtual Dictionary<string, string> Arguments()
        {
            return new Dictionary<string, string>();
        }

        public virtual string[] GetEventNames()
        {
            return new string[] {""};
        }

        public virtual bool IsPayment => false;
    }
    
    public class AnalyticPageViewEvent : AnalyticEvent
    {
        private readonly string eventName;

        public AnalyticPageViewEvent(string eventName)
        {
            this.eventName = eventName;
        }

        public override string[] GetEventNames()
        {
            return new string[] { eventName };
        }
    }
}
