// The start: the host's part of the program, what Unity's player and the scene files do. It fills the engine
// stand-in's scene table with the scene class each scene name holds, loads the first scene and runs the player
// loop on the typed commands of standard input (tap NAME, type NAME TEXT, wait N, show, quit).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	// SceneManager's scene names and the scene class each scene file holds.
	public static readonly Dictionary<string, Type> SceneClasses = new Dictionary<string, Type>()
	{
		{ "attention", typeof(SceneAttention) },
		{ "title", typeof(SceneTitle) },
		{ "user_setting", typeof(SceneUserSetting) },
		{ "prologue", typeof(ScenePrologue) },
		{ "area", typeof(SceneArea) },
		{ "battle", typeof(SceneBattle) },
		{ "result", typeof(SceneResult) },
		{ "event", typeof(SceneEvent) },
		{ "mitama", typeof(SceneMitama) },
		{ "gacha", typeof(SceneGacha) },
		{ "shop", typeof(SceneShop) },
		{ "other", typeof(SceneOtherMenu) },
		{ "TrainingBattle", typeof(SceneTrainingBattle) },
		{ "Reception", typeof(SceneReception) },
		{ "TrainingResult", typeof(SceneTraingResult) },
	};

	// The first scene of the build: the attention splash, which moves on to the title.
	public const string FirstScene = "attention";

	public static void Boot()
	{
		foreach (KeyValuePair<string, Type> scene in SceneClasses)
		{
			Host.Scenes[scene.Key] = scene.Value;
		}
		// The light and the camera every scene file holds (the 3D models' managers and CameraManager find them by name).
		GameObject light = new GameObject("Directional light");
		light.AddComponent<Light>().type = LightType.Directional;
		UnityEngine.Object.DontDestroyOnLoad(light);
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		UnityEngine.Object.DontDestroyOnLoad(camera);
		Host.LoadFirstScene(FirstScene);
	}

	public static int Main(string[] args)
	{
		Boot();
		Host.Run(Console.In, Console.Out);
		return 0;
	}
}
