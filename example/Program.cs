using System;
using System.Linq;
using System.Reflection;
using DiskCardGame;
using InscryptionAPI.Ascension;
using MycoMerger;

// The mod loader's part: create the plug-in and call its Awake as Unity does.
typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), null);
foreach ((string pluginGuid, StarterDeckInfo deck) in StarterDeckManager.Decks)
{
    Console.WriteLine("Deck " + pluginGuid + ": " + deck.title + " - " + string.Join(", ", deck.cards.Select(card => card.name)));
}
// The game's part: a normal run, then an ascension run.
foreach (bool ascension in new[] { false, true })
{
    SaveFile.IsAscension = ascension;
    RegionData region = RunState.CurrentMapRegion;
    Console.WriteLine("Ascension " + ascension + ": " + region.encounters.Count + " encounters, row 1: "
        + string.Join(", ", region.predefinedNodes.nodeRows[1].Select(node => node.GetType().Name)));
}
