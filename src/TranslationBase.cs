/*
 * Holds per-language tables of key-to-text definitions, grouped into named pages, and turns a key
 * into text in the active language. If a lookup returns the key unchanged or empty, it falls back
 * to English and then French. A single component, reached through a prefab loaded lazily from
 * Resources, picks the active language on Awake from the saved player choice or the device
 * language. Each lookup walks the pages in list order and then the definitions in list order,
 * taking the first match. Optional parameters are substituted with string.Format.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class TranslationBase : MonoBehaviour 
{
    /// <summary>
    /// When nothing has registered yet, loads the prefab from Resources and instantiates a copy.
    /// The copy's Awake runs during Instantiate and chooses the starting language before the copy
    /// is returned.
    /// </summary>
    public static TranslationBase Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = Resources.Load<TranslationBase>("TranslationBase/TranslationBase");
                m_instance = Instantiate(m_instance);
            }

            return TranslationBase.m_instance;
        }
    }
    private static TranslationBase m_instance;

    [UnityEngine.SerializeField, HideInInspector]
    public List<Encyclopedia> Encyclopedias;
    [HideInInspector]
    public Encyclopedia current;
    [HideInInspector]
    public Encyclopedia previous;
    public string FilePath;
    public string[] LangageUsed = {"FR", "EN", "IT", "SP", "GE", "CH", "JP", "RU", "PT"};

    public void Awake()
    {

        // A count above one means another tagged localisation object already exists, so this one
        // destroys itself and keeps the earlier instance; the count only works if this object
        // carries the same tag.
        GameObject[] tradPrefabs = GameObject.FindGameObjectsWithTag("LocalisationPrefab");

        if(tradPrefabs.Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        m_instance = this ;
        // The code is uppercased because LanguageCode returns some codes in lower case; for
        // example, a French device gives "fr", which becomes "FR".
        this.ChangeLangage(LanguageCode().ToUpper());

        // After this line previous equals current, so startup does not look like a language
        // switch.
        previous = current;
    }
    /// <summary>
    /// A saved choice wins only if it exactly matches one of the LangageUsed codes, since Contains
    /// is case-sensitive. Otherwise the device language is mapped to a code, and unmapped languages
    /// give "en". Codes such as "KO" or "ZH-CN" are not in LangageUsed and are resolved later by
    /// GetEncyclopedia's fallback. Reading Instance here may trigger the prefab load.
    /// </summary>
    public static string LanguageCode()
    {
        string langChoosen = PlayerPrefs.GetString("Language", string.Empty);

        if(!string.IsNullOrEmpty(langChoosen) && Instance.LangageUsed.Contains<string>(langChoosen))
        {
            return langChoosen;
        }

        switch(Application.systemLanguage)
        {
            case SystemLanguage.Arabic:
                return "AR";

            case SystemLanguage.Afrikaans:
            case SystemLanguage.Basque:
            case SystemLanguage.Belarusian:
            case SystemLanguage.Bulgarian:
            case SystemLanguage.Catalan:
            case SystemLanguage.Chinese:
            case SystemLanguage.English:
            case SystemLanguage.Estonian:
                return "en";

            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.Italian:
                return "it";
            case SystemLanguage.Japanese:
                return "JP";
            case SystemLanguage.Korean: 
                return "KO";

            case SystemLanguage.Spanish:
                return "sp";
            case SystemLanguage.German:
                return "GE";
            case SystemLanguage.Portuguese:
                return "PT";
            case SystemLanguage.Russian:
                return "RU";
            case SystemLanguage.ChineseSimplified:
                return "ZH-CN";
            case SystemLanguage.ChineseTraditional:
                return "ZH-TW";
            case SystemLanguage.Turkish:
                return "TR";

            default:
                return "en";

        }
    }


    public void NotifyLabelLangageChanged()
    {
    }

    /// <summary>
    /// Saves the outgoing table in previous before replacing current. Because the code goes through
    /// GetEncyclopedia, an unknown code still yields a fallback table.
    /// </summary>
    public void ChangeLangage(string extention)
    {
        this.previous = this.current;
        this.current = this.GetEncyclopedia(extention);
        this.NotifyLabelLangageChanged();
    }

    public string GetTranslationFor(string txtToTranslate, params string[] parameters)
    {
        // Removes surrounding spaces and line breaks so a padded key still matches a stored key.
        txtToTranslate = txtToTranslate.Trim(new char[] {'\r', ' ', '\n'});
        string translation = this.GetTradInBase(current, txtToTranslate, parameters);

        // At every level, a result equal to the key counts as a miss. For example, if "menu_title"
        // is absent in IT, the lookup returns "menu_title", so English is tried and then French;
        // if all three miss, the key itself is returned.
        if(translation == txtToTranslate || string.IsNullOrEmpty(translation))
        {
            Encyclopedia enBase = this.GetEncyclopedia("EN");
            translation = this.GetTradInBase(enBase, txtToTranslate, parameters);
        }
        if(translation == txtToTranslate || string.IsNullOrEmpty(translation))
        {
            Encyclopedia frBase = this.GetEncyclopedia("FR");
            translation = this.GetTradInBase(frBase, txtToTranslate, parameters);
        }

        return translation;
    }

    private string GetTradInBase(Encyclopedia lang, string txtToTranslate, params string[] parameters)
    {
        string translation = lang.GetTranslationFor(txtToTranslate);

        // With params, a call that passes no extra arguments gets an empty array, not null, so
        // Format still runs. Text containing a placeholder such as {0} then throws FormatException
        // and is returned unformatted.
        if (parameters == null)
            return translation;

        try
        {
            return string.Format(translation, parameters);
        }
        catch (FormatException)
        {
            return translation;
        }
    }

    /// <summary>
    /// Matches the code against each table, ignoring case. With forceLanguage, a miss returns null
    /// instead of falling back. A missing English table logs an error and returns the first table.
    /// Any other missing code retries with FR on French devices and EN elsewhere; for example, "KO"
    /// on an English device resolves to the EN table.
    /// </summary>
    public Encyclopedia GetEncyclopedia(string lang, bool forceLanguage = false)
    {
        foreach (var e in Encyclopedias)
        {
            if (string.Compare(lang, e.Langage, true) == 0)
            {
                return e;
            }
        }
        if (forceLanguage)
        {
            return null;
        }
        if(string.Compare(lang, "EN", true) == 0)
        {
            Debug.LogError("Translation must have an English Version");
            return this.Encyclopedias[0];
        }

        return this.GetEncyclopedia(this.GetLangExtension(), false);
    }

    private string GetLangExtension()
    {
        if (Application.systemLanguage == SystemLanguage.French)
            return "FR";

        return "EN";
    }

    public void AddEncyclopedia(string extention)
    {
        this.Encyclopedias.Add(new Encyclopedia(extention));
    }

    public void RenamePage(string oldName, string pageName)
    {
        foreach(Encyclopedia e in this.Encyclopedias)
        {
            e.RenamePage(oldName, pageName);
        }
    }

    /// <summary>
    /// Seeds tables only when none exist, creating one empty encyclopedia per LangageUsed code in
    /// that order. FR therefore comes first, and it is the table GetEncyclopedia returns when EN is
    /// absent.
    /// </summary>
    public void CheckValidity()
    {
        if(this.Encyclopedias == null || this.Encyclopedias.Count == 0)
        {
            this.Encyclopedias = new List<Encyclopedia>();
            foreach(string s in LangageUsed)
            {
                this.AddEncyclopedia(s);
            }
        }
    }
}

[System.Serializable]
public class Encyclopedia
{
    public string Langage;
    public List<EncyclopediaPages> Pages;

    public Encyclopedia(string extention)
    {
        this.Langage = extention;
        this.Pages = new List<EncyclopediaPages>();
    }


    /// <summary>
    /// Pages are searched in list order, and the first page whose result differs from the key wins.
    /// A definition whose text equals its own key is therefore treated as missing.
    /// </summary>
    public string GetTranslationFor(string txtToTranslate)
    {
        foreach(EncyclopediaPages page in Pages)
        {
            string translatedString = page.GetTranslationFor(txtToTranslate);

            if(translatedString != txtToTranslate)
            {
                return translatedString;
            }
        }

        return txtToTranslate;
    }

    /// <summary>
    /// Looks up the key for a piece of displayed text, using the same first-match order; text with
    /// no match comes back unchanged.
    /// </summary>
    public string GetKeyFromText(string TranslatedTxt)
    {
        foreach( EncyclopediaPages page in this.Pages)
        {
            string translatedString = page.GetKeyFromText(TranslatedTxt);
            
            if(translatedString != TranslatedTxt)
            {
                return translatedString;
            }
        }

        return TranslatedTxt;
    }

    public EncyclopediaPages GetPage(string name)
    {
        foreach(EncyclopediaPages p in this.Pages)
        {
            if(p.PageName == name)
            {
                return p;
            }
        }

        return null;
    }

    /// <summary>
    /// Renames every page with that exact name, not just the first.
    /// </summary>
    public void RenamePage(string oldName, string pageName)
    {
        foreach(EncyclopediaPages p in Pages)
        {
            if(p.PageName == oldName)
            {
                p.PageName = pageName;
            }
        }
    }

    /// <summary>
    /// Returns the existing page of that name if there is one, so repeated calls never add
    /// duplicates.
    /// </summary>
    public EncyclopediaPages TryAddPage(string pageName)
    {
        EncyclopediaPages newPageWithTrad = this.GetPage(pageName);

        if(newPageWithTrad != null)
        {
            return newPageWithTrad;
        }

        newPageWithTrad = new EncyclopediaPages(pageName);
        this.Pages.Add(newPageWithTrad);

        return newPageWithTrad;
    }
}

[System.Serializable]
public class EncyclopediaPages
{
    public string PageName;
    public List<Definition> Translation;

    private int m_deleteCount = 0;

    public EncyclopediaPages(string name)
    {
        this.PageName = name;
        this.Translation = new List<Definition>();
    }

    public void Add(Definition newDef)
    {
        Translation.Add(newDef);
    }

    public Definition GetDefinitionFromKey(string key)
    {
        foreach(Definition d in Translation)
        {
            // Uses a culture-sensitive comparison, whereas GetTranslationFor matches keys with
            // ordinal ==.
            if(d.Key.CompareTo(key) == 0)
            {
                return d;
            } 
        }

        return null;
    }

    public string GetTranslationFor(string txtToTranslate)
    {
        foreach(Definition d in this.Translation)
        {
            if(d.Key == txtToTranslate)
            {
                return d.Trad;
            }
        }

        return txtToTranslate;
    }

    public string GetKeyFromText(string translatedTxt)
    {
        foreach(Definition d in this.Translation)
        {
            if(d.Trad == translatedTxt)
            {
                return d.Key;
            }
        }

        return translatedTxt;
    }

    /// <summary>
    /// Exposes the private m_deleteCount. Because that field is private and has no serialization
    /// attribute, Unity does not serialize it, so it starts at zero on each load.
    /// </summary>
    public int tryToDelete
    {
        get
        {
            return this.m_deleteCount;
        }
        set
        {
            this.m_deleteCount = value;
        }
    }
}

[System.Serializable]
public class Definition : IComparable<Definition>
{
	public string  Key;
	public string  Trad;
	public string Description;
	public DateTime Date;
    public bool forceChange;

    /// <summary>
    /// Fills the text fields with "not set" rather than leaving them null; Date keeps its default
    /// value.
    /// </summary>
    public Definition()
    {
		Key = "not set";
		Trad = "not set";
		Description="not set";
    }

	public Definition(string clef, string trad, string desc, string date)
	{
		this.Key = clef;
		this.Trad = trad;
		this.Description = desc;
		DateTime.TryParse(date, out this.Date);
	}

	/// <summary>
	/// Orders definitions by Key, so sorting a page's Translation list puts them in key order.
	/// </summary>
	public int CompareTo(Definition other)
	{
		return Key.CompareTo(other.Key);
	}
}
