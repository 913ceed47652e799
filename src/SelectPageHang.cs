/*
 * Shows one page tab as selected and reveals its page whenever a ShowPageHang event arrives with
 * an integer index. It does this by swapping the sprites on the tab images and toggling the
 * matching page objects. The last chosen index is remembered, so only that tab is reset before the
 * new one is marked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObserverPattern;

public class SelectPageHang : MonoBehaviour
{
   
    public List<Image> lstImgPageHang;
    public List<GameObject> lstGoPageHang;
    public Sprite spriUnSelect;
    public Sprite spriSelect;

    /// <summary>
    /// Starts at 0, so the first selection resets tab 0.
    /// </summary>
    private int pageHangDuocChon = 0;
    
    // Start is called before the first frame update
    void Start()
    {
        
        this.RegisterListener(EventID.ShowPageHang, (param) =>
        {
            // The event payload is cast to int, so senders must pass an integer index.
            PageHangSelect((int)param);
        });

    
    }
    public void PageHangSelect(int idPageHang)
    {
        if(lstImgPageHang == null && spriSelect == null &&spriUnSelect == null && lstGoPageHang == null)
        {
            return;
        }

        // An index past the end wraps to the first tab; with 3 tabs, index 5 selects tab 0.
        if(idPageHang>=lstImgPageHang.Count)
        {
            idPageHang = 0;
        }

         for(int i =0;i<lstImgPageHang.Count; i++)
        {
            if(i==pageHangDuocChon)
            {
                lstImgPageHang[i].sprite = spriUnSelect;
                lstGoPageHang[i].SetActive(false);
            }
        }

        lstImgPageHang[idPageHang].sprite = spriSelect;
        lstGoPageHang[idPageHang].SetActive(true);

        pageHangDuocChon = idPageHang;
        SoundsManager.PlaySound("sfx_button_click");
    }

  
}
