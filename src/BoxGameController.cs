/*
 * Runs the pick-a-box bonus round. Awake creates two materials, starts downloading the closed-box
 * texture, hides bonus_obj and deals shuffled bonuses to the boxes. The closed-texture callback
 * fades the boxes in and only then starts the opened-texture download, so the two loads happen one
 * after the other. OnClickBox disables every collider so only one pick counts, and a tween calls
 * OnEndTweenClick by name to hide the window. OnDestroy detaches and destroys the shared materials
 * and unloads the textures they hold.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

[Obfuscation(Exclude = true)]
public class BoxGameController:MonoBehaviour
{
  public BoxItemController[] boxes;

  private Material opened_material;
  private Material closed_material;

  public WindowBase window;

  public Transform bonus_obj;


  void Awake()
  {
    // All boxes share these two materials, so each texture is set once rather than per box.
    opened_material = new Material(Shader.Find("Unlit/Transparent Colored"));
    closed_material = new Material(Shader.Find("Unlit/Transparent Colored"));
    ResourcesDownloader.Download("game_box_1",EResourceType.texture, OnLoadClosedTexture);  
    bonus_obj.gameObject.SetActive(false);

    this.GenerateBonuses();
  }

  void OnLoadClosedTexture(object sender, EventArgs e)
  {
    // The downloader passes the texture as sender; the cast throws if it is anything else.
    Texture2D texture = (Texture2D)sender;
    closed_material.mainTexture = texture; 
    for (int i=0;i<boxes.Length;i++)
    {      
      boxes[i].texture_close_box.material = closed_material;
      boxes[i].texture_close_box.alpha = 0f;      
      // Fades each closed box from alpha 0 to 1 over one second.
      TweenAlpha.Begin(boxes[i].texture_close_box.gameObject,1f,1f);
    }
    ResourcesDownloader.Download("game_box_2",EResourceType.texture, OnLoadOpenedTexture); 
  }

  void OnLoadOpenedTexture(object sender, EventArgs e)
  {
    Texture2D texture = (Texture2D)sender;
    opened_material.mainTexture = texture;
    foreach (BoxItemController box in boxes)
    {
      box.texture_open_box.material = opened_material;
      // The open texture stays invisible until a box is clicked and its item sets the alpha to 1.
      box.texture_open_box.alpha = 0f;
    }
  }

  [Obfuscation(Exclude = true)]
  public void OnClickBox(BoxItemController box)
  {
    TweenValue tweenValue = TweenValue.Begin(gameObject, 3, 10);
    tweenValue.eventReceiver = gameObject;
    // The tween invokes OnEndTweenClick by name through eventReceiver when it finishes.
    tweenValue.callWhenFinished = "OnEndTweenClick";
    for (int i=0;i<boxes.Length;i++)    
      boxes[i].box_collider.enabled = false;    
  }
  
  void GenerateBonuses()
  {
    // Coin prizes scale with the last stake: for a bet of 5 on 20 lines total_bet is 100, giving
    // prizes of 400, 800 and 1200.
    float total_bet = World.player.get_last_bet() * World.player.get_last_bet_lines();
    List<BoxBonus> bonus_list = new List<BoxBonus>
    {
      new BoxBonus(EBonusType.coins,total_bet*4),
      new BoxBonus(EBonusType.coins,total_bet*8),
      new BoxBonus(EBonusType.coins,total_bet*12),
      new BoxBonus(EBonusType.wild,UnityEngine.Random.Range(10,51)),
      new BoxBonus(EBonusType.scatter,UnityEngine.Random.Range(10,51)),
      new BoxBonus(EBonusType.gems,UnityEngine.Random.Range(5,16))
    };

    bonus_list = Randomize(bonus_list);
    // There are six bonuses: more than six boxes makes bonus_list[i] throw, and with fewer boxes
    // the extra bonuses go unused.
    for(int i=0;i<boxes.Length;i++)
      boxes[i].Init(bonus_list[i]);
  }

  /// <summary>
  /// Shuffles by moving a random remaining element into the result until the input is empty, so
  /// every order is equally likely. The input list ends up empty.
  /// </summary>
  List<BoxBonus> Randomize(List<BoxBonus> list)
  {
    List<BoxBonus> result = new List<BoxBonus>();
    while(list.Count>0)
    {
      int rand =  UnityEngine.Random.Range(0,list.Count);      
      result.Add(list[rand]);
      list.RemoveAt(rand);
    }
    return result;
  }
  [Obfuscation(Exclude = true)]
  void OnEndTweenClick()
  {   
    window.hide();
  }

  void OnDestroy()
  {
    for(int i=0;i<boxes.Length;i++)
    {
      boxes[i].texture_open_box.material = null;
      boxes[i].texture_close_box.material = null;
    }

    // Releases the downloaded textures by name after they have been detached from every box; a
    // texture still downloading has none to release.
    if (opened_material.mainTexture != null)
      ResourcesDownloader.Unload(opened_material.mainTexture.name,EResourceType.texture);
    if (closed_material.mainTexture != null)
      ResourcesDownloader.Unload(closed_material.mainTexture.name,EResourceType.texture);
    Destroy(opened_material);
    Destroy(closed_material);
    opened_material = null;
    closed_material = null;
  }
}
