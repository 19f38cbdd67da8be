using System;
using System.IO;
using Xunit;

namespace AgilePointServer.Tests
{
    public class ServerTests
    {
        private static string Run (int exitCode, params string [] args)
        {
            StringWriter output = new StringWriter ();
            Console.SetOut (output);
            Assert.Equal (exitCode, Program.Main (args));
            return output.ToString ();
        }

        [Fact]
        public void SavesEachCompletedUserOnceAfterTheHeldValue ()
        {
            // Carol's cancelled item and alice's repeat are dropped, and dave from the second
            // instance is appended after the value saved by the first.
            Assert.EndsWith ("\nCompletedBy=alice;bob;dave\n", Run (0, "alice:Completed,bob:Completed,alice:Completed,carol:Cancelled", "dave:Completed"));
        }

        [Fact]
        public void DescriptorNamesTheAttributeAndRefusesAnEmptyOne ()
        {
            Assert.EndsWith ("\nReviewers=alice\n", Run (0, "SaveCompletedByTo=Reviewers", "alice:Completed"));
            // An empty name must fail Validate, so Main returns 1 before any handler logs.
            string output = Run (1, "SaveCompletedByTo=", "alice:Completed");
            Assert.Contains ("SaveCompletedByTo", output);
            Assert.DoesNotContain ("MyAgileWork_", output);
        }

        [Fact]
        public void LogsEachLifecycleEvent ()
        {
            // One cancel and one reassign make all six handlers fire in instance #1.
            string output = Run (0, "alice:Cancelled,bob:Reassigned");
            foreach (string name in new string [] { "EnterActivityInstance", "AssignWorkItem", "CancelWorkItem", "ReassignWorkItem", "CompleteWorkItem", "LeaveActivityInstance" })
                Assert.Contains ("MyAgileWork_" + name + ", Activity Instance=Activity1 #1", output);
        }
    }
}
