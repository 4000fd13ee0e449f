/*
 * Shows a scrolling list of candidate recipes using a pool of five recycled row widgets, of which
 * up to three fit in the visible clip area. SetDraggablePanel lays out the pool for a new
 * candidate count. On each call, UpdateItem moves rows that have scrolled out of range to the
 * other end, then turns the current touch into a selection. The candidateRecipeTable array maps
 * each pooled widget to the candidate index it currently shows, and SetCandidateRecipe fills a
 * row's labels by widget index. A first click on a row selects it; a second click on the same row
 * sets PressBtn to Decide and locks UI input.
 */
using nsAlchemyPot;

public class AlchemyPotCandidateWindow : AlchemyWindowBase
{
    /// <summary>
    /// Vertical pitch of one candidate row. The layout and scroll code use the literal 185f, and
    /// 92.5f is half of it.
    /// </summary>
    public const float RECIPE_WIDGET_SPACE_HEIGHT = 185f;

    /// <summary>
    /// Width of the touch strip. UpdateItem's 240f offsets are half this value on each side of the
    /// first collider.
    /// </summary>
    public const float RECIPE_WIDGET_SPACE_WIDTH = 480f;

    /// <summary>
    /// Most rows visible at once. SetDraggablePanel sizes the clip band with a literal 3.
    /// </summary>
    public const int CLIP_NUM = 3;

    /// <summary>
    /// Size of the widget pool. Init builds five-entry arrays with a literal 5.
    /// </summary>
    public const int INIT_LIST_ITEM_NUM = 5;

    private GameInputManager inputManager;

    private UIDraggablePanel draggablePanel;

    private PrefabChildTag areaPanel;

    private PrefabChildTag scrollBar;

    /// <summary>
    /// Touch colliders of the five pooled widgets, in the same order as the widgets under
    /// areaPanel.
    /// </summary>
    private AlchemyPotCandidateCollision[] colider;

    /// <summary>
    /// For each pooled widget, the zero-based candidate index it shows. It starts as 0..4 and
    /// shifts by one as rows are recycled.
    /// </summary>
    private int[] candidateRecipeTable;

    private bool IsOpenDescription;

    /// <summary>
    /// True once the currently selected row has been clicked; a further click on the same row
    /// decides.
    /// </summary>
    private bool is_first_click;

    /// <summary>
    /// Visible band in GUI coordinates, with the origin at the base screen center. UpdateItem
    /// ignores touches outside it.
    /// </summary>
    public float clipTop;

    public float clipBottom;

    /// <summary>
    /// World position of the first pooled widget, captured in Init. Every layout in
    /// SetDraggablePanel is placed relative to it.
    /// </summary>
    private UnityEngine.Vector3 initPos;

    /// <summary>
    /// Candidate count of the previous layout, used to shift widgets by half the change in list
    /// height.
    /// </summary>
    private int oldCandidateNum;

    private int allCandidateNum;

    private int drawCandidateNum;

    /// <summary>
    /// A top widget whose y reaches upMoveBorder, or a bottom widget at or below downMoveBorder, is
    /// moved to the other end of the list.
    /// </summary>
    private float upMoveBorder;

    private float downMoveBorder;

    /// <summary>
    /// Pool indexes of the widgets currently at the top and bottom of the list. They rotate modulo
    /// the pool size.
    /// </summary>
    private int upItemIndex;

    private int downItemIndex;

    private bool isPressedCandidate;

    /// <summary>
    /// Net number of rows recycled since the last layout: plus one per top-to-bottom move, minus
    /// one per bottom-to-top move.
    /// </summary>
    private int scrollItemNum;

    /// <summary>
    /// Candidate index of the highlighted row, or -1 after Open when nothing is selected.
    /// </summary>
    public int selectCandidateRecipeIndex;

    public int AllCandidateNum
    {
        get
        {
            return this.allCandidateNum;
        }
    }

    public int DrawCandidateNum
    {
        get
        {
            return this.drawCandidateNum;
        }
    }

    public int UpItemIndex
    {
        get
        {
            return this.upItemIndex;
        }
    }

    public int DownItemIndex
    {
        get
        {
            return this.downItemIndex;
        }
    }

    public bool IsPressedCandidate
    {
        get
        {
            return this.isPressedCandidate;
        }
    }

    public int ScrollItemNum
    {
        get
        {
            return this.scrollItemNum;
        }
    }

    public int SelectCandidateRecipeIndex
    {
        get
        {
            return this.selectCandidateRecipeIndex;
        }
    }

    public CandidatePressBtn PressBtn { get; set; }

    /// <summary>
    /// Marks the decide action and locks UICamera input under this class's full name, so input
    /// stays blocked until that key is unlocked.
    /// </summary>
    public void PressDecideBtn()
    {
        this.PressBtn = nsAlchemyPot.CandidatePressBtn.Decide;
        UICamera.LockInput(this.GetType().FullName);
    }

    /// <summary>
    /// Must run before SetDraggablePanel or UpdateItem, which rely on the references, initPos and
    /// collider array set here.
    /// </summary>
    public override void Init()
    {
        this.inputManager = GameInputManager.Get();
        this.draggablePanel = this.windowPrefabTag.prefabChildList[0].GetComponent<UIDraggablePanel>();
        this.scrollBar = this.windowPrefabTag.prefabChildList[1];
        this.areaPanel = this.draggablePanel.GetComponent<PrefabChildTag>().prefabChildList[0];
        // Captured before any relayout, so later layouts are measured from the prefab's own first
        // row.
        this.initPos = this.areaPanel.prefabChildList[0].gameObject.transform.position;
        // Starting at the pool size makes the first layout's shift relative to a five-row list.
        // The call below with 0 moves every row down by (0 - 5) * 185 / 2 = 462.5.
        this.oldCandidateNum = 5;
        this.candidateRecipeTable = new int[5];
        this.colider = new AlchemyPotCandidateCollision[5];
        for (int i = 0; i < this.colider.Length; i++)
        {
            this.colider[i] = this.areaPanel.prefabChildList[i].GetComponent<AlchemyPotCandidateCollision>();
        }

        // Starts empty: labels are cleared, and the panel and scrollbar stay hidden until a real
        // count is given.
        this.SetDraggablePanel(0);
    }

    /// <summary>
    /// Clears selection, press and first-click state each time the window opens, after the base
    /// open runs.
    /// </summary>
    public override bool Open(int move_no = 0)
    {
        bool result = base.Open(move_no);
        this.selectCandidateRecipeIndex = -1;
        this.isPressedCandidate = false;
        this.is_first_click = false;
        return result;
    }

    /// <summary>
    /// Relayouts the pool for num candidates. It resets the widget-to-candidate mapping to 0..4 and
    /// the scroll count to zero, then recomputes the clip band, drag bounds and recycle borders.
    /// </summary>
    public void SetDraggablePanel(int num)
    {
        this.scrollItemNum = 0;
        this.allCandidateNum = num;
        this.drawCandidateNum = this.candidateRecipeTable.Length;
        for (int i = 0; i < this.candidateRecipeTable.Length; i++)
        {
            this.candidateRecipeTable[i] = i;
        }

        // The clip band covers at most three rows. For example, initPos.y 100 with 7 candidates
        // gives clipTop 192.5 and clipBottom 192.5 - 555 = -362.5.
        int num2 = (this.allCandidateNum >= 3) ? 3 : this.allCandidateNum;
        float num3 = this.initPos.y + 92.5f;
        this.clipTop = num3;
        this.clipBottom = num3 - num2 * 185f;
        this.draggablePanel.SetDragAmount(0f, 0f, false);
        UnityEngine.Bounds bounds = this.draggablePanel.bounds;
        UnityEngine.Vector3 size = bounds.size;
        // Drag content height is the full list, 185 per candidate, not just the five pooled rows.
        size.y = 185f * this.allCandidateNum;
        bounds.size = size;
        this.draggablePanel.bounds = bounds;
        // Shift by half the height change since the last layout. Going from 5 to 7 candidates
        // gives 370, so each row sits 185 higher than its base spot.
        float num4 = (this.allCandidateNum - this.oldCandidateNum) * 185f;
        this.oldCandidateNum = this.allCandidateNum;
        UnityEngine.Vector3 a = UnityEngine.Vector3.zero;
        for (int j = 0; j < this.drawCandidateNum; j++)
        {
            // Rows beyond the candidate count are hidden, so with 2 candidates only widgets 0 and
            // 1 are shown.
            bool flag = j < this.allCandidateNum;
            flag &= (this.allCandidateNum != 0);
            this.areaPanel.prefabChildList[j].gameObject.SetActive(flag);
            a = this.initPos;
            a.y -= 185f * j;
            a.y += num4 * 0.5f;
            this.areaPanel.prefabChildList[j].gameObject.transform.position = a;
        }

        this.draggablePanel.SetDragAmount(0f, 0f, false);
        a = this.areaPanel.prefabChildList[0].gameObject.transform.position;
        // The borders lie one and a half rows beyond the first and third widgets, so rows can
        // slide past before being recycled.
        this.upMoveBorder = a.y + 185f + 92.5f;
        a = this.areaPanel.prefabChildList[2].gameObject.transform.position;
        this.downMoveBorder = a.y - 185f - 92.5f;
        this.upItemIndex = 0;
        this.downItemIndex = this.drawCandidateNum - 1;
        // An empty list also clears every label, so no old recipe text remains while the panel is
        // hidden.
        if (num == 0)
        {
            this.ResetCandidateRecipe();
            this.draggablePanel.gameObject.SetActive(false);
            this.scrollBar.gameObject.SetActive(false);
        }
        else
        {
            this.draggablePanel.gameObject.SetActive(true);
            this.scrollBar.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Recycles rows that scrolled past the borders. It then handles a press or click inside the
    /// visible band by hit-testing the colliders, updating the selection and re-tinting rows.
    /// </summary>
    public void UpdateItem(ScrollCallBack OnUpScroll, ScrollCallBack OnDownScroll)
    {
        bool flag = false;
        // Loops until no row crosses a border, so a long drag in one step can recycle several
        // rows. Each move calls the matching callback first.
        while (!flag)
        {
            flag = true;
            UnityEngine.Vector3 position = this.areaPanel.prefabChildList[this.upItemIndex].gameObject.transform.position;
            // The top row went too high, so it becomes the new bottom row and shows the next
            // candidate.
            if (position.y >= this.upMoveBorder)
            {
                OnDownScroll();
                this.MoveItem(this.upItemIndex, this.downItemIndex, 1);
                flag = false;
            }

            position = this.areaPanel.prefabChildList[this.downItemIndex].gameObject.transform.position;
            // The bottom row went too low, so it becomes the new top row and shows the previous
            // candidate.
            if (position.y <= this.downMoveBorder)
            {
                OnUpScroll();
                this.MoveItem(this.downItemIndex, this.upItemIndex, -1);
                flag = false;
            }
        }

        bool flag2 = this.inputManager.IsAnywherePress();
        bool flag3 = this.inputManager.IsAnywhereClick();
        if (flag2 || flag3)
        {
            UnityEngine.GameObject obj = this.windowPrefabTag.setInvokeList[0].gameObject;
            UnityEngine.Vector2 guiAxis = this.inputManager.GetNowTouchPos();
            UnityEngine.Vector2 guiAxis2 = this.inputManager.GetBeginTouchPos();
            // Both positions are scaled to the 640x960 base and then shifted so the origin is at
            // its center, to compare them with clipTop, clipBottom and the collider positions.
            TouchInputEventBase.ConvertRealToBasePos(ref guiAxis, guiAxis);
            TouchInputEventBase.ConvertRealToBasePos(ref guiAxis2, guiAxis2);
            TouchInputEventBase.ConvertAxisUnityToGUI(ref guiAxis, guiAxis);
            TouchInputEventBase.ConvertAxisUnityToGUI(ref guiAxis2, guiAxis2);
            // Both the current and the starting touch must be inside the band, so a drag that
            // began outside it changes nothing.
            if (guiAxis.y <= this.clipTop && this.clipBottom <= guiAxis.y)
            {
                if (guiAxis2.y <= this.clipTop && this.clipBottom <= guiAxis2.y)
                {
                    // Horizontal limits are 240 either side of the first collider, half the row
                    // width. Only the starting touch is checked against them.
                    float num = this.colider[0].transform.position.x - 240f;
                    float num2 = this.colider[0].transform.position.x + 240f;
                    if (num <= guiAxis2.x && guiAxis2.x <= num2)
                    {
                        for (int i = 0; i < this.colider.Length; i++)
                        {
                            // A press without a click still moves the selection. Only a click sets
                            // isPressedCandidate and advances the two-click decide sequence.
                            bool flag4 = this.colider[i].IsPress(guiAxis);
                            if (flag4)
                            {
                                if (flag3)
                                {
                                    this.isPressedCandidate = true;
                                }

                                // The button value is the pool slot number cast to the enum, not
                                // the candidate index.
                                this.PressBtn = (CandidatePressBtn)(0 + i);
                                // Trace: clicking row A with nothing selected resets, then sets,
                                // is_first_click and selects A. Clicking A again finds it selected
                                // and first-clicked, so it decides.
                                if (this.selectCandidateRecipeIndex != this.candidateRecipeTable[i])
                                {
                                    this.is_first_click = false;
                                }
                                else if (this.is_first_click && flag3)
                                {
                                    this.PressDecideBtn();
                                    SystemSeCall.Play(SystemSeCall.SystemSeId.SY_OK);
                                }

                                if (!this.is_first_click && flag3)
                                {
                                    this.is_first_click = true;
                                    SystemSeCall.Play(SystemSeCall.SystemSeId.SY_PS2_OK);
                                }

                                this.selectCandidateRecipeIndex = this.candidateRecipeTable[i];
                            }
                        }
                    }

                    // The object in setInvokeList[0] is enabled only once some candidate has been
                    // clicked.
                    this.EnableObject(obj, this.isPressedCandidate);
                    for (int j = 0; j < this.colider.Length; j++)
                    {
                        PrefabChildTag[] prefabChildList = this.colider[j].GetComponent<PrefabChildTag>().prefabChildList;
                        UISlicedSprite component = prefabChildList[0].GetComponent<UISlicedSprite>();
                        UISprite uISprite = prefabChildList[1].spriteList[0];
                        UnityEngine.Color white = UnityEngine.Color.white;
                        UnityEngine.Color color = component.color;
                        // Rows left cyan from an earlier selection go back to white, other tints
                        // stay, and the selected candidate is tinted cyan.
                        if (color != UnityEngine.Color.cyan)
                        {
                            white = color;
                        }

                        if (this.selectCandidateRecipeIndex == this.candidateRecipeTable[j])
                        {
                            white = UnityEngine.Color.cyan;
                        }

                        component.color = white;
                        // The sprites of children 1 and 2 take the same tint as the frame.
                        for (int k = 1; k < 3; k++)
                        {
                            uISprite = prefabChildList[k].spriteList[0];
                            uISprite.color = white;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the moved widget one row past move_to_index in the step's direction and gives it the
    /// neighbour's candidate index plus the step. For example, if the bottom row shows candidate 4
    /// and the step is 1, the recycled top row now shows 5.
    /// </summary>
    private void MoveItem(int move_index, int move_to_index, int index_step)
    {
        UnityEngine.Vector3 position = this.areaPanel.prefabChildList[move_to_index].gameObject.transform.position;
        position.y -= 185f * index_step;
        this.areaPanel.prefabChildList[move_index].gameObject.transform.position = position;
        this.candidateRecipeTable[move_index] = this.candidateRecipeTable[move_to_index] + index_step;
        this.UpdateIndex(index_step);
    }

    /// <summary>
    /// Adding the pool size before the modulo keeps indexes non-negative. For example, upItemIndex
    /// 0 with n = -1 gives (0 - 1 + 5) % 5 = 4.
    /// </summary>
    private void UpdateIndex(int n)
    {
        this.scrollItemNum += n;
        this.upItemIndex = (this.upItemIndex + n + this.drawCandidateNum) % this.drawCandidateNum;
        this.downItemIndex = (this.downItemIndex + n + this.drawCandidateNum) % this.drawCandidateNum;
    }

    /// <summary>
    /// Fills row set_index. Labels 0 and 1 list the recipe materials not found among the pot's
    /// in_material entries, packed to the front, and label 2 gets the result item.
    /// </summary>
    public void SetCandidateRecipe(int set_index, int material_num, short[] in_material, short[] material, string[] material_name, UnityEngine.Color[] material_color, string item_name, UnityEngine.Color item_color)
    {
        PrefabChildTag component = this.areaPanel.gameObject.GetComponent<PrefabChildTag>();
        UILabel uILabel = null;
        // Plays the row tween forward when the third material slot is empty or the pot holds two
        // materials, and in reverse otherwise.
        bool flag = material[2] == 0;
        bool flag2 = material_num == 2;
        if (flag && flag2)
        {
            component.prefabChildList[set_index].GetComponent<TweenDelayPlay>().PlayForward();
        }
        else if (flag || flag2)
        {
            component.prefabChildList[set_index].GetComponent<TweenDelayPlay>().PlayForward();
        }
        else
        {
            component.prefabChildList[set_index].GetComponent<TweenDelayPlay>().PlayReverse();
        }

        int num = 0;
        // Marks pot entries already matched, so each one cancels at most one recipe material and
        // duplicates pair one to one.
        bool[] array = new bool[material_num];
        for (int i = 0; i < 3; i++)
        {
            bool flag3 = false;
            for (int j = 0; j < material_num; j++)
            {
                bool flag4 = array[j];
                if (!flag4)
                {
                    short num2 = material[i];
                    short num3 = in_material[j];
                    if (num2 == num3)
                    {
                        num++;
                        array[j] = true;
                        flag3 = true;
                        break;
                    }
                }
            }

            if (!flag3)
            {
                // Unmatched materials shift down by the matches so far. A recipe of A, B, C with
                // pot B puts A in label 0 and C in label 2 - 1 = 1.
                uILabel = component.prefabChildList[set_index].textList[i - num].GetComponent<UILabel>();
                uILabel.color = material_color[i];
                uILabel.text = material_name[i];
            }
        }

        uILabel = component.prefabChildList[set_index].textList[2];
        uILabel.text = item_name;
        uILabel.color = item_color;
    }

    /// <summary>
    /// Blanks all three labels on every pooled row and sets them white.
    /// </summary>
    public void ResetCandidateRecipe()
    {
        PrefabChildTag component = this.areaPanel.gameObject.GetComponent<PrefabChildTag>();
        UILabel uILabel = null;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                uILabel = component.prefabChildList[i].textList[j].GetComponent<UILabel>();
                uILabel.color = UnityEngine.Color.white;
                uILabel.text = string.Empty;
            }

            uILabel = component.prefabChildList[i].textList[2];
            uILabel.color = UnityEngine.Color.white;
            uILabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Shows or hides a pooled row and turns its collider on or off to match.
    /// </summary>
    public void SetCandidateRecipeEnable(int set_index, bool enb)
    {
        PrefabChildTag component = this.areaPanel.gameObject.GetComponent<PrefabChildTag>();
        UnityEngine.GameObject go = component.prefabChildList[set_index].gameObject;
        this.EnableObject(go, enb);
        this.colider[set_index].Enable = enb;
    }

    /// <summary>
    /// Writes the pot material names into the first material_num labels. The label right after them
    /// gets a common message looked up by id.
    /// </summary>
    public void SetAlchemyPotInWindow(string[] material_name, int material_num)
    {
        // Two-material pots play the special tween forward; others play it in reverse.
        bool flag = material_num == 2;
        if (flag)
        {
            this.windowPrefabTag.tweenSpecialPlayList[0].PlayForward();
        }
        else
        {
            this.windowPrefabTag.tweenSpecialPlayList[0].PlayReverse();
        }

        int i;
        for (i = 0; i < material_num; i++)
        {
            this.windowPrefabTag.textList[i].text = material_name[i];
        }

        UILabel uILabel = this.windowPrefabTag.textList[i];
        int messageId = 61922;
        uILabel.messageId = messageId;
        this.SetTagString(uILabel, 0, MessageManager.GetCommonMsgBody(messageId, true), true);
    }

    /// <summary>
    /// Opens the description panel by playing tweenList[4] forward. A second call while it is open
    /// does nothing.
    /// </summary>
    public void OpenDecideWindow()
    {
        if (!this.IsOpenDescription)
        {
            this.IsOpenDescription = !this.IsOpenDescription;
            this.windowPrefabTag.tweenList[4].Play(this.IsOpenDescription);
        }
    }

    /// <summary>
    /// Plays tweenList[4] backward only when the panel is open, so the flag and the tween stay in
    /// step.
    /// </summary>
    public void CloseDecideWindow()
    {
        if (this.IsOpenDescription)
        {
            this.IsOpenDescription = !this.IsOpenDescription;
            this.windowPrefabTag.tweenList[4].Play(this.IsOpenDescription);
        }
    }

    /// <summary>
    /// Clears the pressed flag and drops a candidate button press back to None, keeping other
    /// PressBtn values such as Decide. It also whitens every row; the selected index is left as is.
    /// </summary>
    public void ResetRadioBtnInfo()
    {
        for (int i = 0; i < this.colider.Length; i++)
        {
            PrefabChildTag[] prefabChildList = this.colider[i].GetComponent<PrefabChildTag>().prefabChildList;
            UISlicedSprite component = prefabChildList[0].GetComponent<UISlicedSprite>();
            UISprite uISprite = prefabChildList[1].spriteList[0];
            UnityEngine.Color white = UnityEngine.Color.white;
            this.isPressedCandidate = false;
            if (this.PressBtn >= nsAlchemyPot.CandidatePressBtn.Candidate1 && this.PressBtn <= nsAlchemyPot.CandidatePressBtn.Candidate5)
            {
                this.PressBtn = nsAlchemyPot.CandidatePressBtn.None;
            }

            component.color = white;
            for (int j = 1; j < 3; j++)
            {
                uISprite = prefabChildList[j].spriteList[0];
                uISprite.color = white;
            }
        }
    }

    /// <summary>
    /// References are dropped and base.Dispose runs only when UIDebug.IsMeasuresMemoryLeak is set;
    /// otherwise this does nothing.
    /// </summary>
    public override void Dispose()
    {
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            this.inputManager = null;
            this.draggablePanel = null;
            this.areaPanel = null;
            this.scrollBar = null;
            this.colider = null;
            this.candidateRecipeTable = null;
            base.Dispose();
        }
    }

    private enum ItemInPotText
    {
        CandidateMaterial1,

        CandidateMaterial2,

        Finished
    }

    /// <summary>
    /// Invoked by UpdateItem just before each row is recycled: OnDownScroll when a top row moves to
    /// the bottom, OnUpScroll for the reverse.
    /// </summary>
    public delegate void ScrollCallBack();
}
