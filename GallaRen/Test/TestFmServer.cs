/*
 * Defines the "FMServer" test for the test infrastructure. RunTest hands the infrastructure to
 * TestServer, and RunMeasuredAction wraps an action with status logging.
 */
namespace GallaRen.Test
{
    using System;
    using LorroMex.Helper;

    internal class TestFmServer : ITest
    {
        #region ITest Members

        public void RunTest(TestInfraStructure ti)
        {
            TestServer(ti);
        }

        private void TestServer(TestInfraStructure ti)
        {
        }

        public void PrepareTest(TestInfraStructure ti)
        {
        }

        public void CleanTest(TestInfraStructure ti)
        {
        }

        /// <summary>
        /// Logs msg, runs the action, then logs the elapsed wall-clock seconds to two decimals. If
        /// the action throws, the duration line is not logged.
        /// </summary>
        private void RunMeasuredAction(TestInfraStructure ti, string msg, Callback action)
        {
            ti.LogStatus(this, msg);
            DateTime start = DateTime.Now;
            action();
            ti.LogStatus(this, "Dauer: {0:f2}s", (DateTime.Now - start).TotalSeconds);
        }

        public string TestName
        {
            get
            {
                return "FMServer";
            }
        }

        #endregion
    }
}
