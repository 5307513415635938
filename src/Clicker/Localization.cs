/*
 * Loads a tab-separated table of translated texts from Resources and serves strings for the chosen
 * language, falling back to English when the device language is not supported. Init maps Unity
 * system languages to PseudoLanguage, loads the table, and then picks a language from the device
 * setting. Each column of the table feeds one entry of languages, so languages, locales and the
 * file's columns must share one order. Lookups go through the current LangData, and SetLanguage
 * raises OnLanguageChanged after switching.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Clicker
{
    public class Localization : MonoBehaviour 
    {
    	#region fields
    	/// <summary>
    	/// index is the language's position in languages, which is also its column in the table
    	/// minus one.
    	/// </summary>
    	private class LangData
    	{
    		public int index;
    		public PseudoLanguage sysLang;
    		public Dictionary<string, CueData> cues = new Dictionary<string, CueData>();

    		public LangData(int index, PseudoLanguage lang)
    		{
    			this.index = index;
    			this.sysLang = lang;
    		}
    	}

    	private class CueData
    	{
    		public string key;
    		public string value;

    		public CueData(string _key, string _value)
    		{
    			key = _key;
    			value = _value;
    		}
    	}

    	/// <summary>
    	/// Language code table
    	/// </summary>
        public readonly List<string> locales = new List<string> {
            "ru", //Russian
    		"en", //English
            "es-eu", //S-Spanish
            "es-la", //Latino-American Spanish
            "pt-eu", //European Portuguese
            "pt-br", //Brazilian Portuguese
            "fr", //French
            "de", //German
            "ja", //Japanese
            "ko", //Korean
            "zh-s", // Simplified Chinese
            "zh-t" // Traditional Chinese
        };

        /// <summary>
        /// Parallel to locales: the same index gives a language's locale code, and that index plus
        /// one gives its column in the table.
        /// </summary>
        public readonly List<PseudoLanguage> languages = new List<PseudoLanguage> {
    	    PseudoLanguage.Russian,
    	    PseudoLanguage.English,
    	    PseudoLanguage.SpanishUA,
    	    PseudoLanguage.SpanishLAT,
    	    PseudoLanguage.PortugueseEU,
    	    PseudoLanguage.PortugueseBR,
    	    PseudoLanguage.French,
    	    PseudoLanguage.German,
    	    PseudoLanguage.Japanese,
    	    PseudoLanguage.Korean,
    	    PseudoLanguage.ChineseCN,
    	    PseudoLanguage.ChineseTW
        };

        public List<PseudoLanguage> Languages
        {
            get { return languages; }
        }
        
    	private Dictionary<PseudoLanguage, LangData> langs = new Dictionary<PseudoLanguage, LangData>();
    	private PseudoLanguage currentLang;
    	public PseudoLanguage CurrentLang {
    		get { return currentLang; }
    	}
    	private const string TAG = "%tag";
        
    	#endregion

    	#region init
        
    	/// <summary>
    	/// Unity's Chinese and ChineseSimplified both map to ChineseCN. Spanish and Portuguese map
    	/// to the European variants, so the Latin American and Brazilian ones are reached only
    	/// through InitLang(PseudoLanguage) or SetLanguage.
    	/// </summary>
    	private Dictionary<SystemLanguage, PseudoLanguage> conformity = new Dictionary<SystemLanguage, PseudoLanguage>();

    	/// <summary>
    	/// Entries go in with Dictionary.Add, so Init must run once; a second call throws on the
    	/// duplicate keys.
    	/// </summary>
    	public void Init()
    	{
    	    conformity.Add(SystemLanguage.Russian, PseudoLanguage.Russian);
    	    conformity.Add(SystemLanguage.English, PseudoLanguage.English);
    	    conformity.Add(SystemLanguage.Spanish, PseudoLanguage.SpanishUA);
    	    conformity.Add(SystemLanguage.Portuguese, PseudoLanguage.PortugueseEU);
    	    conformity.Add(SystemLanguage.French, PseudoLanguage.French);
    	    conformity.Add(SystemLanguage.German, PseudoLanguage.German);
    	    conformity.Add(SystemLanguage.Japanese, PseudoLanguage.Japanese);
    	    conformity.Add(SystemLanguage.Korean, PseudoLanguage.Korean);
    	    conformity.Add(SystemLanguage.ChineseSimplified, PseudoLanguage.ChineseCN);
    	    conformity.Add(SystemLanguage.Chinese, PseudoLanguage.ChineseCN);
    	    conformity.Add(SystemLanguage.ChineseTraditional, PseudoLanguage.ChineseTW);

    	    Load("Localizations/localization", () => {});
    	    InitLang(Application.systemLanguage);
    	}

        /// <summary>
        /// A device language missing from conformity, such as Italian, falls back to English.
        /// </summary>
        public void InitLang(SystemLanguage lang)
        {
            if (!conformity.ContainsKey(lang))
                lang = SystemLanguage.English;

            InitLang(conformity[lang]);
        }

    	public void InitLang(PseudoLanguage lang)
    	{
    	    if (!languages.Contains(lang))
    	        lang = PseudoLanguage.English;

    	    SetLanguage(lang);
    	}

    	#endregion

    	public PseudoLanguage GetLanguage()
    	{
    		return this.lang.sysLang;
    	}

    	public int GetIndex(PseudoLanguage lang)
    	{
    		return langs[lang].index;
    	}

    	public string GetLocale(PseudoLanguage lang)
    	{
    		// A language not in languages gives IndexOf -1, and the list lookup then throws
    		// ArgumentOutOfRangeException.
    		return locales[languages.IndexOf(lang)];
    	}

    	/// <summary>
    	/// Set language
    	/// </summary>
    	public void SetLanguage(PseudoLanguage newLang)
    	{
    		// currentLang and lang change together. langs must already hold newLang, which a
    		// successful Load guarantees for every entry of languages.
    		currentLang = newLang;

    		lang = langs[newLang];
    		OnLanguageChanged();
    	}


    	private LangData lang;

    	/// <summary>
    	/// Check key of existense
    	/// </summary>
    	public bool Has(string key)
    	{
    		return lang.cues.ContainsKey(key);
    	}


    	/// <summary>
    	/// A missing key is logged and replaced by the key itself, so the list always has one entry
    	/// per requested key, in the same order.
    	/// </summary>
    	public List<string> GetArray(string[] key) {
    		var list = new List<string>(); 
    		for (int i = 0; i < key.Length; ++i) {
    			CueData value;
    			if (lang.cues.TryGetValue(key[i], out value)) {
    				list.Add(value.value);
    				continue;
    			}
    			Debug.LogError("Localization.Get: not found value for key=" + key[i]);
    			list.Add(key[i]);
    		}
    		return list;
    	}

    	/// <summary>
    	/// Get value by key
    	/// </summary>
    	public string Get(string key)
    	{
    		CueData value;
    		if (lang.cues.TryGetValue(key, out value))
    			return value.value;

    		Debug.LogError("Get key 1" + key);
    		Debug.LogError("Localization.Get: not found value for key=" + key);
    		return key;
    	}


    	/// <summary>
    	/// Get value by key and set tags into "%tag"/"%tag2"/"%tag3"
    	/// </summary>
    	/// <returns>The get.</returns>
    	public string Get(string key, params string[] tags)
    	{
    		// Unlike Get(string), a key missing from the current language throws
    		// KeyNotFoundException here instead of returning the key.
    		var ln = lang.cues[key].value;

    		// Tags are replaced from last to first, so a longer alias goes before its prefix. With
    		// two tags, "%tag2" is replaced before "%tag"; otherwise "Got %tag2" would become "Got
    		// " plus the first tag plus "2".
    		for (int i = tags.Length-1; i >= 0; --i) 
    		{
    			//--- alias
    			var tagAlias = (i == 0) ? TAG : TAG + (i+1);
    			ln = ln.Replace(tagAlias, tags[i]);
    		}

    		return ln;
    	}


    	#region parse

    	/// <summary>
    	/// Load localization file by path
    	/// </summary>
    	public void Load(string locPath, System.Action callback)
    	{
    		// Rebuilds langs from scratch, with one LangData per entry of languages, and points
    		// lang at the first one, Russian, until SetLanguage runs. If the asset is missing,
    		// langs is left as it was and the callback still runs.
    		var textAsset = (TextAsset)Resources.Load(locPath, typeof(TextAsset));

    		if (textAsset == null)
    		{
    			Debug.Log("Localization Load Failed :: can't load file " + locPath);
    			callback();
                return;
    		}

    		var text = textAsset.text;

    		Resources.UnloadAsset(textAsset);

    		langs.Clear();
    	    int i = 0;
    	    foreach (var kv in languages) {
    	        langs.Add(kv, new LangData(i, kv));
    	        ++i;
    	    }
            this.lang = langs[languages[0]];

    	    // The first row is a header and is skipped, and "<newline>" in a cell becomes a line
    	    // break. For a row of key, A and B separated by tabs, Russian gets A and English gets
    	    // B. Languages without a cell get no entry for that key, so Get returns the key for
    	    // them. Columns past the last language are ignored, and a key repeated in the file
    	    // makes Dictionary.Add throw, which stops the load.
    	    var rows = text.Split('\n');

            for (int rowIndex = 1; rowIndex < rows.Length; rowIndex++) {
    			rows[rowIndex] = rows[rowIndex].Replace("<newline>", "\n");
    			var row = rows[rowIndex].Trim().Split('\t');

    			if (row.Length == 0) continue; //empty row
    			var key = row[0];

    			for (int j = 1, to = System.Math.Min(row.Length, languages.Count+1); j < to; ++j) {
      			    langs[languages[j-1]].cues.Add(key, new CueData(key, row[j]));
    			}
    		}
    		callback();
    	}

    	#endregion


    	public delegate void LocalizationHandler();

    	public enum PseudoLanguage {
    	    Unknown,
    		English,
    		Russian,
    		SpanishLAT,
    		SpanishUA,
            PortugueseEU,
            PortugueseBR,
            French,
            German,
            Japanese,
            Korean,
            ChineseTW, // Traditional Chinese
            ChineseCN // Simplified Chinese
        };
        
        public event LocalizationHandler OnLanguageChanged = () => {};
    }
}
