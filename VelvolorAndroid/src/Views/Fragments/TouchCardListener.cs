using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Converter;
using MonoRummy.Global;

namespace Velvolor.Android.Views.Fragments
{
    /// <summary>
    /// Touches on a card of the hand. A tap picks the card (raised) or puts it back: one picked
    /// card can be discarded, or the hand declared with it, on the player's turn once a card has
    /// been drawn; several can be grouped. A card dragged sideways and let go over another card takes that card's place,
    /// in that card's group.
    /// </summary>
    public class TouchCardListener : Java.Lang.Object, View.IOnTouchListener
    {
        /// <summary>
        /// A move shorter than this, in pixels, is a tap.
        /// </summary>
        private const float TapSlop = 10;

        private readonly List<string> _cardArray;
        private readonly GameFragmentViewModel _viewModel;
        private readonly GameFragment _fragment;
        private readonly List<ImageView> _cardImages;
        private readonly ImageView _cardImage;
        private float _downX;

        public TouchCardListener(List<string> cardArray, GameFragmentViewModel viewModel, GameFragment fragment, List<ImageView> cardImages, ImageView cardImage, RelativeLayout hand)
        {
            _cardArray = cardArray;
            _viewModel = viewModel;
            _fragment = fragment;
            _cardImages = cardImages;
            _cardImage = cardImage;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            try
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        _downX = e.GetX();
                        _cardImage.BringToFront();
                        break;
                    case MotionEventActions.Move:
                        _cardImage.TranslationX += e.GetX() - _downX;
                        break;
                    case MotionEventActions.Up:
                        if (Math.Abs(_cardImage.TranslationX) < TapSlop)
                        {
                            _cardImage.TranslationX = 0;
                            PickOrPutBack();
                        }
                        else
                        {
                            MoveToDropPlace();
                        }
                        break;
                    case MotionEventActions.Cancel:
                        _cardImage.TranslationX = 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "TouchCardListener OnTouch");
            }
            return true;
        }

        private void PickOrPutBack()
        {
            int index = _cardImage.Id;
            int groupIndex = GroupOf(index, out int cardId);
            App.Logger.WriteToFile(GlobalApp.LogTags.TOUCHLISTENER.ToString(), "PickOrPutBack " + _cardArray[index] + " group " + groupIndex);
            CardItem picked = _viewModel.PickedCard.FirstOrDefault(a => a.GroupIndex == groupIndex && a.CardId == cardId);
            if (picked != null)
            {
                _viewModel.PickedCard.Remove(picked);
                _cardImage.TranslationY = 0;
            }
            else
            {
                _viewModel.PickedCard.Add(new CardItem { card = SFSConverter.stringTocard(_cardArray[index]), GroupIndex = groupIndex, CardId = cardId });
                _cardImage.TranslationY = -_cardImage.Height / 4;
            }
            _viewModel.CardClickCount = _viewModel.PickedCard.Count;
            if (_viewModel.PickedCard.Count == 1)
            {
                CardItem selected = _viewModel.PickedCard[0];
                _viewModel.SelectedCard = selected;
                _viewModel.SelectedStr = selected.card._suit._text + selected.card._face._text;
                if (_viewModel.IsMyTurn && _viewModel.IsCardPicked)
                {
                    _fragment.AddDiscardOrGroupButton("DISCARD", ImageOf(selected));
                    _fragment.ShowUserActionButton("DECLARE");
                }
                else
                {
                    _fragment.ClearDiscardOrGroupButton(false);
                }
            }
            else
            {
                _viewModel.SelectedCard = null;
                _viewModel.SelectedStr = string.Empty;
                if (_viewModel.IsMyTurn && _viewModel.IsCardPicked)
                {
                    _fragment.HideUserActionButton();
                }
                if (_viewModel.PickedCard.Count > 1)
                {
                    _fragment.AddDiscardOrGroupButton("GROUP", _cardImage);
                }
                else
                {
                    _fragment.ClearDiscardOrGroupButton();
                }
            }
        }

        private ImageView ImageOf(CardItem item)
        {
            return _cardImages.FirstOrDefault(image => GroupOf(image.Id, out int cardId) == item.GroupIndex && cardId == item.CardId) ?? _cardImage;
        }

        private void MoveToDropPlace()
        {
            float dropX = _cardImage.Left + _cardImage.TranslationX;
            _cardImage.TranslationX = 0;
            ImageView target = _cardImages.Where(image => image != _cardImage).OrderBy(image => Math.Abs(image.Left - dropX)).FirstOrDefault();
            if (target == null)
            {
                return;
            }
            int fromGroup = GroupOf(_cardImage.Id, out int fromPosition);
            int toGroup = GroupOf(target.Id, out int toPosition);
            App.Logger.WriteToFile(GlobalApp.LogTags.TOUCHLISTENER.ToString(), "MoveToDropPlace group " + fromGroup + " to " + toGroup);
            List<string> from = Group(fromGroup);
            string card = from[fromPosition];
            from.RemoveAt(fromPosition);
            Group(toGroup).Insert(toPosition, card);

            // The card picked this turn is followed to its new place, so its discard removes it.
            if (_viewModel.DiscardCardPicked != null && !string.IsNullOrEmpty(_viewModel.PickedCardStr))
            {
                for (int group = 1; group <= 5; group++)
                {
                    int position = Group(group).FindIndex(a => a.ToUpper() == _viewModel.PickedCardStr.ToUpper());
                    if (position >= 0)
                    {
                        _viewModel.DiscardCardPicked.GroupIndex = group;
                        _viewModel.DiscardCardPicked.CardId = position;
                        break;
                    }
                }
            }

            _viewModel.CardGroup1Count = _viewModel.GroupCard1.Count;
            _viewModel.CardGroup2Count = _viewModel.GroupCard2.Count;
            _viewModel.CardGroup3Count = _viewModel.GroupCard3.Count;
            _viewModel.CardGroup4Count = _viewModel.GroupCard4.Count;
            _viewModel.CardGroup5Count = _viewModel.GroupCard5.Count;
            _viewModel.CardArray.Clear();
            for (int group = 1; group <= 5; group++)
            {
                _viewModel.CardArray.AddRange(Group(group));
            }
            _fragment.CreateHandCardGroup();
        }

        /// <summary>
        /// The group (1 to 5) holding the card at a place of the hand, and its place in the group.
        /// </summary>
        private int GroupOf(int index, out int cardId)
        {
            cardId = index;
            for (int group = 1; group <= 5; group++)
            {
                if (cardId < Group(group).Count)
                {
                    return group;
                }
                cardId -= Group(group).Count;
            }
            return 0;
        }

        private List<string> Group(int group)
        {
            switch (group)
            {
                case 1: return _viewModel.GroupCard1;
                case 2: return _viewModel.GroupCard2;
                case 3: return _viewModel.GroupCard3;
                case 4: return _viewModel.GroupCard4;
                default: return _viewModel.GroupCard5;
            }
        }
    }
}
