// Stand-in for the game's servers: 13-card rummy rules. Cards are the app's codes, suit then
// face, lower case: c/d/h/s and 1 (ace), 2..10, j, q, k; "c0" is the printed joker. Cards of
// the cut joker's face are wild too (aces when the cut joker is a printed one).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServers
{
    public enum GroupKind
    {
        Invalid,
        Set,
        Impure,
        Pure,
    }

    /// <summary>A hand laid out in groups, with the points it scores.</summary>
    public class Arrangement
    {
        public List<List<string>> Groups = new List<List<string>>();
        public int Points;
        /// <summary>Every card in a group, two sequences or more, one of them pure.</summary>
        public bool Valid;
    }

    public static class Rummy
    {
        public const int MaxPoints = 80;
        private const string Suits = "cdhs";

        public static List<string> Shoe(int decks, Random random)
        {
            var cards = new List<string>();
            for (int d = 0; d < decks; d++)
            {
                foreach (char suit in Suits)
                    for (int rank = 1; rank <= 13; rank++)
                        cards.Add(Code(suit, rank));
                cards.Add("c0");
            }
            return cards.OrderBy(c => random.Next()).ToList();
        }

        public static string Code(char suit, int rank)
        {
            switch (rank)
            {
                case 11: return suit + "j";
                case 12: return suit + "q";
                case 13: return suit + "k";
                default: return suit + rank.ToString();
            }
        }

        public static int Rank(string card)
        {
            switch (card.Substring(1))
            {
                case "j": return 11;
                case "q": return 12;
                case "k": return 13;
                case "a": return 1;
                default: return int.TryParse(card.Substring(1), out int r) && r >= 0 && r <= 10 ? r : -1;
            }
        }

        /// <summary>The app's code in normal form, or null when it names no card.</summary>
        public static string Normal(string card)
        {
            if (string.IsNullOrEmpty(card) || card.Length < 2)
                return null;
            card = card.ToLower();
            int rank = Rank(card);
            if (rank == 0)
                return "c0";
            return Suits.IndexOf(card[0]) < 0 || rank < 1 ? null : Code(card[0], rank);
        }

        public static bool IsWild(string card, string cutJoker)
        {
            int rank = Rank(card);
            int cut = Rank(cutJoker);
            return rank == 0 || rank == (cut == 0 ? 1 : cut);
        }

        /// <summary>Points a card scores when left out: faces and aces 10, others their number, jokers 0.</summary>
        public static int Value(string card, string cutJoker)
        {
            if (IsWild(card, cutJoker))
                return 0;
            int rank = Rank(card);
            return rank == 1 || rank > 10 ? 10 : rank;
        }

        public static GroupKind Classify(IList<string> group, string cutJoker)
        {
            if (group.Count < 3)
                return GroupKind.Invalid;
            if (group.All(c => Rank(c) > 0) && IsRun(group, 0))
                return GroupKind.Pure;
            var natural = group.Where(c => !IsWild(c, cutJoker)).ToList();
            int jokers = group.Count - natural.Count;
            if (IsRun(natural, jokers))
                return GroupKind.Impure;
            if (group.Count <= 4 && natural.Select(Rank).Distinct().Count() <= 1 && natural.Select(c => c[0]).Distinct().Count() == natural.Count)
                return GroupKind.Set;
            return GroupKind.Invalid;
        }

        /// <summary>Same suit, different faces, and the gaps fit in the jokers (ace low or high).</summary>
        private static bool IsRun(IList<string> natural, int jokers)
        {
            if (natural.Count == 0)
                return true;
            if (natural.Select(c => c[0]).Distinct().Count() > 1)
                return false;
            var ranks = natural.Select(Rank).ToList();
            if (ranks.Distinct().Count() != ranks.Count)
                return false;
            int size = natural.Count + jokers;
            if (ranks.Max() - ranks.Min() + 1 <= size)
                return true;
            var high = ranks.Select(r => r == 1 ? 14 : r).ToList();
            return high.Max() - high.Min() + 1 <= size;
        }

        /// <summary>A declaration checked group by group: flags hold 1 for a good group, 0 for a bad one.</summary>
        public static bool CheckDeclaration(List<List<string>> groups, string cutJoker, out int[] flags, out string message)
        {
            var kinds = groups.Select(g => Classify(g, cutJoker)).ToList();
            flags = kinds.Select(k => k == GroupKind.Invalid ? 0 : 1).ToArray();
            message = string.Empty;
            if (!kinds.Contains(GroupKind.Pure))
                message = "A pure sequence is required.";
            else if (kinds.Count(k => k == GroupKind.Pure || k == GroupKind.Impure) < 2)
                message = "Two sequences are required.";
            else if (kinds.Contains(GroupKind.Invalid))
                message = "Every group must be a sequence or a set.";
            return message.Length == 0;
        }

        /// <summary>Points of a hand as its player grouped it, capped at 80.</summary>
        public static int PointsOf(List<List<string>> groups, string cutJoker)
        {
            return Math.Min(MaxPoints, GroupPoints(groups, cutJoker).Sum());
        }

        /// <summary>Points each group counts: all cards without a pure sequence, all but pure
        /// sequences without a second sequence, otherwise the cards of bad groups.</summary>
        public static List<int> GroupPoints(List<List<string>> groups, string cutJoker)
        {
            var kinds = groups.Select(g => Classify(g, cutJoker)).ToList();
            bool pure = kinds.Contains(GroupKind.Pure);
            bool twoRuns = kinds.Count(k => k == GroupKind.Pure || k == GroupKind.Impure) >= 2;
            return groups.Select((g, i) =>
            {
                bool counts = !pure || (!twoRuns ? kinds[i] != GroupKind.Pure : kinds[i] == GroupKind.Invalid);
                return counts ? g.Sum(c => Value(c, cutJoker)) : 0;
            }).ToList();
        }

        /// <summary>The layout of a hand that scores the fewest points.</summary>
        public static Arrangement Best(IList<string> hand, string cutJoker)
        {
            return new Solver(hand, cutJoker).Solve();
        }

        /// <summary>Dynamic programme over subsets of the hand: for each subset, the least cost of
        /// the cards left out for each state (pure sequence found, sequences found up to two).</summary>
        private class Solver
        {
            private const int Inf = int.MaxValue / 4;
            private readonly IList<string> hand;
            private readonly string cut;
            private readonly List<(int mask, GroupKind kind)>[] byLowest;
            private readonly Dictionary<int, int[]> memo = new Dictionary<int, int[]>();
            private bool pureOnly;

            public Solver(IList<string> hand, string cutJoker)
            {
                this.hand = hand;
                cut = cutJoker;
                byLowest = Enumerable.Range(0, hand.Count).Select(_ => new List<(int, GroupKind)>()).ToArray();
                var found = new Dictionary<int, GroupKind>();
                foreach (int mask in Candidates())
                {
                    var kind = Classify(Cards(mask), cut);
                    if (kind != GroupKind.Invalid && (!found.TryGetValue(mask, out var k) || k < kind))
                        found[mask] = kind;
                }
                foreach (var kv in found)
                    byLowest[Lowest(kv.Key)].Add((kv.Key, kv.Value));
            }

            private static int Lowest(int mask)
            {
                int i = 0;
                while ((mask & (1 << i)) == 0)
                    i++;
                return i;
            }

            private List<string> Cards(int mask)
            {
                return Enumerable.Range(0, hand.Count).Where(i => (mask & (1 << i)) != 0).Select(i => hand[i]).ToList();
            }

            private int Cost(int i)
            {
                return Value(hand[i], cut) * 16 + 1;
            }

            /// <summary>Subsets worth testing: runs of 3 to 5 and sets of 3 or 4, gaps filled by jokers.</summary>
            private IEnumerable<int> Candidates()
            {
                var jokers = Enumerable.Range(0, hand.Count).Where(i => IsWild(hand[i], cut)).ToList();
                var slots = new List<List<int>>();
                foreach (char suit in Suits)
                    for (int start = 1; start <= 12; start++)
                        for (int len = 3; len <= 5 && start + len - 1 <= 14; len++)
                        {
                            slots.Clear();
                            for (int r = start; r < start + len; r++)
                                slots.Add(Naturals(suit, r == 14 ? 1 : r));
                            foreach (int mask in Fill(slots, jokers))
                                yield return mask;
                        }
                for (int rank = 1; rank <= 13; rank++)
                    for (int size = 3; size <= 4; size++)
                        foreach (var suits in Combinations(Suits.ToList(), Math.Min(size, 4)))
                        {
                            slots.Clear();
                            foreach (char suit in suits)
                                slots.Add(Naturals(suit, rank));
                            foreach (int mask in Fill(slots, jokers))
                                yield return mask;
                        }
            }

            private List<int> Naturals(char suit, int rank)
            {
                string code = Code(suit, rank);
                return Enumerable.Range(0, hand.Count).Where(i => hand[i] == code).ToList();
            }

            /// <summary>Each slot takes one of its natural cards or a joker; at least one natural.</summary>
            private IEnumerable<int> Fill(List<List<int>> slots, List<int> jokers)
            {
                var picks = new List<int>();
                return Walk(0);

                IEnumerable<int> Walk(int slot)
                {
                    if (slot == slots.Count)
                    {
                        int mask = picks.Where(p => p >= 0).Aggregate(0, (m, p) => m | 1 << p);
                        int need = picks.Count(p => p < 0);
                        if (mask == 0 || need > jokers.Count)
                            yield break;
                        foreach (var chosen in Combinations(jokers.Where(j => (mask & (1 << j)) == 0).ToList(), need))
                            yield return chosen.Aggregate(mask, (m, j) => m | 1 << j);
                        yield break;
                    }
                    foreach (int option in slots[slot].Concat(new[] { -1 }))
                    {
                        picks.Add(option);
                        foreach (int mask in Walk(slot + 1))
                            yield return mask;
                        picks.RemoveAt(picks.Count - 1);
                    }
                }
            }

            private static IEnumerable<List<T>> Combinations<T>(List<T> items, int count, int from = 0)
            {
                if (count == 0)
                {
                    yield return new List<T>();
                    yield break;
                }
                for (int i = from; i <= items.Count - count; i++)
                    foreach (var rest in Combinations(items, count - 1, i + 1))
                    {
                        rest.Insert(0, items[i]);
                        yield return rest;
                    }
            }

            private static int Next(int state, GroupKind kind)
            {
                int pure = state / 3, runs = state % 3;
                if (kind == GroupKind.Set)
                    return state;
                return (kind == GroupKind.Pure ? 1 : pure) * 3 + Math.Min(2, runs + 1);
            }

            private int[] Table(int mask)
            {
                if (memo.TryGetValue(mask, out var done))
                    return done;
                var best = Enumerable.Repeat(Inf, 6).ToArray();
                if (mask == 0)
                {
                    best[0] = 0;
                }
                else
                {
                    int low = Lowest(mask);
                    var rest = Table(mask & ~(1 << low));
                    for (int s = 0; s < 6; s++)
                        best[s] = Math.Min(best[s], rest[s] + Cost(low));
                    foreach (var (cand, kind) in byLowest[low])
                    {
                        if ((cand & ~mask) != 0 || (pureOnly && kind != GroupKind.Pure))
                            continue;
                        var sub = Table(mask & ~cand);
                        for (int s = 0; s < 6; s++)
                            if (sub[s] < Inf)
                                best[Next(s, kind)] = Math.Min(best[Next(s, kind)], sub[s]);
                    }
                }
                memo[mask] = best;
                return best;
            }

            public Arrangement Solve()
            {
                int all = (1 << hand.Count) - 1;
                int total = Enumerable.Range(0, hand.Count).Sum(Cost);
                int full = Table(all)[5];
                var result = new Arrangement { Valid = full == 0 };
                // Pure sequences alone: every other card counts.
                var fullMemo = new Dictionary<int, int[]>(memo);
                memo.Clear();
                pureOnly = true;
                var pure = Table(all);
                int pureCost = Math.Min(Math.Min(pure[3], pure[4]), pure[5]);
                int cost = Math.Min(total, Math.Min(full, pureCost));
                result.Points = Math.Min(MaxPoints, cost / 16);
                if (cost == total)
                {
                    pureOnly = false;
                    result.Groups.Add(hand.ToList());
                    return result;
                }
                int state = cost == full ? 5 : (pure[5] == cost ? 5 : pure[4] == cost ? 4 : 3);
                if (cost == full)
                {
                    pureOnly = false;
                    memo.Clear();
                    foreach (var kv in fullMemo)
                        memo[kv.Key] = kv.Value;
                }
                var loose = new List<string>();
                int m = all;
                while (m != 0)
                {
                    int low = Lowest(m);
                    int value = Table(m)[state];
                    if (Table(m & ~(1 << low))[state] + Cost(low) == value)
                    {
                        loose.Add(hand[low]);
                        m &= ~(1 << low);
                        continue;
                    }
                    bool moved = false;
                    foreach (var (cand, kind) in byLowest[low])
                    {
                        if ((cand & ~m) != 0 || (pureOnly && kind != GroupKind.Pure))
                            continue;
                        var sub = Table(m & ~cand);
                        for (int s = 0; s < 6 && !moved; s++)
                            if (sub[s] == value && Next(s, kind) == state)
                            {
                                result.Groups.Add(Cards(cand));
                                m &= ~cand;
                                state = s;
                                moved = true;
                            }
                        if (moved)
                            break;
                    }
                }
                if (loose.Count > 0)
                    result.Groups.Add(loose);
                return result;
            }
        }
    }
}
