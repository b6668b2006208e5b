using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, a fresh profile folder and the example's scenes.
/// </summary>
public abstract class EngineTest : IDisposable {
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	static EngineTest() {
		Scenes.Register();
	}

	protected EngineTest() {
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "car-racing-tests", Guid.NewGuid().ToString("N"));
		MApplication.instance = new MApplication();
		new GameObject("AdmobVNTISInterstitialObject").AddComponent<AdmobVNTIS_Interstitial>();
		Console.SetOut(output);
	}

	/// <summary>Loads the scene as Application.LoadLevel does, then carries out the commands.</summary>
	protected void start(string scene, params string[] commands) {
		Engine.Load(scene);
		Engine.Frame();
		run(commands);
	}

	protected void run(params string[] commands) {
		foreach (string command in commands) {
			Host.Execute(command);
		}
	}

	protected static GameObject[] named(string name) {
		return Engine.sceneObjects.Where(o => o.name == name).ToArray();
	}

	protected static GameObject find(string name, int n = 1) {
		return named(name)[n - 1];
	}

	protected static T find<T>(string name) {
		return find(name).GetComponent<T>();
	}

	public void Dispose() {
		Console.SetOut(console);
		if (Directory.Exists(Application.persistentDataPath)) {
			Directory.Delete(Application.persistentDataPath, true);
		}
	}
}
