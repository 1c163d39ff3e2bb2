// Stand-in for the game's SmartFox server: the play of a table, from the start timer to the
// score board, and what follows a game (rematch, split, concede).
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using MonoRummy.Model.common;

namespace GameServers
{
    public partial class Table
    {
        /// <summary>The table's extension requests.</summary>
        public void Handle(Session session, string cmd, SFSObject p)
        {
            var seat = SeatOf(session.Player);
            switch (cmd)
            {
                case Constants.CLIENTREADY: ClientReady(session); break;
                case Constants.TAKESEAT: TakeSeat(session, p.GetInt("seatid"), p.GetInt("amt")); break;
                case Constants.RUMMYUSERTURN:
                    if (seat != null)
                        Act(seat, p.GetInt("action"), p.GetInt("gameStateKey"), p.ContainsKey("Card") ? p.GetUtfString("Card") : null);
                    break;
                case Constants.MELD:
                    if (seat != null)
                        Meld(seat, p.GetUtfString("HandCards"), p.GetUtfString("SetLengths"));
                    break;
                case Constants.SITTINGOUT: SitOut(session, p.GetBool("isSitout")); break;
                case Constants.LEAVESEATREQ: Leave(session.Player); break;
                case Constants.BUYINTOPUPREQ: TopUp(session, p.GetInt("topupAmount")); break;
                case Constants.RematchAccepted:
                    if (seat != null)
                        RematchAnswer(seat, p.GetBool("isRematchAccepted"));
                    break;
                case Constants.PLAYANOTHEROPPONENT:
                case Constants.QUIT:
                    if (seat != null)
                        Quit(seat, cmd == Constants.PLAYANOTHEROPPONENT);
                    break;
                case Constants.SPLIT:
                    if (seat != null)
                        Split(seat);
                    break;
                case Constants.ACCEPTSPLIT:
                case Constants.SPLITREMATCHACCEPT:
                    if (seat != null)
                        AcceptSplit(seat, cmd == Constants.SPLITREMATCHACCEPT);
                    break;
                case Constants.DECLINE:
                    if (seat != null)
                        DeclineSplit(seat);
                    break;
                case Constants.CONCEDE:
                    if (seat != null)
                        Concede(seat);
                    break;
                case Constants.RebuyChipInfoRequest:
                case Constants.RebuyRequest:
                    Tourney?.HandleTable(this, session, cmd, p);
                    break;
            }
        }

        // ---- start ----

        public void MaybeStart()
        {
            if (state != "Idle" && state != "GameOver" || cancelStart != null || awaitingRematch)
                return;
            var ready = Seats.Where(s => s.Occupied && !s.SittingOut && !s.Out).ToList();
            if (ready.Count < Config.MinPlayers && !(gameRunning && ready.Count >= 2))
                return;
            if (!Seats.Any(s => s.Occupied && !s.Player.Robot) && Tourney == null)
                return;
            int seconds = gameRunning ? Math.Min(Config.StartTime, 5) : Config.StartTime;
            startAt = DateTime.UtcNow.AddSeconds(seconds * zone.Clock.Scale);
            var data = Data();
            data.PutInt("roundId", roundId + 1);
            data.PutInt("gamestart_timer", seconds);
            Broadcast(Constants.GAMESTARTTIMER, data);
            cancelStart = zone.Clock.After(seconds, () =>
            {
                cancelStart = null;
                StartDeal();
            });
        }

        private void StartDeal()
        {
            var players = Seats.Where(s => s.Occupied && !s.Out && (gameRunning || !s.SittingOut)).ToList();
            if (players.Count < 2)
            {
                state = "Idle";
                SendSeatInfo();
                return;
            }
            if (!gameRunning && !IsPoints)
            {
                gameRunning = true;
                dealNo = 0;
                pot = players.Sum(s => s.Entry);
                foreach (var s in Seats)
                {
                    s.Total = 0;
                    s.Entry = 0;
                    s.Out = !players.Contains(s);
                }
                Log("Game started");
            }
            dealNo++;
            roundId++;
            key++;
            deck = Rummy.Shoe(2, random);
            deck.InsertRange(0, (Config.Shoe ?? new List<string>()).Where(deck.Remove).ToList());
            cut = deck[0];
            deck.RemoveAt(0);
            foreach (var s in Seats)
            {
                s.Hand.Clear();
                s.InDeal = s.Played = players.Contains(s);
                s.Dropped = s.WrongShow = s.Picked = s.EverPicked = false;
                s.DealPoints = s.LastAction = 0;
                s.Groups = null;
                if (s.InDeal)
                {
                    // Sent with each suit's cards together, in the order the suits come: the app
                    // reads a hand group by group.
                    s.Hand.AddRange(deck.Take(13).GroupBy(c => c[0]).SelectMany(g => g));
                    deck.RemoveRange(0, 13);
                }
            }
            pile = new List<string> { deck[0] };
            deck.RemoveAt(0);
            state = "Start";
            lastPoints = null;
            Log("Deal " + dealNo + " started");
            var started = Data();
            started.PutInt("roundId", roundId);
            started.PutInt("midDropPoints", Config.MidDropPoints);
            started.PutInt("initDropPoints", Config.InitDropPoints);
            Broadcast(Constants.STARTED, started);
            SendSeatInfo();
            foreach (var s in players)
            {
                var hand = Data();
                hand.PutUtfString("HandCards", string.Join(",", s.Hand));
                To(s, Constants.HANDCARD, hand);
            }
            var joker = Data();
            joker.PutUtfString("Card", cut);
            Broadcast(Constants.CUTJOKER, joker);
            var open = Data();
            open.PutUtfString("Card", pile.Last());
            Broadcast(Constants.DISCARD, open);
            var first = players[(roundId - 1) % players.Count];
            Turn(first);
        }

        // ---- turns ----

        private void Turn(Seat seat)
        {
            turn = seat.No;
            key++;
            seat.Picked = false;
            turnEnds = DateTime.UtcNow.AddSeconds(Config.TurnTime * zone.Clock.Scale);
            var data = Data();
            data.PutInt("playerId", seat.Player.Id);
            data.PutInt("turntime", Config.TurnTime);
            data.PutInt("gameStateKey", key);
            data.PutInt("timeBank", 0);
            data.PutBool("isTimeBank", false);
            data.PutBool("isCutJokerPickable", pile.Count == 1);
            Broadcast(Constants.RUMMYUSERTURN, data);
            cancelTurn?.Invoke();
            int turnKey = key;
            cancelTurn = zone.Clock.After(Config.TurnTime + 2, () =>
            {
                if (turn == seat.No && state == "Start" && (key == turnKey || key == turnKey + 1))
                    TimeOut(seat);
            });
            if (seat.Player.Robot || seat.Leaving)
                zone.Clock.After(seat.Leaving ? 0.1 : 1.5, () => RobotTurn(seat));
        }

        private void NextTurn()
        {
            var order = Seats.Where(s => s.InDeal).ToList();
            if (order.Count == 0)
                return;
            var next = order.FirstOrDefault(s => s.No > turn) ?? order[0];
            Turn(next);
        }

        private void UserAction(Seat seat, int action, int points, string card)
        {
            seat.LastAction = action;
            var data = Data();
            data.PutInt("playerId", seat.Player.Id);
            data.PutInt("points", points);
            data.PutInt("action", action);
            if (card != null)
                data.PutUtfString("Card", card);
            Broadcast(Constants.USERACTION, data);
        }

        /// <summary>A turn action: 20 deck, 21 pile, 22 discard, 23 declare, 24 drop, 9 time-out.</summary>
        private void Act(Seat seat, int action, int stateKey, string card)
        {
            if (state != "Start" || !seat.InDeal || stateKey != key)
                return;
            if (action == Cmd.DROP)
            {
                if (!seat.Picked && !IsDeals && Tourney == null)
                    Drop(seat, DropPoints(seat));
                return;
            }
            if (turn != seat.No)
                return;
            card = Rummy.Normal(card);
            switch (action)
            {
                case Cmd.PICK_DECK:
                case Cmd.PICK_PILE:
                    if (seat.Picked)
                        return;
                    string picked;
                    if (action == Cmd.PICK_PILE)
                    {
                        if (pile.Count == 0)
                            return;
                        picked = pile.Last();
                        if (Rummy.IsWild(picked, cut) && pile.Count > 1)
                        {
                            Message(SessionOf(seat), "INFO", "A joker cannot be picked from the open deck.");
                            return;
                        }
                        pile.RemoveAt(pile.Count - 1);
                    }
                    else
                    {
                        if (deck.Count == 0)
                            Reshuffle();
                        picked = deck[0];
                        deck.RemoveAt(0);
                    }
                    seat.Hand.Add(picked);
                    seat.Picked = seat.EverPicked = true;
                    seat.LastPicked = picked;
                    key++;
                    var data = Data();
                    data.PutUtfString("Card", picked);
                    data.PutInt("gameStateKey", key);
                    To(seat, Constants.PICKEDCARD, data);
                    UserAction(seat, action, 0, action == Cmd.PICK_PILE && pile.Count > 0 ? pile.Last() : null);
                    break;
                case Cmd.DISCARD_CARD:
                    if (!seat.Picked || card == null || !seat.Hand.Remove(card))
                        return;
                    pile.Add(card);
                    seat.Timeouts = 0;
                    UserAction(seat, action, 0, card);
                    NextTurn();
                    break;
                case Cmd.DECLARE:
                    if (!seat.Picked || card == null || !seat.Hand.Remove(card))
                        return;
                    Declare(seat, card);
                    break;
                case Cmd.TIMEOUT:
                    TimeOut(seat);
                    break;
            }
        }

        private void Reshuffle()
        {
            string top = pile.Last();
            deck = pile.Take(pile.Count - 1).OrderBy(c => random.Next()).ToList();
            pile = new List<string> { top };
            Broadcast(Constants.SHUFFLEDECK, Data());
        }

        private void TimeOut(Seat seat)
        {
            if (state != "Start" || turn != seat.No)
                return;
            cancelTurn?.Invoke();
            seat.Timeouts++;
            UserAction(seat, Cmd.TIMEOUT, 0, null);
            var count = Data();
            count.PutInt("timedoutCount", seat.Timeouts);
            To(seat, Constants.PLAYERTIMEOUTRESPONSE, count);
            if (seat.Picked)
            {
                string card = seat.Hand.Contains(seat.LastPicked) ? seat.LastPicked : seat.Hand.Last();
                seat.Hand.Remove(card);
                pile.Add(card);
                UserAction(seat, Cmd.DISCARD_CARD, 0, card);
            }
            else if (seat.Timeouts >= 3 && !IsDeals && Tourney == null)
            {
                // A points table has no sit-out in the app: there the player is only dropped.
                seat.SittingOut = !IsPoints;
                Drop(seat, DropPoints(seat));
                return;
            }
            NextTurn();
        }

        private int DropPoints(Seat seat)
        {
            return seat.EverPicked ? Config.MidDropPoints : Config.InitDropPoints;
        }

        private void Drop(Seat seat, int points)
        {
            seat.InDeal = false;
            seat.Dropped = true;
            seat.DealPoints = points;
            bool wasTurn = turn == seat.No;
            UserAction(seat, Cmd.DROP, points, null);
            Log(seat.Player.Name + " dropped");
            var left = Seats.Where(s => s.InDeal).ToList();
            if (state == "Meld")
            {
                if (left.All(s => s.Groups != null))
                    FinishShow();
                return;
            }
            if (left.Count == 1)
                EndDeal(left[0]);
            else if (wasTurn)
                NextTurn();
        }

        // ---- declaring and melding ----

        private void Declare(Seat seat, string finish)
        {
            cancelTurn?.Invoke();
            state = "Meld";
            declarer = seat.No;
            pile.Add(finish);
            // The finish card leaves the hand as a discard does (the app takes it out on this).
            UserAction(seat, Cmd.DISCARD_CARD, 0, finish);
            key++;
            meldEnds = DateTime.UtcNow.AddSeconds(Config.MeldTime * zone.Clock.Scale);
            Log(seat.Player.Name + " declared");
            var init = Data();
            init.PutInt("playerId", seat.Player.Id);
            init.PutInt("meldtime", Config.MeldTime);
            init.PutInt("timeBank", 0);
            init.PutBool("isTimeBank", false);
            Broadcast(Constants.DECLAREINIT, init);
            AskMeld(seat);
            cancelMeld = zone.Clock.After(Config.MeldTime + 2, () =>
            {
                if (state == "Meld" && declarer == seat.No && seat.Groups == null)
                    WrongShow(seat, null, null);
            });
            if (seat.Player.Robot || seat.Leaving)
                RobotMeld(seat);
        }

        private void AskMeld(Seat seat)
        {
            var data = Data();
            data.PutInt("turntime", Config.MeldTime);
            data.PutInt("timeBank", 0);
            data.PutBool("isTimeBank", false);
            data.PutInt("gameStateKey", key);
            To(seat, Constants.MELD, data);
        }

        private void RobotMeld(Seat seat)
        {
            var best = Rummy.Best(seat.Hand, cut);
            zone.Clock.After(1, () => TakeMeld(seat, best.Groups));
        }

        private void Meld(Seat seat, string handCards, string setLengths)
        {
            if (state != "Meld" || !seat.InDeal || seat.Groups != null)
                return;
            var cards = (handCards ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Rummy.Normal).ToList();
            var lengths = (setLengths ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => int.TryParse(l, out int n) ? n : 0).ToList();
            var groups = new List<List<string>>();
            int at = 0;
            foreach (int n in lengths)
            {
                if (n <= 0 || at + n > cards.Count)
                    break;
                groups.Add(cards.Skip(at).Take(n).ToList());
                at += n;
            }
            if (at < cards.Count)
                groups.Add(cards.Skip(at).ToList());
            bool same = cards.Count == seat.Hand.Count && !cards.Contains(null)
                && cards.OrderBy(c => c).SequenceEqual(seat.Hand.OrderBy(c => c));
            if (seat.No == declarer)
            {
                if (!same)
                    groups = new List<List<string>> { seat.Hand.ToList() };
                WrongShowOrWin(seat, groups);
                return;
            }
            TakeMeld(seat, same ? groups : Rummy.Best(seat.Hand, cut).Groups);
        }

        private void WrongShowOrWin(Seat seat, List<List<string>> groups)
        {
            if (!Rummy.CheckDeclaration(groups, cut, out int[] flags, out string message))
            {
                WrongShow(seat, groups, flags, message);
                return;
            }
            TakeMeld(seat, groups);
        }

        private void TakeMeld(Seat seat, List<List<string>> groups)
        {
            if (state != "Meld" || seat.Groups != null || !seat.InDeal)
                return;
            if (seat.No == declarer && !Rummy.CheckDeclaration(groups, cut, out int[] flags, out string message))
            {
                WrongShow(seat, groups, flags, message);
                return;
            }
            seat.Groups = groups;
            var ok = Data();
            ok.PutBool("success", true);
            To(seat, Constants.MELDRESPONSE, ok);
            if (seat.No == declarer)
            {
                cancelMeld?.Invoke();
                key++;
                meldEnds = DateTime.UtcNow.AddSeconds(Config.MeldTime * zone.Clock.Scale);
                var info = Data();
                info.PutInt("turntime", Config.MeldTime);
                Broadcast(Constants.MELDINFO, info);
                foreach (var other in Seats.Where(s => s.InDeal && s.No != declarer))
                {
                    AskMeld(other);
                    if (other.Player.Robot || other.Leaving)
                        RobotMeld(other);
                }
                cancelMeld = zone.Clock.After(Config.MeldTime + 2, FinishShow);
            }
            if (Seats.Where(s => s.InDeal).All(s => s.Groups != null))
                FinishShow();
        }

        private void WrongShow(Seat seat, List<List<string>> groups, int[] flags, string message = "Wrong declaration.")
        {
            cancelMeld?.Invoke();
            groups = groups ?? Rummy.Best(seat.Hand, cut).Groups;
            flags = flags ?? groups.Select(g => Rummy.Classify(g, cut) == GroupKind.Invalid ? 0 : 1).ToArray();
            var data = Data();
            data.PutUtfString("msg", message);
            data.PutIntArray("flags", flags);
            data.PutIntArray("lengths", groups.Select(g => g.Count).ToArray());
            data.PutUtfString("HandCard", string.Join(",", groups.SelectMany(g => g)));
            To(seat, Constants.MELDRESULT, data);
            seat.WrongShow = true;
            seat.Groups = groups;
            state = "Start";
            Log(seat.Player.Name + " made a wrong show");
            foreach (var s in Seats.Where(s => s.Occupied && s != seat))
                Message(SessionOf(s), "INFO", seat.Player.Name + " made a wrong show.");
            Drop(seat, Rummy.MaxPoints);
        }

        private void FinishShow()
        {
            if (state != "Meld")
                return;
            cancelMeld?.Invoke();
            foreach (var s in Seats.Where(s => s.InDeal && s.Groups == null))
                s.Groups = Rummy.Best(s.Hand, cut).Groups;
            EndDeal(Seats.First(s => s.No == declarer));
        }

        // ---- settling ----

        private double Prize()
        {
            double total = gameRunning ? pot : Config.BuyInLow * Config.Players;
            return Math.Floor(total * (100 - Config.Rake) / 100);
        }

        private void EndDeal(Seat winner)
        {
            cancelTurn?.Invoke();
            cancelMeld?.Invoke();
            state = "GameOver";
            var played = Seats.Where(s => s.Played).ToList();
            foreach (var s in played.Where(s => s != winner && !s.Dropped))
                s.DealPoints = s.WrongShow ? Rummy.MaxPoints : Rummy.PointsOf(s.Groups ?? new List<List<string>> { s.Hand }, cut);
            winner.DealPoints = 0;
            double won = 0;
            foreach (var s in played.Where(s => s != winner))
            {
                if (IsPoints)
                {
                    double loss = Math.Min(s.Chips, s.DealPoints * Config.Multiplier);
                    s.Chips -= loss;
                    won += loss;
                }
                else if (IsPool)
                {
                    s.Total += s.DealPoints;
                    if (s.Total >= PoolLimit)
                        s.Out = true;
                }
                else
                {
                    double loss = Math.Min(s.Chips, s.DealPoints * (Tourney != null ? Tourney.Multiplier : 1));
                    s.Chips -= loss;
                    won += loss;
                }
            }
            double rake = IsPoints ? Math.Round(won * Config.Rake / 100, 2) : 0;
            winner.Chips += won - rake;
            Log(winner.Player.Name + " won deal " + dealNo);
            var rows = played.Select(s =>
            {
                var groups = s.Groups ?? new List<List<string>> { s.Hand.ToList() };
                var points = s.Dropped || s.WrongShow || s == winner ? groups.Select(g => 0).ToList() : Rummy.GroupPoints(groups, cut);
                if (s.Dropped || s.WrongShow)
                    points[points.Count - 1] = s.DealPoints;
                string result = s == winner ? "winner" : s.WrongShow ? "wrong show" : s.Dropped ? "dropped" : IsPool && s.Out ? "eliminated" : "lost";
                double total = IsPoints ? (s == winner ? won - rake : -Math.Min(s.DealPoints * Config.Multiplier, s.Chips + s.DealPoints * Config.Multiplier)) : IsPool ? s.Total : s.Chips;
                return string.Join("#", s.Player.Id, s.Player.Name, result, s.DealPoints, string.Join(",", points),
                    string.Join(",", groups.SelectMany(g => g)), Num(total), 0, 0, "FALSE", s.DealPoints >= Rummy.MaxPoints ? "TRUE" : "FALSE",
                    string.Join(",", groups.Select(g => g.Count)));
            });
            lastPoints = string.Join(":", rows);
            var data = Data();
            data.PutUtfString("PointsInfo", lastPoints);
            data.PutFloat("multiplier", Tourney != null ? Tourney.Multiplier : Config.Multiplier);
            Broadcast(Constants.POINTS, data);
            Tourney?.DealEnded(this);
            if (IsPoints)
            {
                Broadcast(Constants.ENDEDRESPONSE, Data());
                foreach (var s in Seats.Where(s => s.Occupied && s.TopUpTo > 0 && !s.Leaving))
                    GiveTopUp(s);
                foreach (var s in Seats.Where(s => s.Occupied && (s.Leaving || s.Chips <= 0)))
                    Release(s);
                SendSeatInfo();
                RobotsLeave();
                zone.Clock.After(3, () =>
                {
                    if (state == "GameOver")
                        state = "Idle";
                    MaybeStart();
                });
                return;
            }
            SendSeatInfo();
            var alive = Seats.Where(s => s.Occupied && !s.Out && (Tourney == null || s.Chips > 0)).ToList();
            bool over = Tourney != null ? Tourney.TableOver(this) : IsPool ? alive.Count < 2 : dealNo >= Config.Deals && alive.Select(s => s.Chips).Distinct().Count() == alive.Count;
            if (over || (Tourney == null && alive.Count < 2))
            {
                EndGame();
                return;
            }
            if (alive.Count == 2 && Tourney == null)
            {
                foreach (var s in alive)
                {
                    var offer = Data();
                    offer.PutUtfStringArray("dealsPointInfo", alive.Select(a => a.Player.Name + "#" + Num(IsPool ? a.Total : a.Chips)).ToArray());
                    offer.PutInt("timer", 2);
                    offer.PutBool("isReconnected", false);
                    To(s, Constants.DisplayRematchButton, offer);
                }
                // A robot a full count behind in a pool game concedes.
                var behind = alive.FirstOrDefault(s => s.Player.Robot && IsPool && s.Total - Opponent(s).Total >= Rummy.MaxPoints);
                if (behind != null)
                    zone.Clock.After(1, () =>
                    {
                        if (state == "GameOver" && behind.Occupied && !behind.Out)
                            Concede(behind);
                    });
            }
            zone.Clock.After(5, MaybeStart);
        }

        /// <summary>The end of a pool, deals or tourney game: the prize goes to the winner, or in
        /// equal shares after a split. A deals game, a conceded game and a split with rematch
        /// keep the players seated for a rematch.</summary>
        private void EndGame(Seat winner = null, bool conceded = false, bool split = false, bool again = false)
        {
            cancelTurn?.Invoke();
            cancelMeld?.Invoke();
            cancelStart?.Invoke();
            cancelStart = null;
            if (!gameRunning)
                return;
            double prize = Prize();
            state = "GameOver";
            gameRunning = false;
            if (Tourney != null)
            {
                Tourney.TableEnded(this);
                return;
            }
            var alive = Seats.Where(s => s.Occupied && !s.Out).ToList();
            winner = winner ?? (IsPool ? alive.FirstOrDefault() : alive.OrderByDescending(s => s.Chips).FirstOrDefault());
            var winners = split ? alive.Select(s => (seat: s, amount: Math.Floor(prize / alive.Count))).ToList()
                : winner == null ? new List<(Seat seat, double amount)>() : new List<(Seat seat, double amount)> { (winner, prize) };
            foreach (var (seat, amount) in winners)
                seat.Player.Add(Config.ChipType, amount);
            Log("Game over");
            var data = Data();
            data.PutBool("GameConceded", conceded);
            data.PutBool("showPopup", IsDeals && !conceded && !split);
            data.PutUtfString("WinnerInfo", string.Join(",", winners.Select(w => w.seat.Player.Id + "," + (int)w.amount)));
            Broadcast(Constants.WINNER, data);
            bool rematch = (IsDeals && !split || conceded || again) && Seats.Count(s => s.Occupied && !s.Leaving) >= 2;
            // A conceded game ends when its winner answers the rematch offer (CloseRematch).
            endPending = conceded && rematch;
            if (!endPending)
                Broadcast(Constants.ENDEDRESPONSE, Data());
            foreach (var s in Seats.Where(s => s.Occupied))
            {
                s.InDeal = false;
                s.Rematch = s.Player.Robot || again;
            }
            if (rematch)
            {
                awaitingRematch = true;
                // A concede offer counts its 15 seconds in the app's real time, then the app answers it.
                cancelRematch = zone.Clock.After(endPending ? 20 / zone.Clock.Scale : 20, () => CloseRematch(false));
                if (again)
                    CloseRematch(true);
                return;
            }
            ClearTable();
        }

        public void EndTourneyTable()
        {
            EndGame();
        }

        private void ClearTable()
        {
            awaitingRematch = false;
            foreach (var s in Seats.Where(s => s.Occupied))
                Release(s);
            state = "Idle";
            dealNo = 0;
            SendSeatInfo();
        }

        // ---- rematch, split, concede ----

        private void RematchAnswer(Seat seat, bool accepted)
        {
            if (!awaitingRematch)
                return;
            if (!accepted)
            {
                CloseRematch(false);
                return;
            }
            seat.Rematch = true;
            if (Seats.Where(s => s.Occupied).All(s => s.Rematch))
                CloseRematch(true);
        }

        private void CloseRematch(bool again)
        {
            if (!awaitingRematch)
                return;
            cancelRematch?.Invoke();
            awaitingRematch = false;
            if (endPending)
            {
                endPending = false;
                Broadcast(Constants.ENDEDRESPONSE, Data());
            }
            var players = Seats.Where(s => s.Occupied).ToList();
            if (!again || players.Count < 2 || players.Any(s => s.Player.Balance(Config.ChipType) < Config.BuyInLow))
            {
                ClearTable();
                return;
            }
            foreach (var s in players)
                Sit(s, s.Player, Config.BuyInLow);
            Broadcast(Constants.RematchAccepted, Data());
            SendSeatInfo();
            state = "Idle";
            MaybeStart();
        }

        private Seat Opponent(Seat seat)
        {
            var others = Seats.Where(s => s.Occupied && !s.Out && s != seat).ToList();
            return others.Count == 1 ? others[0] : null;
        }

        private bool Between { get { return gameRunning && Tourney == null && (state == "GameOver" || cancelStart != null); } }

        private void Split(Seat seat)
        {
            var other = Opponent(seat);
            if (!Between || other == null)
            {
                To(seat, Constants.SplitNotAllowed, Data());
                return;
            }
            var mine = Data();
            mine.PutInt("popUpTimer", 15);
            To(seat, Constants.RequestSplit, mine);
            var offer = Data();
            offer.PutInt("popUpTimer", 15);
            offer.PutDouble("splitAmount", Math.Floor(Prize() / 2));
            offer.PutBool("requesterRematchAllowed", seat.Player.Balance(Config.ChipType) + Math.Floor(Prize() / 2) >= Config.BuyInLow);
            To(other, Constants.SplitAgain, offer);
            if (other.Player.Robot)
                zone.Clock.After(2, () => AcceptSplit(other, false));
        }

        private void AcceptSplit(Seat seat, bool rematch)
        {
            var other = Opponent(seat);
            if (!Between || other == null)
                return;
            if (rematch)
            {
                var allow = Data();
                allow.PutBool("isRematchAllow", other.Player.Balance(Config.ChipType) + Math.Floor(Prize() / 2) >= Config.BuyInLow);
                To(other, Constants.AcceptRematchAfterSplit, allow);
            }
            EndGame(null, false, true, rematch);
        }

        private void DeclineSplit(Seat seat)
        {
            var other = Opponent(seat);
            if (other == null)
                return;
            var data = Data();
            data.PutInt("splitActionAgainTimer", 30);
            To(other, Constants.DeclineAfterSplit, data);
        }

        private void Concede(Seat seat)
        {
            var other = Opponent(seat);
            if (!gameRunning || Tourney != null || other == null)
                return;
            var allow = Data();
            allow.PutBool("concedeAllow", true);
            allow.PutInt("waitTimer", 15);
            To(seat, Constants.ConcedeAllow, allow);
            var options = Data();
            options.PutUtfStringArray("dealsPointInfo", new[] { seat.Player.Name + "#" + Num(IsPool ? seat.Total : seat.Chips), other.Player.Name + "#" + Num(IsPool ? other.Total : other.Chips) });
            options.PutInt("timer", 15);
            To(other, Constants.ShowOptions_AfterConcede, options);
            seat.Out = true;
            EndGame(other, true);
            seat.Rematch = true;
            other.Rematch = false;
            if (other.Player.Robot)
                zone.Clock.After(2, () => Quit(other, false));
        }

        private void Quit(Seat seat, bool newOpponent)
        {
            if (newOpponent)
                foreach (var s in Seats.Where(s => s.Occupied && s != seat))
                    To(s, Constants.PlayAnotherOpponent, Data());
            if (awaitingRematch)
                CloseRematch(false);
        }
    }
}
