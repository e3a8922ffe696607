// Stand-in for the game's modding API: the members the plug-in calls.
using System.Collections.Generic;
using DiskCardGame;

namespace InscryptionAPI.Ascension
{
    public static class StarterDeckManager
    {
        // Each registered deck with the id of the plug-in that added it.
        public static List<(string pluginGuid, StarterDeckInfo deck)> Decks = new();
        public static void Add(string pluginGuid, StarterDeckInfo deck)
        {
            Decks.Add((pluginGuid, deck));
        }
    }
}
namespace InscryptionAPI.Card
{
    public static class CardExtensions
    {
        private static readonly Dictionary<(CardInfo, string), string> properties = new();
        public static string GetExtendedProperty(this CardInfo card, string key)
        {
            return properties.GetValueOrDefault((card, key));
        }
        public static void SetExtendedProperty(this CardInfo card, string key, string value)
        {
            properties[(card, key)] = value;
        }
    }
}
namespace InscryptionAPI.Guid
{
    internal class GuidPlaceholder
    {
    }
}
namespace InscryptionAPI.Nodes
{
    internal class NodesPlaceholder
    {
    }
}
