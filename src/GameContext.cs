/*
 * Central key-value store for game state with two tiers: an in-memory tier kept in per-type
 * dictionaries (GetKv/SetKv) that starts empty with each instance, and a persistent tier in Unity
 * PlayerPrefs (GetKvPref/SetKvPref). Named properties wrap fixed keys in one tier or the other.
 * Every write through SetKv or SetKvPref notifies three kinds of per-key listeners: typed, boxed
 * and key-only. GetValue, SetValue, GetMethodName and GetMethodInfo start from a bare key string,
 * probe the memory dictionaries and then PlayerPrefs, and cache the type they settle on. A
 * separate AddAnwser/Ask registry maps keys to callbacks that other code can query.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class GameContext : jalriNor.Cs.Singleton<GameContext>
{
	#region Setting Consts
	/// <summary>
	/// Key strings are the exact names used in the stores; the three setting_ keys live in
	/// PlayerPrefs, while the og_, txt_ and notification_ keys live only in memory, as the
	/// properties below show.
	/// </summary>
	public const string SETTING_MUSIC = "setting_music";
	public const string SETTING_SOUND = "setting_sound";
	public const string SETTING_NOTIFY = "setting_notify";
	public const string OG_SCORE = "og_score";
	public const string TXT_RATE_CONTENT = "txt_rate_content";
	public const string NOTIFICATION_REWARD_TITLE = "notification_reward_title";
	public const string NOTIFICATION_REWARD_CONTENT = "notification_reward_content";
	public const string NOTIFICATION_RETURN_TITLE = "notification_return_title";
	public const string NOTIFICATION_RETURN_CONTENT = "notification_return_content";

	public const bool REAL_TUTORIAL = false;
	public const bool REAL_PAY = true;
	public const bool REAL_LEVEL = false;
	#endregion

	#region Kv Consts
	public const string TMP_PLAY = "TMP_PLAY";
	public const string TMP_DAILY_REWARD = "TMP_DAILY_REWARD";
	public const string TMP_RATE = "TMP_RATE";
	public const string TMP_GUIDE = "TMP_GUIDE";
	public const string TMP_SESSION = "TMP_SESSION";
	public const string TMP_SESSION_LASTINDEX = "TMP_SESSION_LASTINDEX";
	public const string TMP_MOREGAMES = "TMP_MOREGAMES";

	public const string OG_SUCCESS_COUNT = "OG_SUCCESS_COUNT";
	public const string OS_FAILED_COUNT = "OS_FAILED_COUNT";

	public const string DEFAULT_GAME_INDEX = "DEFAULT_GAME_INDEX";
	public const string DEFAULT_KNIFE_ID = "DEFAULT_KNIFE_ID";

	#region Strategy
	/// <summary>
	/// Best-score keys read and written through the st_ properties, which keep them in PlayerPrefs.
	/// </summary>
	public const string ST_MAX_SCORE_JUMP = "ST_MAX_SCORE_JUMP";
	public const string ST_MAX_SCORE_FLIP = "ST_MAX_SCORE_FLIP";
	public const string ST_MAX_SCORE_FRUITS_SHOOT = "ST_MAX_SCORE_FRUITS_SHOOT";
	public const string ST_MAX_SCORE_FRUITS_SLICE = "ST_MAX_SCORE_FRUITS_SLICE";
	#endregion
	#endregion

	/// <summary>
	/// Keyed by any object; values are Func delegates of differing signatures, and Ask casts them
	/// back to the signature the caller names.
	/// </summary>
	protected Hashtable anwserFuncs = new Hashtable();
	/// <summary>
	/// Keyed by System.Type, each value a Dictionary&lt;string, T&gt; for that T, so an int key and
	/// a string key with the same name are separate entries.
	/// </summary>
	protected Hashtable kvDictTable = new Hashtable();
	/// <summary>
	/// Keyed by key string only, each value a List of typed listeners for a single T.
	/// </summary>
	protected Hashtable kvListeners = new Hashtable();
	protected Dictionary<string, List<Action<string, object, object, object[]>>> objListeners = new Dictionary<string, List<Action<string, object, object, object[]>>>();
	protected Dictionary<string, List<Action<string, object[]>>> keyListeners = new Dictionary<string, List<Action<string, object[]>>>();

	/// <summary>
	/// Per-key caches for GetMethodName and GetMethodInfo; entries are written once and never
	/// removed, so the first resolution of a key sticks.
	/// </summary>
	protected Dictionary<string, string> methodNameDict = new Dictionary<string, string>();
	protected Dictionary<string, MethodInfo> methodInfoDict = new Dictionary<string, MethodInfo>();

	/// <summary>
	/// Caches for GetValue and SetValue, filled independently, so each method fixes its key's type
	/// on its own first call.
	/// </summary>
	protected Dictionary<string, Func<string, IComparable>> getMethodDict = new Dictionary<string, Func<string, IComparable>>();
	protected Dictionary<string, Action<string, IComparable>> setMethodDict = new Dictionary<string, Action<string, IComparable>>();

	/// <summary>
	/// Settings are seeded to true only when PlayerPrefs lacks them, so a saved choice is kept; the
	/// memory values are set unconditionally because that tier starts empty.
	/// </summary>
	public GameContext ()
	{
		if (!ContainsKvPref (SETTING_MUSIC))
			SetKvPref (SETTING_MUSIC, true);
		
		if (!ContainsKvPref (SETTING_SOUND))
			SetKvPref (SETTING_SOUND, true);
		
		if (!ContainsKvPref (SETTING_NOTIFY))
			SetKvPref (SETTING_NOTIFY, true);
		
		SetKv (OG_SCORE, 0);
		// These literals duplicate the fallbacks passed in the matching getters below; keep both
		// in step.
		SetKv (TXT_RATE_CONTENT, "Do you love our game?\nGive us [ff0000]5 STARS[-] or tell us what you think.");
		SetKv (NOTIFICATION_REWARD_TITLE, "Free Gold Coming!");
		SetKv (NOTIFICATION_REWARD_CONTENT, "Here is a free gift for you.Take a look.");
		SetKv (NOTIFICATION_RETURN_TITLE, "Knock Knock");
		SetKv (NOTIFICATION_RETURN_CONTENT, "It's been a long time! Flippy Knife is waiting for you.");


	}
	#region Kv

	#region Setting kv
	/// <summary>
	/// Persisted flag that falls back to true when absent, matching the constructor's seeding;
	/// setting_sound and setting_notify follow the same pattern.
	/// </summary>
	public bool setting_music {
		get {
			return GetKvPref<bool> (SETTING_MUSIC, true);
		}
		set {
			SetKvPref (SETTING_MUSIC, value);
		}
	}

	public bool setting_sound {
		get {
			return GetKvPref<bool> (SETTING_SOUND, true);
		}
		set {
			SetKvPref (SETTING_SOUND, value);
		}
	}

	public bool setting_notify {
		get {
			return GetKvPref<bool> (SETTING_NOTIFY, true);
		}
		set {
			SetKvPref (SETTING_NOTIFY, value);
		}
	}

	/// <summary>
	/// Memory-tier score; each write fires the key's listeners through SetKv, and it is set to 0 by
	/// the constructor and by OgReset.
	/// </summary>
	public int og_score {
		get {
			return GetKv<int> (OG_SCORE, 0);
		}
		set {
			SetKv (OG_SCORE, value);
		}
	}

	public string txt_rate_content {
		get {
			return GetKv<string> (TXT_RATE_CONTENT, "Do you love our game?\nGive us [ff0000]5 STARS[-] or tell us what you think.");
		}
		set {
			SetKv (TXT_RATE_CONTENT, value);
		}
	}

	public string notification_reward_title {
		get {
			return GetKv<string> (NOTIFICATION_REWARD_TITLE, "Free Gold Coming!");
		}
		set {
			SetKv (NOTIFICATION_REWARD_TITLE, value);
		}
	}

	public string notification_reward_content {
		get {
			return GetKv<string> (NOTIFICATION_REWARD_CONTENT, "Here is a free gift for you.Take a look.");
		}
		set {
			SetKv (NOTIFICATION_REWARD_CONTENT, value);
		}
	}


	public string notification_return_title {
		get {
			return GetKv<string> (NOTIFICATION_RETURN_TITLE, "Knock Knock");
		}
		set {
			SetKv (NOTIFICATION_RETURN_TITLE, value);
		}
	}

	public string notification_return_content {
		get {
			return GetKv<string> (NOTIFICATION_RETURN_CONTENT, "It's been a long time! Flippy Knife is waiting for you.");
		}
		set {
			SetKv (NOTIFICATION_RETURN_CONTENT, value);
		}
	}
	#endregion

	#region OG kv
	/// <summary>
	/// Memory tier, so it is lost with the instance; OgReset zeroes the success count but leaves
	/// os_failed_count unchanged.
	/// </summary>
	public int og_success_count {
		get {
			return GetKv<int> (OG_SUCCESS_COUNT, 0);
		}
		set {
			SetKv (OG_SUCCESS_COUNT, value);
		}
	}

	public int os_failed_count {
		get {
			return GetKv<int> (OS_FAILED_COUNT, 0);
		}
		set {
			SetKv (OS_FAILED_COUNT, value);
		}
	}
	#endregion

	#region Game kvs
	/// <summary>
	/// Persisted; default_knife_id below falls back to KnifeInfo_00 when nothing is saved.
	/// </summary>
	public int default_game_index {
		get {
			return GetKvPref<int> (DEFAULT_GAME_INDEX, 0);
		}
		set {
			SetKvPref (DEFAULT_GAME_INDEX, value);
		}
	}

	public string default_knife_id {
		get {
			return GetKvPref<string> (DEFAULT_KNIFE_ID, "KnifeInfo_00");
		}
		set {
			SetKvPref (DEFAULT_KNIFE_ID, value);
		}
	}
	#endregion

	#region Strategy
	/// <summary>
	/// The type argument is inferred as int from the 0 default, so these read through
	/// PlayerPrefs.GetInt.
	/// </summary>
	public int st_max_score_jump {
		get { return GetKvPref (ST_MAX_SCORE_JUMP, 0); }
		set { SetKvPref (ST_MAX_SCORE_JUMP, value); }
	}

	public int st_max_score_flip {
		get { return GetKvPref (ST_MAX_SCORE_FLIP, 0); }
		set { SetKvPref (ST_MAX_SCORE_FLIP, value); }
	}

	public int st_max_score_fruits_shoot {
		get { return GetKvPref (ST_MAX_SCORE_FRUITS_SHOOT, 0); }
		set { SetKvPref (ST_MAX_SCORE_FRUITS_SHOOT, value); }
	}

	public int st_max_score_fruits_slice {
		get { return GetKvPref (ST_MAX_SCORE_FRUITS_SLICE, 0); }
		set { SetKvPref (ST_MAX_SCORE_FRUITS_SLICE, value); }
	}
	#endregion
	#endregion
	#region OG Functions
	/// <summary>
	/// 初始化
	/// </summary>
	public void Prepare ()
	{
		// Prepare only delegates to OgReset, so both have the same effect.
		OgReset ();
	}

	public void OgReset ()
	{
		// 重置关卡内分数
		og_score = 0;
		// Each assignment goes through SetKv, so listeners see the previous value as old and 0 as
		// new.
		og_success_count=0;

		// 其它
		st_max_score_jump = st_max_score_jump;
		st_max_score_flip = st_max_score_flip;
		st_max_score_fruits_shoot = st_max_score_fruits_shoot;
		st_max_score_fruits_slice = st_max_score_fruits_slice;
	}
	#endregion

	#region KEY & MODIFY

	#region KEY

	/// <summary>
	/// Lazily creates one dictionary per T and keeps it in kvDictTable, so every later call for the
	/// same T returns the same instance.
	/// </summary>
	public Dictionary<string, T> GetDict<T> ()
	{
		Dictionary<string, T> dict = null;
		if (kvDictTable.ContainsKey (typeof(T))) {
			dict = kvDictTable [typeof(T)] as Dictionary<string, T>;
		} else {
			dict = new Dictionary<string, T> ();
			kvDictTable.Add (typeof(T), dict);
		}

		return dict;
	}
	/// <summary>
	/// The argument only lets the compiler infer T; its value is ignored.
	/// </summary>
	public Dictionary<string, T> GetDict<T> (T t)
	{
		return GetDict<T> ();
	}
	/// <summary>
	/// Unlike GetDict&lt;T&gt;, this never creates: it returns null when nothing of that type has
	/// been stored or probed yet.
	/// </summary>
	public IDictionary GetDict (Type type)
	{
		if (kvDictTable.ContainsKey (type)) {
			return kvDictTable [type] as IDictionary;
		} else {
			return null;
		}
	}

	/// <summary>
	/// GetDict creates the empty dictionary for T if needed, so the type probes elsewhere in this
	/// class leave empty dictionaries behind.
	/// </summary>
	public bool ContainsKey<T> (string key)
	{
		var dict = GetDict<T> ();
		return dict.ContainsKey (key);
	}

	/// <summary>
	/// Resolves which getter reads key. A public property with that exact name wins and is not
	/// cached; otherwise the order is memory int, float, bool and string, then PlayerPrefs int,
	/// float and string, with bool as the fallback. The first match is cached in methodInfoDict.
	/// </summary>
	public MethodInfo GetMethodInfo (string key)
	{
		MethodInfo methodInfo = null;

		// 检查是否是属性
		PropertyInfo propertyInfo = null;
		Type myType = this.GetType ();
		propertyInfo = myType.GetProperty (key);
		if (propertyInfo != null) {
			methodInfo = propertyInfo.GetGetMethod ();
			return methodInfo;
		}


		if (methodInfoDict.TryGetValue (key, out methodInfo))
			return methodInfo;
		
		if (ContainsKey<int> (key)) {
			// The parameter list picks the one-argument GetKv<T>(string) overload; invoking the
			// result needs this instance and the key as its only argument.
			var _methodInfo = GetType ().GetMethod ("GetKv", new Type[]{ typeof(string) });
			methodInfo = _methodInfo.MakeGenericMethod (new Type[]{ typeof(int) });
			methodInfoDict [key] = methodInfo;
			return methodInfo;
		}

		if (ContainsKey<float> (key)) {
			var _methodInfo = GetType ().GetMethod ("GetKv", new Type[]{ typeof(string) });
			methodInfo = _methodInfo.MakeGenericMethod (new Type[]{ typeof(float) });
			methodInfoDict [key] = methodInfo;
			return methodInfo;
		}

		if (ContainsKey<bool> (key)) {
			var _methodInfo = GetType ().GetMethod ("GetKv", new Type[]{ typeof(string) });
			methodInfo = _methodInfo.MakeGenericMethod (new Type[]{ typeof(bool) });
			methodInfoDict [key] = methodInfo;
			return methodInfo;
		}

		if (ContainsKey<string> (key)) {
			var _methodInfo = GetType ().GetMethod ("GetKv", new Type[]{ typeof(string) });
			methodInfo = _methodInfo.MakeGenericMethod (new Type[]{ typeof(string) });
			methodInfoDict [key] = methodInfo;
			return methodInfo;
		}

		// Each PlayerPrefs probe reads with an unlikely default and treats any other result as a
		// hit. Example: a saved int 5 returns 5, not -1234, so GetKvPref<int> is chosen; a saved
		// int of exactly -1234 looks absent and falls through to the next probe.
		var defInt = -1234;
		var numInt = GetKvPref<int> (key, defInt);
		if (numInt != defInt) {
			var _methodInfo = GetType ().GetMethod ("GetKvPref", new Type[]{ typeof(string) });
			methodInfo = _methodInfo.MakeGenericMethod (new Type[]{ typeof(int) });
			methodInfoDict [key] = methodInfo;
			return methodInfo;
		}


		// The float probe compares within 0.1 rather than exactly, so a saved value within 0.1 of
		// this default also counts as absent.
		var defFloat = -1234.5677f;
		var numFloat = GetKvPref<float> (key, defFloat);
		if (Mathf.Abs (numFloat - defFloat) > 0.1f) {
			var _methodInfo = GetType ().GetMethod ("GetKvPref", new Type[]{ typeof(string) });
			methodInfo = _methodInfo.MakeGenericMethod (new Type[]{ typeof(float) });
			methodInfoDict [key] = methodInfo;
			return methodInfo;
		}


		var defString = "justTestKey";
		var txt = GetKvPref<string> (key, defString);
		if (txt != defString) {
			var _methodInfo = GetType ().GetMethod ("GetKvPref", new Type[]{ typeof(string) });
			methodInfo = _methodInfo.MakeGenericMethod (new Type[]{ typeof(string) });
			methodInfoDict [key] = methodInfo;
			return methodInfo;
		}

		// Keys found nowhere also land here, so an unknown key is cached as a bool preference, and
		// saving it later as another type does not change that.
		var _methodInfo5 = GetType ().GetMethod ("GetKvPref", new Type[]{ typeof(string) });
		methodInfo = _methodInfo5.MakeGenericMethod (new Type[]{ typeof(bool) });
		methodInfoDict [key] = methodInfo;
		return methodInfo;
	}

	/// <summary>
	/// Same probe order as GetMethodInfo, but returns a label such as GetKvPref&lt;int&gt; and
	/// skips the property check, so a property name is resolved through the stores instead.
	/// </summary>
	public string GetMethodName (string key)
	{
		string methodName = string.Empty;

		if (methodNameDict.TryGetValue (key, out methodName))
			return methodName;

		if (ContainsKey<int> (key)) {
			methodName = "GetKv<int>";
			methodNameDict [key] = methodName;
			return methodName;
		}

		if (ContainsKey<float> (key)) {
			methodName = "GetKv<float>";
			methodNameDict [key] = methodName;
			return methodName;
		}

		if (ContainsKey<bool> (key)) {
			methodName = "GetKv<bool>";
			methodNameDict [key] = methodName;
			return methodName;
		}

		if (ContainsKey<string> (key)) {
			methodName = "GetKv<string>";
			methodNameDict [key] = methodName;
			return methodName;
		}

		var defInt = -1234;
		var numInt = GetKvPref<int> (key, defInt);
		if (numInt != defInt) {
			methodName = "GetKvPref<int>";
			methodNameDict [key] = methodName;
			return methodName;
		}


		var defFloat = -1234.5677f;
		var numFloat = GetKvPref<float> (key, defFloat);
		if (Mathf.Abs (numFloat - defFloat) > 0.1f) {
			methodName = "GetKvPref<float>";
			methodNameDict [key] = methodName;
			return methodName;
		}


		var defString = "justTestKey";
		var txt = GetKvPref<string> (key, defString);
		if (txt != defString) {
			methodName = "GetKvPref<string>";
			methodNameDict [key] = methodName;
			return methodName;
		}

		methodName = "GetKvPref<bool>";
		methodNameDict [key] = methodName;
		return methodName;
	}

	/// <summary>
	/// Reads a key without knowing its type: the first call probes like GetMethodInfo and caches a
	/// reader lambda in getMethodDict, and later calls only run the lambda. Example: after
	/// construction og_score sits in the int dictionary, so GetValue("og_score") caches a
	/// GetKv&lt;int&gt; reader and returns 0 boxed as IComparable.
	/// </summary>
	public IComparable GetValue (string key)
	{
		Func<string, IComparable> getFunc = null;

		IComparable result = null;

		if (getMethodDict.TryGetValue (key, out getFunc)) {
			result = getFunc (key);
			return result;
		}

		if (ContainsKey<int> (key)) {
			getFunc = k => {
				return GetKv<int> (k);
			};
			getMethodDict [key] = getFunc;
			result = getFunc (key);
			return result;
		}

		if (ContainsKey<float> (key)) {
			getFunc = k => {
				return GetKv<float> (k);
			};
			getMethodDict [key] = getFunc;
			result = getFunc (key);
			return result;
		}

		if (ContainsKey<bool> (key)) {
			getFunc = k => {
				return GetKv<bool> (k);
			};
			getMethodDict [key] = getFunc;
			result = getFunc (key);
			return result;
		}

		if (ContainsKey<string> (key)) {
			getFunc = k => {
				return GetKv<string> (k);
			};
			getMethodDict [key] = getFunc;
			result = getFunc (key);
			return result;
		}

		var defInt = -1234;
		var numInt = GetKvPref<int> (key, defInt);
		if (numInt != defInt) {
			getFunc = k => {
				return GetKvPref<int> (k);
			};
			getMethodDict [key] = getFunc;
			result = getFunc (key);
			return result;
		}


		var defFloat = -1234.5677f;
		var numFloat = GetKvPref<float> (key, defFloat);
		if (Mathf.Abs (numFloat - defFloat) > 0.1f) {

			getFunc = k => {
				return GetKvPref<float> (k);
			};
			getMethodDict [key] = getFunc;
			result = getFunc (key);
			return result;
		}


		var defString = "justTestKey";
		var txt = GetKvPref<string> (key, defString);
		if (txt != defString) {
			getFunc = k => {
				return GetKvPref<string> (k);
			};
			getMethodDict [key] = getFunc;
			result = getFunc (key);
			return result;
		}

		// A key found nowhere yields false here, because GetKvPref<bool> counts only a stored 1 as
		// true and a missing int reads as 0.
		getFunc = k => {
			return GetKvPref<bool> (k);

		};
		getMethodDict [key] = getFunc;
		result = getFunc (key);
		return result;
	}

	/// <summary>
	/// Mirrors GetValue with its own cache, so the first call fixes the store and type a key is
	/// written to. Values are unboxed with a direct cast and must carry exactly that type: passing
	/// 1 for a float key, or any non-bool for a key that hit the bool fallback, throws
	/// InvalidCastException after the writer has already been cached.
	/// </summary>
	public void SetValue (string key, IComparable value)
	{
		Action<string, IComparable> setAction = null;

		if (setMethodDict.TryGetValue (key, out setAction)) {
			setAction (key, value);
			return;
		}

		if (ContainsKey<int> (key)) {
			setAction = (k, v) => {
				SetKv (k, (int)v);
			};
			setMethodDict [key] = setAction;
			setAction (key, value);
			return;
		}

		if (ContainsKey<float> (key)) {
			setAction = (k, v) => {
				SetKv (k, (float)v);
			};
			setMethodDict [key] = setAction;
			setAction (key, value);
			return;
		}

		if (ContainsKey<bool> (key)) {
			setAction = (k, v) => {
				SetKv (k, (bool)v);
			};
			setMethodDict [key] = setAction;
			setAction (key, value);
			return;
		}

		if (ContainsKey<string> (key)) {
			setAction = (k, v) => {
				SetKv (k, (string)v);
			};
			setMethodDict [key] = setAction;
			setAction (key, value);
			return;
		}

		var defInt = -1234;
		var numInt = GetKvPref<int> (key, defInt);
		if (numInt != defInt) {
			setAction = (k, v) => {
				SetKvPref (k, (int)v);
			};
			setMethodDict [key] = setAction;
			setAction (key, value);
			return;
		}


		var defFloat = -1234.5677f;
		var numFloat = GetKvPref<float> (key, defFloat);
		if (Mathf.Abs (numFloat - defFloat) > 0.1f) {

			setAction = (k, v) => {
				SetKvPref (k, (float)v);
			};
			setMethodDict [key] = setAction;
			setAction (key, value);
			return;
		}


		var defString = "justTestKey";
		var txt = GetKvPref<string> (key, defString);
		if (txt != defString) {
			setAction = (k, v) => {
				SetKvPref (k, (string)v);
			};
			setMethodDict [key] = setAction;
			setAction (key, value);
			return;
		}

		setAction = (k, v) => {
			SetKvPref (k, (bool)v);
		};
		setMethodDict [key] = setAction;
		setAction (key, value);
	}

	#endregion

	#region MOD
	/// <summary>
	/// Stores value, then notifies typed, boxed and key-only listeners in that order. Each list is
	/// walked from the end, so later registrations run first and a listener may remove itself
	/// without skipping the rest. oldValue is default(T) for a new key. Only key-only listener
	/// exceptions are swallowed; a throwing typed or boxed listener stops the remaining
	/// notifications, though the value is already stored.
	/// </summary>
	public void SetKv<T> (string key, T value, params object[] messages)
	{
		var oldValue = default(T);


		var dict = GetDict<T> ();

		if (dict.ContainsKey (key)) {
			oldValue = dict [key];
		}

		dict [key] = value;

		// Typed listeners are looked up by key alone; if the list stored for this key was built
		// for another T, GetListeners replaces it with an empty one for this T.
		var listeners = GetListeners<T> (key);
		for (int i = listeners.Count - 1; i >= 0; i--) {
			listeners [i] (key, oldValue, value, messages);
		}

		var objListeners = GetObjListeners (key);
		for (int i = objListeners.Count - 1; i >= 0; i--) {
			objListeners [i] (key, oldValue, value, messages);
		}

		var keyListeners = GetKeyListeners (key);
		for (int i = keyListeners.Count - 1; i >= 0; i--) {
			try {
				keyListeners [i] (key, messages);
			} catch (Exception) {

			}
		}
	}


	/// <summary>
	/// Read-modify-write on the memory tier. Example: for a missing int key, GetKv stores and
	/// returns 0, editFunc(0) returns say 1, and listeners then see old 0 and new 1.
	/// </summary>
	public void SetKv<T> (string key, Func<T, T> editFunc, params object[] messages)
	{
		var curValue = GetKv<T> (key);
		var newValue = editFunc (curValue);
		SetKv (key, newValue, messages);
	}

	public T GetKv<T> (string key)
	{
		return GetKv<T> (key, default(T));
	}
	/// <summary>
	/// A miss writes defValue into the dictionary, so merely reading a key creates it, and later
	/// ContainsKey&lt;T&gt; checks and the type probes find it.
	/// </summary>
	public T GetKv<T> (string key, T defValue)
	{

		T result = defValue;

		var dict = GetDict<T> ();

		if (dict.ContainsKey (key)) {

			result = dict [key];
		} else {
			dict [key] = result;
		}

		return result;
	}

	/// <summary>
	/// Checks PlayerPrefs only, whatever type the key was saved as.
	/// </summary>
	public bool ContainsKvPref (string key)
	{
		return PlayerPrefs.HasKey (key);
	}

	/// <summary>
	/// Reads the saved value as the old value before writing. Only string, int, float and bool are
	/// written, bool as int 1 or 0; any other T writes nothing but still notifies listeners. Unlike
	/// SetKv, an exception from a key-only listener propagates to the caller.
	/// </summary>
	public void SetKvPref<T> (string key, T value, params object[] messages)
	{
		var curValue = GetKvPref<T> (key);
		var typeCode = System.Type.GetTypeCode (typeof(T));
		switch (typeCode) {
		case TypeCode.String:
			// value.ToString() requires a non-null value.
			PlayerPrefs.SetString (key, value.ToString ());
			break;
		case TypeCode.Int32:
			PlayerPrefs.SetInt (key, (int)Convert.ChangeType (value, typeof(int)));
			break;
		case TypeCode.Single:
			PlayerPrefs.SetFloat (key, (float)Convert.ChangeType (value, typeof(float)));
			break;
		case TypeCode.Boolean:
			PlayerPrefs.SetInt (key, (bool)Convert.ChangeType (value, typeof(bool)) == true ? 1 : 0);
			break;
		}

		var listeners = GetListeners<T> (key);
		for (int i = listeners.Count - 1; i >= 0; i--) {
			listeners [i] (key, curValue, value, messages);
		}

		var objListeners = GetObjListeners (key);
		for (int i = objListeners.Count - 1; i >= 0; i--) {
			objListeners [i] (key, curValue, value, messages);
		}

		var keyListeners = GetKeyListeners (key);
		for (int i = keyListeners.Count - 1; i >= 0; i--) {
			keyListeners [i] (key, messages);
		}
	}

	/// <summary>
	/// Same read-modify-write as the memory version, but no messages are forwarded, so listeners
	/// receive an empty array.
	/// </summary>
	public void SetKvPref<T> (string key, Func<T, T> editFunc)
	{
		var curValue = GetKvPref<T> (key);
		var newValue = editFunc (curValue);
		SetKvPref (key, newValue);
	}
	/// <summary>
	/// Without a default, a missing key comes back as PlayerPrefs' own fallback; bool is true only
	/// when the stored int is exactly 1, and unsupported types return default(T).
	/// </summary>
	public T GetKvPref<T> (string key)
	{
		T value = default(T);
		var typeCode = System.Type.GetTypeCode (typeof(T));
		switch (typeCode) {
		case TypeCode.String:
			value = (T)Convert.ChangeType (PlayerPrefs.GetString (key), typeof(T));
			break;
		case TypeCode.Int32:
			value = (T)Convert.ChangeType (PlayerPrefs.GetInt (key), typeof(T));
			break;
		case TypeCode.Single:
			value = (T)Convert.ChangeType (PlayerPrefs.GetFloat (key), typeof(T));
			break;
		case TypeCode.Boolean:
			value = (T)Convert.ChangeType (PlayerPrefs.GetInt (key) == 1, typeof(T));
			break;
		}
		return value;
	}
	/// <summary>
	/// The default is first converted to the stored form, e.g. true becomes 1 for GetInt, and the
	/// result is converted back. Bool here goes through Convert, so any non-zero int reads true: a
	/// stored 2 gives true here but false from the overload above. A string defValue must be
	/// non-null.
	/// </summary>
	public T GetKvPref<T> (string key, T defValue)
	{
		T value = default(T);

		var typeCode = System.Type.GetTypeCode (typeof(T));

		switch (typeCode) {
		case TypeCode.String:
			value = (T)Convert.ChangeType (PlayerPrefs.GetString (key, defValue.ToString ()), typeof(T));
			break;
		case TypeCode.Int32:
			value = (T)Convert.ChangeType (PlayerPrefs.GetInt (key, (int)Convert.ChangeType (defValue, typeof(int))), typeof(T));
			break;
		case TypeCode.Single:
			value = (T)Convert.ChangeType (PlayerPrefs.GetFloat (key, (float)Convert.ChangeType (defValue, typeof(float))), typeof(T));
			break;
		case TypeCode.Boolean:
			value = (T)Convert.ChangeType (PlayerPrefs.GetInt (key, (bool)Convert.ChangeType (defValue, typeof(bool)) == true ? 1 : 0), typeof(T));
			break;
		}

		return value;
	}
	#endregion

	#region LISTENER
	/// <summary>
	/// A delegate already in the list is ignored, so registering it twice still notifies once.
	/// </summary>
	public void RegisterKvListener<T> (string key, Action<string, T, T, object[]> listener)
	{
		var list = GetListeners<T> (key);
		if (!list.Contains (listener)) {
			list.Add (listener);
		}
	}
	/// <summary>
	/// Removing a listener that was never added does nothing.
	/// </summary>
	public void UnregisterKvListener<T> (string key, Action<string, T, T, object[]> listener)
	{
		var list = GetListeners<T> (key);
		if (list.Contains (listener)) {
			list.Remove (listener);
		}
	}

	/// <summary>
	/// Creates and stores an empty list on first access for a key. One list is kept per key, not
	/// per type, so if the stored list is for another T the cast yields null and the list is
	/// replaced, dropping its listeners.
	/// </summary>
	public List<Action<string, T, T, object[]>> GetListeners<T> (string key)
	{

		List<Action<string, T, T, object[]>> listeners = null;

		if (kvListeners.ContainsKey (key)) {
			listeners = kvListeners [key] as List<Action<string,T,T,object[]>>;
		} else {
			listeners = new List<Action<string, T, T, object[]>> ();
			kvListeners [key] = listeners;
		}

		if (listeners == null) {
			listeners = new List<Action<string, T, T, object[]>> ();
			kvListeners [key] = listeners;
		}

		return listeners;
	}

	public void RegisterObjListener (string key, Action<string, object, object, object[]> listener)
	{
		var list = GetObjListeners (key);
		if (!list.Contains (listener)) {
			list.Add (listener);
		}
	}
	public void UnregisterObjListener (string key, Action<string, object, object, object[]> listener)
	{
		var list = GetObjListeners (key);
		if (list.Contains (listener)) {
			list.Remove (listener);
		}
	}

	/// <summary>
	/// Boxed variant: receives old and new values as object whatever the stored T, so one listener
	/// can watch keys of any type.
	/// </summary>
	public List<Action<string, object, object, object[]>> GetObjListeners (string key)
	{
		List<Action<string, object, object, object[]>> listeners = null;

		if (objListeners.ContainsKey (key)) {
			listeners = objListeners [key]; 
		} else {
			listeners = new List<Action<string, object, object, object[]>> ();
			objListeners [key] = listeners;
		}

		if (listeners == null) {
			listeners = new List<Action<string, object, object, object[]>> ();
			objListeners [key] = listeners;
		}

		return listeners;
	}


	public void RegisterKeyListener (string key, Action<string, object[]> listener)
	{
		var list = GetKeyListeners (key);
		if (!list.Contains (listener)) {
			list.Add (listener);
		}
	}
	public void UnregisterKeyListener (string key, Action<string, object[]> listener)
	{
		var list = GetKeyListeners (key);
		if (list.Contains (listener)) {
			list.Remove (listener);
		}
	}

	/// <summary>
	/// Key-only listeners get no values, just the key and the caller's messages.
	/// </summary>
	public List<Action<string, object[]>> GetKeyListeners (string key)
	{
		List<Action<string, object[]>> listeners = null;

		if (keyListeners.ContainsKey (key)) {
			listeners = keyListeners [key]; 
		} else {
			listeners = new List<Action<string, object[]>> ();
			keyListeners [key] = listeners;
		}
		return listeners;
	}

	#endregion

	#region Anwser
	/// <summary>
	/// The first registration for a key wins, and later ones are ignored until RemoveAnwser. The
	/// delegate's signature is not recorded, so Ask must be called with the same TInput and
	/// TResult.
	/// </summary>
	public void AddAnwser<TKey, TInput, TResult> (TKey key, Func<TInput, TResult> anwserFunc)
	{
		if (!anwserFuncs.ContainsKey (key)) {
			anwserFuncs [key] = anwserFunc;
		}
	}

	/// <summary>
	/// The int key is boxed into the Hashtable, so an int key and a long key with the same value
	/// are different entries.
	/// </summary>
	public void AddAnwser<TInput, TResult> (int key, Func<TInput, TResult> anwserFunc)
	{
		AddAnwser<int, TInput, TResult> (key, anwserFunc);
	}

	public void AddAnwser<TKey, TResult> (TKey key, Func<TResult> anwserFunc)
	{
		if (!anwserFuncs.ContainsKey (key)) {
			anwserFuncs [key] = anwserFunc;
		}
	}

	public void AddAnwser<TResult> (int key, Func<TResult> anwserFunc)
	{
		AddAnwser<int, TResult> (key, anwserFunc);
	}

	public void RemoveAnwser<TKey> (TKey key)
	{
		anwserFuncs.Remove (key);
	}

	public void RemoveAnwser (int key)
	{
		RemoveAnwser<int> (key);
	}

	/// <summary>
	/// A missing key reads as null from the Hashtable and returns default(TResult). If the stored
	/// delegate has another signature, the as cast yields null and invoking it throws
	/// NullReferenceException.
	/// </summary>
	public TResult Ask<TKey, TInput, TResult> (TKey key, TInput input)
	{
		TResult result = default(TResult);
		if (anwserFuncs [key] != null) {
			var anwserFunc = anwserFuncs [key] as Func<TInput, TResult>;
			result = anwserFunc (input);
		}

		return result;
	}

	public TResult Ask<TInput, TResult> (int key, TInput input)
	{
		return Ask<int, TInput, TResult> (key, input);
	}

	/// <summary>
	/// Same lookup for parameterless answers; a delegate registered with an input is not a
	/// Func&lt;TResult&gt;, so the cast fails.
	/// </summary>
	public TResult Ask<TKey, TResult> (TKey key)
	{
		TResult result = default(TResult);
		if (anwserFuncs [key] != null) {
			var anwserFunc = anwserFuncs [key] as Func<TResult>;
			result = anwserFunc ();
		}

		return result;
	}

	public TResult Ask<TResult> (int key)
	{
		return Ask<int, TResult> (key);
	}
	#endregion
	#endregion
}
