/*
 * Picks a language list asset by build type, loads it asynchronously from resource storage and
 * parses its language elements into LanguageInfo entries. The entries become the locale's
 * supported languages before the task completes. Android, iOS, iOSHD and Wp builds use
 * languagesRu; every other build uses languagesInt. Entries without a native attribute, or
 * repeating a native name already seen, are skipped, so the first entry for each native name wins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

public class DetectAndLoadSupportedLanguagesListTask : ContainerAsyncTask
{
    public DetectAndLoadSupportedLanguagesListTask()
    {
    }

    public override void Start()
    {
        base.Start();

        string langPack = "languagesInt";
        Garsatia.Core.Config.BuildType currentBuild = Container.Use<IConfig>().BuildTypeId;

        if (currentBuild == Garsatia.Core.Config.BuildType.Android ||
            currentBuild == Garsatia.Core.Config.BuildType.iOS ||
            currentBuild == Garsatia.Core.Config.BuildType.iOSHD ||
            currentBuild == Garsatia.Core.Config.BuildType.Wp)
        {
            langPack = "languagesRu";
        }

        // Completion happens only inside this callback; if parsing throws, CallComplete is not
        // reached.
        Container.Use<IResourceStorage>().GetUnsafe<TextAsset>(
            langPack,
            textAsset =>
            {
                // A missing file logs an error and completes without loading languages.
                if (textAsset == null)
                {
                    DebugLogs.D.LogError("Resources", string.Format("No {0}.xml file in storage", langPack));
                    CallComplete();
                    return;
                }

                var languages = new List<LanguageInfo>();

                var serializer = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the XML.
                serializer.XmlResolver = null;
                var data = Encoding.UTF8.GetBytes(textAsset.text);
                using (var stream = new MemoryStream(data))
                {
                    serializer.Load(stream);
                    List<string> registeredLanguages = new List<string>();

                    XmlNodeList xmlList = serializer.GetElementsByTagName("language");

                    foreach (XmlNode node in xmlList)
                    {
                        var language = new LanguageInfo
                                       {
                                           Name = XMLHelper.ParseXMLAttribute(node, "name"),
                                           Shortcut = XMLHelper.ParseXMLAttribute(node, "shortcut"),
                                           Culture = XMLHelper.ParseXMLAttribute(node, "culture"),
                                           Native = (node.Attributes["native"] == null) ? null : XMLHelper.ParseXMLAttribute(node, "native"),
                                           InputRanges = ParseUnicodeRanges(XMLHelper.ParseXMLAttribute(node, "inputRanges"))
                                       };

                        // The list of native names seen so far filters out duplicates in document
                        // order.
                        if (language.Native != null && !registeredLanguages.Contains(language.Native))
                        {
                            registeredLanguages.Add(language.Native);

                            languages.Add(language);
                        }
                    }
                }

                // The parsed list replaces the supported languages even when it is empty.
                Locale.Instance.SupportedLanguages = languages;
                CallComplete();
            }
        );
    }

    private UnicodeRange[] ParseUnicodeRanges(string attr)
    {
        var result = new List<UnicodeRange>();
        // Each comma-separated piece is a hexadecimal "start-end" pair. Example: "0020-007E,
        // 0400-04FF" yields (32, 126) and (1024, 1279).
        var rangeStrings = attr.Split(',');
        foreach(string rangeStr in rangeStrings)
        {
            var strBorders = rangeStr.Trim().Split('-');
            // A single value, a piece with two dashes, or an empty attribute (split into one empty
            // piece) throws here.
            if (strBorders.Length != 2)
                throw new FormatException("Unicode ranges string is in invalid format: " + attr);

            result.Add(new UnicodeRange(Convert.ToInt32(strBorders[0], 16), Convert.ToInt32(strBorders[1], 16)));
        }

        return result.ToArray();
    }
}
