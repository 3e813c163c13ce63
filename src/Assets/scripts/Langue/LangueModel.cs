/*
 * Keeps the current language code and the loaded translations as one shared instance. Init reads
 * the saved code from PlayerPrefs, falling back to the system language, and derives the ISO code.
 * It then requests three text assets for that code. Code texts and template texts are parsed from
 * XML into lookup dictionaries, and the UI strings are handed to FairyGUI as its string source.
 * TransCodeText and TransTemplateText look up by the original string and return it unchanged on a
 * miss, including when an asset failed to load. ChangeLangue only records and persists a new code,
 * which the next Init call picks up.
 */
using FairyGUI.Utils;
using FairyGUI;
using System.Xml;
using UnityEngine;

public sealed class LangueModel
{
    public const string PREFS_KEY_LANGUE = "langue_code";

    static readonly LangueModel _inst = new LangueModel();
    System.Collections.Generic.Dictionary<string, string> _dicCodeText = new System.Collections.Generic.Dictionary<string, string>();
    System.Collections.Generic.Dictionary<string, string> _dicTemplateText = new System.Collections.Generic.Dictionary<string, string>();

    private LangueModel()
    {
        // Placeholder values that are used only until Init replaces them with the saved or system
        // language.
        langueCode = "zh_CN";
        isoCode = LangueCode.Code2Iso(langueCode);
    }

    public static LangueModel inst { get { return _inst; } }

    public string langueCode { get; private set; }
    public string isoCode { get; private set; }

    //init
    public void Init()
    {
        langueCode = PlayerPrefs.GetString(PREFS_KEY_LANGUE, LangueTool.GetSystemDefaultLangue());
        isoCode = LangueCode.Code2Iso(langueCode);
        LoadLangue();
    }

    //langue
    void LoadLangue()
    {
        LoadCodeText();
        LoadTemplateText();
        LoadUIText();
    }

    private void LoadCodeText()
    {
        AssetManager.LoadResource<TextAsset>("Langue/" + langueCode + "_code", (textAsset) => {
            if (textAsset == null)
            {
                Debug.LogWarning("un find langue code text @" + langueCode);
                return;
            }

            // The dictionary is cleared only after the asset is found, so a missing asset leaves
            // any earlier entries in place.
            _dicCodeText.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(textAsset.text);
            // The document's last child is taken as the root element, which skips a leading XML
            // declaration.
            XmlNode root = xmlDoc.LastChild;
            foreach (XmlNode child in root.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                XmlElement node = (XmlElement)child;
                // Every element needs a child node; that node's Value is the translated text, and
                // an element with no child would throw here.
                string text = node.FirstChild.Value;
                string keyId = node.HasAttribute("original") ? node.GetAttribute("original") : string.Empty;
                // Add throws on a repeated original attribute. Elements without the attribute all
                // share one key, so a second such element also throws.
                _dicCodeText.Add(keyId, text);
            }
        }, false);
    }

    void LoadTemplateText()
    {
        AssetManager.LoadResource<TextAsset>("Langue/" + langueCode + "_template", (textAsset) => {
            if (textAsset == null)
            {
                Debug.LogWarning("un find langue template text @" + langueCode);
                return;
            }

            // Parsed by the same rules as LoadCodeText, but into the template dictionary.
            _dicTemplateText.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(textAsset.text);
            XmlNode root = xmlDoc.LastChild;
            foreach (XmlNode child in root.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                XmlElement node = (XmlElement)child;
                string text = node.FirstChild.Value;
                string keyId = node.HasAttribute("original") ? node.GetAttribute("original") : string.Empty;
                _dicTemplateText.Add(keyId, text);
            }
        }, false);
    }

    void LoadUIText()
    {
        AssetManager.LoadResource<TextAsset>("Langue/" + langueCode + "_ui", (textAsset) => {
            if (textAsset == null)
            {
                Debug.LogWarning("un find langue ui text @" + langueCode);
                return;
            }
            XML xml = new XML(textAsset.text);
            // UI strings go to FairyGUI rather than into a dictionary here, so they reach the UI
            // through FairyGUI's own string lookup.
            UIPackage.SetStringsSource(xml);
        }, false);
    }

    //texting
    public string TransCodeText(string original)
    {
        if (_dicCodeText.ContainsKey(original))
        {
            return _dicCodeText[original];
        }
        return original;
    }

    public string TransTemplateText(string original)
    {
        if (_dicTemplateText.ContainsKey(original))
        {
            return _dicTemplateText[original];
        }
        return original;
    }

    //change
    public void ChangeLangue(string langueCode)
    {
        // Re-selecting the current code returns early, so PlayerPrefs is left untouched.
        if (this.langueCode.Equals(langueCode))
        {
            return;
        }
        this.langueCode = langueCode;
        PlayerPrefs.SetString(PREFS_KEY_LANGUE, langueCode);
    }
}
