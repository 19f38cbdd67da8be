//  Stand-in for AgilePoint Server: runs one process instance through the AgileWork.
using System;
using System.Collections;
using System.Reflection;
using Ascentn.Workflow.Base;

namespace AgilePointServer
{
    public class Program : IWFAPI
    {
        private Hashtable m_Parameters = new Hashtable ();
        private SortedList m_CustomAttrs = new SortedList ();

        public static int Main (string [] args)
        {
            Type workType = Array.Find (Assembly.Load ("SaveParticipantInfoAgileWork").GetTypes (), t => t.IsDefined (typeof (AgileWorkAttribute)));
            WFAgileWorkDescriptor descriptor = (WFAgileWorkDescriptor) Activator.CreateInstance (workType.GetCustomAttribute<AgileWorkAttribute> ().DescriptorType);
            ArrayList activities = new ArrayList ();
            foreach (string arg in args)
            {
                string [] pair = arg.Split ('=', 2);
                if (pair.Length == 2)
                    descriptor.GetType ().GetProperty (pair [0]).SetValue (descriptor, pair [1]);
                else
                    activities.Add (arg);
            }
            try
            {
                descriptor.Validate ();
            }
            catch (Exception e)
            {
                Console.WriteLine (e.Message);
                return 1;
            }

            Program server = new Program ();
            WFProcessInstance instance = new WFProcessInstance { DefID = "Process1", WorkObjectID = "WorkObject1" };
            ArrayList parameters = new ArrayList ();
            foreach (DictionaryEntry entry in descriptor)
                parameters.Add (new NameValue { Name = (string) entry.Key, Value = entry.Value });
            server.m_Parameters [instance.DefID + "/Activity1"] = parameters.ToArray (typeof (NameValue));

            for (int n = 1; n <= activities.Count; n++)
            {
                WFManualActivityInstance activity = new WFManualActivityInstance { Name = "Activity1", DisplayName = "Activity1 #" + n };
                WFManualWorkItem [] workItems = Array.ConvertAll (((string) activities [n - 1]).Split (','), s => new WFManualWorkItem { UserID = s.Split (':') [0], Status = s.Split (':') [1] });
                WFAgileWork work = (WFAgileWork) Activator.CreateInstance (workType, instance, activity);
                work.EnterActivityInstance (work, new WFActivityInstanceEventArgs ());
                foreach (WFManualWorkItem item in workItems)
                {
                    work.AssignWorkItem (work, new WFGenerateManualWorkItemEventArgs ());
                    WFManualWorkItemEventArgs itemArgs = new WFManualWorkItemEventArgs { WFApi = server, WorkItems = new WFManualWorkItem [] { item } };
                    if (item.Status == "Cancelled")
                        work.CancelWorkItem (work, itemArgs);
                    if (item.Status == "Reassigned")
                        work.ReassignWorkItem (work, itemArgs);
                }
                work.CompleteWorkItem (work, new WFManualWorkItemEventArgs { WFApi = server, WorkItems = workItems });
                work.LeaveActivityInstance (work, new WFActivityInstanceEventArgs ());
            }
            foreach (DictionaryEntry entry in server.m_CustomAttrs)
                Console.WriteLine ("{0}={1}", ((string) entry.Key).Split ('/') [1], entry.Value);
            return 0;
        }

        public NameValue [] GetAgileWorkParameters (string defID, string activityName)
        {
            return (NameValue []) m_Parameters [defID + "/" + activityName];
        }

        public object GetCustomAttr (string workObjectID, string name, bool option)
        {
            return m_CustomAttrs [workObjectID + "/" + name];
        }

        public void SetCustomAttr (string workObjectID, string name, object value)
        {
            m_CustomAttrs [workObjectID + "/" + name] = value;
        }
    }
}
