/*
 * Runs a card double-up game that starts from a slot win. Init turns the count of winning symbols
 * (3, 4 or 5) into a starting win of 1×, 2× or 4× the total stake. It also gives the first card a
 * random face. Each guess flips the current card and checks its face sprite against the guess:
 * colour guesses double the win and suit guesses quadruple it. A wrong guess tweens the win to
 * zero and hides the window. A right guess stacks the card, moves cardIndex on and deals the next
 * face, and the fifth right guess pays out. Two static events mark the start and end of each
 * reveal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_GameCard : WindowBase
{

    //-------------------------------------------------------

    public delegate void Event();

    /// <summary>
    /// Both events are raised through Invoke with no null check, so a handler must be subscribed
    /// before a reveal or take_win runs.
    /// </summary>
    public static event Event OnStartRevealEvent;
    public static event Event OnFinishRevealEvent;
    //-------------------------------------------------------

    private const string betString = "Bet up to [00ffff]&bet_times[-] times";

    /// <summary>
    /// WaitAndShowCard treats indices 0 and 2 as red and 1 and 3 as black. For suits, 0 is diamond,
    /// 1 leaf, 2 heart and 3 clover.
    /// </summary>
    public Sprite[] cardsSprites;

    /// <summary>
    /// Front sprite of the card in play. It is reassigned every time cardIndex moves on.
    /// </summary>
    private UI2DSprite cardFront;

    //-------------------------------------------------------

    public GameObject[] cards;
    public GameObject starsParticles;
    public GameObject coinsParticles;
    public UILabel winAmountLabel;
    public UILabel x2AmountLabel;
    public UILabel x4AmountLabel;
    public UILabel betTimesLabel;

    //-------------------------------------------------------

    public float winAmount;

    //-------------------------------------------------------

    private int cardIndex;
    private bool isLose;

    //-------------------------------------------------------
    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_bonus_game_card;
    }
    //-------------------------------------------------------
    internal override bool CanShowBanner()
    {
        return true;
    }
    //-------------------------------------------------------
    public override void Init(object init_params)
    {
        // Any argument other than a List<UIBarabanSprite> closes the window at once.
        if (init_params == null || !(init_params is List<UIBarabanSprite>))
        {
            hide();
            return;
        }

        InitGame(init_params as List<UIBarabanSprite>);
    }
    //-------------------------------------------------------
    void InitGame(List<UIBarabanSprite> init_params)
    {
        // On every card the first child is the back and the second child is the front sprite.
        cardFront = cards[0].transform.GetChild(1).GetComponent<UI2DSprite>();
        cardFront.sprite2D = cardsSprites[UnityEngine.Random.Range(0, cardsSprites.Length)];
        
        float bet = World.player.get_last_bet() * World.player.get_last_bet_lines();

        // A count outside 3..5 leaves winAmount unchanged. For example, a stake of 2×10 = 20 with
        // 4 symbols gives 40, and the labels read 40, 80 and 160.
        switch (init_params.Count)
        {
            case 3:
                winAmount = bet;
                break;
            case 4:
                winAmount = bet * 2;
                break;
            case 5:
                winAmount = bet * 4;
                break;
        }

        winAmountLabel.text = winAmount.ToString();
        x2AmountLabel.text = (winAmount * 2).ToString();
        x4AmountLabel.text = (winAmount * 4).ToString();
        // Cards left is cards.Length minus cardIndex, so five cards at the start show "5".
        betTimesLabel.text = betString.Replace("&bet_times", (cards.Length - cardIndex).ToString());
    }
    //-------------------------------------------------------
    public void OnClickRed()
    {
        StartCoroutine(WaitAndShowCard(ECardBet.Red));
    }

    public void OnClickBlack()
    {
        StartCoroutine(WaitAndShowCard(ECardBet.Black));
    }

    public void OnClickDiamond()
    {
        StartCoroutine(WaitAndShowCard(ECardBet.Diamond));
    }

    public void OnClickLeaf()
    {
        StartCoroutine(WaitAndShowCard(ECardBet.Leaf));
    }

    public void OnClickHeart()
    {
        StartCoroutine(WaitAndShowCard(ECardBet.Heart));
    }

    public void OnClickClover()
    {
        StartCoroutine(WaitAndShowCard(ECardBet.Clover));
    }
    //-------------------------------------------------------
    //-------------------------------------------------------
    void winX2()
    {
        starsParticles.SetActive(true);

        SoundManager.PlayFX("Card Win");

        // The label tweens from the old win to the doubled win over 0.8 s. After that, winAmount
        // is updated so the x2 and x4 labels quote the next stake, e.g. 40 becomes 80 and the
        // labels read 160 and 320.
        TweenValue.BeginUILabel(winAmountLabel.gameObject, winAmountLabel.transform, 0.8f, winAmount, winAmount * 2, "{0:0}");
        
        winAmount *= 2;

        x2AmountLabel.text = (winAmount * 2).ToString();
        x4AmountLabel.text = (winAmount * 4).ToString();
    }
    //-------------------------------------------------------
    void winX4()
    {
        starsParticles.SetActive(true);

        SoundManager.PlayFX("Card Win");

        // Same as winX2 but with a factor of 4, e.g. 40 becomes 160 and the labels read 320 and
        // 640.
        TweenValue.BeginUILabel(winAmountLabel.gameObject, winAmountLabel.transform, 0.8f, winAmount, winAmount * 4, "{0:0}");

        winAmount *= 4;

        x2AmountLabel.text = (winAmount * 2).ToString();
        x4AmountLabel.text = (winAmount * 4).ToString();
    }
    //-------------------------------------------------------
    void lose()
    {
        SoundManager.PlayFX("double_loose");

        // The displayed win runs down to zero. winAmount itself is not cleared, but it is never
        // credited because take_win is not reached after a loss.
        var tv = TweenValue.BeginUILabel(winAmountLabel.gameObject, winAmountLabel.transform, 0.8f, winAmount, 0, "{0:0}");
        x2AmountLabel.text = "0";
        x4AmountLabel.text = "0"; 

        // NGUI calls OnEndTweenMoney on this object by name when the tween ends. That method then
        // hides the window one second later.
        tv.eventReceiver = this.gameObject;
        tv.callWhenFinished = "OnEndTweenMoney";
    }
    //-------------------------------------------------------
    void OnEndTweenMoney()
    {
        StartCoroutine(hideWithDelay());
    }
    //-------------------------------------------------------
    IEnumerator hideWithDelay()
    {
        yield return new WaitForSeconds(1);

        hide();
    }
    //-------------------------------------------------------
    public void take_win()
    {
        // Raises the start event, plays the coin effect and sound, and defers the payout to
        // take_win_delay.
        OnStartRevealEvent.Invoke();
        coinsParticles.SetActive(true);

        SoundManager.PlayFX("get_bonus");

        StartCoroutine(take_win_delay());
    }
    //-------------------------------------------------------
    IEnumerator take_win_delay()
    {
        yield return new WaitForSeconds(5);

        // Coins are credited only after the five-second celebration, right before the window
        // hides.
        World.player.update_monets(winAmount);

        hide();
    }
    //-------------------------------------------------------
    IEnumerator WaitAndShowCard(ECardBet bet)
    {
        OnStartRevealEvent.Invoke();
        starsParticles.SetActive(false);

        SoundManager.PlayFX("Card Flip");

        // The card turns 180° over one second while it grows to 1.2×. A quarter second in, the
        // front's depth is raised by 2 so that it draws above the back for the second half of the
        // flip.
        TweenRotation.Begin(cards[cardIndex], 1f, Quaternion.Euler(0, 180, 0));
        TweenScale.Begin(cards[cardIndex], 0.5f, new Vector3(cards[cardIndex].transform.localScale.x * 1.2f, cards[cardIndex].transform.localScale.y * 1.2f, cards[cardIndex].transform.localScale.z));

        yield return new WaitForSeconds(0.25f);

        var back = cards[cardIndex].transform.GetChild(0).GetComponent<UIWidget>();
        var front = cards[cardIndex].transform.GetChild(1).GetComponent<UIWidget>();

        front.depth += 2;

        yield return new WaitForSeconds(0.25f);

        // Half a second after the enlargement started, the card is near 1.2×, and 0.833 ≈ 1/1.2
        // brings it back to about its original size.
        TweenScale.Begin(cards[cardIndex], 0.5f, new Vector3(cards[cardIndex].transform.localScale.x * 0.833f, cards[cardIndex].transform.localScale.y * 0.833f, cards[cardIndex].transform.localScale.z));

        yield return new WaitForSeconds(0.5f);

        // A guess is checked by comparing the dealt face sprite with fixed entries of
        // cardsSprites.
        switch (bet)
        {
            case ECardBet.Black:
                if (cardFront.sprite2D == cardsSprites[1] || cardFront.sprite2D == cardsSprites[3])
                    winX2();
                else
                {
                    lose();
                    // A loss exits here, so the card stays in place, cardIndex does not advance
                    // and OnFinishRevealEvent is not raised.
                    yield break;
                }
                break;
            case ECardBet.Red:
                if (cardFront.sprite2D == cardsSprites[0] || cardFront.sprite2D == cardsSprites[2])
                    winX2();
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Diamond:
                if (cardFront.sprite2D == cardsSprites[0])
                    winX4();
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Leaf:
                if (cardFront.sprite2D == cardsSprites[1])
                    winX4();
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Heart:
                if (cardFront.sprite2D == cardsSprites[2])
                    winX4();
                else
                {
                    lose();
                    yield break;
                }
                break;
            case ECardBet.Clover:
                if (cardFront.sprite2D == cardsSprites[3])
                    winX4();
                else
                {
                    lose();
                    yield break;
                }
                break;
            default:
                break;
        }

        // The won card slides into the stack. X shifts by 70 per remaining card (cardIndex 0 of 5
        // gives +350), Y lines up with the first card plus an offset, and Z is -10×(cardIndex+1)
        // so later cards sit nearer. It also shrinks to 0.6×.
        TweenPosition.Begin(cards[cardIndex], 0.5f, new Vector3(cards[cardIndex].transform.position.x + 70 * (cards.Length - cardIndex), cards[0].transform.position.y + (cards[cardIndex].transform.localScale.y * 0.6f / 4), -10 * (cardIndex + 1)));
        TweenScale.Begin(cards[cardIndex], 0.5f, new Vector3(cards[cardIndex].transform.localScale.x * 0.6f, cards[cardIndex].transform.localScale.y * 0.6f, cards[cardIndex].transform.localScale.z));

        yield return new WaitForSeconds(0.5f);

        // Depths step by 10 per card (60/61, 70/71, …), so each newly stacked card draws above the
        // ones before it.
        back.depth = 50 + 10 * (cardIndex + 1);
        front.depth = 51 + 10 * (cardIndex + 1);

        yield return new WaitForSeconds(0.5f);

        cardIndex++;
        betTimesLabel.text = betString.Replace("&bet_times", (cards.Length - cardIndex).ToString());

        // After the fifth right guess, compared against the literal 5, the game pays out instead
        // of dealing another card.
        if (cardIndex == 5)
        {
            take_win();
            yield break;
        }

        // Deals a random face to the next card before the finish event signals that input can
        // continue.
        cardFront = cards[cardIndex].transform.GetChild(1).GetComponent<UI2DSprite>();
        cardFront.sprite2D = cardsSprites[UnityEngine.Random.Range(0, cardsSprites.Length)];

        OnFinishRevealEvent.Invoke();
    }
    //-------------------------------------------------------
    List<BoxBonus> Randomize(List<BoxBonus> list)
    {
        List<BoxBonus> rand_list = new List<BoxBonus>();

        while (list.Count > 0)
        {
            int rand = UnityEngine.Random.Range(0, list.Count);
            rand_list.Add(list[rand]);
            list.RemoveAt(rand);
        }

        return rand_list;
    }
    //-------------------------------------------------------
    public override void OnBack()
    {

    }
    //-------------------------------------------------------

    enum ECardBet
    {
        Black,
        Red,
        Diamond,
        Leaf,
        Heart,
        Clover
    }

}
