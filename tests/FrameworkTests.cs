/*
 * Tests the framework's UI navigation, event bus, background timers, pools, click handling and
 * list adapter against the simulated engine loop of the stubs. Each test builds components through
 * Make, advances the game with EngineLoop.Frame or EngineLoop.Run, and checks state together with
 * an ordered log of strings written by handlers. The log and bus fields are new for every test
 * because xUnit makes a new instance per test, while static state such as singletons, prefs and
 * NGUIClick.sIsEnable outlives a test. The collection attribute makes xUnit run these tests one
 * after another, not in parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using jalriNor.Cs;
using jalriNor.Legion.Routers.Common;
using jalriNor.UI;
using jalriNor.Unity;

/// <summary>The maker's framework under the jobs: UI navigation, event bus, timers, pools, clicks, lists.</summary>
[Collection("InProcess")]
public class FrameworkTests : InProcess
{
	readonly List<string> log = new List<string>();
	readonly EventProvider bus = new EventProvider();

	/// <summary>As the player builds objects: inactive, the component added and set, then activated.</summary>
	static T Make<T>(string name, Action<T> set = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// The object stays inactive so the fields given in set are in place before it becomes
		// active; in Unity, Awake and OnEnable of a component on an inactive object wait until the
		// object is activated.
		go.SetActive(false);
		T component = go.AddComponent<T>();
		if (set != null) set(component);
		go.SetActive(true);
		return component;
	}

	public class Nav : AbsUIManager<Nav> { public override void Init() { } }

	/// <summary>Logs each transition as "key.Step" when it runs; each lasts one frame.</summary>
	class State : IUIState
	{
		readonly string key;
		readonly List<string> log;
		public State(string key, List<string> log) { this.key = key; this.log = log; }
		public string Key() => key;
		public IUIState LastState { get; set; }
		public void Prepare() { }
		/// <summary>
		/// Each step is logged when it starts and then yields once, so a transition takes one frame
		/// and the log records the order in which steps start.
		/// </summary>
		IEnumerator Run(string step) { log.Add(key + "." + step); yield return null; }
		public IEnumerator PopIn(IUIState s, params object[] m) => Run("PopIn");
		public IEnumerator PopOut(IUIState s, params object[] m) => Run("PopOut");
		public IEnumerator PushIn(IUIState s, params object[] m) => Run("PushIn");
		public IEnumerator PushOut(IUIState s, params object[] m) => Run("PushOut");
	}

	[Fact]
	public void UIMovesForwardAndBackOneTransitionAfterTheOtherLockedMeanwhile()
	{
		State a = new State("a", log), b = new State("b", log);
		Nav nav = Make<Nav>("Nav", n => { n.uiStates["a"] = a; n.uiStates["b"] = b; });
		nav.Last(); // no state yet: nothing to go back to
		Assert.Null(nav.CurrentState);
		nav.Next("a");
		EngineLoop.Frame();
		nav.Next("b");
		Assert.Same(b, nav.CurrentState);
		Assert.Same(a, b.LastState);
		Assert.Equal(new[] { "a.PushIn", "a.PushOut" }, log); // the incoming one waits for the outgoing one
		Assert.True(nav.IsLocked);
		EngineLoop.Frame();
		// b.PushIn starts only on the frame after a.PushOut started, and the lock holds until
		// b.PushIn has had its own frame.
		Assert.Equal("b.PushIn", log[2]);
		Assert.True(nav.IsLocked);
		EngineLoop.Frame();
		Assert.False(nav.IsLocked);

		nav.Next("b"); // already current: nothing changes
		Assert.Same(a, b.LastState);
		Assert.False(nav.IsLocked);
		nav.Last();
		Assert.Same(a, nav.CurrentState);
		EngineLoop.Frame();
		// Going back runs b.PopOut and then a.PopIn; CurrentState was already a before the frame
		// ran.
		Assert.Equal(new[] { "b.PopOut", "a.PopIn" }, log.GetRange(3, log.Count - 3));
		Assert.Null(a.LastState);
		EngineLoop.Frame();
		nav.Last(); // a has nothing to go back to
		Assert.Same(a, nav.CurrentState);
		// The count stays 5, so the last Last started no transition at all.
		Assert.Equal(5, log.Count);
		Assert.False(nav.IsLocked);
	}

	class Base { }
	class Derived : Base { }
	void OnBase(Base e) => log.Add("base");
	void OnceOnly(Derived e) { log.Add("once"); bus.EventUnregister<Derived>(OnceOnly); }

	[Fact]
	public void EventsReachTheHandlersOfEachBaseTypeAndHandlersMayLeave()
	{
		bus.EventRegister<Derived>(OnceOnly);
		bus.EventRegister<Derived>(d => log.Add("derived"));
		bus.EventRegister<Base>(OnBase);
		bus.EventRegister<object>(o => log.Add("object"));
		bus.EventPost(new Derived()); // OnceOnly leaves while the post runs; the others still hear it
		bus.EventPost(new Derived());
		bus.EventUnregister<Base>(OnBase); // a new delegate for the same method
		bus.EventPost(new Base());
		// The first post reaches all four handlers and the second reaches all but OnceOnly; the
		// Base post reaches neither Derived handler, and OnBase is gone, so only the object
		// handler hears it.
		Assert.Equal(new[] { "once", "derived", "base", "object", "derived", "base", "object", "object" }, log);
	}

	[Fact]
	public void BgTimersAreKeptInPrefsAndPostedOnceWhenDue()
	{
		Action<TimeProvider.BgTimer> heard = t => log.Add(t.key);
		// DoodleLegion is a singleton that outlives this test, so the handler is removed in
		// finally; otherwise later posts would still write to this log.
		DoodleLegion legion = Singleton<DoodleLegion>.Instance;
		legion.EventRegister(heard);
		try
		{
			DateTime later = DateTime.UtcNow.AddHours(1);
			TimeProvider time = Make<TimeProvider>("TimeProvider");
			// One timer is a minute overdue and the other is an hour ahead, so only the first
			// should fire during these frames.
			time.SetBgTimer(new TimeProvider.BgTimer { key = "due", time = DateTime.UtcNow.AddMinutes(-1), tag = "1" });
			time.SetBgTimer(new TimeProvider.BgTimer { key = "later", time = later, tag = "2" });
			EngineLoop.Frame();
			EngineLoop.Frame();
			Assert.Equal(new[] { "due" }, log); // once; the future one not

			EngineLoop.Reset(); // a restart: the prefs are read again from the file
			time = Make<TimeProvider>("TimeProvider");
			Assert.Null(time.GetBgTimer("none"));
			TimeProvider.BgTimer kept = time.GetBgTimer("later");
			Assert.Equal(later, kept.time);
			Assert.Equal("2", kept.tag);
			Assert.Equal("1", time.GetBgTimer("due").tag); // read in this run: posted when due
			EngineLoop.Frame();
			// After the restart the overdue timer, still kept in prefs, is posted again on the
			// first frame.
			Assert.Equal(new[] { "due", "due" }, log);
		}
		finally { legion.EventUnregister(heard); }
	}

	[Fact]
	public void PoolHandsOutShownCopiesUpToMaxAndReusesReleasedOnes()
	{
		GameObject coin = new GameObject("Coin");
		coin.SetActive(false);
		GameObjectRecycle pool = Make<GameObjectRecycle>("Pool", p => { p.originObj = coin; p.max = 2; });
		GameObjectRecycle.GoRecycleItem a = pool.Retain(), b = pool.Retain();
		Assert.True(a.go.activeSelf && b.go.activeSelf && a.go != b.go && a.go != coin);
		Assert.Same(pool.transform, a.go.transform.parent);
		Assert.Null(pool.Retain()); // all in use at max
		a.Release();
		Assert.False(a.go.activeSelf);
		// The released item is handed out again rather than a new copy being made.
		Assert.Same(a, pool.Retain());
		Assert.True(a.go.activeSelf);
		pool.ReleaseAll();
		Assert.False(a.go.activeSelf || b.go.activeSelf);
		Assert.NotNull(pool.Retain());
		Assert.NotNull(pool.Retain());
		// Still two items: after ReleaseAll both were reused and no third copy was made.
		Assert.Equal(2, pool.recycleItems.Count);

		AudioSourceRecycle sounds = Make<AudioSourceRecycle>("Sounds", p => p.max = 2);
		// WarmUp runs on a background thread that is joined with a 5-second limit, so a WarmUp
		// that never returns fails the test instead of hanging it.
		System.Threading.Thread warming = new System.Threading.Thread(sounds.WarmUp) { IsBackground = true };
		warming.Start();
		Assert.True(warming.Join(5000), "no original: nothing to copy");
		Assert.Empty(sounds.recycleItems);
	}

	/// <summary>A panel whose exit tweens (group 888) sit at two depths, beside an enter tween (999).</summary>
	class Fading : jalriNor.Legion.UI.AbsNGUITweenState
	{
		public GameObject panel, enter, deep;

		public override void Init()
		{
			panel = new GameObject("panel");
			enter = new GameObject("enter");
			deep = new GameObject("deep");
			// The chained assignment gives enter and deep the same parent, panel, so deep's exit
			// tween sits one level below panel's own.
			enter.transform.parent = deep.transform.parent = panel.transform;
			Tween(panel, 888, 0.3f);
			Tween(enter, 999, 0.2f);
			Tween(deep, 888, 0.5f);
			AddCompHolder(new jalriNor.Legion.UI.NGUICompHolder { go = panel });
		}

		static void Tween(GameObject go, int group, float duration)
		{
			TweenPosition tween = go.AddComponent<TweenPosition>();
			tween.tweenGroup = group;
			tween.duration = duration;
			// The tweens start disabled, so only the state's enter and exit handling turns them
			// on.
			tween.enabled = false;
		}

		public override void Reset(params object[] messages) { }
		public override void OnClick(GameObject go) { }
		public override void OnDrag(GameObject go, Vector2 delta) { }
		public override void OnHover(GameObject go, bool isOver) { }
		public override void OnPress(GameObject go, bool pressed) { }
	}

	class Other : Fading { }

	[Fact]
	public void UIGoesToAStateByTypeAndItsExitTweensOfEveryDepthPlayOutBeforeItHides()
	{
		NGUIManager ui = Make<NGUIManager>("NGUIManager");
		ui.Init();
		Fading fading = new Fading();
		ui.AddState(fading);
		ui.AddState(new Other());
		ui.Next<Fading>();
		Assert.Same(fading, ui.CurrentState);
		Assert.True(fading.panel.activeSelf && fading.enter.GetComponent<TweenPosition>().enabled);
		EngineLoop.Run(0.3f);
		ui.Next<Other>();
		Assert.False(fading.enter.GetComponent<TweenPosition>().enabled); // the enter tween is not played again
		Assert.True(fading.panel.GetComponent<TweenPosition>().enabled && fading.deep.GetComponent<TweenPosition>().enabled);
		// At 0.3 s into the exit, panel's own exit tween has ended but deep's 0.5 s tween is still
		// playing.
		EngineLoop.Run(0.3f);
		Assert.True(fading.panel.activeSelf); // the longest exit tween lasts 0.5 s
		// At 0.6 s every exit tween has ended, so the panel is hidden.
		EngineLoop.Run(0.3f);
		Assert.False(fading.panel.activeSelf);
	}

	[Fact]
	public void TapReachesTheActionHandlerAndTheButtonsListenersUnlessDisabled()
	{
		NGUIClick button = Make<NGUIClick>("btn_ok", c => c.obj = "row");
		SingletonScript<UIActionHandler>.Instance.onHandleAction += (action, value, e) => { log.Add(action + " " + value + " " + e.gameObject.name); return false; };
		button.onOriginClick += go => log.Add("origin " + go.name);
		button.onClick += (go, obj) => log.Add("click " + go.name + " " + obj);
		// RequireReceiver asks for an error if no component on the button handles OnClick.
		button.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
		// The flag is static, so it is restored in finally; if it stayed false, clicks in later
		// tests would be ignored.
		NGUIClick.sIsEnable = false;
		try { button.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver); }
		finally { NGUIClick.sIsEnable = true; }
		// Only the first OnClick is logged: the action handler first, then onOriginClick, then
		// onClick with the obj value set in Make.
		Assert.Equal(new[] { "Click btn_ok btn_ok", "origin btn_ok", "click btn_ok row" }, log);
	}

	public class Row { }

	class Rows : AbsListAdapter<Row>
	{
		public List<string> shown = new List<string>();
		public override void ResetView(int index, GameObject view) => shown.Add(index + view.name);
	}

	[Fact]
	public void ListResetReusesRowsCopiesMissingOnesFromTheFirstAndHidesTheRest()
	{
		Rows list = Make<Rows>("List", l =>
		{
			for (int i = 0; i < 3; i++)
			{
				GameObject row = new GameObject("Row00" + i);
				row.transform.parent = l.transform;
				row.transform.localPosition = new Vector3(0, i + 1, 0);
				// Row001 starts hidden and Row002 shown, so the first Reset, with two items, must
				// show one row and hide another.
				row.SetActive(i != 1);
				new GameObject("title").transform.parent = row.transform;
			}
			l.Items.AddRange(new[] { new Row(), new Row() });
		});
		Transform row0 = list.transform.Find("Row000"), row1 = list.transform.Find("Row001"), row2 = list.transform.Find("Row002");
		list.Reset();
		Assert.True(row1.gameObject.activeSelf);
		Assert.False(row2.gameObject.activeSelf); // no item for it
		list.Items.AddRange(new[] { new Row(), new Row() });
		list.Reset();
		Transform row3 = list.transform.Find("Row003");
		Assert.True(row2.gameObject.activeSelf && row3.gameObject.activeSelf);
		Assert.Equal(4, list.transform.childCount); // only the missing row was made
		// Row003 is copied from Row000: it has the same local position (0,1,0) and its own title
		// child.
		Assert.Equal(row0.localPosition, row3.localPosition);
		Assert.NotNull(row3.Find("title"));
		// ResetView runs once per item on each Reset, in index order, with the row's name: two
		// calls for the first Reset and four for the second.
		Assert.Equal(new[] { "0Row000", "1Row001", "0Row000", "1Row001", "2Row002", "3Row003" }, list.shown);
	}
}
