//  Stand-in for AgilePoint's SDK assembly Ascentn.Workflow.Base: only what SaveParticipantInfoAgileWork uses.
using System;
using System.Collections;

namespace Ascentn.Workflow.Base
{
    public class AgileWorkAttribute : Attribute
    {
        public Type DescriptorType;

        public AgileWorkAttribute (string name, Type descriptorType)
        {
            DescriptorType = descriptorType;
        }
    }

    public class WFAgileWork
    {
        protected WFProcessInstance m_ProcessInstance;
        protected WFManualActivityInstance m_ActivityInstance;
        public EventHandler CompleteWorkItem, EnterActivityInstance, LeaveActivityInstance, AssignWorkItem, CancelWorkItem, ReassignWorkItem;

        public WFAgileWork (WFProcessInstance instance, WFManualActivityInstance activity)
        {
            m_ProcessInstance = instance;
            m_ActivityInstance = activity;
        }
    }

    public class WFAgileWorkDescriptor : Hashtable
    {
        public virtual void Validate ()
        {
        }
    }

    public class WFProcessInstance
    {
        public string DefID;
        public string WorkObjectID;
    }

    public class WFManualActivityInstance
    {
        public string Name;
        public string DisplayName;
    }

    public class WFManualWorkItem
    {
        public string UserID;
        public string Status;
    }

    public class WFManualWorkItemEventArgs : EventArgs
    {
        public IWFAPI WFApi;
        public WFManualWorkItem [] WorkItems;
    }

    public class WFGenerateManualWorkItemEventArgs : EventArgs
    {
    }

    public class WFActivityInstanceEventArgs : EventArgs
    {
    }

    public class NameValue
    {
        public string Name;
        public object Value;
    }

    public interface IWFAPI
    {
        NameValue [] GetAgileWorkParameters (string defID, string activityName);
        object GetCustomAttr (string workObjectID, string name, bool option);
        void SetCustomAttr (string workObjectID, string name, object value);
    }

    public class ShUtil
    {
        public static Hashtable ToHashtable (NameValue [] items)
        {
            Hashtable ht = new Hashtable ();
            foreach (NameValue item in items)
                ht [item.Name] = item.Value;
            return ht;
        }
    }

    public class Logger
    {
        public static void WriteLine (string format, params object [] args)
        {
            Console.WriteLine (format, args);
        }
    }
}
