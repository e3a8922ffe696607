/*
 * Builds a test setup for the merge mod. It registers a starter deck, turns the ascension final
 * region into a map with a fixed row of merge and trade nodes, and registers a batch of merge
 * definitions through MergerManager. It then logs the resulting source dictionary and each card's
 * "MycoMerger" extended property. DoTestSetup runs these steps and raises TestRegionFlag. The
 * Harmony postfix in TestPatches reads that flag, so during an ascension run the current map
 * region getter returns testRegion instead of the game's own choice.
 */
using System;
using System.Collections.Generic;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Nodes;
using UnityEngine;

namespace MycoMerger.util
{
    public class TestUtilities
    {
        /// <summary>
        /// Assigned from RegionProgression's ascension final region, so it refers to that same
        /// RegionData object and any edit made through it changes the game's region. It stays null
        /// until AddTestRegion runs.
        /// </summary>
        public static RegionData testRegion;
        public static bool TestRegionFlag { get; set; }
        public static void DoTestSetup()
        {
            // The flag is raised before the region is built, so the postfix would return a null
            // testRegion if the map region were read between these calls.
            TestRegionFlag = true;
            AddTestDecks();
            AddTestRegion();
            AddTestMycoMerges();
            Plugin.Log.LogInfo("Plugin " + Plugin.PluginName + " " + Plugin.PluginVersion + " [TEST BUILD] is loaded!");
        }
        public static void AddTestRegion()
        {
            testRegion = RegionProgression.Instance.ascensionFinalRegion;
            // Clearing encounters here empties the game's own ascension final region, since
            // testRegion is that same object.
            testRegion.encounters.Clear();
            // Set default predefined Nodes
            List<NodeData> nodeDataList = new();
            nodeDataList.Add(new DuplicateMergeNodeData { position = new Vector2(0.315f, 0.650f) });
            nodeDataList.Add(new CardChoicesNodeData { position = new Vector2(0.435f, 0.640f), choicesType = CardChoicesType.Random } );
            nodeDataList.Add(new TradePeltsNodeData { position = new Vector2(0.565f, 0.660f) });
            nodeDataList.Add(new CardMergeNodeData { position = new Vector2(0.685f, 0.640f) });
            // Replaces the second row of predefined nodes, so nodeRows must already hold at least
            // two rows. The four nodes sit left to right, with x running from 0.315 to 0.685 in
            // steps of about 0.12.
            testRegion.predefinedNodes.nodeRows[1] = nodeDataList;
        }
        public static void AddTestDecks()
        {
            StarterDeckInfo testDeck = ScriptableObject.CreateInstance<StarterDeckInfo>();
            testDeck.title = "MycoMerger Test Deck";
            // Six cards, with Cat and FieldMouse twice each. Every name must resolve to a card
            // CardLoader can load.
            testDeck.cards = new List<CardInfo>() { CardLoader.GetCardByName("Cat"), CardLoader.GetCardByName("Cat"), CardLoader.GetCardByName("sample_Eight_Bears2"),
                CardLoader.GetCardByName("BrameLor_RemarkRaccoon"), CardLoader.GetCardByName("FieldMouse"), CardLoader.GetCardByName("FieldMouse") };
            // Registered under the plugin's GUID, so the deck is listed alongside the other
            // ascension starter decks.
            StarterDeckManager.Add(Plugin.PluginGuid, testDeck);
        }
        public static void AddTestMycoMerges()
        {
            // Parent - Source: "C:ParentCard", Mature: "~ResultCard"
            MergerManager.AddMergeData("Cat", "PackRat", "MycoMerger_Attack", "UserDefault");
            // Uses the overload that takes a CardInfo and a MergeInheritance value, where the
            // entry above passes a card name and an inheritance string.
            MergerManager.AddMergeData(CardLoader.GetCardByName("Cat"), "FieldMouse", "MycoMerger_Random", MergeInheritance.UserDefault);
            MergerManager.AddMergeData("Cat", "PeltGolden", "Bullfrog", "UserDefault");
            MergerManager.AddMergeData(CardLoader.GetCardByName("FieldMouse"), "Cat", "MycoMerger_Random", MergeInheritance.UserDefault);
            MergerManager.AddMergeData(CardLoader.GetCardByName("PeltHare"), "PeltWolf", "MycoMerger_Health", MergeInheritance.UserDefault);
            MergerManager.AddMergeData(CardLoader.GetCardByName("PeltWolf"), "PeltHare", "MycoMerger_Attack", MergeInheritance.UserDefault);
            MergerManager.AddMergeData(CardLoader.GetCardByName("PeltWolf"), "PeltHare", "MycoMerger_Attack", MergeInheritance.UserDefault);
            MergerManager.AddMergeData(CardLoader.GetCardByName("PeltWolf"), "PeltWolf", "MycoMerger_Att", MergeInheritance.UserDefault);
            MergerManager.AddMergeData(CardLoader.GetCardByName("Stoat"), "Stoa", "MycoMerger_Heal", MergeInheritance.UserDefault);
            MergerManager.AddMergeData(CardLoader.GetCardByName("PeltWolf"), "Stoat", "Stoat", MergeInheritance.UserDefault);

            // Card - Source: "P:CardName", Mature: "C:CardName"
            MergerManager.AddMergeData("PeltWolf", "Cat", "MycoMerger_Attack:Attack", "UserDefault");
            // Delimiter usage
            MergerManager.AddMergeData("PeltHare", "Cat", "MycoMerger_Attack:All", "UserDefault");
            // Source and mature test swapping
            MergerManager.AddMergeData("Stoat", "Stoa", "MycoMerger_Heal", "None");
            // Below test repeat override should not happen
            MergerManager.AddMergeData("Stoat", "Stoat", "MycoMerger_Heal", "None");
            // Substitution Test
            MergerManager.AddMergeData("Stoat", "Cat", "Stoat", "None");
            // Inheritance strings can combine options with "+", as in "AddedSigils+Health".
            MergerManager.AddMergeData("Cat", "Bullfrog", "MycoMerger_NumSigils", "AddedSigils+Health");
            // Baseline with UserDefault string variant and From Clause
            MergerManager.AddMergeData("Cat", "Stoat", "MycoMerger_NumSigils:AddedSigils+BaseSigils", "UserDefault");
            // Comparison Test
            MergerManager.AddMergeData("Cat", "PeltWolf", "MycoMerger_" + MergeResult.Attack.ToString(), "UserDefault");
            // Castration Tests
            MergerManager.AddMergeData(CardLoader.GetCardByName("Cat"), "PeltHare", "MycoMerger_" + MergeResult.UserDefault.ToString(), MergeInheritance.Stats);
            // Wolf appears only here, so this is its single merge entry in the set.
            MergerManager.AddMergeData("Cat", "Wolf", "MycoMerger_UserDefault", "UserDefault");
            // Result Tests
            MergerManager.AddMergeData("Cat", "!RESULT!Mole", "Alpha", "Vanilla");
            MergerManager.AddMergeData("Cat", "!RESULT!Amalgam", "MoleMan", "Health+AddedSigils");
            // Result entries are resolved first. The dictionaries are synced, validated, and then
            // synced again, so the SourceMergeDict logged below reflects whatever validation
            // changed.
            MergerManager.AssignFromResultMergeData();
            MergerManager.SyncMergeDictionaries();
            MergerManager.ValidateMycoMergerData();
            MergerManager.SyncMergeDictionaries();
            // Description Testing
            foreach (KeyValuePair<string, List<string>> entry in MergerManager.SourceMergeDict)
            {
                // Each source key is printed with its list of values joined by ", ".
                Plugin.Log.LogInfo("Source [" + entry.Key + "] - " + string.Join(", ", entry.Value));
            }
            // Reads the "MycoMerger" extended property from each card, covering the deck cards and
            // the Mole and Amalgam result cards, to show what the merge registration stored on
            // them.
            Plugin.Log.LogInfo("ExtProp Cat: " + CardLoader.GetCardByName("Cat").GetExtendedProperty("MycoMerger"));
            Plugin.Log.LogInfo("ExtProp Stoat: " + CardLoader.GetCardByName("Stoat").GetExtendedProperty("MycoMerger"));
            Plugin.Log.LogInfo("ExtProp PeltHare: " + CardLoader.GetCardByName("PeltHare").GetExtendedProperty("MycoMerger"));
            Plugin.Log.LogInfo("ExtProp PeltWolf: " + CardLoader.GetCardByName("PeltWolf").GetExtendedProperty("MycoMerger"));
            Plugin.Log.LogInfo("ExtProp 8Bears: " + CardLoader.GetCardByName("sample_Eight_Bears2").GetExtendedProperty("MycoMerger"));
            Plugin.Log.LogInfo("ExtProp Remark: " + CardLoader.GetCardByName("BrameLor_RemarkRaccoon").GetExtendedProperty("MycoMerger"));
            Plugin.Log.LogInfo("ExtProp Mole: " + CardLoader.GetCardByName("Mole").GetExtendedProperty("MycoMerger"));
            Plugin.Log.LogInfo("ExtProp Amalgam: " + CardLoader.GetCardByName("Amalgam").GetExtendedProperty("MycoMerger"));
        }
    }
    [HarmonyPatch]
    public class TestPatches
    {
        /// <summary>
        /// The postfix runs after the original CurrentMapRegion getter and can overwrite its return
        /// value through __result.
        /// </summary>
        [HarmonyPatch(typeof(RunState), nameof(RunState.CurrentMapRegion), MethodType.Getter)]
        [HarmonyPostfix]
        public static void ReplaceRegion(ref RegionData __result)
        {
            // Both conditions must hold. Outside ascension, or before DoTestSetup runs, the game's
            // own region is returned unchanged.
            if (SaveFile.IsAscension && TestUtilities.TestRegionFlag)
            {
                __result = TestUtilities.testRegion;
            }
        }
    }
}
