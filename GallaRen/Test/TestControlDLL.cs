using System.Windows.Forms;
using GallaRen.Config;
using LorroMex.Helper;

namespace GallaRen.Test
{
    /// <summary>
    /// Führt alle erforderlichen Tests für die Controls-DLL durch
    /// </summary>
    public class TestControlDLL : ITest {

        #region ITest Members

        /// <summary>
        /// TestName (wird für die Testausgabe benötigt)
        /// </summary>
        public string TestName {
            get {
                return "Controls-DLL";
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public TestControlDLL(bool runMultiuserTest) {
            this.runMultiuserTest = runMultiuserTest;
        }
        bool runMultiuserTest;


        /// <summary>
        /// Führt den Test durch
        /// </summary>
        public void RunTest(TestInfraStructure ti) {
            // Each sub-test runs through ti.Run, so a failure in one is logged and the rest still
            // run.
            ti.Run(new TestMultiuser(runMultiuserTest));
            ti.Run(new TestArrayListMerge());
            ti.Run(new Test.TestSpeechCollections());
            ti.Run(new TestGameConfig());
            ti.Run(new TestGameDefinition());
            ti.Run(new TestStateCollection());
            ti.Run(new TestObjectCopier());
        }

        /// <summary>
        /// Bereitet den Test vor
        /// </summary>
        public void PrepareTest(TestInfraStructure ti) {
        }

        /// <summary>
        /// Räumt hinter sich auf
        /// </summary>
        public void CleanTest(TestInfraStructure ti) {
        }

        #endregion
    }
}
