/*
 * Builds the JsonConfig from up to three layers, each merged over the previous one: the required
 * main resource, an optional CI resource, and an optional override file in the persistent data
 * folder. Each layer goes through JsonConfig.Update, so a later layer replaces only the keys it
 * contains.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Garsatia.Core.Config
{
  /// <summary>
  /// Creates final configuration structure from local files:
  /// Content/config + Content/config_ci + (optional) cfg_override.txt
  /// </summary>
  public class LocalConfigProvider
  {
    private const string MainConfigFileResourceName = "Content/config";
    private const string LocalConfigFileResourceName = "Content/config_local";
    private const string CIConfigFileResourceName = "Content/config_ci";

    private const string OverrideConfigFileName = "cfg_override.txt";

    public LocalConfigProvider()
    {
    }

    public JsonConfig CreateFromLocalFiles()
    {
      JsonConfig localJsonConfig = ParseLocalConfig();
      localJsonConfig = ApplyCIConfig(localJsonConfig);
      localJsonConfig = ApplyOverrideConfig(localJsonConfig);

      return localJsonConfig;
    }

    private JsonConfig ParseLocalConfig()
    {
      // The main resource is required: if it is absent, Load returns null and reading text throws.
      TextAsset result = Resources.Load<TextAsset>(MainConfigFileResourceName);

      var config = new JsonConfig(result.text);

      return config;
    }

    private JsonConfig ApplyCIConfig(JsonConfig source)
    {
      TextAsset ciConfigFile = Resources.Load<TextAsset>(CIConfigFileResourceName);
      if (ciConfigFile != null)
      {
        source.Update(ciConfigFile.text);
      }
      return source;
    }

    private JsonConfig ApplyOverrideConfig(JsonConfig source)
    {
      var fullFilePath = Path.Combine(Application.persistentDataPath, OverrideConfigFileName);
      var fileContents = string.Empty;
      // Without an override file, the CI-merged config is returned unchanged.
      if (!File.Exists(fullFilePath))
        return source;

      using (FileStream sourceStream = new FileStream(fullFilePath, FileMode.Open, FileAccess.Read)) {
        // The whole file is read into a byte array and decoded by StreamReader. StreamReader
        // honours a byte order mark and otherwise assumes UTF-8.
        int length = (int)sourceStream.Length;
        byte[] fileBytes = new byte[length];
        sourceStream.Read(fileBytes, 0, length);
        using (MemoryStream stream = new MemoryStream(fileBytes)) {
          using (StreamReader reader = new StreamReader(stream)) {
            var value = reader.ReadToEnd();
            fileContents = value;
          }
        }
      }

      source.Update(fileContents);
      return source;
    }
  }
}
