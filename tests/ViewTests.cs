using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FairyGUI;
using UnityEngine;
using Xunit;

// The view files: every generated component of the four packages is made from them with all its fields bound.
public class ViewTests
{
	[Fact]
	public void EveryGeneratedComponentBindsItsChildrenControllersAndTransitions()
	{
		EngineHost.Init(Path.Combine(Path.GetTempPath(), "view-tests-" + Guid.NewGuid().ToString("N")));
		UI.UITool.UI_DIR = "UI/";
		WinTool.RegisterWindows();
		// what the start and the lobby window set up before these skins fill themselves
		LoaderCluster.inst.Init(Core.inst);
		new GameObject("JigsawKeyboard").AddComponent<JigsawKeyboard>();
		MyCareerModel.inst.Init();
		GameModel.inst.InitCfgInfo();
		var missing = new System.Collections.Generic.List<string>();
		var types = typeof(WinTool).Assembly.GetTypes().Where(t => typeof(GObject).IsAssignableFrom(t)
			&& t.GetField("URL", BindingFlags.Public | BindingFlags.Static) != null
			&& t.GetMethod("CreateInstance", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes) != null).ToList();
		Assert.True(types.Count >= 200, types.Count + " components");
		foreach (Type t in types)
		{
			GObject obj;
			try { obj = (GObject)t.GetMethod("CreateInstance", Type.EmptyTypes).Invoke(null, null); }
			catch (TargetInvocationException e) { missing.Add(t.Name + ": " + e.InnerException.Message); continue; }
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if ((typeof(GObject).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Controller) || f.FieldType == typeof(Transition))
					&& f.GetValue(obj) == null)
					missing.Add(t.Name + "." + f.Name);
			}
			obj.Dispose();
		}
		Assert.True(missing.Count == 0, string.Join("\n", missing));
	}
}
