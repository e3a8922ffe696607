// Stand-in for the game's own classes the plug-in uses, with a small card list; the game is not rebuilt.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame
{
    public class CardInfo : ScriptableObject
    {
    }
    public static class CardLoader
    {
        // The game's cards that the plug-in names, and two modded cards that other plug-ins add.
        public static List<CardInfo> AllData = new List<string>
        {
            "Cat", "FieldMouse", "PackRat", "PeltGolden", "Bullfrog", "PeltHare", "PeltWolf", "Stoat", "Wolf",
            "Mole", "Amalgam", "Alpha", "MoleMan", "sample_Eight_Bears2", "BrameLor_RemarkRaccoon"
        }.ConvertAll(name => new CardInfo { name = name });
        public static CardInfo GetCardByName(string name)
        {
            return AllData.Find(card => card.name == name);
        }
    }
    public class StarterDeckInfo : ScriptableObject
    {
        public string title;
        public List<CardInfo> cards;
    }
    public class NodeData
    {
        public Vector2 position;
    }
    public class DuplicateMergeNodeData : NodeData
    {
    }
    public class CardChoicesNodeData : NodeData
    {
        public CardChoicesType choicesType;
    }
    public class TradePeltsNodeData : NodeData
    {
    }
    public class CardMergeNodeData : NodeData
    {
    }
    public enum CardChoicesType
    {
        Random
    }
    public class RegionData
    {
        public List<string> encounters = new() { "Wolves", "Bees", "Totems" };
        public PredefinedNodes predefinedNodes = new();
    }
    public class PredefinedNodes
    {
        public List<List<NodeData>> nodeRows = new() { new() { new NodeData() }, new() { new NodeData(), new NodeData() } };
    }
    public class RegionProgression
    {
        public static RegionProgression Instance { get; } = new();
        public RegionData ascensionFinalRegion = new();
    }
    public static class RunState
    {
        private static readonly RegionData region = new();
        // Not inlined, so that a Harmony patch on the getter reaches every caller.
        public static RegionData CurrentMapRegion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return region;
            }
        }
    }
    public static class SaveFile
    {
        public static bool IsAscension { get; set; }
    }
}
