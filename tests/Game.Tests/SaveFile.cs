using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using GameLib;

namespace Game.Tests
{
    /// <summary>
    /// The save a player session leaves (PlayerPrefs.json in its save folder): one entry per data table, each the
    /// table's JSON encrypted as the game's DataHandler saves it. Tests read a table, or set one before the next run
    /// (a save given to the game, e.g. with its last time set back).
    /// </summary>
    public static class SaveFile
    {
        /// <summary>
        /// Must match the key the game encrypts its tables with, or Read gets back text that does
        /// not parse.
        /// </summary>
        const string Key = "XXTEA_KEY_PLACEHOLDER";

        static string PrefsFile(PlayerSession session) => Path.Combine(session.saveFolder, "PlayerPrefs.json");

        public static JsonNode Read(PlayerSession session, string table)
        {
            // The file exists only after the session has run the game at least once, so tests call
            // Run before Read or Write.
            JsonObject prefs = JsonNode.Parse(File.ReadAllText(PrefsFile(session))).AsObject();
            return JsonNode.Parse(XXTEA.Decrypt((string)prefs[table], Key));
        }

        public static void Write(PlayerSession session, string table, JsonNode data)
        {
            JsonObject prefs = JsonNode.Parse(File.ReadAllText(PrefsFile(session))).AsObject();
            // Only this table's entry is replaced; every other table stays as the game wrote it.
            prefs[table] = XXTEA.Encrypt(data.ToJsonString(), Key);
            // The game reads the changed table at its next Run.
            File.WriteAllText(PrefsFile(session), prefs.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
