/*
 * Swaps this object for a playable copy. On the play event it hides itself and spawns GoPlay with
 * its transform and parent. On the pause event it reappears and destroys that copy. It also hides
 * or shows vongXoay and btnXoay.
 */
using UnityEngine;

public class TakeOnItem : MonoBehaviour {

    public GameObject vongXoay;
    public GameObject btnXoay;

    public GameObject GoPlay;
    GameObject GoPlayCurr;

    void Start()
    {
        this.RegisterListener(EventID.Off_TheRing, (param) => TatVongXoay());
        this.RegisterListener(EventID.SttGoPlay, (param) => OnStatusGoWhenPlay());
        this.RegisterListener(EventID.SttGoPause, (param) => OnStatusGoWhenPause());
    }
    void TatVongXoay()
    {
        if(vongXoay!=null){
            if(vongXoay.activeSelf)
            {
                vongXoay.SetActive(false);
                btnXoay.SetActive(false);
            }
        }
    }
    public void BatVongXoay()
    {
        if(vongXoay!=null){
            if(vongXoay.activeSelf==false && !Common.isPlay)
            {
                vongXoay.SetActive(true);
                btnXoay.SetActive(true);
            }
        }
    }
    void OnStatusGoWhenPlay()
    {
        if(GoPlay==null) return;
        this.gameObject.SetActive(false);
        GoPlayCurr=Instantiate(GoPlay);
        // A copy whose name contains GachPlay gets its box collider detached from any composite
        // collider.
        if(GoPlayCurr.name.Contains("GachPlay"))
        {
            GoPlayCurr.GetComponent<BoxCollider2D>().usedByComposite=false;
        }
        
        // The copy has no parent yet, so localPosition equals the world position; assigning the
        // parent afterwards keeps that world placement.
        GoPlayCurr.transform.localPosition=this.gameObject.transform.position;
        GoPlayCurr.transform.localScale=this.gameObject.transform.localScale;
        GoPlayCurr.transform.localRotation=this.gameObject.transform.localRotation;
        GoPlayCurr.transform.parent=this.gameObject.transform.parent;
    }

    void OnStatusGoWhenPause()
    {
        if(GoPlay==null && GoPlayCurr==null) return;
        this.gameObject.SetActive(true);
        Destroy(GoPlayCurr);
    }
}
