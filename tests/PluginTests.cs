/*
 * Checks the state left by the plug-in's Awake, which the static constructor runs once, so every
 * test shares it. The tests cover the registered starter deck, the region
 * RunState.CurrentMapRegion gives in and out of ascension, and the merge data after sync and
 * validation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DiskCardGame;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using MycoMerger;
using Xunit;

public class PluginTests
{
    static PluginTests()
    {
        // Loaded once, as the mod loader does.
        typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), null);
    }

    [Fact]
    public void TestDeckIsRegisteredUnderThePluginId()
    {
        (string pluginGuid, StarterDeckInfo deck) = Assert.Single(StarterDeckManager.Decks);
        Assert.Equal(Plugin.PluginGuid, pluginGuid);
        Assert.Equal(new[] { "Cat", "Cat", "sample_Eight_Bears2", "BrameLor_RemarkRaccoon", "FieldMouse", "FieldMouse" },
            deck.cards.Select(card => card.name));
    }

    [Fact]
    public void CurrentMapRegionIsTheTestRegionOnlyInAscension()
    {
        SaveFile.IsAscension = false;
        Assert.NotEmpty(RunState.CurrentMapRegion.encounters);
        SaveFile.IsAscension = true;
        RegionData region = RunState.CurrentMapRegion;
        // The flag is reset before asserting, so a failing assertion cannot leave the shared
        // SaveFile state in ascension.
        SaveFile.IsAscension = false;
        Assert.Empty(region.encounters);
        Assert.Equal(new[] { typeof(DuplicateMergeNodeData), typeof(CardChoicesNodeData), typeof(TradePeltsNodeData), typeof(CardMergeNodeData) },
            region.predefinedNodes.nodeRows[1].Select(node => node.GetType()));
    }

    [Fact]
    public void TestMergesKeepOnlyWellFormedFirstRegistrations()
    {
        Dictionary<string, List<string>> sources = MergerManager.SourceMergeDict;
        Assert.Equal(new[] { "PackRat", "FieldMouse", "PeltGolden", "Bullfrog", "Stoat", "PeltWolf", "PeltHare", "Wolf", "Alpha", "MoleMan" }, sources["Cat"]);
        Assert.Equal(new[] { "PeltWolf", "Cat" }, sources["PeltHare"]);
        Assert.Equal(new[] { "PeltHare", "Stoat", "Cat" }, sources["PeltWolf"]);
        Assert.Equal(new[] { "Cat" }, sources["Stoat"]);
        // Cat's last entries were copied from result-tagged entries such as Mole's, which stays on
        // Mole after the copy.
        Assert.EndsWith("Alpha|Mole|Vanilla,MoleMan|Amalgam|Health+AddedSigils", CardLoader.GetCardByName("Cat").GetExtendedProperty("MycoMerger"));
        Assert.Equal("!RESULT!Cat|Alpha|Vanilla", CardLoader.GetCardByName("Mole").GetExtendedProperty("MycoMerger"));
    }

    [Fact]
    public void ValidationDropsMalformedEntriesAndKeepsTheRest()
    {
        // Only the PackRat entry is well formed: Wings is no MergeInheritance, Fast is no
        // inheritance clause, and Att names neither a card nor a MergeResult.
        MergerManager.AddMergeData("Alpha", "Cat", "MycoMerger_Attack", "Health+Wings");
        MergerManager.AddMergeData("Alpha", "Stoat", "MycoMerger_Attack:Fast", "None");
        MergerManager.AddMergeData("Alpha", "Bullfrog", "MycoMerger_Att", "None");
        MergerManager.AddMergeData("Alpha", "PackRat", "Bullfrog:Stats", "Vanilla");
        // No card is named NoSuchCard, so this call only logs a warning.
        MergerManager.AddMergeData("NoSuchCard", "Cat", "MycoMerger_Attack", "None");
        MergerManager.SyncMergeDictionaries();
        // Sync does not validate, so all four Alpha entries are listed until validation runs and a
        // second sync picks up the result.
        Assert.Equal(4, MergerManager.SourceMergeDict["Alpha"].Count);
        MergerManager.ValidateMycoMergerData();
        MergerManager.SyncMergeDictionaries();
        Assert.Equal(new[] { "PackRat" }, MergerManager.SourceMergeDict["Alpha"]);
        Assert.False(MergerManager.SourceMergeDict.ContainsKey("NoSuchCard"));
    }
}
