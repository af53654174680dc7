/*
 * Runs a pick-a-box bonus game. Init creates six bonuses, shuffles them and gives one to each box,
 * then fades the boxes in. The bonuses are three coin prizes scaled by the last total bet, plus a
 * random wild count, scatter count and gem count. Clicking any box locks every box. After one
 * second all boxes show their bonuses, and three seconds later the window hides itself.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Window_GameBox : WindowBase {

    public BoxItemController[] boxes;

    //-------------------------------------------------------
    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_bonus_game_box;
    }
    //-------------------------------------------------------
    internal override bool CanShowBanner() {
        return true;
    }
    //-------------------------------------------------------
    public override void Init(object init_params) {
        InitGame();
    }
    //-------------------------------------------------------
    void InitGame() {
        GenerateBonuses();

        for (int i = 0; i < boxes.Length; i++) {
            // Both textures start almost transparent. The one-second tween then fades only the
            // closed-box texture up to full alpha.
            boxes[i].texture_close_box.alpha = 0.01f;
            boxes[i].texture_open_box.alpha = 0.01f;

            TweenAlpha.Begin(boxes[i].texture_close_box.gameObject, 1f, 1f);
        }
    }
    //-------------------------------------------------------
    public void OnClickBox(BoxItemController box) {
        for (int i = 0; i < boxes.Length; i++) {
            // Turning off every collider stops a second pick while the reveal coroutine is
            // running.
            boxes[i].box_collider.enabled = false;
        }

        StartCoroutine(WaitAndShowOthers());
    }
    //-------------------------------------------------------
    IEnumerator WaitAndShowOthers() {
        yield return new WaitForSeconds(1);

        for (int i = 0; i < boxes.Length; i++) {
            boxes[i].ShowBonus(false);
        }

        yield return new WaitForSeconds(3);

        hide();

        yield return 0;
    }
    //-------------------------------------------------------
    void GenerateBonuses() {
        // Total stake is the bet times the number of lines. For example, a bet of 5 on 20 lines
        // gives 100, so the coin prizes are 400, 800 and 1200.
        float bet = World.player.get_last_bet() * World.player.get_last_bet_lines();
        List<BoxBonus> bonus_list = new List<BoxBonus>();

        bonus_list.Add(new BoxBonus(EBonusType.coins, bet * 4));
        bonus_list.Add(new BoxBonus(EBonusType.coins, bet * 8));
        bonus_list.Add(new BoxBonus(EBonusType.coins, bet * 12));
        // The integer Random.Range excludes its upper bound, so wild and scatter counts fall in
        // 10..50 and gems in 5..15.
        bonus_list.Add(new BoxBonus(EBonusType.wild, UnityEngine.Random.Range(10, 51)));
        bonus_list.Add(new BoxBonus(EBonusType.scatter, UnityEngine.Random.Range(10, 51)));
        bonus_list.Add(new BoxBonus(EBonusType.gems, UnityEngine.Random.Range(5, 16)));

        bonus_list = Randomize(bonus_list);

        // Each box takes the bonus at its own index in the shuffled list, which holds six entries.
        for (int i = 0; i < boxes.Length; i++) {
            boxes[i].Init(bonus_list[i]);
        }
    }
    //-------------------------------------------------------
    List<BoxBonus> Randomize(List<BoxBonus> list) {
        // Each pass moves one randomly chosen remaining item into the new list, which gives a
        // shuffled copy. The input list is left empty.
        List<BoxBonus> rand_list = new List<BoxBonus>();

        while (list.Count > 0) {
            int rand = UnityEngine.Random.Range(0, list.Count);
            rand_list.Add(list[rand]);
            list.RemoveAt(rand);
        }

        return rand_list;
    }
    //-------------------------------------------------------
    public override void OnBack() {
        
    }
    //-------------------------------------------------------
    //-------------------------------------------------------
}
