using System;
using System.Reflection;
using GallaRen.Config;
using GallaRen.Interfaces;
using GallaRen.Test;

namespace LorroMex
{
	/// <summary>
	/// Die Selbsttests einer Übung: das Spielobjekt (IGame ist ein ITest) und jeder weitere ITest der
	/// Übungs-DLL, der sich ohne Parameter erzeugen lässt.
	/// </summary>
	public class TestGamePlugin : ITest
	{
		private readonly CsGameDefinition def;

		public TestGamePlugin(CsGameDefinition def)
		{
			this.def = def;
		}

		public string TestName
		{
			get { return "Übung " + def.DisplayName; }
		}

		public void RunTest(TestInfraStructure ti)
		{
			Assembly assembly = CsGameDefinitionIO.LoadGameAssembly(def);
			ti.Run((IGame)Activator.CreateInstance(assembly.GetType(def.GameClassName, true), def));
			foreach (Type type in assembly.GetTypes())
			{
				if (typeof(ITest).IsAssignableFrom(type) && !typeof(IGame).IsAssignableFrom(type) && !type.IsAbstract
						&& type.IsPublic && type.GetConstructor(Type.EmptyTypes) != null)
					ti.Run((ITest)Activator.CreateInstance(type));
			}
		}

		public void PrepareTest(TestInfraStructure ti)
		{
		}

		public void CleanTest(TestInfraStructure ti)
		{
		}
	}
}
