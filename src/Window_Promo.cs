/*
 * Shows a grid of cached promo icons. Init reads the files with the promo extension from
 * PromoController's folder, sorts them and creates one PromoItem per file from a hidden template.
 * Above iconsPerPage icons the grid is paged, and arrow buttons spring the panel 1010 units per
 * page. Dragging re-derives the page from the scrollbar. Each opening posts a running show counter
 * to a remote endpoint. Auto-spin is paused while the window is open, then restored and a spin is
 * started on hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using OnePF;
using UnityEngine;

public class Window_Promo : WindowBase
{
    /// <summary>
    /// Endpoint that receives the accumulated show count.
    /// </summary>
    public static readonly string COUNT_URL = "http://otherapps.example/ads/shown.json";

    public GameObject DraggablePanel;
    public UIGrid grid;
    public PromoItem blankItem;
    public int iconsPerPage = 12;
    private readonly int offsetX = -375;
    private readonly int offsetY = 250;
    /// <summary>
    /// Shared by every instance. It goes up on each post and is reset only after a successful
    /// request, so failed posts carry over: two failures followed by a success send 1, 2 and then
    /// 3.
    /// </summary>
    private static int showCount;
    public UIButton ButtonLeft;
    public UIButton ButtonRight;
    int iconsAmount;
    private int currentPage;
    private int pageLength;
    /// <summary>
    /// Auto-spin state captured when the window opens, so hide can restore it.
    /// </summary>
    private bool autoMode;

    internal override float get_shadow_alpha() {
        return 0.88f;
    }
    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_promo;
    }

    public override void Init(object init_params)
    {
        InitPromo(PromoController.promos_array);
    }
  

    /// <summary>
    /// The drag handler is subscribed only while enabled and removed on disable, so handlers do not
    /// pile up across activations.
    /// </summary>
    void OnEnable ()
    {
        DraggablePanel.GetComponent<UIScrollView>().onDragStarted += DragListener;
    }
    void OnDisable() {
        DraggablePanel.GetComponent<UIScrollView>().onDragStarted -= DragListener;
    }

    public void InitPromo(JSON[] promos)
    {
            autoMode = UIAutoSpinButton.AutoMode;
            UIAutoSpinButton.AutoMode = false;
            PostShowCount();
            ButtonLeft.isEnabled = false;
            ButtonRight.isEnabled = false;
            // The template is moved out of the grid and deactivated, so it only serves as a clone
            // source and is not laid out.
            blankItem.transform.parent = this.transform;
            blankItem.gameObject.SetActive(false);
            // Sorting by path keeps the icon order stable between openings.
            var cachedFiles =
                Directory.GetFiles(PromoController.FullPath).OrderBy(x => x)
                    .Where(x => x.EndsWith(PromoController.Extension));
            // The LINQ query is not an array, so it is materialized once here.
            var files = cachedFiles as string[] ?? cachedFiles.ToArray();
            iconsAmount = files.Length;
            // проверяем если иконок больше чем 12(которые по дефолту проиницилизированы), тогда даём возможность перелистывать страницу
            if (iconsAmount > iconsPerPage)
            {
                grid.arrangement = UIGrid.Arrangement.Vertical;
                grid.maxPerLine = 3;
                ButtonRight.isEnabled = true;

                // определяем сколько страниц будет в процессе перелистывания
                // pageLength = всему кол-ву => разделить на то, сколько будет на 1 странице, в нашем случае 12 и округлить 
                pageLength = (files.Length + iconsPerPage - 1) / iconsPerPage;
                // проиницилизируем страниц с иконками
                for (int i = 0; i < pageLength; i++)
                {
                    // 1 страница - 4 строка
                    for (int j = 0; j < 4; j++)
                    {
                        // 1 ряд страницы - 3 иконки
                        for (int q = 0; q < 3; q++)
                        {
                            // Slot (page i, row j, column q) reads files[j + 4q + iconsPerPage·i].
                            // For example, page 1, row 2, column 1 reads 2 + 4 + 12 = 18. The 4×3
                            // loop matches the default of 12 per page.
                            var item = UnityEngine.Object.Instantiate(blankItem.gameObject) as GameObject;
                            item.transform.parent = grid.transform;
                            item.transform.localScale = Vector3.one;
                            string file;
                            try
                            {
                                // проверяем, есть ли такой файл,
                                // если нету, то значит на данной странице иконок нету
                                // (из-за этого возникнут пробелы)
                                file = files[j + 4 * q + iconsPerPage * i];
                            }
                            catch
                            {
                                // When the index runs past the end, the clone stays inactive
                                // because the template was deactivated, but it remains a child of
                                // the grid.
                                continue;
                            }
                            TransformTools.SetActive(item, true);
                            item.transform.localPosition = Vector3.zero;
                            var promo = item.GetComponent<PromoItem>();
                            promo.Init(Path.GetFileName(file));
                        }
                    }
                }
            }
            else
            {
                // если иконок меньше чем 12, то нету смысла начинать перелистывать
                foreach (var file in files)
                {
                    var item = UnityEngine.Object.Instantiate(blankItem.gameObject) as GameObject;
                    TransformTools.SetActive(item, true);
                    item.transform.parent = grid.transform;
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;
                    var promo = item.GetComponent<PromoItem>();
                    promo.Init(Path.GetFileName(file));
                }
            }
        // Asks the NGUI grid to lay out its new children on its next update.
        grid.repositionNow = true;
    }

    private void PostShowCount()
    {
        const string platform = "Android";
        var form = new WWWForm();
        form.AddField("showCount", ++showCount);
        form.AddField("platform", platform);
        form.AddField("package", NotificationUtils.getPackageName());
        var www = new WWW(COUNT_URL, form);
        StartCoroutine(Request(www));
    }

    /// <summary>
    /// Waits for the post to complete; only a request without an error clears the pending count.
    /// </summary>
    private IEnumerator Request(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            showCount = 0;
        }
    }

    public override void OnWindowShow()
    {
        // чтобы больше 8 не показывать анимацию
         if (iconsAmount > 8)
             return;
        base.OnWindowShow();
    }

    public override void hide()
    {
        // Auto-spin is restored, and a spin started, only if it was on when the window opened.
        if (autoMode)
        {
            UIAutoSpinButton.AutoMode = autoMode;
            UISlotController.instance.Spin();
        }
        base.hide();
    }

    public void DragListener()
    {
        if (pageLength <= 1)
            return;
        // узнаем, какая страница
        var val = DraggablePanel.GetComponent<UIScrollView>().verticalScrollBar.value;
        // The scrollbar value 0..1 maps to a page index. With 3 pages, a value of 0.6 gives
        // round(1.2) = 1.
        currentPage = (int)Math.Round(val*(pageLength-1));
        // если первая, то праую можно перелистывать, а левую нету
        if (currentPage == 0)
        {
            ButtonLeft.isEnabled = false;
            ButtonRight.isEnabled = true;
        }
        else
            // последняя, то левую можно, а правую нету
            if (currentPage == pageLength - 1)
            {
                ButtonRight.isEnabled = false;
                ButtonLeft.isEnabled= true;

            }
                // иначе всё можно
                else
                {
                    ButtonRight.isEnabled = true;
                    ButtonLeft.isEnabled = true;
                }
    }
    public void LeftPage()
    {
        // Clicks are ignored while a spring move is still running, so currentPage cannot change
        // mid-animation.
        if (DraggablePanel.GetComponent<SpringPanel>() != null && DraggablePanel.GetComponent<SpringPanel>().enabled)
            return;

        if (ButtonRight.isEnabled == false)
            ButtonRight.isEnabled = true;

        // currentPage is decremented before the target is computed. Page n sits at x = -375 -
        // 1010n, so page 2 is at -2395.
        var newPosition = new Vector3(offsetX - 1010 * --currentPage, offsetY, 0);
        SpringPanel.Begin(DraggablePanel, newPosition, 13f);
        if (currentPage == 0)
            ButtonLeft.isEnabled = false;
    }

    public void RightPage()
    {
        if (DraggablePanel.GetComponent<SpringPanel>() != null && DraggablePanel.GetComponent<SpringPanel>().enabled)
            return;
        if (ButtonLeft.isEnabled == false)
            ButtonLeft.isEnabled = true;

        // Mirror of LeftPage: currentPage is incremented first, and the right button turns off on
        // the last page.
        var newPosition = new Vector3(offsetX - 1010 * ++currentPage, offsetY, 0);
        SpringPanel.Begin(DraggablePanel, newPosition, 13f);
        if (currentPage == pageLength - 1)
            ButtonRight.isEnabled = false;
    }

}
