using System;
using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

// The UI framework's own rules: windows, messages, timers, the API cache.
public class FrameworkTests
{
    // ids no game window uses, so these registrations touch nothing else
    const WindowId PROBE = (WindowId)1001;
    const WindowId PROBE_MULTI = (WindowId)1002;

    public class ProbeWindow : WindowExtend
    {
        public string label;
        public int count;

        public ProbeWindow(string text, int count)
        {
            this.label = text;
            this.count = count;
        }
    }

    static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "frame-tests-" + Guid.NewGuid().ToString("N"));
    }

    static int ShownProbes()
    {
        return GRoot.inst.GetChildren().OfType<ProbeWindow>().Count();
    }

    [Fact]
    public void OpenBuildsTheSkinWithTheArgumentsOnceUntilClosed()
    {
        EngineHost.Init(NewDataFolder());
        UI.UITool.UI_DIR = "UI/";
        // what the Common binder's BindAll does for this skin
        UIObjectFactory.SetPackageItemExtension(UI.Common.UIConfirmFrame.URL, typeof(UI.Common.UIConfirmFrame));
        WindowManager.Register(PROBE, "Common", null, typeof(UI.Common.UIConfirmFrame), typeof(ProbeWindow), false);
        WindowManager.Register(PROBE_MULTI, "Common", null, typeof(UI.Common.UIConfirmFrame), typeof(ProbeWindow), true);

        bool opened = false;
        WindowManager.Open(PROBE, () => opened = true, "hello", 7);
        var win = WindowManager.GetWindow(PROBE) as ProbeWindow;
        Assert.True(opened);
        Assert.Equal("hello", win.label);
        Assert.Equal(7, win.count);
        Assert.IsType<UI.Common.UIConfirmFrame>(win.contentPane);
        Assert.True(win.isShowing);
        Assert.True(WindowManager.IsOpened(PROBE));

        // not multiOpen: a second Open keeps the first window
        WindowManager.Open(PROBE, "again", 8);
        Assert.Same(win, WindowManager.GetWindow(PROBE));
        Assert.Equal(1, ShownProbes());

        WindowManager.Close(PROBE);
        Assert.False(WindowManager.IsOpened(PROBE));
        Assert.True(win.isDisposed);
        Assert.Equal(0, ShownProbes());

        WindowManager.Open(PROBE, new object[] { "reopened", 9 });
        var again = WindowManager.GetWindow(PROBE) as ProbeWindow;
        Assert.NotSame(win, again);
        Assert.Equal("reopened", again.label);
        again.Close();
        Assert.Null(WindowManager.GetWindow(PROBE));

        // multiOpen: each Open makes a window
        WindowManager.Open(PROBE_MULTI, "a", 1);
        WindowManager.Open(PROBE_MULTI, "b", 2);
        Assert.Equal(2, ShownProbes());
        Assert.Equal("b", (WindowManager.GetWindow(PROBE_MULTI) as ProbeWindow).label);
    }

    [Fact]
    public void MessageReachesListenersUntilRemoved()
    {
        object got = null;
        int calls = 0;
        Action<object> listener = p => { got = p; calls++; };

        Message.AddListener(MsgType.COIN_CHANGE, listener);
        Message.AddListener(MsgType.COIN_CHANGE, listener);
        Message.Send(MsgType.COIN_CHANGE, 25);
        Assert.Equal(25, got);
        Assert.Equal(1, calls);

        Message.RemoveListener(MsgType.COIN_CHANGE, listener);
        Message.Send(MsgType.COIN_CHANGE, 50);
        Assert.Equal(25, got);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void TimersRepeatOrFireOnceUntilRemoved_PipelineRunsOneActionPerFrame()
    {
        EngineHost.Init(NewDataFolder());
        int repeated = 0, once = 0;
        Action onRepeat = () => repeated++;
        TimeManager.Add(0.5f, onRepeat, true);
        TimeManager.Add(0.5f, () => once++);

        EngineHost.Seconds(1.75f);
        Assert.Equal(3, repeated);
        Assert.Equal(1, once);

        TimeManager.Remove(onRepeat);
        EngineHost.Seconds(1f);
        Assert.Equal(3, repeated);

        var owner = new object();
        int owned = 0;
        TimeManager.Add(0.1f, () => owned++, true, owner);
        TimeManager.Remove(owner);
        EngineHost.Seconds(0.5f);
        Assert.Equal(0, owned);

        int first = 0, second = 0;
        CodePipeline.Init();
        CodePipeline.Push4Invoke(() => first++);
        CodePipeline.Push4Invoke(() => second++);
        EngineHost.Frame();
        Assert.Equal(1, first + second);
        EngineHost.Frame();
        Assert.Equal(1, first);
        Assert.Equal(1, second);
    }

    [Fact]
    public void ApiCacheKeepsValuesAcrossARestart()
    {
        EngineHost.Init(NewDataFolder());
        const string url = "http://127.0.0.1:8642/v1/fetch_homepage?pf=android&lang=en";

        var run1 = (APICache)Activator.CreateInstance(typeof(APICache), true);
        Assert.False(run1.HasKey(url));
        run1.SetString(url, "{\"data\":[1,2]}");

        var run2 = (APICache)Activator.CreateInstance(typeof(APICache), true);
        Assert.True(run2.HasKey(url));
        Assert.Equal("{\"data\":[1,2]}", run2.GetString(url));
    }
}
