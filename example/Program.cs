// The start: builds the editor scene (or, with "scenario", the training scene) and feeds it the input lines read from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "scenario")
			ScenarioScene.Build();
		else
			EditorScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
			Driver.Line(line);
	}

	/// <summary>What both scenes start from: an empty scene, under the users' locale.</summary>
	public static void NewScene()
	{
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pl-PL");
		Host.Reset();
	}
}
