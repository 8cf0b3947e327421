/*
 * Test contract with prepare, run and clean steps that share a TestInfraStructure, plus a test
 * name.
 */
namespace GallaRen.Test
{
	public interface ITest
	{
		void RunTest(TestInfraStructure ti);
		void PrepareTest(TestInfraStructure ti);
		void CleanTest(TestInfraStructure ti);
		string TestName { get;}
	}
}
