/*
 * Records, for each card, which partner cards it merges with and what each merge yields, kept as
 * text in an extended property of the source card. AddMergeData writes entries, and
 * AssignFromResultMergeData copies entries stored on a result card over to their source.
 * SyncMergeDictionaries rebuilds SourceMergeDict from that text, and ValidateMycoMergerData drops
 * malformed entries. Validation visits only the cards listed by the latest sync and does not
 * update the dictionary, so another sync must follow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Card;

namespace MycoMerger
{
    /// <summary>
    /// Names that may follow "MycoMerger_" in a result field in place of a card name, matched by
    /// exact name.
    /// </summary>
    public enum MergeResult
    {
        UserDefault,
        Attack,
        Health,
        Heal,
        Random,
        NumSigils
    }
    public enum MergeInheritance
    {
        UserDefault,
        None,
        Vanilla,
        All,
        Stats,
        Attack,
        Health,
        BaseSigils,
        AddedSigils
    }
    public static class MergerManager
    {
        // A card's merges: "Mature|Result|Inheritance" entries joined by ",".
        private const string PropertyKey = "MycoMerger";
        private const string ResultTag = "!RESULT!";
        private const string ResultPrefix = "MycoMerger_";
        /// <summary>
        /// Maps each source card name to its partners' names in stored order; it changes only when
        /// SyncMergeDictionaries runs.
        /// </summary>
        public static Dictionary<string, List<string>> SourceMergeDict = new();
        public static void AddMergeData(CardInfo source, string mature, string result, MergeInheritance inheritance)
        {
            AddMergeData(source.name, mature, result, inheritance.ToString());
        }
        public static void AddMergeData(string source, string mature, string result, string inheritance)
        {
            string cardName = source;
            string pair = mature + "|";
            string entry = pair + result + "|" + inheritance;
            // "!RESULT!X": X is what source and result make, stored on X as "!RESULT!Source|Partner|Inheritance".
            if (mature.StartsWith(ResultTag))
            {
                cardName = mature.Substring(ResultTag.Length);
                // Here the pair is source plus partner, so registering the same two again on X is
                // ignored, even with another inheritance.
                pair = ResultTag + source + "|" + result + "|";
                entry = pair + inheritance;
            }
            CardInfo card = CardLoader.GetCardByName(cardName);
            // Nothing is stored when the card to write on is missing; in the "!RESULT!" case only
            // X has to exist.
            if (card == null)
            {
                Plugin.Log.LogWarning("Merge " + source + " + " + mature + " not added: no card " + cardName);
                return;
            }
            List<string> entries = GetEntries(card);
            // The first registration of a pair stands.
            if (!entries.Exists(existing => existing.StartsWith(pair)))
            {
                entries.Add(entry);
                card.SetExtendedProperty(PropertyKey, string.Join(",", entries));
            }
        }
        public static void AssignFromResultMergeData()
        {
            foreach (CardInfo card in CardLoader.AllData)
            {
                foreach (string entry in GetEntries(card).Where(entry => entry.StartsWith(ResultTag)))
                {
                    // parts holds source, partner and inheritance, so "!RESULT!Cat|Alpha|Vanilla"
                    // on Mole becomes "Alpha|Mole|Vanilla" on Cat.
                    string[] parts = entry.Substring(ResultTag.Length).Split('|');
                    AddMergeData(parts[0], parts[1], card.name, parts[2]);
                }
            }
        }
        public static void SyncMergeDictionaries()
        {
            SourceMergeDict.Clear();
            foreach (CardInfo card in CardLoader.AllData)
            {
                // Result-tagged entries are skipped, so they count only after
                // AssignFromResultMergeData has copied them; a card with no other entries gets no
                // key.
                List<string> matures = GetEntries(card).Where(entry => !entry.StartsWith(ResultTag)).Select(entry => entry.Split('|')[0]).ToList();
                if (matures.Count > 0)
                {
                    SourceMergeDict[card.name] = matures;
                }
            }
        }
        public static void ValidateMycoMergerData()
        {
            foreach (string source in SourceMergeDict.Keys)
            {
                CardInfo card = CardLoader.GetCardByName(source);
                List<string> kept = new();
                foreach (string entry in GetEntries(card))
                {
                    string[] parts = entry.Split('|');
                    // Result-tagged entries are kept unchecked; the others need an existing mature
                    // other than the source, a known result and valid inheritance.
                    string reason = entry.StartsWith(ResultTag) ? null : GetInvalidReason(source, parts);
                    if (reason == null)
                    {
                        kept.Add(entry);
                    }
                    else
                    {
                        Plugin.Log.LogWarning("Merge " + source + " + " + parts[0] + " dropped: " + reason);
                    }
                }
                card.SetExtendedProperty(PropertyKey, string.Join(",", kept));
            }
        }
        private static string GetInvalidReason(string source, string[] parts)
        {
            // The result may carry one inheritance after ":", as in "Bullfrog:Stats";
            // "MycoMerger_Attack:Fast" fails because Fast is no MergeInheritance.
            string[] result = parts[1].Split(':');
            if (CardLoader.GetCardByName(parts[0]) == null)
            {
                return "mature is no card";
            }
            if (parts[0] == source)
            {
                return "merged with itself";
            }
            if (CardLoader.GetCardByName(result[0]) == null
                && !(result[0].StartsWith(ResultPrefix) && Enum.IsDefined(typeof(MergeResult), result[0].Substring(ResultPrefix.Length))))
            {
                return "result " + result[0] + " is no card or MergeResult";
            }
            if (result.Length > 2 || !result.Skip(1).All(IsInheritance))
            {
                return "from clause " + parts[1] + " is no inheritance";
            }
            if (!IsInheritance(parts[2]))
            {
                return "inheritance " + parts[2] + " is no inheritance";
            }
            return null;
        }
        private static bool IsInheritance(string text)
        {
            // Every "+"-joined name must be a MergeInheritance name; "Health+Wings" fails on
            // Wings.
            return text.Split('+').All(name => Enum.IsDefined(typeof(MergeInheritance), name));
        }
        private static List<string> GetEntries(CardInfo card)
        {
            // A null or empty property gives an empty list.
            return (card.GetExtendedProperty(PropertyKey) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
