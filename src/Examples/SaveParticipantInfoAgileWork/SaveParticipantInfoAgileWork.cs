/*
 * An AgileWork for manual activities that records who finished the task: when work items complete,
 * it collects the IDs of users whose items have status Completed and appends them,
 * semicolon-separated, to a process custom attribute. The attribute's name is a per-activity
 * parameter, read at runtime from the process definition. The descriptor supplies that parameter's
 * default and rejects a blank value at design time. The other five lifecycle events only write a
 * log line.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Ascentn.Workflow.Base;

namespace SaveParticipantInfoAgileWork
{
    [AgileWorkAttribute ("SaveParticipantInfoAgileWork AgileWork", typeof (MyAgileWorkDescriptor))]
    public class SaveParticipantInfoAgileWork : WFAgileWork
    {
        public SaveParticipantInfoAgileWork (WFProcessInstance instance, WFManualActivityInstance activity)
            : base (instance, activity)
        {
            // Of the six handlers wired here, only the completion handler reads or writes workflow
            // data.
            this.CompleteWorkItem += new EventHandler (MyAgileWork_CompleteWorkItem);
            this.EnterActivityInstance += new EventHandler (MyAgileWork_EnterActivityInstance);
            this.LeaveActivityInstance += new EventHandler (MyAgileWork_LeaveActivityInstance);
            this.AssignWorkItem += new EventHandler (MyAgileWork_AssignWorkItem);
            this.CancelWorkItem += new EventHandler (MyAgileWork_CancelWorkItem);
            this.ReassignWorkItem += new EventHandler (MyAgileWork_ReassignWorkItem);
        }

        private void MyAgileWork_AssignWorkItem (object sender, EventArgs e)
        {
            WFGenerateManualWorkItemEventArgs args = e as WFGenerateManualWorkItemEventArgs;
            Logger.WriteLine ("MyAgileWork_AssignWorkItem, Activity Instance={0}", m_ActivityInstance.DisplayName);
        }

        private void MyAgileWork_CancelWorkItem (object sender, EventArgs e)
        {
            WFManualWorkItemEventArgs args = e as WFManualWorkItemEventArgs;
            Logger.WriteLine ("MyAgileWork_CancelWorkItem, Activity Instance={0}", m_ActivityInstance.DisplayName);
        }

        private void MyAgileWork_CompleteWorkItem (object sender, EventArgs e)
        {
            WFManualWorkItemEventArgs args = e as WFManualWorkItemEventArgs;
            // The attribute is updated before the log line, so if the update throws, no completion
            // line is written.
            this.OnCompleteWorkItem (args);
            Logger.WriteLine ("MyAgileWork_CompleteWorkItem, Activity Instance={0}", m_ActivityInstance.DisplayName);
        }

        private void OnCompleteWorkItem (WFManualWorkItemEventArgs args)
        {
            IWFAPI api = args.WFApi;

            string wobid = m_ProcessInstance.WorkObjectID;
            // This returns the value set through the descriptor's SaveCompletedByTo property,
            // which defaults to CompletedBy.
            string attrName = GetAgileWorkParameterValue (api, "SaveCompletedByTo") as string;
            string origValue = api.GetCustomAttr (wobid, attrName, false) as string;

            //  Get the completed user names...
            string newValue = GetParticipants (args.WorkItems, "Completed");

            //  If there was an original value, append a semicolon then add the new value to the completed users...
            if (origValue != null && origValue.Length > 0)
                origValue += ';';
            // A null origValue concatenates as empty: with an original value of alice and new
            // users bob;carol the result is alice;bob;carol, and with no original value it is just
            // bob;carol.
            origValue += newValue;

            api.SetCustomAttr (wobid, attrName, origValue);
        }

        private object GetAgileWorkParameterValue (IWFAPI api, string parameterName)
        {
            // Parameters are fetched on every call, keyed by the process definition ID and this
            // activity's name, then turned into a lookup by parameter name.
            NameValue[] parms = api.GetAgileWorkParameters (this.m_ProcessInstance.DefID, this.m_ActivityInstance.Name);
            IDictionary ht = ShUtil.ToHashtable (parms);
            return ht [parameterName];
        }

        /// <summary>
        /// A null workItemStatus keeps every item. Duplicates are dropped only within this batch,
        /// in first-seen order, so users already in the stored attribute can appear again. An empty
        /// array or no matches gives an empty string.
        /// </summary>
        private string GetParticipants (WFManualWorkItem [] workItems, string workItemStatus)
        {
            ArrayList users = new ArrayList (workItems.Length);

            //  Collect the names...
            foreach (WFManualWorkItem item in workItems)
            {
                if (workItemStatus == null || item.Status == workItemStatus)
                {
                    string user = item.UserID;

                    if (!users.Contains (user))
                        users.Add (user);
                }
            }

            //  Join the user names with semicolons...
            return String.Join (";", (string []) users.ToArray (typeof (string)));
        }

        private void MyAgileWork_EnterActivityInstance (object sender, EventArgs e)
        {
            WFActivityInstanceEventArgs args = e as WFActivityInstanceEventArgs;
            Logger.WriteLine ("MyAgileWork_EnterActivityInstance, Activity Instance={0}", m_ActivityInstance.DisplayName);
        }

        private void MyAgileWork_LeaveActivityInstance (object sender, EventArgs e)
        {
            WFActivityInstanceEventArgs args = e as WFActivityInstanceEventArgs;
            Logger.WriteLine ("MyAgileWork_LeaveActivityInstance, Activity Instance={0}", m_ActivityInstance.DisplayName);
        }

        private void MyAgileWork_ReassignWorkItem (object sender, EventArgs e)
        {
            WFManualWorkItemEventArgs args = e as WFManualWorkItemEventArgs;
            Logger.WriteLine ("MyAgileWork_ReassignWorkItem, Activity Instance={0}", m_ActivityInstance.DisplayName);
        }
    }

    public class MyAgileWorkDescriptor : WFAgileWorkDescriptor
    {
        public MyAgileWorkDescriptor ()
        {
            // Seeds the default attribute name so a new activity passes Validate without
            // configuration.
            this ["SaveCompletedByTo"] = "CompletedBy";
        }

        [CategoryAttribute ("Status and Error Message")]
        [DescriptionAttribute ("The process attribute that will contain the list of users that have completed the task at runtime.")]
        public string SaveCompletedByTo
        {
            get { return (string) this ["SaveCompletedByTo"]; }
            // An empty string is stored as null, so Validate treats it the same as an unset value.
            set { if (value == "") value = null; this ["SaveCompletedByTo"] = value; }
        }

        public override void Validate ()
        {
            base.Validate ();
            // A null, empty or whitespace-only name is rejected, each with ArgumentNullException.
            if (SaveCompletedByTo == null || SaveCompletedByTo.Trim ().Length < 1)
                throw new ArgumentNullException ("SaveCompletedByTo");
        }
    }
}
