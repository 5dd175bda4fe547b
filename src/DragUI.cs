/*
 * Lets the player drag a bike image between grid cells while keeping each cell's GridData.Level in
 * step with what it shows. Dropping on a cell or bike of the same level merges them, dropping on
 * another cell moves or swaps, and dropping on the object tagged Huishou sells the bike for gold.
 * During a drag the image is lifted under the canvas root and stops catching raycasts, so
 * OnEndDrag reads the target from eventData.pointerEnter. Drops that reach the end of OnEndDrag
 * write every cell's level to PlayerPrefs. Separately, Update shows a floating income value every
 * five seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragUI : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    Image itemImage;
    /// <summary>
    /// Cell the bike came from; set in Start and OnBeginDrag, refreshed by Update, and the source
    /// whose level is cleared or exchanged on a drop.
    /// </summary>
    GridData OldParent;
    Text shangpiao;
    Animator ani;
    float timer;
    /// <summary>
    /// Fetches the Image on first use and caches it, so drag callbacks work even if Start has not
    /// run yet.
    /// </summary>
    Image ItemImage
    {
        get
        {
            if(itemImage==null)
            {
                itemImage= this.gameObject.GetComponent<Image>();
            }
            return itemImage;
        }
    }


    void Start()
    {
        // The first income popup appears five seconds after Start.
        timer = 5;
        OldParent = ItemImage.transform.parent.GetComponent<GridData>();

        shangpiao = this.transform.Find("Text").GetComponent<Text>();
        ani = shangpiao.GetComponent<Animator>();
    }
    private void Update()
    {
        // Counts down five seconds, shows the income for the current cell's level, then restarts
        // the countdown.
        timer -= Time.deltaTime;
        if(timer<=0)
        {
            // Re-reads the cell the bike stands in now, which a swap changes. While dragged, the
            // bike hangs under the root, which has no GridData, so the cached cell is kept.
            if (ItemImage.transform.parent.GetComponent<GridData>() != null)
            {
                OldParent = ItemImage.transform.parent.GetComponent<GridData>();
            }
            if (MainCanvas.instance.Isshuangbeijinbi)
            {
                // Levels are 1-based and index the bike table at Level - 1; for example
                // miaohuoquJinbi 20 shows 200 when Isshuangbeijinbi is set and 100 otherwise.
                SetText(GameData.LongNumToStr(ReadData.instance.zixingche_Res.ZiXingChe_Res[OldParent.Level - 1].miaohuoquJinbi*10));

            }
            else
            {
                SetText(GameData.LongNumToStr(ReadData.instance.zixingche_Res.ZiXingChe_Res[OldParent.Level - 1].miaohuoquJinbi*5));

            }
            PlayAni();       
            timer = 5;
        }
    }
    void SetText(string str)
    {
        shangpiao.text = str;
    }

    void PlayAni()
    {
        // The popup object is activated before the trigger is set so its Animator can play.
        ani.gameObject.SetActive(true);
        ani.SetTrigger("play");
    }


    public void OnBeginDrag(PointerEventData eventData)
    {

        // Re-read here because merges and swaps can have moved this bike since Start.
        OldParent = ItemImage.transform.parent.GetComponent<GridData>();


        // Shown for the dragged level and cleared by HideAllGuangQuan at the start of OnEndDrag.
        Grid_Parent.instance.ShowGuangQuan(OldParent.Level, OldParent.transform.GetChild(0));
        // Without this the dragged image would sit under the pointer and become pointerEnter
        // itself, hiding the cell or bike below it.
        ItemImage.raycastTarget = false;
        // Moving under the root frees the image from its cell while it follows the pointer, and
        // removes it from the source cell's children.
        ItemImage.transform.SetParent(OldParent.transform.root);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Follows the pointer's screen coordinates, with z fixed at 0.
        ItemImage.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Grid_Parent.instance.HideAllGuangQuan();

        // Released over nothing that takes raycasts: snap back to the source cell's centre and
        // return before the save loop.
        if (eventData.pointerEnter==null)
        {
            ItemImage.transform.SetParent(OldParent.transform);
            ItemImage.transform.localPosition = Vector3.zero;
            ItemImage.raycastTarget = true;



            return;
        }
        if (eventData.pointerEnter.transform.tag.Equals("Grid"))
        {
            // Dropped back on its own cell while it holds fewer than two children: reattach as
            // last child with the offsets used for every placed bike image.
            if (eventData.pointerEnter.transform==OldParent.transform && eventData.pointerEnter.transform.childCount<2)
            {
                ItemImage.transform.SetParent(OldParent.transform);
                ItemImage.transform.SetAsLastSibling();

                ItemImage.rectTransform.offsetMax= new Vector2(8, 65);
                ItemImage.rectTransform.offsetMin =new Vector2(0,-1.8f);

                ItemImage.raycastTarget = true;

                return;
            }
            else
            {
                GridData mGridData = eventData.pointerEnter.transform.GetComponent<GridData>();

                // Equal levels merge unless they equal the table size, the top level; two
                // top-level bikes fall to the swap branch and just trade places. Example: two
                // level-3 bikes make the target level 4 with the sprite from table entry 3.
                if (mGridData.Level == OldParent.Level && mGridData.Level != ReadData.instance.zixingche_Res.ZiXingChe_Res.Count)
                {
                    //合并
                    Destroy(ItemImage.gameObject);
                    MainCanvas.instance.Starthechengguang(mGridData.transform);

                    mGridData.Level++;
                    SoundManager.Instance.PlayAudioSource("合成新车后");

                    // Checked before the save loop raises JieSuoCheLevel, so ShowCheLevel fires
                    // only the first time a level is reached.
                    int mlv = PlayerPrefs.GetInt("JieSuoCheLevel");
                    if (mGridData.Level > mlv)
                    {
                        JieSuoCanvas.instance.ShowCheLevel(mGridData.Level);
                    }


                    // The dragged bike is destroyed, so the source cell becomes empty.
                    OldParent.Level = 0;

                    // Child 1 of the target cell is treated as its bike image and receives the
                    // sprite of the new level.
                    Image itemimage = mGridData.transform.GetChild(1).GetComponent<Image>();
                    Sprite mysprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[mGridData.Level - 1].Res);
                    if (mysprite != null)
                    {
                        itemimage.sprite = mysprite;
                        itemimage.rectTransform.offsetMax = new Vector2(8, 65);
                        itemimage.rectTransform.offsetMin = new Vector2(0,-1.8f);
                    }
                    else
                    {
                        Debug.LogError("加载资源出错"+ ReadData.instance.zixingche_Res.ZiXingChe_Res[mGridData.Level - 1].Res);
                    }

                    

                   
                }
                else
                {                //交换  更改parent 和Level
                    // Empty target: the image moves in, the target takes the source level and the
                    // source is emptied.
                    if (mGridData.Level==0)
                    {
                        //啥也没有
                    
                        ItemImage.transform.SetParent(eventData.pointerEnter.transform);
                        ItemImage.transform.SetAsLastSibling();
                        ItemImage.rectTransform.offsetMax = new Vector2(8, 65);
                        ItemImage.rectTransform.offsetMin = new Vector2(0, -1.8f);

                   

                        mGridData.Level = OldParent.Level;
                        
                      

                        OldParent.Level = 0;
                        
                    }
                    else
                    {
                        // Child 1 is the bike image of the occupied target. It moves to the source
                        // cell while the dragged image takes its place, so both levels are
                        // exchanged through mbefore.
                        Transform GridChild = mGridData.transform.GetChild(1);
                        GridChild.transform.SetParent(OldParent.transform);
                        GridChild.transform.SetAsLastSibling();
                        GridChild.GetComponent<RectTransform>().offsetMax = new Vector2(8, 65);
                        GridChild.GetComponent<RectTransform>().offsetMin = new Vector2(0, -1.8f);

                        int mbefore = mGridData.Level;

                        mGridData.Level = OldParent.Level;

                        ItemImage.transform.SetParent(eventData.pointerEnter.transform);
                        ItemImage.transform.SetAsLastSibling();
                        ItemImage.transform.localPosition = Vector3.zero;
                        ItemImage.rectTransform.offsetMax = new Vector2(8, 65);
                        ItemImage.rectTransform.offsetMin = new Vector2(0, -1.8f);

                        OldParent.Level = mbefore;
                    }

            

                    

                }
            }
           

        }
        else if (eventData.pointerEnter.transform.tag.Equals("Head"))
        {
            // A Head hit is the bike image itself, so the cell is its parent; the branches mirror
            // the Grid ones, but the image that was hit is the one re-sprited or moved.
            GridData mGridData = eventData.pointerEnter.transform.parent.GetComponent<GridData>();

            if (mGridData.Level == OldParent.Level && mGridData.Level != ReadData.instance.zixingche_Res.ZiXingChe_Res.Count) 
            {
                //合并
                Destroy(ItemImage.gameObject);
                MainCanvas.instance.Starthechengguang(mGridData.transform);

                mGridData.Level++;
                SoundManager.Instance.PlayAudioSource("合成新车后");

                int mlv = PlayerPrefs.GetInt("JieSuoCheLevel");
                if (mGridData.Level>mlv)
                {
                    JieSuoCanvas.instance.ShowCheLevel(mGridData.Level);
                }


                OldParent.Level = 0;

                Image itemimage = eventData.pointerEnter.transform.GetComponent<Image>();
                Sprite mysprite = Resources.Load<Sprite>(ReadData.instance.zixingche_Res.ZiXingChe_Res[mGridData.Level - 1].Res);
                if (mysprite != null)
                {
                    itemimage.sprite = mysprite;
                    itemimage.rectTransform.offsetMax = new Vector2(8, 65);
                    itemimage.rectTransform.offsetMin = new Vector2(0, -1.8f);
                }
                else
                {
                    Debug.LogError("加载资源出错" + ReadData.instance.zixingche_Res.ZiXingChe_Res[mGridData.Level - 1].Res);
                }



                

            }
            else
            { 
                //交换
                if (mGridData.Level == 0)
                {
                    //啥也没有


                    ItemImage.transform.SetParent(eventData.pointerEnter.transform.parent);
                    ItemImage.transform.SetAsLastSibling();
                    ItemImage.transform.localPosition= Vector3.zero;

                    mGridData.Level = OldParent.Level;

                    OldParent.Level = 0;

                }
                else
                {
                    Transform GridParent = eventData.pointerEnter.transform.parent;

                    Transform GridChild = eventData.pointerEnter.transform;
                    GridChild.transform.SetParent(OldParent.transform);
                    GridChild.transform.SetAsLastSibling();
                    GridChild.GetComponent<RectTransform>().offsetMax = new Vector2(8, 65);
                    GridChild.GetComponent<RectTransform>().offsetMin = new Vector2(0, -1.8f);

                    int mbefore = mGridData.Level;
                    mGridData.Level = OldParent.Level;

                    ItemImage.transform.SetParent(GridParent);
                    ItemImage.transform.SetAsLastSibling();
                    ItemImage.transform.localPosition = Vector3.zero;
                    ItemImage.rectTransform.offsetMax = new Vector2(8, 65);
                    ItemImage.rectTransform.offsetMin = new Vector2(0, -1.8f);

                    OldParent.Level = mbefore;
                }

            }

               
            
        }
        else if (eventData.pointerEnter.transform.tag.Equals("Huishou"))
        {

            // Pays the huishoujiage for the source level before clearing it; clearing first would
            // index entry -1.
            GameData.AddGold(ReadData.instance.zixingche_Res.ZiXingChe_Res[OldParent.Level -1].huishoujiage);
            MainCanvas.instance.SethuishouText(GameData.LongNumToStr(ReadData.instance.zixingche_Res.ZiXingChe_Res[OldParent.Level - 1].huishoujiage));

            OldParent.Level = 0;
              
            Destroy(ItemImage.gameObject);

        }
        else
        {
            // Any other tagged target returns the bike to its source cell with its level
            // unchanged.
            ItemImage.transform.SetParent(OldParent.transform);
            ItemImage.transform.SetAsLastSibling();
            ItemImage.rectTransform.offsetMax = new Vector2(8, 65);
            ItemImage.rectTransform.offsetMin = new Vector2(0, -1.8f);
        }


        // Uses the cached field; after a merge or sale Destroy takes effect only at frame end, so
        // this assignment still runs.
        itemImage.raycastTarget = true;



        // A nonzero level is stored under GridId plus the cell index and raises JieSuoCheLevel to
        // the highest level seen; an empty cell has its key deleted.
        for (int i = 0; i < Grid_Parent.instance.Levels.Count; i++)
        {
            if (Grid_Parent.instance.Levels[i].Level != 0)
            {
                PlayerPrefs.SetInt("GridId" + i, Grid_Parent.instance.Levels[i].Level);
                if (PlayerPrefs.GetInt("JieSuoCheLevel")< Grid_Parent.instance.Levels[i].Level)
                {
                    PlayerPrefs.SetInt("JieSuoCheLevel", Grid_Parent.instance.Levels[i].Level);
                }


                Transform mtransform = Grid_Parent.instance.Levels[i].transform.Find("zixingcheID(Clone)");
                if (mtransform != null)
                {
                    // The level label is the first child of the first child of the
                    // zixingcheID(Clone) object in that cell.
                    mtransform.GetChild(0).GetChild(0).GetComponent<Text>().text = Grid_Parent.instance.Levels[i].Level.ToString();
                }

            }
            else
            {
                PlayerPrefs.DeleteKey("GridId" + i);
            }
            

        }



    }

}
