/*
 * Drives one box of the bonus round. Init stores its BoxBonus, finds the label and sprite under
 * wonObject, writes the prize text and icon, then hides them at a tenth of full scale. A click
 * swaps the closed texture for the open one, notifies parent_controller, animates the prize,
 * credits it to the player and marks this box as the win. ShowBonus(false) reveals a box's prize
 * without the win effect and does nothing on the box already won. BoxBonus pairs a bonus type with
 * an amount.
 */
using System.Reflection;

using UnityEngine;

[Obfuscation(Exclude = true)]
public class BoxItemController:MonoBehaviour
{
  public UITexture texture_close_box;
  public UITexture texture_open_box;
  public BoxCollider box_collider;
  public Window_GameBox parent_controller;

  private BoxBonus bonus;

  public Transform wonObject;

  UILabel wonLabel;
  UISprite wonSprite;

  /// <summary>
  /// Set only after the click has run ShowBonus(true), so that call animates and any later
  /// ShowBonus on this box returns at once.
  /// </summary>
  bool this_win = false;

  public void Init(BoxBonus bonus)
  {
    this.bonus = bonus; 
    // Takes the first label and the first sprite found under wonObject.
    wonLabel = wonObject.GetComponentInChildren<UILabel>();
    wonSprite = wonObject.GetComponentInChildren<UISprite>(); 
    FillBonus();
    wonLabel.alpha = 0;
    wonSprite.alpha = 0;
    // Starts at a tenth of full size; ShowBonus grows it to 1.6 for a win or 1 otherwise.
    wonObject.transform.localScale = new Vector3(0.1f,0.1f,1f);
  }

  [Obfuscation(Exclude = true)]
  void OnClick()
  {
    texture_close_box.alpha = 0;
    texture_open_box.alpha = 1;
    parent_controller.OnClickBox(this);
    ShowBonus(true);
    AddBonus();  
    // Must stay after ShowBonus(true), or the win reveal would be skipped by its own guard.
    this_win = true;
  }

  internal void ShowBonus(bool win)
  {
    if (this_win)
      return;
    if (win)
    {  
      wonSprite.MakePixelPerfect();
      TweenAlpha.Begin(wonLabel.gameObject, 0.5f, 1);
      TweenAlpha.Begin(wonSprite.gameObject, 0.5f, 1); 

      TweenScale.Begin(wonObject.gameObject,0.5f,new Vector3(1.6f,1.6f,1)); 
      TweenPosition.Begin(wonObject.gameObject,0.5f, new Vector3(0, 60, -4)); 
      SoundManager.PlayFX("sfx_alchemy_game_over"); 
    }
    else
    {
      // Without the win effect, the prize appears at full alpha at once and only scale and
      // position are tweened.
      wonLabel.alpha = 1;
      wonSprite.alpha = 1;
      wonSprite.MakePixelPerfect();
      TweenScale.Begin(wonObject.gameObject,0.5f,new Vector3(1f,1f,1)); 
      TweenPosition.Begin(wonObject.gameObject,0.5f, new Vector3(0, 100, -4));       
    }    
  }

  void FillBonus()
  {
    switch(bonus.bonus_type)
    {
      case EBonusType.coins:
        // Coin amounts are floats, so 400 prints as "+ 400" and a fractional amount prints its
        // decimals.
        wonLabel.text = "+ " + bonus.count.ToString();
        wonSprite.spriteName = "ico_coins";
      break;
      case EBonusType.wild:
        wonLabel.text = "+ " + bonus.count.ToString();
        wonSprite.spriteName = "ico_wild_on";
      break;
      case EBonusType.scatter:
        wonLabel.text = "+ " + bonus.count.ToString();
        wonSprite.spriteName = "ico_scatt_on";
      break;
      case EBonusType.gems:
        wonLabel.text = "+ " + bonus.count.ToString();
        wonSprite.spriteName = "ico_crystal";
      break;
    }   
  }

  void AddBonus()
  {
    switch(bonus.bonus_type)
    {
      case EBonusType.coins:
        // Coins are credited as a float, and the other types are cast to int, which drops any
        // fraction.
        World.player.update_monets(bonus.count);
      break;
      case EBonusType.wild:
        World.player.update_extra_wild_count((int)bonus.count);
      break;
      case EBonusType.scatter:
        World.player.update_extra_scatter_count((int)bonus.count);
      break;
      case EBonusType.gems:
        World.player.update_crystals_count((int)bonus.count);
      break;
    }   
  }
}

public class BoxBonus
{
  public EBonusType bonus_type;
  /// <summary>
  /// Holds the bet-times-lines coin product, or a whole number for wilds, scatters and gems.
  /// </summary>
  public float count;

  public BoxBonus(EBonusType bonus_type,float count)
  {
    this.bonus_type = bonus_type;
    this.count = count;
  }
}
